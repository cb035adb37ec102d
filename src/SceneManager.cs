/*
 * Static scene state shared across the game: the current scene tag, a register of story objects
 * switched off by tag, and the elements that should be showing. Show and hide requests go through
 * events that scene objects react to. LoadState replaces all three pieces of state from a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable]
public class ShowElementRequestedEvent : UnityEvent<string> { }

[Serializable]
public class HideElementRequestedEvent : UnityEvent<string> { }

public static class SceneManager
{
    public static Dictionary<string, Sprite> Scenes;

    // For player inventory
    public static ItemEnabledRequested InventoryItemRequested = new ItemEnabledRequested();

    // For overall scene elements
    public static ShowElementRequestedEvent ShowElementRequested = new ShowElementRequestedEvent();
    public static HideElementRequestedEvent HideElementRequested = new HideElementRequestedEvent();

    // Story based items

    private static Dictionary<string, bool> ActiveObjectRegister = new Dictionary<string, bool>(); // For tracking whether non inventory items are meant to be visible

    private static string _currentSceneTag;
    public static string CurrentSceneTag
    {
        get
        {
            return _currentSceneTag;
        }
        set
        {
            // The first letter is upper-cased, so "day2" becomes "Day2"; the value must be
            // non-empty for First to succeed.
            char firstLetter = value.First();
            _currentSceneTag = firstLetter.ToString().ToUpper() + value.Substring(1);
        }
    }

    public static List<string> ShowingElements { get; set; }

    static SceneManager()
    {
        // Init current scene as Day1
        CurrentSceneTag = CurrentSceneTag ?? "Day1";
        ShowingElements = new List<string>();
    }

    public static void RegisterDisabledObject(string tag)
    {
        if (ActiveObjectRegister.ContainsKey(tag))
        {
            ActiveObjectRegister[tag] = false;
        }
        else
        {
            ActiveObjectRegister.Add(tag, false);
        }
    }

    public static bool IsObjectEnabled(string tag)
    {
        // A tag that was never registered counts as enabled; only a tag stored as false is off.
        return !ActiveObjectRegister.ContainsKey(tag) || ActiveObjectRegister[tag];
    }

    public static bool ShouldObjectBeActive(string tag)
    {
        // Objects without a tag are always active.
        if (string.IsNullOrEmpty(tag)) return true;

        return IsObjectEnabled(tag);
    }

    public static Dictionary<string, bool> GetObjectDictionary()
    {
        return ActiveObjectRegister;
    }

    public static void LoadState(string sceneTag, Dictionary<string, bool> items, List<string> visibleElements)
    {
        CurrentSceneTag = sceneTag;
        // The saved dictionary is used as is, so later registrations write into it; a null element
        // list keeps the current one.
        ActiveObjectRegister = items;
        ShowingElements = visibleElements == null ? ShowingElements : visibleElements;
    }

    public static async void RequestShowElement(string tag, int delay)
    {
        // The tag is added before the wait, so a repeat request during the delay is ignored and
        // ShouldElementBeVisible already reports it. If RequestHideElement removes it during the
        // delay, which is in milliseconds, the show event is skipped.
        if (ShowingElements.Contains(tag)) return;

        ShowingElements.Add(tag);
        await Task.Delay(delay);
        if (!ShowingElements.Contains(tag)) return;

        ShowElementRequested.Invoke(tag);
    }

    public static void RequestHideElement(string tag)
    {
        if (ShowingElements.Contains(tag))
        {
            ShowingElements.Remove(tag);
        }

        // The hide event fires even for a tag that was not showing.
        HideElementRequested.Invoke(tag);
    }

    public static bool ShouldElementBeVisible(string tag)
    {
        return ShowingElements.Contains(tag);
    }
}
