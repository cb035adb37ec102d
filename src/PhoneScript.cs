/*
 * Drives the phone overlay. ShowPhone raises the frame over a background whose shader size grows,
 * and HidePhone lowers it and brings the widget back. One app window at a time is tracked for
 * opening and closing. Story flow is paused while the phone is up in dialog mode and resumed on
 * hide, and in summary mode hiding starts a new day. ShowDaySummary chains these steps to present
 * a summary note.
 */
using Assets.Scripts;
using Assets.Scripts.Phone;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhoneScript : GameBehaviour
{
    public GameObject Background;
    public GameObject PhoneFrame;
    /// <summary>
    /// The app window open now, or null; CloseApplication relies on it.
    /// </summary>
    private GameObject _openApplication;

    public NotesAppScript NotesApp;
    public GameObject SocialApp;
    public PhoneAppScript PhoneApp;
    public MessagesAppScript MessagesApp;

    /// <summary>
    /// Set while a day summary is being presented. HidePhone refuses to close during it only if a
    /// call is also running.
    /// </summary>
    private bool _summarySequenceRunning;

    private void Start()
    {
        MessagesApp.Initialize();
    }

    public void OpenApplication(GameObject application, System.Action callback = null)
    {
        // The window is made transparent before activating, shrunk to zero instantly and then made
        // opaque, so the 0.5 s scale-up with overshoot always starts from nothing.
        application.LeanAlpha(0.0f, 0.0f);
        application.SetActive(true);

        application.LeanScale(new Vector3(0.0f, 0.0f, 0.0f), 0.0f);
        application.LeanAlpha(1.0f, 0.0f);

        if (callback != null)
        {
            application.LeanScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).setEaseOutBack().setOnComplete(callback);
        }
        else
        {
            application.LeanScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f).setEaseOutBack();
        }

        _openApplication = application;
    }

    public void CloseApplication()
    {
        // With no app open, only the exit sound plays.
        if (_openApplication == null)
        {
            _audioManager.PlayUISound(UISFX.UISFXClip.PhoneButtonExit);

            return;
        }

        _audioManager.PlayUISound(UISFX.UISFXClip.PhoneButtonMenu);

        _openApplication.LeanScale(new Vector3(0.0f, 0.0f, 0.0f), 0.4f).setEaseInBack().setOnComplete(() => {
            _openApplication.LeanAlpha(0.0f, 0.0f);
            _openApplication.SetActive(false);
            _openApplication = null;
        });
    }

    public void ShowPhone(System.Action callback = null)
    {
        _audioManager.PlaySound(SFX.SFXClip.PhoneOpen);
        GameState.PhoneShowing = true;

        Image backgroundImage = Background.GetComponent<Image>();
        backgroundImage.material.SetFloat("_Size", 0.0f);
        Background.SetActive(true);

        // Drives the background material's _Size from 0 to 2 over one second; HidePhone runs the
        // same value back to 0.
        LeanTween.value(gameObject, 0f, 2f, 1f).setOnUpdate((float val) => {
            backgroundImage.material.SetFloat("_Size", val);
        });

        int midScreenY = Screen.height / 2;
        LeanTween.moveY(PhoneFrame, midScreenY, 0.5f).setEase(LeanTweenType.easeInSine).setOnComplete(callback);

        _textUI.Hide(true);

        if (GameState.CurrentMode == GameState.GameMode.Dialog)
        {
            GameState.CanStoryContinue = false;
        }
    }

    public void HidePhone(bool continueStory = true)
    {
        if (_summarySequenceRunning && PhoneApp.IsCalling)
        {
            return;
        }

        Image backgroundImage = Background.GetComponent<Image>();

        LeanTween.value(Background, 2f, 0f, 1f).setOnUpdate((float val) => {
            backgroundImage.material.SetFloat("_Size", val);
        }).setOnComplete(() => {
            Background.SetActive(false);
        });

        _audioManager.PlaySound(SFX.SFXClip.PhoneClose);

        int offScreenY = -Screen.height;
        LeanTween.moveY(PhoneFrame, offScreenY, 0.4f).setEase(LeanTweenType.easeInSine);

        // Show widget
        FindObjectOfType<PhoneWidgetScript>().ShowWidget();

        // Closing the phone in summary mode is what begins the next day.
        if (GameState.CurrentMode == GameState.GameMode.Summary)
        {
            _gameManager.StartNewDay();
        }

        GameState.CurrentModeToggled.Invoke();
        GameState.PhoneShowing = false;

        // The story resumes only in dialog mode, and only when the caller asks for it.
        if (GameState.CurrentMode == GameState.GameMode.Dialog && continueStory)
        {
            GameState.CanStoryContinue = true;
            _inkManager.PerformNextStep();
        }
    }

    public void ShowDaySummary(string summary)
    {
        _summarySequenceRunning = true;
        GameState.CanStoryContinue = false;

        // Any open message page and app are closed first, so the notes window is the one shown.
        MessagesApp.CloseMessage();
        CloseApplication();

        FindObjectOfType<PhoneWidgetScript>().HideWidget(false);
        NotesApp.OpenSummaryNote(summary);

        ShowPhone(() => {
            // The flag is cleared only once the notes window has finished scaling in.
            OpenApplication(NotesApp.gameObject, () => {  
                _summarySequenceRunning = false;
            });
        });
    }

    public void NotificationRequested(string type, string tag)
    {
        if (type == "message")
        {
            MessagesApp.ReceiveMessage(tag);

            // Rings even when the tag was already received and no message was added.
            FindObjectOfType<PhoneWidgetScript>().RingPhone();
        }
    }

    public PhoneSaveData GetSaveData()
    {
        // The static list itself is stored, not a copy.
        return new PhoneSaveData
        {
            ReceivedMessages = MessagesAppScript.ReceivedMessages
        };
    }

    public void RestoreSavedState(PhoneSaveData saveData)
    {
        if (saveData == null) return;

        MessagesApp.RestoreState(saveData.ReceivedMessages);
    }
}

[Serializable]
public class PhoneSaveData
{
    public List<Message> ReceivedMessages;
}
