/*
 * Checks the game's rules piece by piece. Some tests build a component on a bare GameObject and
 * destroy it afterwards, while others start a full game through Play and issue commands.
 * GameState, SceneManager and the managers hold static state, so tests reset it first and run one
 * at a time. Log checks take a mark of Host.Log's length before acting and read only the messages
 * after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Audio;
using Assets.Scripts.Laptop;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Action = Assets.Scripts.Action;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules the jobs rest on, part by part.</summary>
public class RulesTests
{
    /// <summary>
    /// Skip(mark) drops the entries logged before the mark; with mark 5 and eight entries, it joins
    /// entries 5 to 7.
    /// </summary>
    private static string LogSince(int mark) => string.Join("\n", Host.Log.Skip(mark));

    [Fact]
    public void AwaitableActionMapsEachActionToItsKnotAndBack()
    {
        Assert.Equal("go_to_living_room", AwaitableAction.ActionToString(Action.GoToLivingRoom));
        Assert.Equal("go_to_bed_day_4", AwaitableAction.ActionToString(Action.GoToBedDay4));
        foreach (Action action in Enum.GetValues(typeof(Action)))
        {
            Assert.Equal(action, AwaitableAction.StringToAction(AwaitableAction.ActionToString(action)));
        }
        // An unmatched name such as this one gives None rather than an exception.
        Assert.Equal(Action.None, AwaitableAction.StringToAction("Go_To_Bed"));
    }

    [Fact]
    public void GameStateWaitingForAnActionSwitchesToExploration()
    {
        GameState.ResetState();
        GameState.CanStoryContinue = true;
        int modeChanges = 0, newActions = 0;
        UnityEngine.Events.UnityAction countMode = () => modeChanges++, countAction = () => newActions++;
        GameState.CurrentModeToggled.AddListener(countMode);
        GameState.WaitingForNewAction.AddListener(countAction);

        // Awaiting a real action switches to Exploration, stops the story from continuing and
        // fires each event once.
        GameState.WaitingForAction = Action.CleanPlates;
        Assert.Equal((GameState.GameMode.Exploration, false, 1, 1), (GameState.CurrentMode, GameState.CanStoryContinue, modeChanges, newActions));
        // Clearing the wait leaves the mode as it was and fires neither event again.
        GameState.WaitingForAction = Action.None;
        Assert.Equal((GameState.GameMode.Exploration, 1, 1), (GameState.CurrentMode, modeChanges, newActions));
        // The events are static, so listeners left attached would keep counting in later tests.
        GameState.CurrentModeToggled.RemoveListener(countMode);
        GameState.WaitingForNewAction.RemoveListener(countAction);

        GameState.ResetState();
        Assert.Equal((GameState.GameMode.Dialog, Action.None), (GameState.CurrentMode, GameState.WaitingForAction));
        GameState.ChoiceVisible = GameState.PauseMenuVisible = GameState.PhoneShowing = false;
        Assert.True(GameState.CanShowStoryLog);
        // Summary mode blocks the story log even with no overlay showing.
        GameState.CurrentMode = GameState.GameMode.Summary;
        Assert.False(GameState.CanShowStoryLog);
        GameState.ResetState();
        // Each flag is set alone and cleared again, so every assertion tests one flag in
        // isolation.
        foreach (Action<bool> flag in new Action<bool>[] { v => GameState.ChoiceVisible = v, v => GameState.PauseMenuVisible = v, v => GameState.PhoneShowing = v })
        {
            flag(true);
            Assert.False(GameState.CanShowStoryLog);
            flag(false);
        }
    }

    [Fact]
    public void SceneManagerRemembersObjectsElementsAndTheDay()
    {
        // The tag is stored capitalised, so "day3" reads back as "Day3".
        SceneManager.LoadState("day3", new Dictionary<string, bool>(), new List<string>());
        Assert.Equal("Day3", SceneManager.CurrentSceneTag);
        Assert.True(SceneManager.ShouldObjectBeActive(""));
        Assert.True(SceneManager.ShouldObjectBeActive("Cup"));
        // Disabling the same object twice keeps a single dictionary entry.
        SceneManager.RegisterDisabledObject("Cup");
        SceneManager.RegisterDisabledObject("Cup");
        Assert.False(SceneManager.ShouldObjectBeActive("Cup"));
        Assert.Single(SceneManager.GetObjectDictionary());

        SceneManager.RequestShowElement("Lamp", 0);
        SceneManager.RequestShowElement("Lamp", 0);
        Assert.Equal(new[] { "Lamp" }, SceneManager.ShowingElements);
        // A null element list on load keeps Lamp visible, unlike hiding it explicitly.
        SceneManager.LoadState("Day1", new Dictionary<string, bool>(), null);
        Assert.True(SceneManager.ShouldElementBeVisible("Lamp"));
        SceneManager.RequestHideElement("Lamp");
        Assert.False(SceneManager.ShouldElementBeVisible("Lamp"));
    }

    [Fact]
    public void CharacterManagerKeepsOneCharacterAPosition()
    {
        var manager = new GameObject("Stage").AddComponent<CharacterManager>();
        int added = 0, moods = 0;
        manager.CharacterAdded.AddListener((character, animation) => added++);
        manager.MoodChanged.AddListener(character => moods++);
        // The mark excludes messages that earlier tests left in the shared log.
        int mark = Host.Log.Count;

        manager.ShowCharacter("Alice", "Left", "Happy");
        // Repeating an identical show fires nothing; a new mood fires MoodChanged only.
        manager.ShowCharacter("Alice", "Left", "Happy");
        Assert.Equal((1, 0), (added, moods));
        manager.ShowCharacter("Alice", "Left", "Sad");
        Assert.Equal((1, 1), (added, moods));
        manager.ShowCharacter("Mom", "Right", "Fine");
        manager.ShowCharacter("Joe", "Center", "Fine");
        // The visible list is not in call order: Mom was shown before Joe.
        Assert.Equal(new[] { CharacterName.Alice, CharacterName.Joe, CharacterName.Mom }, manager.GetVisibleCharacters().Select(c => c.Name));
        Assert.Equal(Mood.Sad, manager.GetVisibleCharacters()[0].Mood);

        // Acting on a character who is not shown only logs; both messages are checked against the
        // same mark.
        manager.ChangeMood("Amanda", "Sad");
        manager.HideCharacter("Amanda");
        Assert.Contains("Character Amanda is not currently shown. Can't change their mood.", LogSince(mark));
        Assert.Contains("Character Amanda is not currently shown. Can't remove it.", LogSince(mark));
        manager.HideCharacter("Joe");
        // Hiding Joe frees Center, so Amanda is added: Alice, Mom, Joe and Amanda make four.
        manager.ShowCharacter("Amanda", "Center", "Happy");
        Assert.Equal(4, added);
        // Destroying the manager keeps it out of later FindObjectOfType lookups.
        Object.Destroy(manager.gameObject);
    }

    [Fact]
    public void InventoryHoldsEachItemOnce()
    {
        Play.Start("Kitchen");
        var inventory = Play.Only<InventoryManager>();
        // The second add only logs, so the inventory UI holds one Image.
        string log = Play.Do("call InventoryManager AddItem Milk", "call InventoryManager AddItem Milk");
        Assert.Contains("Item Milk has already been added to inventory!", log);
        Assert.Single(Play.Find("Inventory").GetComponentsInChildren<Image>());
        // Cheese has no sprite, so it is still held but adds no Image, as the empty check after
        // removing Milk shows.
        Assert.Contains("Item didn't have image or sprite was not assigned.", Play.Do("call InventoryManager AddItem Cheese"));
        Assert.True(inventory.Contains(HoldableTags.Cheese));
        // Removing the unknown Bowl only logs and leaves the inventory as it was.
        Assert.Contains("Item Bowl doesn't exist in inventory!", Play.Do("call InventoryManager RemoveItem Bowl"));
        Play.Do("call InventoryManager RemoveItem Milk");
        Assert.Empty(Play.Find("Inventory").GetComponentsInChildren<Image>());
        Assert.Equal(new[] { HoldableTags.Cheese }, InventoryManager.CurrentlyHeld);
    }

    [Fact]
    public void ForwardStoryItemRecordsOnlyItsAwaitedActionOnce()
    {
        Play.Start("LivingRoom");
        // With no action awaited, the laptop shows the story's line; awaiting a different action
        // gives the refusal line instead.
        Play.Do("click Items/Laptop");
        Assert.Equal("Good morning! I made coffee.", Play.Line);
        GameState.WaitingForAction = Action.CleanPlates;
        Play.Do("click Items/Laptop");
        Assert.Equal("My laptop. Not now.", Play.Line);

        GameState.WaitingForAction = Action.TakeLaptop;
        Assert.Contains("Recording action TakeLaptop", Play.Do("click Items/Laptop"));
        // After one recording and a trip back, awaiting TakeLaptop again records nothing and
        // leaves the wait in place.
        Play.Do("click Subscene/Back");
        GameState.WaitingForAction = Action.TakeLaptop;
        Assert.DoesNotContain("Recording action", Play.Do("click Items/Laptop"));
        Assert.Equal(Action.TakeLaptop, GameState.WaitingForAction);
    }

    [Fact]
    public void GameManagerRecordsOnlyTheAwaitedActionAndLocation()
    {
        Play.Start("Kitchen");
        GameState.WaitingForAction = Action.GoToLivingRoom;
        // Reloading the kitchen while the living room is awaited records nothing, since the
        // location does not match.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Kitchen");
        Assert.DoesNotContain("Recording action", Play.Do("wait 1"));
        Assert.Equal(Action.GoToLivingRoom, GameState.WaitingForAction);
        // Recording directly returns true, switches to Dialog and lets the story continue; 0.3
        // seconds later the next line shows and no hint is offered.
        Assert.True(Play.Only<GameManager>().RecordAction(Action.GoToLivingRoom));
        Assert.Equal((GameState.GameMode.Dialog, true), (GameState.CurrentMode, GameState.CanStoryContinue));
        Play.Do("wait 0.3");
        Assert.Equal("My laptop is here. Maybe I can look up what's wrong with her.", Play.Line);
        Assert.Null(Play.Only<GameManager>().GetCurrentHint());

        // With the tag already Day7, a new day keeps that tag and loads Bedroom after 1.5 seconds.
        SceneManager.CurrentSceneTag = "Day7";
        Play.Do("call GameManager StartNewDay", "wait 1.5");
        Assert.Equal(("Day7", "Bedroom"), (SceneManager.CurrentSceneTag, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name));
    }

    [Fact]
    public void WebMDDatabaseSplitsRelevantAndCommonIllnesses()
    {
        // Ids 0 to 9 split into five relevant and five common illnesses; id 10 throws.
        Assert.Equal(new[] { 0, 1, 6, 7, 8 }, WebMDDatabase.GetRelevantResults().Select(x => x.Id).OrderBy(x => x));
        Assert.Equal(new[] { 2, 3, 4, 5, 9 }, WebMDDatabase.GetCommonResults().Select(x => x.Id).OrderBy(x => x));
        Assert.Equal("Bulimia", WebMDDatabase.GetName(0));
        Assert.Throws<KeyNotFoundException>(() => WebMDDatabase.GetName(10));
    }

    [Fact]
    public void WebMDGivesRelevantResultsOnlyForExactlyTheRelevantSymptoms()
    {
        Play.Start("LivingRoom");
        // Knot jumps straight to take_laptop, as recording that action would; the commands then
        // zoom to the laptop, click its overlay and open the browser.
        Play.Knot("take_laptop");
        Play.Do("call GameManager ZoomToScene Laptop", "click ClickOverlay", "call LaptopItems/BrowserIcon OpenApplication");
        Play.Do("call Grid/Symptom OnClick", "call Grid/Symptom#2 OnClick", "call Grid/Symptom#3 OnClick", "call Grid/Symptom#4 OnClick");
        Play.Do("call BrowserApp/OnlineMD GoToResultsPage");
        // With these four symptoms the results page lists the common illnesses, in
        // GetCommonResults order.
        var results = Object.FindObjectsOfType<WebMDResultsListItem>().Select(r => r.GetComponentInChildren<Text>().text);
        Assert.Equal(WebMDDatabase.GetCommonResults().Select(x => x.Name), results);

        Play.Do("call BrowserApp/OnlineMD IrrelevantSymptomClicked");
        // The reply to an irrelevant symptom is one of two lines, so either is accepted.
        Assert.Contains(Play.Line, new[] { "That doesn't sound like her.", "No, that's not it." });
    }

    [Fact]
    public void SoundLookupsNeverRepeatAPressAndRefuseUnknownNames()
    {
        var sounds = new GameObject("Sounds");
        var uisfx = sounds.AddComponent<UISFX>();
        uisfx.LaptopClick = new[] { new AudioClip("A"), new AudioClip("B"), new AudioClip("C") };
        string last = null;
        // Thirty draws from three clips check that no clip repeats back to back and that the
        // volume stays 0.8.
        for (int i = 0; i < 30; i++)
        {
            var (clip, volume) = uisfx.GetAudio(UISFX.UISFXClip.LaptopClick);
            Assert.NotEqual(last, clip.name);
            Assert.Equal(0.8f, volume);
            last = clip.name;
        }
        var sfx = sounds.AddComponent<SFX>();
        Assert.Equal(SFX.SFXClip.DingDong, sfx.StringToEnum("DingDong"));
        // Enum lookup is case-sensitive and throws on a near miss.
        Assert.Throws<ArgumentException>(() => sfx.StringToEnum("Dingdong"));
        // None clips yield a null clip, while Music's lookup returns null itself for this value.
        Assert.Null(sfx.GetAudio(SFX.SFXClip.None).Item1);
        Assert.Null(sounds.AddComponent<Ambience>().GetAudio(Ambience.AmbienceClip.None).Item1);
        Assert.Null(sounds.AddComponent<Music>().GetAudio((Music.MusicClip)9));
        Object.Destroy(sounds);
    }

    [Fact]
    public void DiaryKeepsAShortNoteOnTheLeftPage()
    {
        var diary = new GameObject("Diary").AddComponent<DiaryScript>();
        diary.LeftPage = new GameObject("Left").AddComponent<Text>();
        diary.RightPage = new GameObject("Right").AddComponent<Text>();
        ((RectTransform)diary.LeftPage.transform).sizeDelta = new Vector2(300, 100);
        diary.LeftPage.fontSize = 20;
        // A 300 by 100 left page at font size 20 fits the short note, so the right page stays
        // empty.
        diary.DisplayText("Dear diary, a quiet day.");
        Assert.Equal(("Dear diary, a quiet day.", ""), (diary.LeftPage.text, diary.RightPage.text));
        Object.Destroy(diary.gameObject);
    }
}
