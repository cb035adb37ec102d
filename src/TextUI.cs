/*
 * Shows each line TextManager sends in the dialogue panel, with the speaker, the text and italics
 * for story thoughts, and shows or hides the panel and the story log when TextManager's events
 * ask. Each line's callback is kept until the next line replaces it or the panel hides, and is
 * then run once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialogue view: shows what TextManager sends, the story log, and hides or shows itself when
/// the game mode asks for it.
/// </summary>
public class TextUI : Assets.Scripts.GameBehaviour
{
    public GameObject TextView;
    public Text NameText;
    public Text ContentText;
    public GameObject StoryLogView;
    public Text StoryLogText;

    private System.Action _textCallback;

    private void Awake()
    {
        _textManager.TextChangedEvent.AddListener((TextData text, System.Action callback) => ShowText(text, callback));
        _textManager.ShouldToggleTextViewEvent.AddListener((bool show, bool animate) =>
        {
            if (show) Show(animate);
            else Hide(animate);
        });
        _textManager.ShowStoryLogEvent.AddListener((List<TextData> log) => ShowStoryLog(log));
    }

    private void ShowText(TextData text, System.Action callback)
    {
        // The previous line's callback runs before this line takes its place, so a line replaced
        // without being hidden still completes.
        RunCallback();
        _textCallback = callback;

        NameText.text = text.CharacterName;
        ContentText.text = text.Content;
        ContentText.fontStyle = text.TextType == TextType.StoryThought ? FontStyle.Italic : FontStyle.Normal;
        TextView.SetActive(true);
    }

    public void Show(bool animate)
    {
        TextView.SetActive(true);
    }

    public void Hide(bool animate)
    {
        RunCallback();
        TextView.SetActive(false);
    }

    private void RunCallback()
    {
        // The field is cleared before the call, so a callback that shows another line cannot run
        // itself again through ShowText.
        System.Action callback = _textCallback;
        _textCallback = null;
        callback?.Invoke();
    }

    private void ShowStoryLog(List<TextData> log)
    {
        // Each entry becomes one "name: content" line; an empty log gives empty text.
        StoryLogText.text = string.Join("\n", log.Select(x => x.CharacterName + ": " + x.Content));
        StoryLogView.SetActive(true);
        GameState.StoryLogShowing = true;
    }

    public void CloseStoryLog()
    {
        StoryLogView.SetActive(false);
        StoryLogText.text = string.Empty;
        GameState.StoryLogShowing = false;
    }
}
