/*
 * Tracks the current text line and reports text changes, text-view visibility and the story log to
 * listeners through UnityEvents that are created on first use. Start subscribes to game-mode
 * toggles and applies the current mode once without animation. While fast-forward is on, Update
 * steps the ink story at a fixed interval. SetNewLine writes each non-empty line to a text file in
 * the user's documents folder and adds it to a static log before notifying listeners, while
 * DisplayComment only notifies listeners.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class TextData
{
	public string Content;
	public string CharacterName;
	public TextType TextType;
}

[Serializable]
public class TextChanged : UnityEvent<TextData, Action> { }
[Serializable]
public class ShouldToggleTextView : UnityEvent<bool, bool> { }
[Serializable]
public class ShowStoryLog : UnityEvent<List<TextData>> { }

public class TextManager : Assets.Scripts.GameBehaviour
{
	public DateTime Initialized;

	private float _fastForwardDelay = 0.1f;
	private TextData _currentText;
	/// <summary>
	/// Static, so every TextManager instance shares one log; the static constructor creates it.
	/// </summary>
	public static List<TextData> TextLog;

	private float _timeSinceLastLine;

	#region Events
	private TextChanged _textChangedEvent;
	private ShouldToggleTextView _shouldToggleTextViewEvent;
	private ShowStoryLog _showStoryLogEvent;

	/// <summary>
	/// Created on first access, so a listener can subscribe before this component raises the event.
	/// </summary>
	public TextChanged TextChangedEvent { get {
			return _textChangedEvent ?? (_textChangedEvent = new TextChanged());
		} }
	public ShouldToggleTextView ShouldToggleTextViewEvent { get {
			return _shouldToggleTextViewEvent ?? (_shouldToggleTextViewEvent = new ShouldToggleTextView());
		} }
	public ShowStoryLog ShowStoryLogEvent { get {
			return _showStoryLogEvent ?? (_showStoryLogEvent = new ShowStoryLog());
		} }
	#endregion

	static TextManager()
	{
		TextLog = TextLog ?? new List<TextData>();
	}

	void Start()
	{
		Initialized = DateTime.Now;

		// The lambda calls with the default argument, so later mode changes animate the view,
		// while the first call below does not.
		GameState.CurrentModeToggled.AddListener(() => HandleNewGameMode());

		HandleNewGameMode(false);
	}

	void Update()
	{
		if (GameState.FastForwardOn)
		{
			// The frame that fires a step adds no deltaTime, so at 60 fps with the 0.1 s delay a
			// step fires about every seventh frame.
			if (_timeSinceLastLine >= _fastForwardDelay)
			{
				// With no next line, fast-forward is switched off, but PerformNextStep still runs
				// this one last time.
				if (!_inkManager.CanDisplayNextLine)
				{
					ToggleFastForward(false);
				}
				_inkManager.PerformNextStep();
				_timeSinceLastLine = 0;
			}
			else
			{
				_timeSinceLastLine += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Handles the new game mode, will be called when the game mode is toggled
	/// </summary>
	/// <param name="animate">Whether the text view toggle is animated</param>
	private void HandleNewGameMode(bool animate = true)
	{
		// Exploration and Summary both stop fast-forward and hide the view, and Dialog shows it;
		// any other mode changes nothing.
		switch (GameState.CurrentMode)
		{
			case GameState.GameMode.Dialog:
				ShouldToggleTextViewEvent.Invoke(true, animate);
				break;
			case GameState.GameMode.Exploration:
				ToggleFastForward(false);
				ShouldToggleTextViewEvent.Invoke(false, animate);
				break;
			case GameState.GameMode.Summary:
				ToggleFastForward(false);
				ShouldToggleTextViewEvent.Invoke(false, animate);
				break;
		}
	}

	/// <summary>
	/// Toggles the fast forward mode
	/// </summary>
	/// <param name="fastForward">If set to <c>true</c> fast forward.</param>
	public void ToggleFastForward(bool fastForward)
	{
		GameState.FastForwardOn = fastForward;
	}

	/// <summary>
	/// Displaies the comment.
	/// </summary>
	/// <param name="comment">Comment.</param>
	/// <param name="callback">Callback when completed.</param>
	public void DisplayComment(string comment, Action callback = null)
	{
		// Comments skip the log and the file, and the callback goes to the TextChanged listeners.
		_currentText = new TextData()
		{
			Content = comment,
			TextType = TextType.Comment,
			CharacterName = "Me",
		};

		TextChangedEvent.Invoke(_currentText, callback);
	}

	public void SetNewLine(TextData text)
	{
		// Null or empty content is ignored, but a null text object throws here.
		if (string.IsNullOrEmpty(text.Content))
			return;
		Debug.Log("Set new line " + text.Content);
		_currentText = text;
		// The file write comes first, so an IO exception stops the line from reaching the log and
		// the listeners.
		AddLineToTextLog(text);
		// Stores the reference itself, so later changes to the object also appear in the log.
		TextLog.Add(text);
		TextChangedEvent.Invoke(text, null);
	}

	public void StoryLogRequested()
	{
		if (!GameState.CanShowStoryLog)
			return;
		// Listeners get the live list and not a copy.
		ShowStoryLogEvent.Invoke(TextLog);
	}

	public void ToggleTextView(bool value)
	{
		ShouldToggleTextViewEvent.Invoke(value, true);
	}

	private void AddLineToTextLog(TextData text)
	{

		// The path is built and the file is opened for every line; File.AppendText creates the
		// file if it is missing.
		string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		string filePath = documentsPath + "/GuiltFree_DemoLog.txt";
		using (StreamWriter w = File.AppendText(filePath))
		{
			w.WriteLine(text.CharacterName + ": " + text.Content);
			w.Close();
		}
	}
}
