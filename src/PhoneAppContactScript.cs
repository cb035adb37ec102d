/*
 * One contact in the phone app. It can be called only while the game is waiting for one of its
 * assigned actions; otherwise a click shows one of its refusal comments. Callability is recomputed
 * at start and on every WaitingForNewAction event, and the listener is removed when the object is
 * destroyed.
 */
using Assets.Scripts;
using Assets.Scripts.Phone;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PhoneAppContactScript : GameBehaviour
{
    public string Name;
    public Assets.Scripts.Action[] AssignedActions; // The actions that are open for this contact to be called
    private PhoneAppScript _phoneApp;
    public string[] NotCallingComments;
    private bool _callable;
    private int _lastShowedCommentIndex;

    private void Start()
    {
        _phoneApp = FindObjectOfType<PhoneAppScript>();
        UpdateItemActive();

        GameState.WaitingForNewAction.AddListener(UpdateItemActive);
    }

    private void OnDestroy()
    {
        GameState.WaitingForNewAction.RemoveListener(UpdateItemActive);
    }

    private void UpdateItemActive()
    {
        // Reset first, so a contact stays uncallable when nothing is awaited or the awaited action
        // is not one of its own.
        _callable = false;
        if (GameState.WaitingForAction != Assets.Scripts.Action.None)
        {
            if (AssignedActions.Contains(GameState.WaitingForAction))
            {
                _callable = true;
            }
        }
    }

    public void OnClick()
    {
        _audioManager.PlayUISound(UISFX.UISFXClip.PhoneClickRegular);

        if (_callable)
        {
            _phoneApp.CallPerson(Name, GameState.WaitingForAction);
        }
        else
        {
            // The int overload excludes the upper bound, so with 4 comments the index is 0 to 2. A
            // repeat of the last index moves one step: 2 becomes 1, and any other value goes up by
            // one, which stays below the excluded last item.
            int randomIndex = UnityEngine.Random.Range(0, NotCallingComments.Length - 1); // -1 as we don't want to use the last item

            if (_lastShowedCommentIndex == randomIndex && NotCallingComments.Length > 2) // So we don't get the same comment twice in a row
            {
                randomIndex = randomIndex == NotCallingComments.Length - 2 ? randomIndex - 1 : randomIndex + 1;
            }

            _textManager.DisplayComment(NotCallingComments[randomIndex]);
            _lastShowedCommentIndex = randomIndex;
        }
    }

    public void OnHoverStart()
    {
        _uiManager.UpdateCursorImage(UIManager.CursorImage.Interact);
    }

    public void OnHoverEnd()
    {
        _uiManager.UpdateCursorImage(UIManager.CursorImage.Default);
    }
}
