/*
 * Keeps the phone's text messages in a static list and builds one list entry per message from a
 * prefab, newest at the top. Messages arrive by tag through ReceiveMessage or come back from a
 * save through RestoreState. Both paths end in an AddMessageToList overload, which appends to the
 * list only for a new tag but always creates an entry. Opening a message slides its page in from
 * the right. When the slide ends, the message's assigned action goes to the game manager and the
 * message is marked read.
 */
using Assets.Scripts.Phone;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessagesAppScript : Assets.Scripts.GameBehaviour
{
    /// <summary>
    /// Static, so the messages outlive this component; RestoreState swaps in a different list
    /// object.
    /// </summary>
    public static List<Message> ReceivedMessages = new List<Message>();
    public GameObject MessagePrefab;
    public GameObject MessageContainer;
    public GameObject MessagePage;
    public Text MessagePageSender;
    public Text MessagePageContent;
    public Image NotificationIcon;

    public void Initialize()
    {
        NotificationIcon.gameObject.SetActive(false);

        // An empty list means nothing has been received yet, so two filler messages are seeded.
        // Otherwise an entry is rebuilt for each stored message and nothing is appended. Each
        // entry moves to the top as it is added, so the last stored message ends up first.
        if (ReceivedMessages.Count == 0)
        {
            AddMessageToList("RandomMessage1");
            AddMessageToList("RandomMessage2");
        }
        else
        {
            ReceivedMessages.ForEach(message =>
            {
                AddMessageToList(message);
            });
        }
    }

    public void OpenMessage(Message message)
    {
        _audioManager.PlayUISound(UISFX.UISFXClip.PhoneClickRegular);

        // The fields stay blank until the page has been moved off-screen and the callback fills
        // them with this message.
        MessagePageSender.text = string.Empty;
        MessagePageContent.text = string.Empty;

        RectTransform rt = MessagePage.GetComponent<RectTransform>();
        // A move with zero duration snaps the page one width to the right, out of view, so the 0.3
        // s slide always starts from the same place.
        MessagePage.LeanMoveLocalX(rt.rect.width, 0.0f).setOnComplete(() => {
            MessagePage.SetActive(true);

            MessagePageSender.text = message.Name;
            MessagePageContent.text = message.MessageText;

            MessagePage.LeanMoveLocalX(0.0f, 0.3f).setEaseInOutSine().setOnComplete(() => {
                // Runs only after the slide finishes. When RecordAction returns false and the
                // message had not been read before, GoToAction is called instead; once MessageRead
                // is set, that branch no longer runs for this message.
                if (message.AssignedAction != Assets.Scripts.Action.None)
                {
                    bool success = _gameManager.RecordAction(message.AssignedAction);

                    if (!success && !message.MessageRead)
                    {
                        _gameManager.GoToAction(message.AssignedAction);
                    }
                }

                message.MessageRead = true;
            });
        });
    }

    public void CloseMessage()
    {
        _audioManager.PlayUISound(UISFX.UISFXClip.PhoneClickBack);

        RectTransform rt = MessagePage.GetComponent<RectTransform>();
        MessagePage.LeanMoveLocalX(rt.rect.width, 0.3f).setEaseInOutSine().setOnComplete(() => {
            MessagePage.SetActive(false);

            MessagePage.LeanMoveLocalX(0.0f, 0.0f);
        });
    }

    public void ReceiveMessage(string tag)
    {
        // Tags are unique in the list: a tag already received is ignored, and no second entry is
        // built.
        bool alreadyReceived = ReceivedMessages.Exists(x => x.Tag == tag);

        if (alreadyReceived) return;

        AddMessageToList(tag);
    }

    private void AddMessageToList(Message message)
    {
        var index = ReceivedMessages.FindIndex(x => x.Tag == message.Tag);

        if (index < 0)
            ReceivedMessages.Add(message);

        GameObject messageObject = Instantiate(MessagePrefab, MessageContainer.transform);
        messageObject.transform.SetAsFirstSibling();
        messageObject.GetComponent<MessageScript>().Message = message;

        // Show new message icon
        if (message.StoryMessage && !message.MessageRead)
        {
            NotificationIcon.gameObject.SetActive(true);
        }
    }

    private void AddMessageToList(string tag)
    {
        Message message = CreateMessage(tag);

        var index = ReceivedMessages.FindIndex(x => x.Tag == tag);

        if (index < 0)
            ReceivedMessages.Add(message);

        GameObject messageObject = Instantiate(MessagePrefab, MessageContainer.transform);
        messageObject.transform.SetAsFirstSibling();
        messageObject.GetComponent<MessageScript>().Message = message;

        // Show new message icon
        if (message.StoryMessage && !message.MessageRead)
        {
            NotificationIcon.gameObject.SetActive(true);
        }
    }

    private Message CreateMessage(string tag)
    {
        switch (tag)
        {
            case "MomDay4":
                return new Message
                {
                    Tag = tag,
                    Name = "Mom",
                    MessageText = "I'm arriving tomorrow just before 5pm, so we can meet for dinner around that time. Love you.",
                    MessagePreview = "I'm arriving tomorrow ...",
                    AssignedAction = Assets.Scripts.Action.MomMessageRead,
                    StoryMessage = true
                };
            case "RandomMessage1":
                return new Message
                {
                    Tag = tag,
                    Name = "Goggles",
                    MessageText = "Your verification code is 1234. This code will be active for the next 5 minutes.",
                    MessagePreview = "Your verification code ...",
                    StoryMessage = false,
                    MessageRead = true
                };
            case "RandomMessage2":
                return new Message
                {
                    Tag = tag,
                    Name = "Uber Feast",
                    MessageText = "Thank you for your order! Your driver John is on his way.",
                    MessagePreview = "Thank you for your ord...",
                    StoryMessage = false,
                    MessageRead = true
                };
            default:
                return null;
        }
    }

    public void RestoreState(List<Message> messages)
    {
        // An empty save keeps the current list as it is.
        if (messages.Count == 0) return;

        ReceivedMessages = messages;

        // The saved list replaces the static one first, so every message is found by tag and none
        // is appended twice. Walking from the last index to the first leaves messages[0] as the
        // top entry, since each one is moved to the top as it is added.
        for (int i = messages.Count - 1; i >= 0; i--)
        {
            AddMessageToList(messages[i]);
        }
    }
}
