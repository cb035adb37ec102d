/*
 * Drives an Ink story. Awake loads the compiled JSON, restores any saved state kept in a static
 * string, and binds the story's external functions to the character, scene, audio, phone and
 * action managers. Start shows the first line; PerformNextStep then either continues line by line
 * or, once choices are reached, builds one button per choice, and clicking a button picks that
 * choice and continues. Each line's Ink tags decide whether it is shown as dialogue, a thought, a
 * diary note or the day summary. Story, last choice and blackout id are static, so they outlive
 * scene reloads until ResetState clears them.
 */
using Assets.Scripts;
using Assets.Scripts.Laptop;
using Ink.Runtime;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InkManager : GameBehaviour
{
    public TextAsset InkJSONAsset;

    /// <summary>
    /// Static, rebuilt in every Awake from InkJSONAsset, then restored from StoryState when one was
    /// saved.
    /// </summary>
    private static Story story;

    /// <summary>
    /// JSON of the story state written by SaveState; being static it survives scene changes and is
    /// loaded by the next Awake.
    /// </summary>
    public static string StoryState;

    public Button ButtonPrefab;
    public VerticalLayoutGroup ButtonsLayout;

    /// <summary>
    /// Text of the last chosen option, used to strip its echo from the following line.
    /// </summary>
    static string _lastChoice;
    /// <summary>
    /// Ids of the last blackout and angry-animation calls; a repeated call carrying the same id is
    /// ignored, so each id acts once.
    /// </summary>
    static int _lastBlackoutCallId;
    static int _lastAngryAnimationCallId;

    #region Persisted variables

    int _relationshipStrength;
    int _mentalHealth;
    #endregion

    public enum ResearchSetupState
    {
        NoConversation,
        FoodConversation,
        VomitingConversation
    }

    enum InkTag
    {
        Thought,
        Stop,
        Summary,
        DiaryNote,
        NoText,
        ChangingScene
    }

    public bool CanDisplayNextLine => story.canContinue;
    public ResearchSetupState ResearchSetup { get; private set; }
    /// <summary>
    /// True only when the value's text is exactly 1, as an Ink integer 1 produces.
    /// </summary>
    public bool HasDoneResearch => story.variablesState["done_research"].ToString() == "1";

    void Awake()
    {
        story = new Story(InkJSONAsset.text);
        if (!string.IsNullOrEmpty(StoryState))
        {
            LoadState();
        }

        // All bindings are made here, before Start calls Continue for the first time.
        story.BindExternalFunction<string, string, string>("ShowCharacter", (name, position, mood) => _characterManager.ShowCharacter(name, position, mood, true));
        story.BindExternalFunction<string, string, string>("ShowCharacterNoAnimation", (name, position, mood) => _characterManager.ShowCharacter(name, position, mood, false));
        story.BindExternalFunction("HideCharacter", (string name) => _characterManager.HideCharacter(name));
        story.BindExternalFunction("ChangeMood", (string name, string mood) => _characterManager.ChangeMood(name, mood));

        story.BindExternalFunction<string>("ChangeScene", (scene) => _gameManager.ChangeScene(scene));
        story.BindExternalFunction<string, int, string>("BlackoutSceneSwitch", (scene, id, music) =>
        {
            // Same id as the previous blackout call: skip, so each id switches scenes once.
            if (_lastBlackoutCallId == id)
            {
                return;
            }

            _lastBlackoutCallId = id;
            _gameManager.ChangeScene(scene, null, true, music);
        });

        story.BindExternalFunction<string, string, int, string>("BlackoutSceneSwitchWithText", (scene, text, id, music) =>
        {
            if (_lastBlackoutCallId == id)
            {
                return;
            }

            _lastBlackoutCallId = id;
            _gameManager.ChangeScene(scene, text, true, music);
        });

        story.BindExternalFunction<int, string, string>("BlackoutSubscene", (id, message, music) =>
         {
             if (_lastBlackoutCallId == id)
             {
                 return;
             }

             _lastBlackoutCallId = id;
             _textManager.ToggleFastForward(false);
             _gameManager.BlackoutSubscene(message, music);
         });

        story.BindExternalFunction<string>("WaitForAction", actionName =>
        {
            // Sets the action that ForwardStoryItemMixin objects compare against.
            GameState.WaitingForAction = AwaitableAction.StringToAction(actionName);
        });
        story.BindExternalFunction<string>("TriggerAction", actionName =>
        {
            _gameManager.HandleAction(actionName);
        });

        story.BindExternalFunction<string>("SetDayTag", tag =>
        {
            SceneManager.CurrentSceneTag = tag;
        });

        story.BindExternalFunction<string, int>("ShowElement", (tag, delay) =>
        {
            SceneManager.RequestShowElement(tag, delay);
        });

        story.BindExternalFunction<string>("HideElement", tag =>
        {
            SceneManager.RequestHideElement(tag);
        });

        story.BindExternalFunction("AddTenseMusic", () => _audioManager.AddTenseMusic());
        story.BindExternalFunction("RemoveTenseMusic", () => _audioManager.RemoveTenseMusic());
        
        story.BindExternalFunction<string, int>("PlayAngryAnimation", (character, id) =>
        {
            if(_lastAngryAnimationCallId == id)
            {
                return;
            }

            _lastAngryAnimationCallId = id;
            _characterManager.PlayAngryAnimation(character);
        });

        story.BindExternalFunction<string, string>("PhoneNotification", (type, tag) => _phone.NotificationRequested(type, tag));
        story.BindExternalFunction("HidePhone", () => _phone.HidePhone());
        story.BindExternalFunction<string>("PlaySound", sound => _audioManager.PlaySound(sound));

        story.ObserveVariable("relationship_strength", (string arg, object value) =>
        {
            Debug.Log($"Relationship strength: { value}");
        });
        story.ObserveVariable("mental_health", (string arg, object value) => 
        {
            Debug.Log($"Mental health: { value}");
        });

        // Ink integers arrive boxed, hence the int cast; 0, 1 and 2 map to NoConversation,
        // FoodConversation and VomitingConversation.
        story.ObserveVariable("research_setup", (arg, value) => 
        {
            ResearchSetup = (ResearchSetupState)(int)value;
        });

        RefreshChoiceView();

        WebMDDatabase.GetRelevantResults();
    }

    // Start is called before the first frame update
    void Start()
    {
        PerformNextStep();
    }

    public string GetCurrentDiaryDayTag()
    {
        return story.currentTags.FirstOrDefault(x => x.Contains("day"));
    }

    void RefreshChoiceView()
    {
        // Buttons are left in place during the day summary, and nothing is done when no layout is
        // assigned.
        if (GameState.CurrentMode == GameState.GameMode.Summary || ButtonsLayout == null)
        {
            return;
        }

        foreach (Button button in ButtonsLayout.GetComponentsInChildren<Button>())
        {
            Destroy(button.gameObject);
        }

        GameState.ChoiceVisible = false;
    }

    void OnClickChoiceButton(Choice choice)
    {
        _clickOverlay?.gameObject.SetActive(true);
        // Remembered so DisplayNextLine can drop the echoed choice text from the next line.
        _lastChoice = choice.text;
        story.ChooseChoiceIndex(choice.index);

        RefreshChoiceView();
        DisplayNextLine();
    }

    public void PerformNextStep()
    {
        // While choices are shown, requests to advance are ignored until a button is pressed.
        if(GameState.ChoiceVisible)
        {            
            return;
        }

        // Lines are held back while the game manager is changing scenes; choices are shown only
        // when the story cannot continue.
        if (story.canContinue && !_gameManager.SceneChanging)
        {
            DisplayNextLine();
        }
        else if (story.currentChoices.Count > 0)
        {
            DisplayChoices();
        }
    }

    void DisplayNextLine()
    {
        string nextLine = story.Continue()?.Trim();

        // Blank lines and lines tagged notext are consumed without being shown.
        if (string.IsNullOrEmpty(nextLine) || HasTag(InkTag.NoText))
        {
            return;
        }

        // If the line begins with the last choice text, that prefix is cut: choice "Stay" and line
        // "Stay Okay" leave "Okay"; a line holding only the choice text moves straight on to the
        // next step.
        if (!string.IsNullOrEmpty(_lastChoice) && nextLine.StartsWith(_lastChoice))
        {
            nextLine = nextLine.Substring(_lastChoice.Length);
            nextLine = nextLine.TrimStart();
            if (string.IsNullOrEmpty(nextLine))
            {
                PerformNextStep();
                return;
            }
        }

        RunTalkingAnimation(nextLine);

        if (HasTag(InkTag.Stop))
        {
            _textManager.ToggleFastForward(false);
        }

        if (HasTag(InkTag.Summary))
        {
            _textManager.ToggleFastForward(false);
            // State is saved before the summary is shown; the summary text is the next story line,
            // read with a second Continue.
            SaveState();
            GameState.CurrentMode = GameState.GameMode.Summary;

            _phone.ShowDaySummary(story.Continue()?.Trim());
            return;
        }
        else if (HasTag(InkTag.DiaryNote))
        {
            // Diary notes go to a DiaryScript when one exists in the scene; otherwise the line
            // falls through to normal display.
            DiaryScript diary = FindObjectOfType<DiaryScript>();
            if (diary != null)
            {
                diary.DisplayText(nextLine);
                return;
            }
        }
        
        // Splits on the first colon only: "Guide: Wait: no" gives speaker "Guide" and text "Wait:
        // no"; a line without a colon has no speaker.
        var splitText = nextLine.Split(new[] { ':' }, 2);
        nextLine = splitText[splitText.Length - 1].Trim();

        _textManager.SetNewLine(new TextData
        {
            Content = nextLine,
            TextType = HasTag(InkTag.Thought) ? TextType.StoryThought : TextType.StoryDialogue,
            CharacterName = splitText.Length > 1 ? splitText[0] : string.Empty
        });
    }
    
    void RunTalkingAnimation(string text)
    {
        // Text before the first colon names the speaker; without a colon the split returns the
        // whole line, so nothing is animated.
        string[] splitName = text.Split(':');
        string character = splitName[0];

        if (character == text)
        {
            return;
        }

        if (splitName[1].Trim() == "...")
        {
            return;
        }

        // Length is measured on the untrimmed text after the colon: "Host: Hi there" gives " Hi
        // there", 9 characters, so Short; under 40 is Medium, anything longer is Long.
        var length = CharacterUI.SpeakingLength.Long;

        if (splitName[1].Length < 12)
        {
            length = CharacterUI.SpeakingLength.Short;
        }
        else if (splitName[1].Length < 40)
        {
            length = CharacterUI.SpeakingLength.Medium;
        }

        _characterManager.CharacterTalks(character, length);
    }

    bool HasTag(InkTag tag)
    {
        // InkTag names are lowercased to match the story's tags, so Thought matches the tag
        // thought.
        return story.currentTags.Contains(tag.ToString().ToLowerInvariant());
    }

    void DisplayChoices()
    {
        GameState.ChoiceVisible = true;

        // If buttons already exist only the flag is set, so repeated calls add no duplicates.
        if (ButtonsLayout.GetComponentsInChildren<Button>().Length > 0)
        {
            return;
        }

        for (int i = 0; i < story.currentChoices.Count; i++)
        {
            // The choice is held in a loop-local variable, so each button's handler captures its
            // own choice.
            Choice choice = story.currentChoices[i];
            var button = CreateChoiceView(choice.text.Trim());
            button.onClick.AddListener(delegate {
                OnClickChoiceButton(choice);
            });
        }
        _clickOverlay?.gameObject.SetActive(false);
    }

    // Creates a button showing the choice text
    Button CreateChoiceView(string text)
    {
        // Creates the button from a prefab
        Button choice = Instantiate(ButtonPrefab);
        choice.transform.SetParent(ButtonsLayout.transform, false);

        // Sets the text for the button
        Text choiceText = choice.GetComponentInChildren<Text>();
        choiceText.text = text;

        return choice;
    }

    public void SaveState()
    {
        StoryState = story?.state?.ToJson();
    }

    public void LoadState()
    {
        story?.state?.LoadJson(StoryState);
    }

    public string GetSavedState()
    {
        return story?.state?.ToJson();
    }

    // Jumps to a knot, should be used for debugging purposes.
    public void GoToKnot(string knotName)
    {
        story.ChoosePathString(knotName);
        PerformNextStep();
    }

    public static void ResetState()
    {
        story = null;
        _lastBlackoutCallId = 0;
        _lastChoice = string.Empty;
        StoryState = string.Empty;
    }

    public string GetGirlfriendName()
    {
        return story.variablesState["partner_name"].ToString();
    }
}
