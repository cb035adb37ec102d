/*
 * Drives one on-screen character portrait. Init stores the character, its mood sprites and layout
 * values, then slides the portrait in from off screen. Awake subscribes to the scene's
 * CharacterManager events. Each handler filters on the stored character's name or position, then
 * slides the portrait out, swaps its mood sprite, starts or stops talking, or punches its scale.
 * While talking, Update cycles the mood's talking sprites at random intervals. The handlers read
 * _data, so they rely on Init having run.
 */
using Assets.Scripts;
using System;
using UnityEngine;
using UnityEngine.Events;

public class CharacterUI : GameBehaviour
{
    private Character _data;
    private CharacterMoods _moods;

    private float _initialOffsetX;
    private float _initialPositionX;
    /// <summary>
    /// Captured in Display after the start offset is applied, so Remove slides the portrait back to
    /// the exact point it entered from.
    /// </summary>
    private float _offScreenX;
    private float _onScreenX;

    private float _animationSpeed = 0.5f;
    private bool _animation = true;

    public enum SpeakingLength
    {
        Short,
        Medium,
        Long
    }

    private bool _isTalking = false;
    private float _talkingTime = 2f;
    private float _talkingDelay = 0.2f;
    private float _beenTalkingFor = 0;
    private float _timeSinceLastSpriteChange = 0;

    /// <summary>
    /// Index of the next talking sprite to show. It is wrapped with modulo just before use, so
    /// between frames it may equal the array length.
    /// </summary>
    private Sprite[] _talkingSprites;
    private int _currentSpriteIndex = 0;

    /// <summary>
    /// The manager and every delegate are kept so OnDestroy can remove the very same listener
    /// instances; anonymous delegates could not be unsubscribed otherwise.
    /// </summary>
    private CharacterManager _listenedManager;
    private UnityAction<Position> _onCharacterRemoved;
    private UnityAction<Character> _onMoodChanged;
    private UnityAction<CharacterName, SpeakingLength> _onStartedTalking;
    private UnityAction<CharacterName> _onStoppedTalking;
    private UnityAction<CharacterName> _onAngryAnimationRequested;

    /// <summary>
    /// Configures and immediately shows the portrait, so every value Display reads must be assigned
    /// before the call at the end.
    /// </summary>
    public void Init(Character data, float onScreenX, float initialPositionX, float initialOffsetX, float animationSpeed, bool animation, CharacterMoods moods)
    {
        _data = data;
        _moods = moods;
        _onScreenX = onScreenX;
        _initialPositionX = initialPositionX;
        _initialOffsetX = initialOffsetX;
        _animationSpeed = animationSpeed;
        _animation = animation;


        Display();
    }

    private void Awake()
    {
        var characterManager = _listenedManager = FindObjectOfType<CharacterManager>();
        characterManager.CharacterRemoved.AddListener
        (
            _onCharacterRemoved = delegate (Position characterPosition)
            {
                // Removal matches on position only, so whichever portrait holds that slot leaves,
                // whatever its name.
                if (characterPosition == _data.Position)
                {
                    Remove();
                }
            }
        );

        characterManager.MoodChanged.AddListener
        (
            _onMoodChanged = delegate (Character character)
            {
                // Both position and name must match. The new mood is copied in before UpdateSprite
                // reads it, and stopping the talking animation afterwards shows the new mood's
                // still sprite.
                if (_data.Position == character.Position && _data.Name == character.Name)
                {
                    _data.Mood = character.Mood;
                    UpdateSprite();
                    StopTalkingAnimation();
                }
            }
        );

        characterManager.StartedTalking.AddListener
        (
            _onStartedTalking = delegate (CharacterName characterName, SpeakingLength talkingLength)
            {
                if (_data.Name == characterName)
                {
                    StartTalkingAnimation(talkingLength);
                }
                else
                {
                    // When someone else starts talking, this portrait stops, so at most one
                    // talking animation runs per start event.
                    StopTalkingAnimation();
                }
            }
        );

        characterManager.StoppedTalking.AddListener
        (
            _onStoppedTalking = delegate (CharacterName characterName)
            {
                // The name is ignored, so every portrait stops talking.
                StopTalkingAnimation();
            }
        );

        characterManager.AngryAnimationRequested.AddListener
        (
            _onAngryAnimationRequested = delegate (CharacterName character)
            {
                if (_data.Name == character)
                {
                    PlayAngryAnimation();
                }
            }
        );
    }

    /// <summary>
    /// Remove destroys this object while the manager stays alive, so these listeners must be
    /// dropped or they would keep firing for a destroyed portrait.
    /// </summary>
    private void OnDestroy()
    {
        _listenedManager.CharacterRemoved.RemoveListener(_onCharacterRemoved);
        _listenedManager.MoodChanged.RemoveListener(_onMoodChanged);
        _listenedManager.StartedTalking.RemoveListener(_onStartedTalking);
        _listenedManager.StoppedTalking.RemoveListener(_onStoppedTalking);
        _listenedManager.AngryAnimationRequested.RemoveListener(_onAngryAnimationRequested);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            PlayAngryAnimation();
        }

        if (_isTalking)
        {
            _timeSinceLastSpriteChange += Time.deltaTime;
            if (_timeSinceLastSpriteChange > _talkingDelay)
            {
                _timeSinceLastSpriteChange = 0;

                // Wrapping here rather than after the increment keeps the index valid even if a
                // shorter sprite array was installed by a new StartTalkingAnimation call.
                _currentSpriteIndex %= _talkingSprites.Length;

                UpdateSprite(_talkingSprites[_currentSpriteIndex]);

                _currentSpriteIndex++;

                SetNewTalkingDelay();
            }

            _beenTalkingFor += Time.deltaTime;
            // Talking ends only once the minimum time has passed and the sprite just shown was
            // index 0 (the index has advanced to 1). The animation therefore stops on a cycle
            // boundary, possibly somewhat after _talkingTime.
            if (_beenTalkingFor > _talkingTime && _currentSpriteIndex == 1)
            {
                StopTalkingAnimation();
            }
        }
    }

    private void Display()
    {
        Debug.Log($"Display character {_data.Name} on position: {_data.Position} with mood: {_data.Mood}");

        // Starts at the given world X and then shifts the local X by the offset; the result is
        // remembered as the off-screen point.
        transform.position = new Vector3(_initialPositionX, GetComponentInParent<Transform>().position.y);
        transform.localPosition = new Vector3(transform.localPosition.x + _initialOffsetX, transform.localPosition.y);
        UpdateSprite();

        _offScreenX = transform.position.x;

        // With animation off, the tween gets zero duration. Under fast forward the slide is three
        // times quicker, so 0.5 s becomes about 0.167 s.
        float moveSpeed = 0;
        if (_animation)
        {
            moveSpeed = GameState.FastForwardOn ? _animationSpeed / 3 : _animationSpeed;
        }
        LeanTween.moveX(gameObject, _onScreenX, moveSpeed).setEase(LeanTweenType.linear);
    }

    public void UpdateSprite()
    {
        Sprite moodSprite = _moods.GetMoodSprite(_data.Mood);
        var image = GetComponent<UnityEngine.UI.Image>();
        image.sprite = moodSprite;
        image.preserveAspect = true;
    }

    public void UpdateSprite(Sprite sprite)
    {
        var image = GetComponent<UnityEngine.UI.Image>();
        image.sprite = sprite;
        image.preserveAspect = true;
    }

    private void StartTalkingAnimation(SpeakingLength length)
    {
        _talkingSprites = _moods.GetTalkingSpritesForMood(_data.Mood);
        // Minimum talking time per length: Short 0.5 s, Medium 1 s, Long 2 s. Under fast forward
        // these are halved, so Short becomes 0.25 s.
        switch (length)
        {
            case SpeakingLength.Short:
                _talkingTime = 0.5f;
                break;
            case SpeakingLength.Medium:
                _talkingTime = 1f;
                break;
            case SpeakingLength.Long:
                _talkingTime = 2f;
                break;
            default:
                break;
        }

        SetNewTalkingDelay();

        if (GameState.FastForwardOn)
        {
            _talkingTime /= 2;
        }

        _beenTalkingFor = 0;
        _isTalking = true;
    }

    private void SetNewTalkingDelay()
    {
        // A random interval keeps the swaps irregular: 0.15–0.25 s normally, 0.075–0.125 s under
        // fast forward.
        _talkingDelay = UnityEngine.Random.Range(0.15f, 0.25f);
        if (GameState.FastForwardOn)
        {
            _talkingDelay /= 2;
        }
    }

    private void StopTalkingAnimation()
    {
        _beenTalkingFor = 0;
        _isTalking = false;
        UpdateSprite();
    }

    private void Remove()
    {
        Debug.Log($"Remove character on position: {_data.Position}. _animationSpeed = {_animationSpeed}");

        // Leaving takes half the time under fast forward (0.5 s becomes 0.25 s), unlike the
        // one-third used on entry. The object is destroyed when the slide completes, which
        // triggers OnDestroy.
        float moveSpeed = GameState.FastForwardOn ? _animationSpeed / 2 : _animationSpeed;
        LeanTween.moveX(gameObject, _offScreenX, moveSpeed).setEase(LeanTweenType.linear).setOnComplete(() => Destroy(gameObject));
    }

    public void PlayAngryAnimation()
    {
        // The punch ease grows the portrait by 5% and springs it back over 0.4 s.
        LeanTween.scale(gameObject, new Vector3(1.05f, 1.05f, 1f), 0.4f).setEase(LeanTweenType.punch);
    }
}
