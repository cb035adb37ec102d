using UnityEngine;
using Assets.Scripts;

public class AudioElementScript : GameBehaviour
{
    public AudioClip[] Sounds;
    /// <summary>
    /// Starting at 0 means that, with several clips, the first call never plays index 0.
    /// </summary>
    private int _lastPlayedSoundIndex = 0; // Keep track of the previously played sound so we dont repeat it

    public void PlaySound()
    {
        if (Sounds == null || Sounds.Length == 0) return; // Protect against infinite loop in region below

        // if the index is the same as the last played sound, choose a different sound than the last one played
        // ESSENTIAL TO MAKE ARRAY OF SOUNDS TO NEVER EXCEED 2 SOUNDS
        int soundToPlay = Random.Range(0, Sounds.Length); // Select random sound
        // On a repeat, step to a neighbouring index, so two calls in a row differ whenever more
        // than one clip exists.
        if(_lastPlayedSoundIndex == soundToPlay && Sounds.Length != 1) soundToPlay = soundToPlay == Sounds.Length-1 ? soundToPlay - 1 : soundToPlay + 1;
        _lastPlayedSoundIndex = soundToPlay;

        _audioManager.PlaySound(Sounds[soundToPlay]); // Play the selected sfx
    }
}
