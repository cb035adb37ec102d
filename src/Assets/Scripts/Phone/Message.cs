/*
 * Serializable phone message data, linking its text to a story Action and tracking read state.
 */
using Assets.Scripts;

namespace Assets.Scripts.Phone
{
    [System.Serializable]
    public class Message
    {
        public string Tag;
        public string Name;
        public string MessagePreview;
        public string MessageText;
        public Action AssignedAction;
        public bool StoryMessage;
        public bool MessageRead;
    }
}
