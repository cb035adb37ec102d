/*
 * Holds the four music clips assigned to this component and hands out the one matching a MusicClip
 * value.
 */
using UnityEngine;

namespace Assets.Scripts.Audio
{
    public class Music : MonoBehaviour
    {
        public AudioClip MainMenuTheme;
        public AudioClip MainLoop;
        public AudioClip MainLoopIntro;
        public AudioClip MainLoopBad;

        public enum MusicClip
        {
            MainMenuTheme,
            MainLoop,
            MainLoopIntro,
            MainLoopBad
        };

        public AudioClip GetAudio(MusicClip music)
        {
            // Each enum value maps to the field of the same name; any value outside the four known
            // ones returns null.
            return music switch
            {
                MusicClip.MainMenuTheme => MainMenuTheme,
                MusicClip.MainLoop      => MainLoop,
                MusicClip.MainLoopIntro => MainLoopIntro,
                MusicClip.MainLoopBad   => MainLoopBad,
                _                       => null,
            };
        }
    }
}
