/*
 * Plays all of the game's audio from one persistent object. Awake finds the sibling Music,
 * Ambience, SFX and UISFX components. Each Play method asks one of them for a clip, plus a volume
 * for effects, UI sounds and ambience, then puts the clip on its own AudioSource and starts it.
 * Music and sound effects share _audioSource, so starting one cuts off the other. UI sounds and
 * ambience have separate sources. Clips that come back null are logged and not played.
 */
using Assets.Scripts.Audio;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{ 
    public AudioSource          _audioSource;
    public AudioSource          _mainLoopAudioSource;
    public AudioSource          _mainLoopIntroAudioSource;
    public AudioSource          _mainLoopBadAudioSource;
    public AudioSource          _ambienceAudioSource;
    public AudioSource          _uiAudioSource;
    
    Music                       _music;
    Ambience                    _ambience;
    SFX                         _sfx;
    UISFX                       _uisfx;

    public bool                 _playingIntro;

    public enum DialogueSound { OK };


    private void Awake()
    {
        _playingIntro = true;
        // Keeps the sources alive across scene loads, so audio keeps playing through scene
        // changes.
        DontDestroyOnLoad(transform.gameObject);

        // GetComponent returns null if a component is missing from this object, and the matching
        // Play method then throws.
        _music                      = GetComponent<Music>();
        _ambience                   = GetComponent<Ambience>();
        _sfx                        = GetComponent<SFX>();
        _uisfx                      = GetComponent<UISFX>();
    }


    public void PlayMainTheme()
    {
        PlayMusic(Music.MusicClip.MainMenuTheme);
    }

    /// <summary>
    /// Muting rather than stopping leaves the tense layer running, so it stays in time when it is
    /// unmuted.
    /// </summary>
    public void AddTenseMusic()
    {
        _mainLoopBadAudioSource.mute = false;
    }


    public void RemoveTenseMusic()
    {
        _mainLoopBadAudioSource.mute = true;
    }

    public void PlayMusic(Music.MusicClip music)
    {
        AudioClip audio = _music.GetAudio(music);

        // No volume is set here, so music plays at whatever volume the last PlaySound(SFXClip)
        // call left on the shared source.
        _audioSource.clip = audio;
        _audioSource.Play();
    }

    public void PlaySound(string sound)
    {
        PlaySound(_sfx.StringToEnum(sound));
    }

    public void PlaySound(AudioClip sound)
    {
        _audioSource.clip = sound;
        _audioSource.Play();
    }

    public void PlaySound(SFX.SFXClip sound)
    {
        // None is ignored silently, while a missing clip is logged below.
        if (sound == SFX.SFXClip.None) return;

        var (clip, volume) = _sfx.GetAudio(sound);

        if (clip == null)
        {
            Debug.LogError($"No sfx sound found for: {sound}");
            return;
        }

        _audioSource.clip = clip;
        _audioSource.volume = volume;
        _audioSource.Play();
    }

    public void PlayUISound(UISFX.UISFXClip sound)
    {
        var (clip, volume) = _uisfx.GetAudio(sound);

        if (clip == null)
        {
            Debug.LogError($"No ui sfx sound found for: {sound}");
            return;
        }

        _uiAudioSource.clip = clip;
        _uiAudioSource.volume = volume;
        _uiAudioSource.Play();
    }


    public void PlayAmbience(Ambience.AmbienceClip ambience)
    {
        var (clip, volume) = _ambience.GetAudio(ambience);

        if (clip == null)
        {
            Debug.LogError($"No ambience sound found for: {ambience}");
            return;
        }

        _ambienceAudioSource.clip = clip;
        // Loops until FadeOutAmbience stops it or another PlayAmbience call replaces the clip.
        _ambienceAudioSource.loop = true;
        _ambienceAudioSource.volume = volume;
        _ambienceAudioSource.Play();
    }

    /// <summary>
    /// Must be run with StartCoroutine. Each frame it takes startVolume·deltaTime/fadeTime off the
    /// volume. For example, starting at 0.3 with a fadeTime of 2 at 0.02 s per frame removes 0.003
    /// per frame and reaches zero after about 100 frames.
    /// </summary>
    public IEnumerator FadeOutAmbience(float fadeTime)
    {
        float startVolume = _ambienceAudioSource.volume;
        
        while (_ambienceAudioSource.volume > 0.0f)
        {            
            _ambienceAudioSource.volume -= startVolume * Time.deltaTime / fadeTime;

            yield return null;
        }

        _ambienceAudioSource.Stop();
        // Puts the volume back to its pre-fade level after stopping, so the source is not left
        // silent.
        _ambienceAudioSource.volume = startVolume;
    }
}
