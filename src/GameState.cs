/*
 * Holds game-wide static flags shared across scenes and announces changes through UnityEvents.
 * Setting WaitingForAction to a real action blocks the story and switches to Exploration mode. The
 * mode and story-log setters fire their events on every assignment, even when the value is
 * unchanged.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Events;

public static class GameState
{
    public static UnityEvent CurrentModeToggled = new UnityEvent();
    public static UnityEvent StoryLogToggled = new UnityEvent();

    public enum GameMode
    {
        Dialog,
        Exploration,
        Summary
    }

    private static GameMode _currentMode;
    public static GameMode CurrentMode
    {
        get => _currentMode;
        set
        {
            _currentMode = value;
            CurrentModeToggled?.Invoke();
        }
    }

    public static UnityEvent WaitingForNewAction = new UnityEvent();
    private static Action _waitingForAction;
    public static Action WaitingForAction
    {
        get => _waitingForAction;

        set
        {
            Debug.Log($"Wait for action: {value}");

            _waitingForAction = value;
            // Clearing to None only stores the value; callers must restore CanStoryContinue and
            // the mode themselves.
            if (value != Action.None)
            {
                CanStoryContinue = false;
                // The mode change fires CurrentModeToggled before WaitingForNewAction, so mode
                // listeners see the new state first.
                CurrentMode = GameMode.Exploration;

                WaitingForNewAction?.Invoke();
            }
        }
    }

    public static bool CanStoryContinue { get; set; }

    /// <summary>
    /// The story log may open only outside Summary mode and while no choice, pause menu or phone is
    /// shown.
    /// </summary>
    public static bool CanShowStoryLog => CurrentMode != GameMode.Summary
                                                &&  !ChoiceVisible 
                                                &&  !PauseMenuVisible 
                                                &&  !PhoneShowing;

    public static bool ChoiceVisible { get; set; } = false;

    public static bool FastForwardOn { get; set; }

    public static bool PauseMenuVisible { get; set; } = false;

    public static bool PhoneShowing { get; set; } = false;

    private static bool _storyLogShowing = false;
    public static bool StoryLogShowing
    {
        get => _storyLogShowing;
        set
        {
            _storyLogShowing = value;
            StoryLogToggled?.Invoke();
        }
    }

    /// <summary>
    /// Writes the backing fields directly, so no events fire. Other flags such as CanStoryContinue
    /// and FastForwardOn keep their values.
    /// </summary>
    public static void ResetState()
    {
        _currentMode = GameMode.Dialog;
        _waitingForAction = Action.None;
    }
}
