/*
 * Resets the game's static state, points its save location at a per-process temporary folder, and
 * starts an example player on a scene. Tests then drive that player with text commands and read
 * back the UI and the log. Start must run before Do or Knot, because both call the player it
 * stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Starts a fresh game in the example player and plays commands in it.</summary>
public static class Play
{
    /// <summary>
    /// Including the process id keeps separate test processes out of each other's folder.
    /// </summary>
    public static readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    private static Player _player;

    public static string Start(string scene)
    {
        // The folder must exist before the delete below, which would fail on a missing directory;
        // File.Delete itself does nothing when the save file is absent.
        Directory.CreateDirectory(Path.Combine(Folder, "Documents"));
        Environment.SetEnvironmentVariable("HOME", Folder);
        Application.persistentDataPath = Folder;
        File.Delete(Path.Combine(Folder, "savedata.save"));
        GameState.ResetState();
        GameState.FastForwardOn = GameState.ChoiceVisible = GameState.PauseMenuVisible = GameState.PhoneShowing = false;
        InventoryManager.ClearInventory();
        InkManager.ResetState();
        InkManager.StoryState = null;
        SceneManager.LoadState("Day1", new Dictionary<string, bool>(), new List<string>());
        TextManager.TextLog.Clear();
        NotesAppScript.SeenSummaries = null;
        MessagesAppScript.ReceivedMessages.Clear();
        CharacterManager.CharactersToLoad = null;
        SubsceneManager.SubsceneToRestore = null;
        Host.QuitRequested = false;
        _player = new Player(scene);
        return _player.Output();
    }

    /// <summary>Plays the commands; returns what the game logged meanwhile.</summary>
    public static string Do(params string[] commands) => string.Concat(commands.Select(c => _player.Execute(c)));

    public static GameObject Find(string path) => Player.Find(path);
    public static T Get<T>(string path) => Find(path).GetComponent<T>();
    /// <summary>
    /// Matches by path suffix, so "Items/Laptop" finds an active object at any depth whose path
    /// ends that way.
    /// </summary>
    public static bool Shows(string path) => Host.Objects.Any(g => g.activeInHierarchy && Player.PathOf(g).EndsWith(path));
    public static string Line => Get<Text>("TextView/Content").text;
    /// <summary>
    /// Last throws if the log is empty.
    /// </summary>
    public static string Logged => TextManager.TextLog.Last().Content;
    public static T Only<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>Goes to a knot of the story, as the story does when an awaited action is recorded.</summary>
    public static string Knot(string knot) => Do($"call InkManager GoToKnot {knot}");
}
