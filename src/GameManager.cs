/*
 * Coordinates scene flow and the story's awaited actions. On load it syncs CanStoryContinue with
 * the current mode, ensures an audio manager and plays the scene's ambience. After the cover fades
 * out, it checks whether the player reached the awaited location and, if so, resumes the dialog.
 * Scene changes fade the cover in, save the ink state and load the new scene, with SceneChanging
 * blocking overlapping ChangeScene requests. The other methods combine cover fades, delays and
 * jumps to ink knots.
 */
using Assets.Scripts;
using System.Threading.Tasks;
using UnityEngine;

public class GameManager : GameBehaviour
{
    public string GFName;

    public Coroutine SwitchSceneCoroutine;
    /// <summary>
    /// Set by ChangeScene. It is cleared at once when no load is needed, otherwise after a scene's
    /// cover finishes fading out in Start.
    /// </summary>
    public bool SceneChanging = false;

    public GameObject AudioManagerPrefab;

    public bool BlackoutInProgress;

    private void Awake()
    {
        // The story may progress only when the persisted mode is Dialog. Loading a scene while an
        // action is awaited keeps it blocked.
        GameState.CanStoryContinue = GameState.CurrentMode == GameState.GameMode.Dialog;

        // The audio manager prefab is instantiated only when none is found yet; the ambience call
        // below relies on one being reachable.
        if (_audioManager == null)
        {
            Instantiate(AudioManagerPrefab);
        }

        _audioManager.PlayAmbience(GetAmbienceClipForCurrentScene());
    }

    private void Start()
    {
        _uiManager.SceneCoverFadeOut(() =>
        {
            // Arriving at the awaited location counts as performing the action, so the story jumps
            // to that action's knot without further input.
            if(EnteredAwaitedLocation())
            {
                RecordAction(GameState.WaitingForAction);
            }
            SceneChanging = false;
        });

        GFName = _inkManager.GetGirlfriendName();
    }

    private bool EnteredAwaitedLocation()
    {
        var currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.ToLowerInvariant();

        // Only location actions are handled here. Any other awaited action, or a matching one in
        // the wrong scene, returns false.
        switch (GameState.WaitingForAction)
        {
            case Action.GoToKitchenDay2:
            case Action.GoToKitchenDay4:
                if(currentScene == "kitchen")
                {
                    Debug.Log("Entered kitchen. Recording action.");
                    return true;
                }
                break;
                
            case Action.GoToLivingRoom:
                if(currentScene == "livingroom")
                {
                    Debug.Log("Entered living room. Recording action.");
                    return true;
                }
                break;

            case Action.GetToSupermarketDay3NetflixAndChill:
                if(currentScene == "shopping")
                {
                    Debug.Log("Entered supermarket. Recording action.");
                    return true;
                }
                break;

            case Action.EnterBedroomDay4:
                if(currentScene == "bedroom")
                {
                    Debug.Log("Entered bedroom. Recording action.");
                    return true;
                }
                break;
        }

        return false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            var pMenu = FindObjectOfType<PauseMenu>();
            if (pMenu == null)
            {
                Debug.LogError("Pause menu could not be found");
                return;
            }
            pMenu.Toggle();
        }
    }

    public bool RecordAction(Action action)
    {
        Debug.Log($"Recording action {action}");

        // A mismatched action is rejected without touching state, so doing something the story
        // isn't waiting for has no effect.
        if (action != GameState.WaitingForAction)
        {
            return false;
        }

        GameState.CanStoryContinue = true;
        // Setting None only stores the value, so CanStoryContinue and the mode must be restored
        // here explicitly.
        GameState.WaitingForAction = Action.None;
        GameState.CurrentMode = GameState.GameMode.Dialog;

        _inkManager.GoToKnot(AwaitableAction.ActionToString(action));

        return true;
    }

    /// <summary>
    /// Same state changes as RecordAction, but without checking that the action is the awaited one.
    /// </summary>
    public void GoToAction(Action action)
    {
        Debug.Log($"Recording action {action}");

        GameState.CanStoryContinue = true;
        GameState.WaitingForAction = Action.None;
        GameState.CurrentMode = GameState.GameMode.Dialog;

        _inkManager.GoToKnot(AwaitableAction.ActionToString(action));
    }

    public void StartNewDay()
    {
        // Day1 to Day6 each advance by one. Day7 or any other tag is left unchanged.
        switch (SceneManager.CurrentSceneTag)
        {
            case "Day1":
                SceneManager.CurrentSceneTag = "Day2";
                break;
            case "Day2":
                SceneManager.CurrentSceneTag = "Day3";
                break;
            case "Day3":
                SceneManager.CurrentSceneTag = "Day4";
                break;
            case "Day4":
                SceneManager.CurrentSceneTag = "Day5";
                break;
            case "Day5":
                SceneManager.CurrentSceneTag = "Day6";
                break;
            case "Day6":
                SceneManager.CurrentSceneTag = "Day7";
                break;
            default:
                break;
        }
        GameState.CanStoryContinue = true;
        // Calls LoadNextScene directly with a long switch and the new-day flag, so ChangeScene's
        // SceneChanging check is not applied.
        LoadNextScene("bedroom", true, true, "Next morning...");
    }

    public void ChangeScene(string name, string text = null, bool longSwitch = false, string music = null)
    {
        Debug.Log($"ChangeScene start: {name}");
        if (SceneChanging)
        {
            Debug.Log("ChangeScene. Scene already changing");
            return;
        }

        SceneChanging = true;
        _textManager.ToggleFastForward(false);
        // The active scene is reloaded only for a long switch. The non-short-circuit | evaluates
        // both sides but gives the same result as ||.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != name | longSwitch)
        {
            LoadNextScene(name, longSwitch, false, text, music);
        }
        else
        {
            Debug.Log("ChangeScene. Active scene is the same as the requested one");
            SceneChanging = false;
        }
    }

    public void LoadNextScene(string name, bool longSwitch, bool newDay, string message = null, string music = null)
    {
        Debug.Log($"LoadNextScene start: {name}");
        // Ambience fades out over 0.5 s while the cover fades in.
        StartCoroutine(_audioManager.FadeOutAmbience(0.5f));
        if (!string.IsNullOrEmpty(music))
        {
            _audioManager.PlaySound(music);
        }
        _uiManager.SceneCoverFadeIn
        (
            message,
            async () =>
            {
                // Runs once the cover is in. New days return to Dialog mode, long switches hold
                // the covered screen one more second, and the ink state is saved before LoadScene.
                if (newDay)
                {
                    GameState.CurrentMode = GameState.GameMode.Dialog;
                }
                if (longSwitch)
                {
                    await Task.Delay(1000);
                }
                _inkManager.SaveState();
                UnityEngine.SceneManagement.SceneManager.LoadScene(name);
            }
        );
    }

    public void BlackoutSubscene(string message, string music)
    {
        // Set before the fade and cleared only after the cover has faded back out, so it spans the
        // whole blackout.
        BlackoutInProgress = true;

        if (!string.IsNullOrEmpty(music))
        {
            _audioManager.PlaySound(music);
        }

        _uiManager.SceneCoverFadeIn
        (
            message,
            async () =>
            {
                // The story advances one step while the screen stays covered, 1.2 s after the
                // fade-in completes.
                await Task.Delay(1200);
                _inkManager.PerformNextStep();

                _uiManager.SceneCoverFadeOut(() => BlackoutInProgress = false);
            }
        );
    }

    public void ZoomToScene(string sceneName)
    {
        // The subscene switch happens while its cover is fully in, hiding the change.
        _uiManager.SubsceneCoverFadeIn(() =>
        {
            _subsceneManager.SetCurrentScene(sceneName);

            _uiManager.SubsceneCoverFadeOut(null);
        });
    }

    public string GetCurrentHint()
    {
        if (GameState.WaitingForAction == Action.None)
        {
            return null;
        }

        // Hints are knot names built from the awaited action's string form, the same form
        // RecordAction jumps to.
        return "before_action_" + AwaitableAction.ActionToString(GameState.WaitingForAction);
    }

    public void HandleAction(string action)
    {
        switch (action)
        {
            // Covers the scene, clears the subscene and jumps to the knot of the same name,
            // pausing 400 ms before and after. Any other action string is ignored.
            case "research_interrupted":
                _uiManager.SceneCoverFadeIn(null, async () =>
                {
                    await Task.Delay(400);
                    _subsceneManager.SetCurrentScene(null);
                    _inkManager.GoToKnot(action);
                    await Task.Delay(400);
                    _uiManager.SceneCoverFadeOut(null);
                });

                break;

            default:
                {
                    break;
                }
        }
    }

    public Ambience.AmbienceClip GetAmbienceClipForCurrentScene()
    {
        string currentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.ToLowerInvariant();

        // Scene names are lowercased first. Unknown scenes log an error and get AmbienceClip.None.
        switch (currentScene)
        {
            case "livingroom":
                return Ambience.AmbienceClip.LivingRoom;
            case "kitchen":
                return Ambience.AmbienceClip.FridgeClosed;
            case "bedroom":
                return Ambience.AmbienceClip.Bedroom;
            case "bathroom":
                return Ambience.AmbienceClip.Bathroom;
            case "shopping":
                return Ambience.AmbienceClip.Grocery;
            case "park":
                return Ambience.AmbienceClip.Park;
            case "restaurant":
                return Ambience.AmbienceClip.Restaurant;

            default:
                Debug.LogError($"No ambience selected for current scene: {currentScene}");
                return Ambience.AmbienceClip.None;
        }
    }
}
