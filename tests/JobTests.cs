/*
 * Drives the game through scripted input in the example player and checks its visible state, story
 * text, logs and static game state after each step. Each test begins with Play.Start on a named
 * scene, which returns the log produced while it starts. Play.Knot then moves the story to a named
 * knot, and Play.Do runs command strings such as click, wait, call, key, hover, press, release and
 * mouse in order, returning the log they produce. Play.Line, Play.Logged, Find, Get, Shows and
 * Only read back text and scene objects by slash-separated path. Static state on GameState,
 * SceneManager, InventoryManager, TextManager and NotesAppScript is read directly and sometimes
 * set to force a case.
 */
using System.IO;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Action = Assets.Scripts.Action;

/// <summary>One test a job of JOBS.md, played in the example player.</summary>
public class JobTests
{
    /// <summary>
    /// The name of Unity's active scene. Tests read it only after a wait command, so that a scene
    /// change they triggered has had time to finish.
    /// </summary>
    private static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    /// <summary>
    /// Asserts compare this name either exactly or by prefix, as with JoeFineTalking and
    /// AliceHappy.
    /// </summary>
    private static string Sprite(string path) => Play.Get<Image>(path).sprite.name;
    /// <summary>
    /// Builds count copies of the ClickOverlay click and runs them in one Play.Do call, returning
    /// their joined log. In AdvanceDialogue each such click moves the story on by one line.
    /// </summary>
    private static string Clicks(int count) => Play.Do(Enumerable.Repeat("click ClickOverlay", count).ToArray());

    /// <summary>In the living room, zoomed into the laptop while the story waits for the bulimia page.</summary>
    private static void OpenLaptop()
    {
        // The go_to_living_room knot puts the story where the laptop can be reached.
        Play.Start("LivingRoom");
        Play.Knot("go_to_living_room");
        // The order matters: first the dialogue, then the laptop item, then the dialogue again.
        // The assert that follows stops every laptop test early if the story is not then waiting
        // for LandOnBulimiaPage.
        Play.Do("click ClickOverlay", "click Items/Laptop", "click ClickOverlay");
        Assert.Equal(Action.LandOnBulimiaPage, GameState.WaitingForAction);
    }

    [Fact]
    public void StoryStartsWithTheScene()
    {
        // Kitchen opens on Alice's greeting with its ambience looping at 0.3 and the scene cover
        // fully transparent. GameManager.GFName holds the same name shown in the text view.
        string log = Play.Start("Kitchen");
        Assert.Equal("Alice", Play.Get<Text>("TextView/Name").text);
        Assert.Equal("Good morning! I made coffee.", Play.Line);
        Assert.Contains("[audio] Ambience plays FridgeClosed at volume 0.3, looping", log);
        Assert.Equal(0f, Play.Get<Image>("SceneCover").color.a);
        Assert.Equal("Alice", Play.Only<GameManager>().GFName);

        // Attic has no ambience, so its start log carries an error that names the scene in lower
        // case, and no ambience plays.
        log = Play.Start("Attic");
        Assert.Contains("Error: No ambience selected for current scene: attic", log);
        Assert.DoesNotContain("Ambience plays", log);
    }

    [Fact]
    public void AdvanceDialogue()
    {
        Play.Start("Kitchen");
        // One click moves from Alice's line to the player's thought. The thought is shown in
        // italics, stored in TextManager.TextLog as StoryThought and appended as "Me: ..." to
        // GuiltFree_DemoLog.txt in the Documents folder.
        Clicks(1);
        Assert.Equal("Me", Play.Get<Text>("TextView/Name").text);
        Assert.Equal("She looks tired today.", Play.Line);
        Assert.Equal(FontStyle.Italic, Play.Get<Text>("TextView/Content").fontStyle);
        Assert.Equal(TextType.StoryThought, TextManager.TextLog.Last().TextType);
        Assert.Contains("Me: She looks tired today.", File.ReadAllText(Path.Combine(Play.Folder, "Documents", "GuiltFree_DemoLog.txt")));
        Clicks(1);
        Assert.StartsWith("JoeFineTalking", Sprite("Characters/Character#2"));

        // With WaitingForAction forced to CleanPlates, the next click still yields Joe's line,
        // which is read through Play.Logged rather than Play.Line.
        GameState.WaitingForAction = Action.CleanPlates;
        Clicks(1);
        Assert.Equal("Morning! I just came by to drop off your keys.", Play.Logged);
    }

    [Fact]
    public void Choices()
    {
        Play.Start("Kitchen");
        // After one click the day1.ask knot reaches a choice. While its two buttons show,
        // ClickOverlay is hidden, so a click cannot skip past the choice.
        Play.Knot("day1.ask");
        Clicks(1);
        var buttons = Play.Find("Choices").GetComponentsInChildren<Button>();
        Assert.Equal(new[] { "Are you alright?", "Let it go" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
        Assert.False(Play.Shows("ClickOverlay"));

        // A path with no #n suffix names the first match and #2 the second, so this clicks the
        // first option. Picking it removes every button, follows that option's branch and shows
        // the overlay again.
        Play.Do("click Choices/ChoiceButton");
        Assert.Empty(Play.Find("Choices").GetComponentsInChildren<Button>());
        Assert.Equal("You have barely eaten all week.", Play.Line);
        Assert.True(Play.Shows("ClickOverlay"));
    }

    [Fact]
    public void CharactersOnStage()
    {
        Play.Start("Kitchen");
        var alice = Play.Find("Characters/Character");
        Assert.StartsWith("AliceHappy", Sprite("Characters/Character"));
        // Positions are in pixels: Alice stands at 480 and Joe's right slot is at 1440, a quarter
        // and three quarters of a 1920-wide screen.
        Assert.Equal(480f, alice.transform.position.x, 1);
        Clicks(1);
        string log = Clicks(1);
        Assert.Contains("Display character Joe on position: Right with mood: Fine", log);
        Assert.Equal(1440f, Play.Find("Characters/Character#2").transform.position.x, 1);
        // The third click changes Joe's mood sprite while Alice's scale stays at 1. The fourth
        // click hides Joe.
        Clicks(1);
        Assert.Equal("JoeSurprised", Sprite("Characters/Character#2"));
        Assert.Equal(1f, alice.transform.localScale.x, 2);
        Clicks(1);
        Assert.False(Play.Shows("Characters/Character#2"));

        // ShowCharacter parses the name and the mood from strings into enums and logs any value
        // that fails. A position that is already taken is refused, so after the three calls only
        // Alice's CharacterUI remains.
        Assert.Contains("Failed to parse character name to enum: Bob", Play.Do("call CharacterManager ShowCharacter Bob Right Happy"));
        Assert.Contains("Failed to parse character mood to enum: Angry", Play.Do("call CharacterManager ShowCharacter Mom Right Angry"));
        Assert.Contains("Another character is already showing", Play.Do("call CharacterManager ShowCharacter Mom Left Happy"));
        Assert.Single(Object.FindObjectsOfType<CharacterUI>());
    }

    [Fact]
    public void AwaitedActions()
    {
        Play.Start("Kitchen");
        // After the cook knot, two clicks hand control to the player: the mode becomes
        // Exploration, the text view is hidden and the hint key names the awaited action.
        Play.Knot("cook");
        Clicks(2);
        Assert.Equal(GameState.GameMode.Exploration, GameState.CurrentMode);
        Assert.False(Play.Shows("TextUI/TextView"));
        var gameManager = Play.Only<GameManager>();
        Assert.Equal("before_action_go_to_living_room", gameManager.GetCurrentHint());
        // RecordAction returns false for any action other than the awaited one and leaves
        // WaitingForAction unchanged.
        Assert.False(gameManager.RecordAction(Action.CleanPlates));
        Assert.Equal(Action.GoToLivingRoom, GameState.WaitingForAction);

        // Clicking the door records GoToLivingRoom and loads LivingRoom. The 1.5 second wait lets
        // the change finish before the first line there and Dialog mode are checked.
        string log = Play.Do("click Items/LivingRoomDoor", "wait 1.5");
        Assert.Equal("LivingRoom", Scene);
        Assert.Contains("Entered living room. Recording action.", log);
        Assert.Equal("My laptop is here. Maybe I can look up what's wrong with her.", Play.Line);
        Assert.Equal(GameState.GameMode.Dialog, GameState.CurrentMode);
    }

    [Fact]
    public void ItemsArePickedUpAndForwardTheStory()
    {
        Play.Start("Kitchen");
        // Before the day1.plates knot the plates cannot be picked up, so the click leaves them in
        // place.
        Play.Do("click Items/Plates");
        Assert.True(Play.Shows("Items/Plates"));
        Play.Knot("day1.plates");
        Clicks(1);
        // The sink refuses until the plates are held. Picking them up puts the Plates sprite in
        // the inventory slot and hides the scene item.
        Play.Do("click Items/Sink");
        Assert.Equal("I need to pick up the plates first.", Play.Line);
        Play.Do("click Items/Plates");
        Assert.Equal("Plates", Sprite("Inventory/InventoryItem"));
        Assert.False(Play.Shows("Items/Plates"));
        // Using the held plates on the sink plays WashDishes, moves the story on and empties the
        // inventory.
        string log = Play.Do("click Items/Sink");
        Assert.Contains("plays WashDishes", log);
        Assert.Equal("Thanks! Could you cut some fruit for us?", Play.Line);
        Assert.False(Play.Shows("Inventory/InventoryItem"));

        // After a direct reload of Kitchen the plates stay hidden, so a picked-up item stays gone
        // across scene loads.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Kitchen");
        Play.Do("wait 1");
        Assert.False(Play.Shows("Items/Plates"));

        // AddItem and RemoveItem take the item's tag name as a string. Adding and then removing
        // Cheese leaves CurrentlyHeld empty.
        log = Play.Do("call InventoryManager AddItem Cheese", "call InventoryManager RemoveItem Cheese");
        Assert.Contains("Item Cheese has been removed from inventory", log);
        Assert.Empty(InventoryManager.CurrentlyHeld);
    }

    [Fact]
    public void ItemsOpenALayerAndTransformFruit()
    {
        Play.Start("Kitchen");
        Play.Knot("clean_plates");
        Clicks(1);
        // Without fruit the cutting board only answers with a line.
        Play.Do("click Items/CuttingBoard");
        Assert.Equal("Need some fruit to cut the fruit", Play.Line);
        // Opening the fridge shows FridgeLayer in place of the fridge item and switches the
        // ambience to FridgeOpen. Closing it reverses both and also plays the FridgeClose effect.
        string log = Play.Do("click Items/Fridge");
        Assert.True(Play.Shows("FridgeLayer"));
        Assert.False(Play.Shows("Items/Fridge"));
        Assert.Contains("Ambience plays FridgeOpen", log);
        Play.Do("click FridgeLayer/FruitWhole");
        log = Play.Do("click FridgeLayer/Close");
        Assert.False(Play.Shows("FridgeLayer"));
        Assert.True(Play.Shows("Items/Fridge"));
        Assert.Contains("Ambience plays FridgeClosed", log);
        Assert.Contains("plays FridgeClose at", log);

        // With whole fruit held, the cutting board turns it into FruitCut, which is then the only
        // held item. The table accepts the cut fruit and moves the story on.
        Play.Do("click Items/CuttingBoard");
        Assert.Equal("Mmm, so good! she'll love it!", Play.Line);
        Assert.Equal(new[] { HoldableTags.FruitCut }, InventoryManager.CurrentlyHeld);
        Play.Do("click Items/Table");
        Assert.Equal("Delicious. I'll be in the living room.", Play.Line);
    }

    [Fact]
    public void ItemsCommentZoomAndKeepToTheirDay()
    {
        string log = Play.Start("Kitchen");
        // Milk belongs to a different day layer than the current one, so it is destroyed when the
        // scene starts.
        Assert.Contains("Destroying item Milk because the day layer was not the same", log);
        Assert.False(Play.Shows("Items/Milk"));
        Play.Knot("day1.plates");
        Clicks(1);
        Play.Do("click Items/Cereal");
        Assert.Equal("Cereal again? Maybe tomorrow.", Play.Line);

        Play.Start("Bedroom");
        // Setting Exploration directly lets the door be tested without playing the story up to it.
        // The click zooms into the BathroomDoor subscene with that subscene's own background.
        GameState.CurrentMode = GameState.GameMode.Exploration;
        Play.Do("click Items/BathroomDoor");
        Assert.Equal("BathroomDoor", Play.Only<SubsceneManager>().CurrentScene.Name);
        Assert.Equal("BathroomDoorBackground", Sprite("Subscene/Background"));
    }

    [Fact]
    public void SceneElements()
    {
        Play.Start("Kitchen");
        // The note stays hidden until the day1.note knot shows it, and it is still shown after
        // Kitchen reloads.
        Assert.False(Play.Shows("Items/Note"));
        Assert.Equal("CatTail", Sprite("Items/Cat"));
        Play.Knot("day1.note");
        Assert.True(Play.Shows("Items/Note"));
        UnityEngine.SceneManagement.SceneManager.LoadScene("Kitchen");
        Play.Do("wait 1");
        Assert.True(Play.Shows("Items/Note"));
        var note = Play.Get<VisualElementScript>("Items/Note");
        // Lending the note the cat's sprite as its click sprite and a fixed 0.5 second loop.
        // Toggling twice returns it to its own Note sprite.
        note.OnClickSprite = Play.Get<Image>("Items/Cat").sprite;
        note.AnimationLoopMinTime = note.AnimationLoopMaxTime = 0.5f;
        Play.Do("call Items/Note ToggleOnClickSprite", "call Items/Note ToggleOnClickSprite");
        Assert.Equal("Note", Sprite("Items/Note"));
        // The clean_plates knot hides the note and removes it from ShowingElements.
        Play.Knot("clean_plates");
        Assert.False(Play.Shows("Items/Note"));
        Assert.DoesNotContain("Note", SceneManager.ShowingElements);
        // A show request followed at once by a hide request leaves the note hidden after the 0.6
        // second wait.
        SceneManager.RequestShowElement("Note", 300);
        SceneManager.RequestHideElement("Note");
        Play.Do("wait 0.6");
        Assert.False(Play.Shows("Items/Note"));

        // Each click on the cat sets its sprite to CatClicked and shows a comment that differs
        // from the one before, checked over three more clicks.
        Play.Do("click Items/Cat");
        Assert.Equal("CatClicked", Sprite("Items/Cat"));
        string comment = Play.Line;
        for (int i = 0; i < 3; i++)
        {
            Play.Do("click Items/Cat");
            Assert.NotEqual(comment, Play.Line);
            comment = Play.Line;
        }
        // The cook knot puts the cat back to its plain sprite. Window has no comments, so clicking
        // it only logs a warning.
        Play.Knot("cook");
        Assert.Equal("Cat", Sprite("Items/Cat"));
        Assert.Contains("Warning: No comments found for element Window", Play.Do("click Items/Window"));
    }

    [Fact]
    public void SceneChange()
    {
        Play.Start("LivingRoom");
        // The line of this knot leads, on click, to the MainDoor sound and a change to Park.
        Play.Knot("finish_call_with_joe");
        Assert.Equal("Good. Let's get some fresh air.", Play.Line);
        string log = Play.Do("click ClickOverlay", "wait 1.5");
        Assert.Contains("[audio] AudioManager plays MainDoor", log);
        Assert.Equal("Park", Scene);
        Assert.Equal("The park is lovely today.", Play.Line);
        // ChangeScene refuses the scene that is already active. Replaying the knot while in Park
        // starts no scene change, so the park line stays.
        Assert.Contains("Active scene is the same", Play.Do("call GameManager ChangeScene Park"));
        Play.Knot("finish_call_with_joe");
        Assert.DoesNotContain("ChangeScene start", Play.Do("click ClickOverlay", "click ClickOverlay"));
        Assert.Equal("The park is lovely today.", Play.Line);

        // Leaving Park shows the cover text before Restaurant loads. In Restaurant, right after
        // the click the cover alpha is above 0.9, and the next line is read only after the wait.
        Play.Do("click ClickOverlay");
        Assert.Equal("Later that evening...", Play.Get<Text>("SceneCover/Text").text);
        Play.Do("wait 1.5");
        Assert.Equal("Restaurant", Scene);
        Play.Do("click ClickOverlay");
        Assert.True(Play.Get<Image>("SceneCover").color.a > 0.9f);
        Play.Do("wait 1.5");
        Assert.Equal("I'm so full. Let's go home.", Play.Line);
        Play.Do("click ClickOverlay", "wait 1.5");
        Assert.Equal("Bedroom", Scene);
    }

    [Fact]
    public void Subscenes()
    {
        OpenLaptop();
        Assert.Equal("LaptopBackground", Sprite("Subscene/Background"));
        Assert.True(Play.Shows("Subscene/Items/LaptopItems"));
        // The save is made while zoomed into the laptop, so the load below can show that the
        // subscene is restored.
        Play.Do("call PauseMenu SaveGame");

        // Back closes the laptop with its close sound and returns the LivingRoom ambience.
        // ZoomToScene by name reopens it with the Laptop ambience and the open sound.
        string log = Play.Do("click Subscene/Back");
        Assert.False(Play.Shows("Subscene/Items/LaptopItems"));
        Assert.Contains("plays LaptopClose", log);
        Assert.Contains("Ambience plays LivingRoom", log);
        log = Play.Do("call GameManager ZoomToScene Laptop");
        Assert.Contains("Ambience plays Laptop", log);
        Assert.Contains("plays LaptopOpen", log);

        // After Back, loading the save made while zoomed brings the laptop items back.
        Play.Do("click Subscene/Back", "call PauseMenu LoadGame", "wait 1");
        Assert.True(Play.Shows("Subscene/Items/LaptopItems"));
        // ZoomToScene logs an error for a name that has no item set.
        Assert.Contains("Item set for subscene with name : Attic was not found!", Play.Do("call GameManager ZoomToScene Attic"));
    }

    [Fact]
    public void LaptopApps()
    {
        OpenLaptop();
        // The mail app opens on the first email. Clicking Email#2 switches the view to the second
        // one.
        Play.Do("click LaptopItems/MailIcon");
        Assert.Equal("Weekly report", Play.Get<Text>("EmailView/Subject").text);
        Assert.Equal("Boss", Play.Get<Text>("EmailView/Sender").text);
        Assert.Equal("Hi,\nplease send the weekly report by Friday.\nThanks", Play.Get<Text>("EmailView/Content").text);
        Play.Do("click Emails/Email#2");
        Assert.Equal("Dinner?", Play.Get<Text>("EmailView/Subject").text);
        Play.Do("click MailApp/Close");
        Assert.False(Play.Shows("MailApp"));

        // The browser opens on OnlineMD. Clicking the primary tab changes nothing. Clicking the
        // secondary tab swaps both labels and pages, so the tab clicked becomes primary.
        Play.Do("click LaptopItems/BrowserIcon");
        Assert.True(Play.Shows("BrowserApp/OnlineMD"));
        Play.Do("click TabBar/PrimaryTab");
        Assert.Equal("OnlineMD", Play.Get<Text>("TabBar/PrimaryTab/Text").text);
        Play.Do("click TabBar/SecondaryTab");
        Assert.Equal("Goggles", Play.Get<Text>("TabBar/PrimaryTab/Text").text);
        Assert.Equal("OnlineMD", Play.Get<Text>("TabBar/SecondaryTab/Text").text);
        Assert.True(Play.Shows("BrowserApp/Goggles"));
        Assert.False(Play.Shows("BrowserApp/OnlineMD"));
    }

    [Fact]
    public void SymptomResearch()
    {
        OpenLaptop();
        Play.Do("click LaptopItems/BrowserIcon");
        var symptoms = Play.Find("Grid").GetComponentsInChildren<Text>().Select(t => t.text);
        Assert.Equal("Skipping meals,Weight loss,Sore throat,Headache,Cough,Tiredness".Split(','), symptoms);
        // Two selected symptoms leave Next disabled, and a third enables it.
        Play.Do("click Grid/Symptom", "click Grid/Symptom#2");
        Assert.False(Play.Get<Button>("SymptomsPage/Next").interactable);
        Play.Do("click Grid/Symptom#3");
        Assert.True(Play.Get<Button>("SymptomsPage/Next").interactable);

        // Back from the results page destroys every result item and returns to the symptom page,
        // so the next Next builds the list again.
        Play.Do("click SymptomsPage/Next", "click Results/Result#2");
        Assert.Equal("Premenstrual Syndrome (PMS)", Play.Get<Text>("Details/Name").text);
        Play.Do("click ResultsPage/Back");
        Assert.Empty(Object.FindObjectsOfType<WebMDResultsListItem>());
        Assert.True(Play.Shows("SymptomsPage"));

        Play.Do("click SymptomsPage/Next");
        // For these three symptoms the results come in this order, with Bulimia first.
        var results = Object.FindObjectsOfType<WebMDResultsListItem>().Select(r => r.GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { "Bulimia", "Premenstrual Syndrome (PMS)", "Iron Deficiency Anemia", "Concussion", "Anxiety" }, results);
        // Choosing Bulimia triggers a story line. Clicking on leaves the subscene, making
        // CurrentScene null, before the next line.
        Play.Do("click Results/Result");
        Assert.Equal("Bulimia", Play.Get<Text>("Details/Name").text);
        Assert.Equal("Bulimia... could that be it?", Play.Line);
        Play.Do("click ClickOverlay", "wait 1.5");
        Assert.Null(Play.Only<SubsceneManager>().CurrentScene);
        Assert.Equal("What are you reading?", Play.Line);
    }

    [Fact]
    public void Phone()
    {
        Play.Start("Kitchen");
        // Opening the phone moves the widget past the right screen edge, brings the frame to y 540
        // and hides the text view.
        Play.Do("click PhoneWidget", "wait 0.3");
        Assert.True(GameState.PhoneShowing);
        Assert.True(Play.Find("PhoneWidget").transform.position.x > Screen.width);
        Assert.Equal(540f, Play.Find("PhoneFrame").transform.position.y, 1);
        Assert.False(Play.Shows("TextUI/TextView"));
        // A click while the phone is open leaves the story on its first line.
        Clicks(1);
        Assert.Equal("Good morning! I made coffee.", Play.Logged);

        Play.Do("click PhoneFrame/NotesIcon");
        Assert.Equal(1f, Play.Find("NotesApp").transform.localScale.x, 2);
        // Home inside an app plays the menu sound and closes the app. Home again on the home
        // screen plays the exit sound without the menu sound.
        Assert.Contains("plays PhoneButtonMenu", Play.Do("click PhoneFrame/Home"));
        Assert.False(Play.Shows("NotesApp"));
        string log = Play.Do("click PhoneFrame/Home");
        Assert.Contains("plays PhoneButtonExit", log);
        Assert.DoesNotContain("PhoneButtonMenu", log);

        // Back closes the phone and returns the widget to x 1800, after which the player's thought
        // is the current line.
        Play.Do("click PhoneFrame/Back");
        Assert.False(GameState.PhoneShowing);
        Assert.Equal(1800f, Play.Find("PhoneWidget").transform.position.x, 1);
        Assert.Equal("She looks tired today.", Play.Line);
    }

    [Fact]
    public void Messages()
    {
        Play.Start("LivingRoom");
        // LivingRoom starts with two messages. The research_interrupted knot adds Mom's message
        // after two clicks, starts the widget ringing and shows the unread mark.
        Assert.Equal(2, Object.FindObjectsOfType<MessageScript>().Length);
        Play.Knot("research_interrupted");
        Clicks(2);
        Assert.Equal(3, Object.FindObjectsOfType<MessageScript>().Length);
        Assert.Equal("Mom", Play.Get<Text>("MessagesApp/List/Message/Sender").text);
        Assert.True(PhoneWidgetScript.IsRinging);
        Assert.True(Play.Shows("PhoneWidget/Unread"));
        // Requesting MomDay4 a second time adds no duplicate, so the count stays at 3.
        Play.Do("call Phone NotificationRequested message MomDay4");
        Assert.Equal(3, Object.FindObjectsOfType<MessageScript>().Length);

        Clicks(1);
        // Reading Mom's message opens its page and moves the story on.
        Play.Do("click PhoneWidget", "click PhoneFrame/MessagesIcon", "click MessagesApp/List/Message");
        Assert.Equal("Mom", Play.Get<Text>("MessagePage/Sender").text);
        Assert.StartsWith("I'm arriving tomorrow", Play.Get<Text>("MessagePage/Content").text);
        Assert.Equal("Mom is coming tomorrow. I should call Joe.", Play.Line);
    }

    [Fact]
    public void Calls()
    {
        Play.Start("LivingRoom");
        Play.Knot("mom_message_read");
        Clicks(1);
        Play.Do("click PhoneWidget", "click PhoneFrame/PhoneIcon", "click PhoneApp/Mom");
        // Calling Mom, which is not awaited here, gives one of two refusal lines.
        Assert.Contains(Play.Line, new[] { "I don't need to call Mom now.", "Mom is probably busy." });
        // Joe refuses too while another action is awaited. Only with CallJoe awaited does the call
        // page open.
        GameState.WaitingForAction = Action.TakeLaptop;
        Play.Do("click PhoneApp/Joe");
        Assert.False(Play.Shows("CallPage"));
        Assert.Equal("I don't need to call Joe now.", Play.Line);
        GameState.WaitingForAction = Action.CallJoe;

        Play.Do("click PhoneApp/Joe");
        Assert.Equal("Joe", Play.Get<Text>("CallPage/Name").text);
        // The icon's scale differs from 1 while the call rings. After 2 seconds Joe's first line
        // shows, and three clicks and a 1 second wait close both the call page and the phone.
        Assert.NotEqual(1f, Play.Find("CallPage/Icon").transform.localScale.x);
        Play.Do("wait 2");
        Assert.Equal("Hey! What's up?", Play.Line);
        Clicks(3);
        Play.Do("wait 1");
        Assert.False(Play.Shows("CallPage"));
        Assert.False(GameState.PhoneShowing);
        Assert.Equal("Good. Let's get some fresh air.", Play.Line);
    }

    [Fact]
    public void DaySummaryAndNotes()
    {
        Play.Start("Bedroom");
        // The bedtime knot switches to Summary mode and opens the notes app on the day's note.
        Play.Knot("bedtime");
        Play.Do("wait 0.5");
        Assert.Equal(GameState.GameMode.Summary, GameState.CurrentMode);
        Assert.Equal(1f, Play.Find("NotesApp").transform.localScale.x, 2);
        Assert.Equal("Day 1", Play.Get<Text>("NotePage/Title").text);
        Assert.Equal("Alice barely ate again. Mom is coming tomorrow.", Play.Get<Text>("NotePage/Content").text);
        Play.Do("call NotesApp CloseNote");
        Assert.False(Play.Shows("NotePage"));
        Play.Do("click NotesApp/Note");
        Assert.True(Play.Shows("NotePage"));

        // In summary mode, Back from the phone shows the cover text and then reloads Bedroom
        // tagged Day2. The logs of both commands are joined so the load message can be found.
        string log = Play.Do("click PhoneFrame/Back");
        Assert.Equal("Next morning...", Play.Get<Text>("SceneCover/Text").text);
        log += Play.Do("wait 1.5");
        Assert.Equal("Day2", SceneManager.CurrentSceneTag);
        Assert.Contains("LoadNextScene start: bedroom", log);
        Assert.Equal("Bedroom", Scene);
        Assert.Equal("Good morning! Did you sleep well?", Play.Line);
    }

    [Fact]
    public void Diary()
    {
        Play.Start("Bedroom");
        // In Bedroom the day2 knot opens the diary, with the entry split over the left and right
        // pages and kept out of TextLog. Done moves on to Day3.
        Play.Knot("day2");
        Clicks(1);
        string left = Play.Get<Text>("Diary/LeftPage").text, right = Play.Get<Text>("Diary/RightPage").text;
        Assert.StartsWith("Dear diary, today", left);
        Assert.EndsWith("watch over her..", right);
        Assert.DoesNotContain(TextManager.TextLog, t => t.Content.StartsWith("Dear diary"));
        Play.Do("click Diary/Done", "wait 1.5");
        Assert.Equal("Day3", SceneManager.CurrentSceneTag);
        Assert.Equal("A new day. Let's have breakfast.", Play.Line);

        Play.Start("Kitchen");
        // In Kitchen the same knot shows the entry as an ordinary story line instead.
        Play.Knot("day2");
        Clicks(1);
        Assert.StartsWith("Dear diary, today", Play.Line);
    }

    [Fact]
    public void FastForward()
    {
        Play.Start("Kitchen");
        GameState.FastForwardOn = true;
        // Releasing the key turns fast forward off before any line is skipped.
        Play.Do("release FastForward");
        Assert.Equal("Good morning! I made coffee.", Play.Line);
        // Holding the key runs lines on until a choice appears, which turns fast forward off.
        // After the pick it runs on again to the next stop.
        Play.Do("press FastForward", "wait 1");
        Assert.True(GameState.ChoiceVisible);
        Assert.False(GameState.FastForwardOn);
        Play.Do("click Choices/ChoiceButton", "press FastForward", "wait 1");
        Assert.Equal("Then off to work.", Play.Line);
        Assert.False(GameState.FastForwardOn);

        Clicks(2);
        // At this point in the story, pressing the key leaves fast forward off.
        Play.Do("press FastForward");
        Assert.False(GameState.FastForwardOn);
    }

    [Fact]
    public void StoryLog()
    {
        Play.Start("Kitchen");
        Clicks(1);
        // The log joins each line as "Name: text" in order, separated by newlines. While the log
        // is open the phone widget is off screen, and it returns to 1800 when the log closes.
        Play.Do("click LogButton");
        Assert.Equal("Alice: Good morning! I made coffee.\nMe: She looks tired today.", Play.Get<Text>("StoryLog/Lines").text);
        Assert.True(GameState.StoryLogShowing);
        Assert.True(Play.Find("PhoneWidget").transform.position.x > Screen.width);
        Play.Do("click StoryLog/Close");
        Assert.False(GameState.StoryLogShowing);
        Assert.Equal(1800f, Play.Find("PhoneWidget").transform.position.x, 1);

        // After Escape, the log button does not open the log.
        Play.Do("key Escape", "click LogButton");
        Assert.False(Play.Shows("StoryLog"));
    }

    [Fact]
    public void PauseMenuAndSaves()
    {
        Play.Start("MainMenu");
        // The content warning is shown at scale 1, and Return shrinks it to 0. Load with no save
        // file only logs a message.
        Assert.Equal(1f, Play.Find("ContentWarning").transform.localScale.x, 2);
        Play.Do("key Return");
        Assert.Equal(0f, Play.Find("ContentWarning").transform.localScale.x, 2);
        Assert.Contains("No game saved!", Play.Do("click Load"));

        Play.Do("click NewGame");
        Assert.Equal("Kitchen", Scene);
        Clicks(2);
        Play.Do("key Escape");
        Assert.True(GameState.PauseMenuVisible);
        Play.Do("click Menu/Continue");
        Assert.False(Play.Shows("PauseMenu/Menu"));
        // Each kind of state a save must carry is set here: an inventory item, a message, a
        // subscene, a disabled object, a seen summary and a story position.
        Play.Do("call InventoryManager AddItem Plates", "call Phone NotificationRequested message MomDay4", "call GameManager ZoomToScene BathroomDoor");
        SceneManager.RegisterDisabledObject("Cereal");
        NotesAppScript.SeenSummaries.Add("A note.");
        Play.Knot("day1.note");
        Play.Do("key Escape", "click Menu/Save");
        Assert.True(File.Exists(Path.Combine(Play.Folder, "savedata.save")));

        // Clearing the inventory before loading shows that the plates come back from the save
        // file.
        InventoryManager.ClearInventory();
        Play.Do("click Menu/Load", "wait 1");
        Assert.Equal(new[] { HoldableTags.Plates }, InventoryManager.CurrentlyHeld);
        Assert.Equal("Plates", Sprite("Inventory/InventoryItem"));
        Assert.False(Play.Shows("Items/Cereal"));
        Assert.True(Play.Shows("Items/Note"));
        Assert.Equal("BathroomDoor", Play.Only<SubsceneManager>().CurrentScene.Name);
        Assert.Equal(new[] { CharacterName.Alice, CharacterName.Joe }, Play.Only<CharacterManager>().GetVisibleCharacters().Select(c => c.Name));
        Assert.Equal("A note.", NotesAppScript.SeenSummaries.Single());
        Assert.Equal(3, Object.FindObjectsOfType<MessageScript>().Length);
        // TextLog[^2] is the second-to-last entry, so the note line comes just before the current
        // one.
        Assert.Equal("I left you a note on the fridge.", TextManager.TextLog[^2].Content);
        Assert.Equal("Day1", SceneManager.CurrentSceneTag);
        Assert.Equal("Was that the door? No, just the neighbours.", Play.Line);

        // A new game from the pause menu empties the inventory and restarts at the greeting.
        Play.Do("key Escape", "click Menu/NewGame", "wait 0.5");
        Assert.Empty(InventoryManager.CurrentlyHeld);
        Assert.Equal("Good morning! I made coffee.", Play.Line);

        // The save file is deleted before Exit and exists again afterwards, so exiting writes a
        // save as well as requesting quit.
        File.Delete(Path.Combine(Play.Folder, "savedata.save"));
        Play.Do("key Escape", "click Menu/Exit");
        Assert.True(Host.QuitRequested);
        Assert.True(File.Exists(Path.Combine(Play.Folder, "savedata.save")));
    }

    [Fact]
    public void Audio()
    {
        Play.Start("Kitchen");
        var audio = Play.Only<AudioManager>();
        audio.PlayMainTheme();
        Assert.Equal("MainMenuTheme", audio._audioSource.clip.name);
        // Each clip carries its own volume: WashDishes plays at 0.4, and DingDong, looked up by
        // name, at 0.1.
        audio.PlaySound(SFX.SFXClip.WashDishes);
        Assert.Equal(("WashDishes", 0.4f), (audio._audioSource.clip.name, audio._audioSource.volume));
        audio.PlaySound("DingDong");
        Assert.Equal(("DingDong", 0.1f), (audio._audioSource.clip.name, audio._audioSource.volume));
        // SFXClip.None leaves DingDong as the current clip. An unknown name is only logged.
        audio.PlaySound(SFX.SFXClip.None);
        Assert.Equal("DingDong", audio._audioSource.clip.name);
        Assert.Contains("No sfx sound found for: CabinetClosed", Play.Do("call AudioManager PlaySound CabinetClosed"));

        audio.PlayUISound(UISFX.UISFXClip.PhoneClickBack);
        Assert.Equal(("PhoneClickBack", 0.5f), (audio._uiAudioSource.clip.name, audio._uiAudioSource.volume));
        // Ambience loops. Adding tense music unmutes the second loop source, and removing it mutes
        // that source again.
        audio.PlayAmbience(Ambience.AmbienceClip.Park);
        Assert.True(audio._ambienceAudioSource.loop);
        audio.AddTenseMusic();
        Assert.False(audio._mainLoopBadAudioSource.mute);
        audio.RemoveTenseMusic();
        Assert.True(audio._mainLoopBadAudioSource.mute);
        // After a 0.3 second fade and a 0.5 second wait, the ambience has stopped and its volume
        // reads 0.3.
        audio.StartCoroutine(audio.FadeOutAmbience(0.3f));
        Play.Do("wait 0.5");
        Assert.False(audio._ambienceAudioSource.isPlaying);
        Assert.Equal(0.3f, audio._ambienceAudioSource.volume, 3);

        // Each click on the radio plays a different clip than the one before.
        Play.Do("click Items/Radio");
        string first = audio._audioSource.clip.name;
        Play.Do("click Items/Radio");
        Assert.NotEqual(first, audio._audioSource.clip.name);
    }

    [Fact]
    public void ButtonsAndCursor()
    {
        Play.Start("MainMenu");
        // Hovering a button plays its hover sound, scales it to 1.03 and sets the interact cursor.
        // Unhovering restores scale 1, and NoChange keeps the current cursor.
        Assert.Contains("UI plays BigButtonHover", Play.Do("hover NewGame"));
        Assert.Equal(1.03f, Play.Find("NewGame").transform.localScale.x, 3);
        Assert.Equal("CursorInteract", Cursor.current.name);
        Assert.Contains("UI plays SmallButtonHover", Play.Do("unhover NewGame", "hover Exit"));
        Assert.Equal(1f, Play.Find("NewGame").transform.localScale.x, 3);
        Play.Only<UIManager>().UpdateCursorImage(UIManager.CursorImage.NoChange);
        Assert.Equal("CursorInteract", Cursor.current.name);
        Play.Do("unhover Exit");
        Assert.Equal("CursorDefault", Cursor.current.name);
        // Pressing scales each axis to 0.96 of its rest size: Load rests at 1 by 2, giving 0.96 by
        // 1.92. Releasing restores the height of 2.
        Play.Do("press Load");
        Assert.Equal((0.96f, 1.92f), (Play.Find("Load").transform.localScale.x, Play.Find("Load").transform.localScale.y));
        Play.Do("release Load");
        Assert.Equal(2f, Play.Find("Load").transform.localScale.y, 3);

        Assert.Contains("UI plays NewGame", Play.Do("click NewGame"));
        Play.Knot("day1.ask");
        Clicks(1);
        // Hovering a choice turns its text cyan, and unhovering turns it white again.
        Play.Do("hover Choices/ChoiceButton");
        Assert.Equal(Color.cyan, Play.Get<Text>("Choices/ChoiceButton/Text").color);
        Play.Do("unhover Choices/ChoiceButton");
        Assert.Equal(Color.white, Play.Get<Text>("Choices/ChoiceButton/Text").color);
    }

    [Fact]
    public void MainMenuBackground()
    {
        Play.Start("MainMenu");
        var background = Play.Find("Canvas/Background").transform;
        // The background moves against the mouse. At the corner (1920, 1080) it sits at (-25,
        // -25), and at (0, 540) it sits at (25, 0). Both readings fit an offset of -25 times the
        // mouse's distance from the centre (960, 540) divided by half the screen size.
        Play.Do("mouse 1920 1080");
        Assert.Equal((-25f, -25f), (background.position.x, background.position.y));
        Play.Do("mouse 0 540");
        Assert.Equal((25f, 0f), (background.position.x, background.position.y));
    }
}
