/*
 * Makes each scene's objects in code when Build is called with a scene name. MainMenu gets an
 * audio manager if none exists, fade covers, a background, a content warning, a pause menu and
 * three buttons. Any other name gets the shared game layout: managers, characters, inventory,
 * subscene view, story choices, text UI, phone, pause menu and covers. Kitchen, LivingRoom and
 * Bedroom also get their room items. Small helpers create nodes, add components with their fields
 * set, and attach persistent listeners the way the inspector would. Each prefab is built once,
 * turned into an asset by Host.MakeAsset and cached in a static field, so later scene builds reuse
 * it. Sprites are cached by name, so one name always yields one Sprite.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Audio;
using Assets.Scripts.Laptop;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Action = Assets.Scripts.Action;

namespace Example
{
    /// <summary>
    /// The scene builder: makes in code the objects each scene holds, with the values their inspector
    /// would have, and the prefabs as assets. Art and sound are blank placeholders with names.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Nine layer names: Default, ItemsAllDays and ItemsDay1 to ItemsDay7. Item passes one of
        /// these names to LayerMask.NameToLayer.
        /// </summary>
        public static readonly List<string> LayerNames = new List<string> { "Default", "ItemsAllDays" }
            .Concat(Enumerable.Range(1, 7).Select(i => "ItemsDay" + i)).ToList();

        /// <summary>
        /// Only MainMenu is built differently. Kitchen, LivingRoom and Bedroom add room items, and
        /// the other names get just the shared layout with a background sprite named after the
        /// scene.
        /// </summary>
        public static readonly List<string> SceneNames = new List<string>
            { "MainMenu", "Kitchen", "LivingRoom", "Bedroom", "Bathroom", "Shopping", "Park", "Restaurant" };

        private static readonly Dictionary<string, Sprite> _art = new Dictionary<string, Sprite>();
        /// <summary>
        /// The first request for a name creates a Sprite and stores it; later requests return that
        /// same instance. The assignment expression yields the new sprite, so the first call
        /// returns it too.
        /// </summary>
        private static Sprite Art(string name) => _art.TryGetValue(name, out var s) ? s : _art[name] = new Sprite(name);

        public static void Build(string scene)
        {
            if (scene == "MainMenu") BuildMainMenu();
            else BuildGameScene(scene);
        }

        #region Helpers
        /// <summary>
        /// SetParent with worldPositionStays false keeps the new node's local values relative to
        /// its parent. The cast expects the object's transform to be a RectTransform. The active
        /// flag is set last, after parenting and sizing.
        /// </summary>
        private static GameObject Node(string name, GameObject parent = null, bool active = true, float width = 100, float height = 100)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// The set callback runs right after AddComponent, so the fields it assigns are in place
        /// before the caller wires listeners that use them.
        /// </summary>
        private static T Add<T>(GameObject go, Action<T> set = null) where T : Component
        {
            var component = go.AddComponent<T>();
            set?.Invoke(component);
            return component;
        }

        /// <summary>
        /// Each label is its own child node holding one Text.
        /// </summary>
        private static Text Label(string name, GameObject parent, string text = "") => Add<Text>(Node(name, parent), t => t.text = text);

        /// <summary>
        /// A null sprite name leaves the Image without a sprite, so Player's look prints no
        /// bracketed name for it.
        /// </summary>
        private static Image Picture(GameObject go, string sprite = null) => Add<Image>(go, i => i.sprite = sprite == null ? null : Art(sprite));

        /// <summary>A button with an image and a child text; the click is its inspector-set hook.</summary>
        private static Button Press(string name, GameObject parent, string text, UnityAction onClick = null, bool active = true)
        {
            var go = Node(name, parent, active);
            Picture(go, name);
            var button = Add<Button>(go);
            // Added as a persistent listener, like a hook set in the inspector; Player's click
            // reaches it through onClick.Invoke.
            if (onClick != null) UnityEventTools.AddVoidPersistentListener(button.onClick, onClick);
            // A null text makes no child label. An empty text still makes one, but Player's look
            // hides empty texts.
            if (text != null) Label("Text", go, text);
            return button;
        }

        private static void On(GameObject go, EventTriggerType type, UnityAction action)
        {
            // Reuses the object's EventTrigger when it has one. Each call appends a separate
            // entry, so two calls for the same event both run, in the order they were added.
            var trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
            var entry = new EventTrigger.Entry { eventID = type };
            UnityEventTools.AddVoidPersistentListener(entry.callback, action);
            trigger.triggers.Add(entry);
        }

        /// <summary>
        /// An item's sprite and SceneManagerTag both take its node name. Its layer defaults to
        /// ItemsAllDays, and it gets hover-start, hover-end and click hooks.
        /// </summary>
        private static GameObject Item(string name, GameObject parent, string layer = "ItemsAllDays", bool active = true)
        {
            var go = Node(name, parent, active);
            go.layer = LayerMask.NameToLayer(layer);
            Picture(go, name);
            var item = Add<global::Item>(go, i => i.SceneManagerTag = name);
            On(go, EventTriggerType.PointerEnter, item.HoverStart);
            On(go, EventTriggerType.PointerExit, item.HoverEnd);
            On(go, EventTriggerType.PointerClick, item.Click);
            return go;
        }

        private static Color Rgba(float r, float g, float b, float a) => new Color(r, g, b, a);
        #endregion

        #region Prefabs
        /// <summary>
        /// Prefab caches: each stays null until first built and then lives for the rest of the
        /// process, across scene builds.
        /// </summary>
        private static GameObject _audioManagerPrefab, _characterPrefab, _messagePrefab, _laptopItems, _resultItemPrefab;
        private static Button _choicePrefab, _symptomButtonPrefab;
        private static Image _inventoryItemPrefab;
        private static TextAsset _story;

        /// <summary>
        /// The AudioManager's own AudioSource is its general one; five child nodes each carry one
        /// of the other sources.
        /// </summary>
        private static GameObject AudioManagerPrefab()
        {
            if (_audioManagerPrefab != null) return _audioManagerPrefab;
            var go = Node("AudioManager");
            Add<AudioSource>(go);
            Add<AudioManager>(go, a =>
            {
                a._audioSource = go.GetComponent<AudioSource>();
                a._mainLoopAudioSource = Add<AudioSource>(Node("MainLoop", go));
                a._mainLoopIntroAudioSource = Add<AudioSource>(Node("MainLoopIntro", go));
                a._mainLoopBadAudioSource = Add<AudioSource>(Node("MainLoopBad", go));
                a._ambienceAudioSource = Add<AudioSource>(Node("Ambience", go));
                a._uiAudioSource = Add<AudioSource>(Node("UI", go));
            });
            // Every clip field gets a placeholder clip named after it, but SFX.CabinetClosed, which
            // is left unassigned.
            foreach (var component in new Component[] { Add<Music>(go), Add<Ambience>(go), Add<SFX>(go), Add<UISFX>(go) })
                foreach (var field in component.GetType().GetFields().Where(f => f.Name != nameof(SFX.CabinetClosed)))
                {
                    // A single-clip field gets a clip named after it, and an array field gets two
                    // clips, "<field>1" and "<field>2". Fields of any other type are left alone.
                    if (field.FieldType == typeof(AudioClip)) field.SetValue(component, new AudioClip(field.Name));
                    if (field.FieldType == typeof(AudioClip[])) field.SetValue(component, new[] { new AudioClip(field.Name + "1"), new AudioClip(field.Name + "2") });
                }
            // The asset from MakeAsset is what gets cached, and every later call returns it.
            return _audioManagerPrefab = Host.MakeAsset(go);
        }

        private static Button ChoicePrefab()
        {
            if (_choicePrefab != null) return _choicePrefab;
            // The parent is null so the prefab is a root. The empty text still makes the child
            // Text that ChoiceText uses.
            var button = Press("ChoiceButton", null, "");
            // Passing true to GetComponentInChildren also finds the label if it is inactive.
            var choiceText = Add<ChoiceText>(button.gameObject, c => c.Text = button.GetComponentInChildren<Text>(true));
            On(button.gameObject, EventTriggerType.PointerEnter, choiceText.SetActive);
            On(button.gameObject, EventTriggerType.PointerExit, choiceText.SetDefault);
            return _choicePrefab = Host.MakeAsset(button);
        }

        private static GameObject CharacterPrefab()
        {
            if (_characterPrefab != null) return _characterPrefab;
            // A 400 by 800 root with an empty Image for CharacterUI to fill.
            var go = Node("Character", null, true, 400, 800);
            Picture(go);
            Add<CharacterUI>(go);
            return _characterPrefab = Host.MakeAsset(go);
        }

        /// <summary>
        /// Gives one MoodSprites per Mood value, with sprites named character plus mood. For
        /// example, a mood X for "Joe" uses JoeX, JoeXTalking1 and JoeXTalking2.
        /// </summary>
        private static CharacterMoods Moods(string character) => new CharacterMoods
        {
            Moods = Enum.GetValues<Mood>().Select(mood => new MoodSprites
            {
                Mood = mood,
                Sprite = Art($"{character}{mood}"),
                TalkingSprites = new[] { Art($"{character}{mood}Talking1"), Art($"{character}{mood}Talking2") }
            }).ToArray()
        };

        private static GameObject MessagePrefab()
        {
            if (_messagePrefab != null) return _messagePrefab;
            // Sender and preview labels are children of the message, and the message node itself
            // takes the click and hover hooks.
            var go = Node("Message");
            Picture(go);
            var message = Add<MessageScript>(go, m =>
            {
                m.SenderField = Label("Sender", go);
                m.PreviewField = Label("Preview", go);
            });
            On(go, EventTriggerType.PointerClick, message.OnClick);
            On(go, EventTriggerType.PointerEnter, message.OnHoverStart);
            On(go, EventTriggerType.PointerExit, message.OnHoverEnd);
            return _messagePrefab = Host.MakeAsset(go);
        }

        /// <summary>The laptop's item set: mail app and browser with the symptom search page.</summary>
        private static GameObject LaptopItems()
        {
            if (_laptopItems != null) return _laptopItems;
            var laptop = Node("LaptopItems");
            Add<LaptopScript>(laptop);

            // The mail app starts inactive and is opened through MailIcon, whose Application
            // points at it.
            var mail = Node("MailApp", laptop, false);
            // The LaptopApplication component is added to the mail node inline, and its
            // CloseApplication becomes the Close button's hook.
            Press("Close", mail, "x", Add<LaptopApplication>(mail).CloseApplication);
            var view = Node("EmailView", mail);
            Add<EmailViewScript>(view, v =>
            {
                v.Subject = Label("Subject", view);
                v.SenderLabel = Label("Sender", view);
                v.EmailContent = Label("Content", view);
            });
            var list = Node("Emails", mail);
            foreach (var (subject, sender, content, initial) in new[]
            {
                ("Weekly report", "Boss", "Hi,\\nplease send the weekly report by Friday.\\nThanks", true),
                ("Dinner?", "Joe", "Are you two free for dinner this week?", false)
            })
            {
                // Both emails are nodes named "Email", so Player tells them apart as Email and
                // Email#2. Only the first is marked as an initial mail.
                var email = Node("Email", list);
                Picture(email);
                var item = Add<EmailListItemScript>(email, e =>
                {
                    e.Subject = Label("Subject", email, subject);
                    e.Sender = Label("Sender", email, sender);
                    e.EmailContent = content;
                    e.InitialMail = initial;
                });
                On(email, EventTriggerType.PointerClick, item.ItemClicked);
                On(email, EventTriggerType.PointerEnter, item.OnHoverStart);
                On(email, EventTriggerType.PointerExit, item.OnHoverEnd);
                On(email, EventTriggerType.PointerDown, item.OnClickStart);
                On(email, EventTriggerType.PointerUp, item.OnClickEnd);
            }
            var mailIcon = Add<LaptopIcon>(Node("MailIcon", laptop), i => i.Application = mail);
            On(mailIcon.gameObject, EventTriggerType.PointerClick, mailIcon.OpenApplication);

            var browser = Node("BrowserApp", laptop, false);
            var browserScript = Add<BrowserScript>(browser);
            Press("Close", browser, "x", browserScript.CloseApplication);
            var tabBar = Node("TabBar", browser);
            browserScript.TabBar = Add<TabBarScript>(tabBar, t =>
            {
                t.PrimaryTab = Press("PrimaryTab", tabBar, "").gameObject;
                t.SecondaryTab = Press("SecondaryTab", tabBar, "").gameObject;
                // String persistent listeners pass "primary" or "secondary" to TabClicked, so both
                // tabs share one handler.
                UnityEventTools.AddStringPersistentListener(t.PrimaryTab.GetComponent<Button>().onClick, t.TabClicked, "primary");
                UnityEventTools.AddStringPersistentListener(t.SecondaryTab.GetComponent<Button>().onClick, t.TabClicked, "secondary");
                t.BrowserScript = browserScript;
            });
            // The browser's Google field holds the node named "Goggles", which starts inactive
            // with a single search label.
            browserScript.Google = Node("Goggles", browser, false);
            Label("Search", browserScript.Google, "Goggles Search");
            browserScript.WebMDWebsite = WebMDPage(browser);
            // BrowserIcon is internal to the game's assembly, so it is added by its type's name.
            var browserIcon = (LaptopIcon)Node("BrowserIcon", laptop).AddComponent(typeof(LaptopIcon).Assembly.GetType("Assets.Scripts.Laptop.BrowserIcon"));
            browserIcon.Application = browser;
            On(browserIcon.gameObject, EventTriggerType.PointerClick, browserIcon.OpenApplication);
            // Everything made here belongs to the cached asset, so every scene that reuses it
            // shares this one laptop.
            return _laptopItems = Host.MakeAsset(laptop);
        }

        private static GameObject WebMDPage(GameObject browser)
        {
            // The page starts inactive. Inside it the symptoms page is active and the results page
            // is hidden.
            var page = Node("OnlineMD", browser, false);
            var symptoms = Node("SymptomsPage", page);
            var results = Node("ResultsPage", page, false);
            var details = Node("Details", results);
            Add<ResultsPageDetailsViewScript>(details, d =>
            {
                d.NameLabel = Label("Name", details);
                d.DescriptionText = Label("Description", details);
                d.SymptomsHeadline = Label("SymptomsHeadline", details);
                d.SymptomsText = Label("Symptoms", details);
                d.TreatmentHeadline = Label("TreatmentHeadline", details);
                d.TreatmentText = Label("Treatment", details);
            });
            var webMD = Add<WebMDScript>(page, w =>
            {
                // Each symptom list is a single comma-separated string.
                w.NoConversationSymptoms = "Headache,Cough,Fever,Tiredness,Dizziness,Sneezing";
                w.FoodConversationSymptoms = "Skipping meals,Weight loss,Sore throat,Headache,Cough,Tiredness";
                w.VomitingConversationSymptoms = "Vomiting,Weight loss,Sore throat,Headache,Fever,Dizziness";
                w.RelevantSymptoms = "Skipping meals,Weight loss,Sore throat,Vomiting";
                w.IrrelevantSymptomsComments = new[] { "That doesn't sound like her.", "No, that's not it." };
                w.SymptomButtonPrefab = SymptomButtonPrefab();
                w.SymptomGrid = Add<GridLayoutGroup>(Node("Grid", symptoms));
                w.NextButton = Press("Next", symptoms, "Next", w.GoToResultsPage);
                // Next starts non-interactable, so Player's click skips its onClick until
                // something sets interactable again.
                w.NextButton.interactable = false;
                w.ResultItemPrefab = ResultItemPrefab();
                w.ResultsContainer = Node("Results", results);
                w.SymptomsPage = symptoms;
                w.ResultsPage = results;
            });
            // Back is made after the WebMDScript exists, because its hook is a method of that
            // script.
            Press("Back", results, "Back", webMD.GoBackToSymptomsPage);
            return page;
        }

        private static Button SymptomButtonPrefab()
        {
            if (_symptomButtonPrefab != null) return _symptomButtonPrefab;
            var button = Press("Symptom", null, "");
            var symptom = Add<SymptomButtonScript>(button.gameObject, s =>
            {
                s.NormalColor = Color.white;
                s.PressedColor = Color.cyan;
            });
            // Press was given no click hook, so the symptom's OnClick is its button's only
            // persistent listener.
            UnityEventTools.AddVoidPersistentListener(button.onClick, symptom.OnClick);
            On(button.gameObject, EventTriggerType.PointerEnter, symptom.HoverStart);
            On(button.gameObject, EventTriggerType.PointerExit, symptom.HoverEnd);
            return _symptomButtonPrefab = Host.MakeAsset(button);
        }

        private static GameObject ResultItemPrefab()
        {
            if (_resultItemPrefab != null) return _resultItemPrefab;
            var go = Node("Result");
            Label("Name", go);
            // The result row's click hook belongs to the WebMDResultsListItem added on the same
            // line.
            On(go, EventTriggerType.PointerClick, Add<WebMDResultsListItem>(go).ItemClicked);
            return _resultItemPrefab = Host.MakeAsset(go);
        }

        /// <summary>
        /// Built on first use and cached by ??=, like the prefabs above.
        /// </summary>
        private static Image InventoryItemPrefab() => _inventoryItemPrefab ??= Host.MakeAsset(Picture(Node("InventoryItem")));

        /// <summary>
        /// story.json is read from the application folder the first time a game scene is built; if
        /// the file is missing, that build throws.
        /// </summary>
        private static TextAsset Story() => _story ??= new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "story.json")));
        #endregion

        private static void BuildMainMenu()
        {
            // The AudioManager is instantiated only when none exists, so returning to the menu
            // does not make a second one.
            if (UnityEngine.Object.FindObjectOfType<AudioManager>() == null) UnityEngine.Object.Instantiate(AudioManagerPrefab());
            var canvas = Node("Canvas", null, true, 1920, 1080);
            Covers(canvas);
            // The background is 50 units larger than the canvas in each direction.
            var background = Picture(Node("Background", canvas, true, 1970, 1130), "MainMenuBackground");
            Add<MainMenuBackgroundScript>(Node("BackgroundMover", canvas), m => m.BackgroundImage = background);

            var warning = Node("ContentWarning", canvas);
            Picture(warning);
            Label("Text", warning, "This game deals with an eating disorder. Press Return to continue.");
            // MainMenu is true here, and the warning node is handed to the pause menu as its
            // ContentWarning.
            var pauseMenu = Add<PauseMenu>(Node("PauseMenu", canvas), p =>
            {
                p.MainMenu = true;
                p.ContentWarning = warning;
            });

            foreach (var (name, buttonClass, call) in new (string, ButtonClass, UnityAction)[]
            {
                ("NewGame", ButtonClass.NewGameButton, pauseMenu.StartNewGame),
                ("Load", ButtonClass.ButtonBig, pauseMenu.LoadGame),
                ("Exit", ButtonClass.ButtonSmall, pauseMenu.ExitGame)
            })
            {
                // Only NewGame gets a label different from its node name.
                var button = Press(name, canvas, name == "NewGame" ? "New game" : name, call);
                var go = button.gameObject;
                // The EventTrigger is added before the On calls, so they reuse it rather than add
                // another.
                Add<EventTrigger>(go);
                var visual = Add<ButtonVisualScript>(go, v => v.ButtonClass = buttonClass);
                var press = Add<ButtonUIScript>(go);
                On(go, EventTriggerType.PointerEnter, visual.HoverStart);
                On(go, EventTriggerType.PointerExit, visual.HoverEnd);
                On(go, EventTriggerType.PointerDown, press.Shrink);
                On(go, EventTriggerType.PointerUp, press.Release);
            }
        }

        /// <summary>
        /// Makes two full-screen cover images and the UIManager that owns them. The subscene cover
        /// starts transparent, while the scene cover keeps the Image's default color and holds the
        /// fade text. The returned UIManager is not used by any caller.
        /// </summary>
        private static UIManager Covers(GameObject canvas)
        {
            var subsceneCover = Picture(Node("SubsceneCover", canvas, true, 1920, 1080));
            var sceneCover = Picture(Node("SceneCover", canvas, true, 1920, 1080));
            return Add<UIManager>(Node("UIManager", canvas), u =>
            {
                u.SubsceneFadeImage = subsceneCover;
                u.SceneFadeImage = sceneCover;
                u.SceneFadeText = Label("Text", sceneCover.gameObject);
                u.CoverColor = Rgba(0, 0, 0, 1);
                u.CoverColorTransparent = Rgba(0, 0, 0, 0);
                u.CoverTextColor = Rgba(1, 1, 1, 1);
                u.CoverTextColorTransparent = Rgba(1, 1, 1, 0);
                u.SubsceneFadeImage.color = u.CoverColorTransparent;
                u.CursorDefaultIcon = new Texture2D("CursorDefault");
                u.CursorInteractIcon = new Texture2D("CursorInteract");
                u.CursorDoorIcon = new Texture2D("CursorDoor");
            });
        }

        private static void BuildGameScene(string scene)
        {
            var canvas = Node("Canvas", null, true, 1920, 1080);
            // The background is the canvas's first child and the item container its second.
            Picture(Node("Background", canvas, true, 1920, 1080), scene);
            var items = Node("Items", canvas, true, 1920, 1080);

            // GameManager only gets a reference to the audio prefab; unlike the main menu, nothing
            // is instantiated here.
            Add<GameManager>(Node("GameManager"), g => g.AudioManagerPrefab = AudioManagerPrefab());
            var textManager = Add<TextManager>(Node("TextManager"));
            var characterManager = Add<CharacterManager>(Node("CharacterManager"));
            Add<CharacterUIController>(Node("Characters", canvas, true, 1920, 1080), c =>
            {
                c.CharacterPrefab = CharacterPrefab();
                c.GirlfriendMoods = Moods("Alice");
                c.JoeMoods = Moods("Joe");
                c.AmandaMoods = Moods("Amanda");
                c.MomMoods = Moods("Mom");
            });

            var inventory = Node("Inventory", canvas, true, 800, 100);
            // The inventory node carries the "InventoryUI" tag.
            inventory.tag = "InventoryUI";
            Add<HorizontalLayoutGroup>(inventory);
            Add<InventoryManager>(Node("InventoryManager"), m =>
            {
                m._itemPrefab = InventoryItemPrefab();
                // Every public Sprite field on InventoryManager gets the sprite named after that
                // field.
                foreach (var field in typeof(InventoryManager).GetFields().Where(f => f.FieldType == typeof(Sprite)))
                    field.SetValue(m, Art(field.Name));
            });

            // The subscene view listens to the manager, so it is made (and wakes) first.
            var subscene = Node("Subscene", canvas, true, 1920, 1080);
            // The Back hook reads this variable when it is clicked, not when it is made. By then
            // the assignment below has set the manager, so the lambda can be created while it is
            // still null.
            SubsceneManager subsceneManager = null;
            Add<SubsceneUI>(subscene, s =>
            {
                s.Background = Picture(Node("Background", subscene, true, 1920, 1080));
                s.ItemsContainer = Node("Items", subscene);
                s.BackButton = Press("Back", subscene, "Back", () => subsceneManager.SetCurrentScene(null));
                var back = s.BackButton.gameObject.AddComponent<SubsceneBackButtonScript>();
                On(back.gameObject, EventTriggerType.PointerEnter, back.HoverStart);
                On(back.gameObject, EventTriggerType.PointerExit, back.HoverEnd);
            });
            subsceneManager = Add<SubsceneManager>(Node("SubsceneManager"), m =>
            {
                m.LaptopItems = LaptopItems();
                m.LaptopBackground = Art("LaptopBackground");
                m.BathroomDoorBackground = Art("BathroomDoorBackground");
            });

            // ClickOverlay's button uses a runtime listener rather than a persistent one;
            // onClick.Invoke runs both kinds.
            Add<ClickOverlay>(Node("ClickOverlay", canvas, true, 1920, 1080), o => Add<Button>(o.gameObject).onClick.AddListener(o.OnClick));
            var choices = Add<VerticalLayoutGroup>(Node("Choices", canvas));
            Add<InkManager>(Node("InkManager"), i =>
            {
                i.InkJSONAsset = Story();
                i.ButtonPrefab = ChoicePrefab();
                i.ButtonsLayout = choices;
            });

            var textUIObject = Node("TextUI", canvas);
            var textUI = Add<TextUI>(textUIObject, t =>
            {
                t.TextView = Node("TextView", textUIObject);
                t.NameText = Label("Name", t.TextView);
                t.ContentText = Label("Content", t.TextView);
                t.StoryLogView = Node("StoryLog", textUIObject, false);
                t.StoryLogText = Label("Lines", t.StoryLogView);
            });
            // The story log's Close button is made after TextUI, because it goes inside
            // StoryLogView, which TextUI's setup creates.
            Press("Close", textUI.StoryLogView, "Close", textUI.CloseStoryLog);
            Press("LogButton", canvas, "Log", textManager.StoryLogRequested);
            var fastForward = Add<FastForwardButtonHandler>(Node("FastForward", canvas));
            Picture(fastForward.gameObject, "FastForward");
            On(fastForward.gameObject, EventTriggerType.PointerDown, fastForward.StartFastForwarding);
            On(fastForward.gameObject, EventTriggerType.PointerUp, fastForward.StopFastForwarding);

            Phone(canvas);
            Menu(canvas);
            // Covers are made after the phone and the pause menu, so they are among the last
            // children of the canvas.
            Covers(canvas);

            // Scene names not listed here get no room items.
            switch (scene)
            {
                case "Kitchen": Kitchen(items); break;
                case "LivingRoom": LivingRoom(items); break;
                case "Bedroom": Bedroom(items, canvas); break;
            }
        }

        /// <summary>
        /// Builds the in-game pause menu. Its five buttons live in the Menu container, which is
        /// also the PauseMenu's UIContainer.
        /// </summary>
        private static void Menu(GameObject canvas)
        {
            var menu = Node("PauseMenu", canvas);
            var container = Node("Menu", menu);
            var pauseMenu = Add<PauseMenu>(menu, p =>
            {
                p.UIContainer = container;
                p.Background = Picture(Node("Background", container, true, 1920, 1080));
            });
            Press("Continue", container, "Continue", pauseMenu.ContinueGame);
            Press("Save", container, "Save", pauseMenu.SaveGame);
            Press("Load", container, "Load", pauseMenu.LoadGame);
            Press("NewGame", container, "New game", pauseMenu.StartNewGame);
            Press("Exit", container, "Exit", pauseMenu.ExitGame);
        }

        private static void Phone(GameObject canvas)
        {
            var widget = Node("PhoneWidget", canvas);
            // The widget's world position is set directly; look reports it as @1800,100.
            widget.transform.position = new Vector3(1800, 100);
            Picture(widget, "PhoneWidget");
            var widgetScript = Add<PhoneWidgetScript>(widget);
            Add<Button>(widget).onClick.AddListener(widgetScript.OnClick);
            On(widget, EventTriggerType.PointerEnter, widgetScript.HoverStart);
            On(widget, EventTriggerType.PointerExit, widgetScript.HoverEnd);
            // The unread dot is a child of the widget and becomes the messages app's
            // NotificationIcon.
            var unread = Picture(Node("Unread", widget), "Unread");

            var phoneObject = Node("Phone", canvas);
            var phone = Add<PhoneScript>(phoneObject);
            phone.Background = Node("Background", phoneObject, false, 1920, 1080);
            Picture(phone.Background);
            var frame = phone.PhoneFrame = Node("PhoneFrame", phoneObject, true, 400, 800);
            // The phone frame starts one screen height below the origin.
            frame.transform.position = new Vector3(960, -Screen.height);
            Picture(frame, "Phone");
            // The Back button gets no persistent hook; its click goes to PhoneBackButton through a
            // runtime listener.
            Add<PhoneBackButton>(Press("Back", frame, "Back").gameObject, b => b.GetComponent<Button>().onClick.AddListener(b.OnClick));
            Press("Home", frame, "Home", phone.CloseApplication);

            var messages = Node("MessagesApp", frame);
            phone.MessagesApp = Add<MessagesAppScript>(messages, m =>
            {
                m.MessagePrefab = MessagePrefab();
                m.MessageContainer = Node("List", messages);
                m.MessagePage = Node("MessagePage", messages, false);
                m.MessagePageSender = Label("Sender", m.MessagePage);
                m.MessagePageContent = Label("Content", m.MessagePage);
                m.NotificationIcon = unread;
                Press("Close", m.MessagePage, "Back", m.CloseMessage);
            });

            var calls = Node("PhoneApp", frame);
            phone.PhoneApp = Add<PhoneAppScript>(calls, p =>
            {
                p.CallPage = Node("CallPage", calls, false, 400, 800);
                p.CallingPersonName = Label("Name", p.CallPage);
                p.CallingLabel = Label("Label", p.CallPage, "Calling...");
                p.CallingIcon = Picture(Node("Icon", p.CallPage), "Calling");
            });
            // Joe carries two assigned actions and Mom none, and each contact gets two "not
            // calling" lines that use its name.
            foreach (var (name, actions) in new[] { ("Joe", new[] { Action.CallJoe, Action.CallJoeToRant }), ("Mom", new Action[0]) })
            {
                var contact = Add<PhoneAppContactScript>(Node(name, calls), c =>
                {
                    c.Name = name;
                    c.AssignedActions = actions;
                    c.NotCallingComments = new[] { $"I don't need to call {name} now.", $"{name} is probably busy." };
                });
                Label("Text", contact.gameObject, name);
                Add<Button>(contact.gameObject).onClick.AddListener(contact.OnClick);
                On(contact.gameObject, EventTriggerType.PointerEnter, contact.OnHoverStart);
                On(contact.gameObject, EventTriggerType.PointerExit, contact.OnHoverEnd);
            }

            var notes = Node("NotesApp", frame);
            phone.NotesApp = Add<NotesAppScript>(notes, n =>
            {
                n.SingleNotePage = Node("NotePage", notes, false, 400, 800);
                n.SingleNotePageTitle = Label("Title", n.SingleNotePage);
                n.SingleNotePageContent = Label("Content", n.SingleNotePage);
                // Makes seven inactive note buttons, labelled Day 1 to Day 7, which open notes 0
                // to 6.
                n.NoteListItems = Enumerable.Range(0, 7).Select(i =>
                {
                    int index = i;
                    var note = Press("Note", notes, $"Day {i + 1}", () => n.OpenNote(index), false).gameObject;
                    On(note, EventTriggerType.PointerEnter, n.OnHoverStart);
                    On(note, EventTriggerType.PointerExit, n.OnHoverEnd);
                    return note;
                }).ToArray();
                n.ScrollRect = Add<ScrollRect>(notes);
                Press("Close", n.SingleNotePage, "Back", n.CloseNote);
            });

            // The apps are active from the start, shrunk to nothing until opened.
            foreach (var (name, app) in new[] { ("MessagesIcon", messages), ("PhoneIcon", calls), ("NotesIcon", notes) })
            {
                // A zero scale makes look report each app as shrunk until it is opened.
                app.transform.localScale = Vector3.zero;
                // A null text gives the icon button no label.
                var icon = Add<PhoneIconScript>(Press(name, frame, null).gameObject, i => i.Application = app);
                icon.GetComponent<Button>().onClick.AddListener(icon.OpenApplication);
                On(icon.gameObject, EventTriggerType.PointerEnter, icon.HoverStart);
                On(icon.gameObject, EventTriggerType.PointerExit, icon.HoverEnd);
            }
        }

        /// <summary>
        /// Builds a door: an Item with the door cursor plus a NavigationItemMixin that names the
        /// target scene and sound. Its hover hooks are added after Item's own, so on hover
        /// Item.HoverStart runs first, then the navigation one.
        /// </summary>
        private static GameObject Navigation(string name, GameObject parent, string scene, SFX.SFXClip sound)
        {
            var door = Item(name, parent);
            var navigation = Add<NavigationItemMixin>(door, n =>
            {
                n.SceneName = scene;
                n.Sound = sound;
            });
            door.GetComponent<global::Item>().CursorOnHover = global::UIManager.CursorImage.Door;
            On(door, EventTriggerType.PointerEnter, navigation.HoverStart);
            On(door, EventTriggerType.PointerExit, navigation.HoverEnd);
            return door;
        }

        private static void VisualElement(string name, GameObject parent, Action<VisualElementScript> set)
        {
            var go = Node(name, parent);
            Picture(go, name);
            // Tag and DefaultVisible are set before set runs, so a caller can override them, as
            // the Note does with DefaultVisible.
            var element = Add<VisualElementScript>(go, e => { e.Tag = name; e.DefaultVisible = true; set(e); });
            On(go, EventTriggerType.PointerClick, element.ShowComment);
            On(go, EventTriggerType.PointerEnter, element.HoverStart);
            On(go, EventTriggerType.PointerExit, element.HoverEnd);
        }

        private static void Kitchen(GameObject items)
        {
            // In the kitchen the Plates item is what the Sink requires.
            Add<InventoryItemMixin>(Item("Plates", items), i => { i.Tag = HoldableTags.Plates; i.Sound = SFX.SFXClip.DishesTake; });
            Add<ForwardStoryItemMixin>(Item("Sink", items), f =>
            {
                f.Action = Action.CleanPlates;
                f.RequiredItems = new[] { HoldableTags.Plates };
                f.Sound = SFX.SFXClip.WashDishes;
                f.Tag = "Sink";
            });
            Add<CommentItemMixin>(Item("Cereal", items), c => c.Comments = new[] { "Cereal again? Maybe tomorrow." });
            // The milk sits on the ItemsDay2 layer instead of the default ItemsAllDays.
            Add<InventoryItemMixin>(Item("Milk", items, "ItemsDay2"), i => i.Tag = HoldableTags.Milk);

            // The fridge's contents sit in a layer that starts inactive; the Fridge item opens it
            // and its Close button hides it again.
            var fridgeLayer = Node("FridgeLayer", items, false);
            var layer = Add<LayerScript>(fridgeLayer, l =>
            {
                l.LayerTag = Layer.Fridge;
                l.AmbienceClip = Ambience.AmbienceClip.FridgeOpen;
                l.SwitchBackSound = SFX.SFXClip.FridgeClose;
            });
            Add<InventoryItemMixin>(Item("FruitWhole", fridgeLayer), i => i.Tag = HoldableTags.FruitWhole);
            Press("Close", fridgeLayer, "Close", () => layer.Toggle(false));
            Add<ToggleLayerItemMixin>(Item("Fridge", items), t => { t.layerToToggle = layer; t.Sound = SFX.SFXClip.FridgeOpen; });

            Add<TransformingItemMixin>(Item("CuttingBoard", items), t =>
            {
                t.Action = Action.Cook;
                t.RequiredItems = new[] { HoldableTags.FruitWhole };
                // The cutting board produces FruitCut, the item the Table requires.
                t.ItemToProduce = HoldableTags.FruitCut;
                t.DefaultComments = new[] { "A cutting board.", "I could cut something here." };
            });
            Add<MultipleTriggersForwardStoryItemMixin>(Item("Table", items), m =>
            {
                m.Actions = new List<Action> { Action.Cook };
                m.RequiredItems = new[] { HoldableTags.FruitCut };
                m.Tag = "Table";
            });
            Navigation("LivingRoomDoor", items, "LivingRoom", SFX.SFXClip.GoKitchenLiving);

            VisualElement("Note", items, e => { e.DefaultVisible = false; e.Comments = new[] { "\"Love you! A.\"" }; });
            VisualElement("Cat", items, e =>
            {
                e.Comments = new[] { "Meow.", "The cat ignores me.", "Purr..." };
                e.OnClickSprite = Art("CatClicked");
                e.AnimationSprite = Art("CatTail");
            });
            VisualElement("Window", items, e => { });
            var radio = Node("Radio", items);
            Picture(radio, "Radio");
            // The radio is not an Item: it gets only a click hook that plays one of its two clips.
            var audio = Add<AudioElementScript>(radio, a => a.Sounds = new[] { new AudioClip("RadioNews"), new AudioClip("RadioMusic") });
            On(radio, EventTriggerType.PointerClick, audio.PlaySound);
        }

        private static void LivingRoom(GameObject items)
        {
            Add<ForwardStoryItemMixin>(Item("Laptop", items), f =>
            {
                f.Action = Action.TakeLaptop;
                // Besides its story action, the laptop names a zoom scene called "Laptop".
                f.ZoomSceneName = "Laptop";
                f.Tag = "Laptop";
                f.Comments = new[] { "My laptop. Not now." };
            });
            Navigation("KitchenDoor", items, "Kitchen", SFX.SFXClip.GoLivingKitchen);
        }

        private static void Bedroom(GameObject items, GameObject canvas)
        {
            // The bathroom door is a zoom item and not a Navigation door, so it gets no door
            // cursor.
            Add<ZoomSceneItemMixin>(Item("BathroomDoor", items), z => z.SceneName = "BathroomDoor");
            Navigation("KitchenDoor", items, "Kitchen", SFX.SFXClip.GoBedroomKitchen);
            // The diary is a child of the canvas, outside the item container, with two 300 by 100
            // pages at font size 20.
            var diary = Node("Diary", canvas);
            var script = Add<DiaryScript>(diary, d =>
            {
                d.LeftPage = Add<Text>(Node("LeftPage", diary, true, 300, 100), t => t.fontSize = 20);
                d.RightPage = Add<Text>(Node("RightPage", diary, true, 300, 100), t => t.fontSize = 20);
            });
            Press("Done", diary, "Done", script.DoneButtonClicked);
        }
    }
}
