// Stand-in for the Unity engine (UnityEngine and its UI, Events, EventSystems and SceneManagement
// namespaces, and the editor's UnityEventTools). It is not the engine: a plain host that gives the game's scripts the members they call,
// with the object lifecycle, scene loads, frames, events, UI data and audio that logs what it plays.
// Host is the host's side of it: the scene builder hook, layer names, frames, keys and the mouse.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;
        public virtual string name { get => _name; set => _name = value; }

        private static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// ToString gives the bare name, where Unity adds the type in brackets after it.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Host.Clone(original, parent, worldPositionStays);
        public static void Destroy(Object obj) => Host.Destroy(obj);
        /// <summary>
        /// A child object marks its root as kept here; Unity applies DontDestroyOnLoad only to root
        /// objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => Host.Root(target).kept = true;
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, kept;
        public int layer;
        public string tag = "Untagged";

        /// <summary>
        /// The default name is "GameObject", where Unity's parameterless constructor gives "New
        /// Game Object".
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object gets a RectTransform as its first component, so casting transform to
            // RectTransform works for any object here; in Unity only UI objects have one.
            var rect = new RectTransform { gameObject = this };
            components.Add(rect);
            Host.Live.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Activation only runs Awake; OnEnable and OnDisable are never called, unlike Unity,
            // which calls them whenever the active state changes.
            active = value;
            if (value) Host.Activated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Host.SetSerializedDefaults(component, 0);
            components.Add(component);
            if (!Host.building) Host.Activated(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Host.SelfAndDescendants(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// A tag that no object has gives null here; Unity throws when the tag is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.Live.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it runs no OnEnable or OnDisable, and a disabled behaviour
        /// still gets Start, which Unity holds back until it is enabled; only Update checks it.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// The routine first runs in the next Frame, not at once as in Unity, and then resumes once
        /// every frame whatever it yields, where Unity honours yielded waits.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            // World position is the sum of local positions up the parents; parent rotation and
            // scale are ignored, unlike Unity.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays) position = world;
            Host.Activated(gameObject);
        }

        public void SetAsFirstSibling()
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(0, this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// The rect is always sizeDelta centred on the origin, so 100 by 100 starts at -50, -50;
        /// Unity's also depends on anchors and pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 size => new Vector2(width, height);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color cyan => new Color(0, 1, 1);
        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class Texture2D : Object { public Texture2D(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => _floats[name] = value;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute, isPlaying;

        public void Play()
        {
            // isPlaying stays true until Stop, while in Unity it turns false once a non-looping
            // clip ends.
            isPlaying = true;
            Debug.Log($"[audio] {name} plays {(clip == null ? "nothing" : clip.name)} at volume {volume:0.##}{(loop ? ", looping" : "")}{(mute ? ", muted" : "")}");
        }

        public void Stop() => isPlaying = false;
    }

    public enum LogType { Error, Warning, Log }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(LogType.Log, message);
        public static void LogWarning(object message) => Host.Print(LogType.Warning, message);
        public static void LogError(object message) => Host.Print(LogType.Error, message);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { None, Return, Escape, A }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 1920 by 1080 here, whatever the window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D current { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => Host.LayerNames.IndexOf(layerName);
    }

    public static class Application
    {
        /// <summary>Where saves go; the host may point it elsewhere.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "persistent-data");
        public static void Quit() => Host.QuitRequested = true;
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum VerticalWrapMode { Truncate, Overflow }

    public class TextGenerationSettings
    {
        public Vector2 generationExtents;
        public int fontSize;
        public float lineSpacing;
        public VerticalWrapMode verticalOverflow;
    }

    /// <summary>A plain layout model: characters half the font size wide, lines font size times line spacing high.</summary>
    public class TextGenerator
    {
        public int lineCount { get; private set; }

        private static List<string> Wrap(string text, TextGenerationSettings settings, bool wrap)
        {
            float charWidth = settings.fontSize / 2f;
            var lines = new List<string>();
            foreach (string paragraph in text.Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    // With width 100 and font size 20 a character is 10 wide, so "hello world" (11
                    // characters, 110) puts "world" on a new line; a word wider than the extents
                    // still stays whole on its own line.
                    if (wrap && line.Length > 0 && candidate.Length * charWidth > settings.generationExtents.x)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else line = candidate;
                }
                lines.Add(line);
            }
            return lines;
        }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            lineCount = Wrap(str, settings, true).Count;
            return true;
        }

        /// <summary>
        /// Two lines of 2 and 4 characters at size 20 give 4 × 10 = 40; Unity measures the font's
        /// real glyphs.
        /// </summary>
        public float GetPreferredWidth(string str, TextGenerationSettings settings) => Wrap(str, settings, false).Max(l => l.Length) * settings.fontSize / 2f;
        public float GetPreferredHeight(string str, TextGenerationSettings settings) => Wrap(str, settings, true).Count * settings.fontSize * settings.lineSpacing;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    /// <summary>
    /// RequireComponent does nothing here: AddComponent adds only the named type, while Unity also
    /// adds the required components.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    /// <summary>The host's side of the stand-in: scenes, frames, input and the object registry.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> Live = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool building;
        private static string _sceneToLoad;
        private static DateTime _loadedAt;
        private static DateTime _lastFrame = DateTime.Now;
        private static readonly FrameContext _context = new FrameContext();

        /// <summary>Makes the objects of the named scene; set by the host.</summary>
        public static Action<string> SceneBuilder;
        public static List<string> LayerNames = new List<string>();
        /// <summary>The scenes of the build; a load names one of them in any letter case.</summary>
        public static List<string> SceneNames = new List<string>();
        public static string ActiveScene { get; internal set; } = "";
        public static bool QuitRequested { get; set; }
        public static readonly List<string> Log = new List<string>();
        public static bool Echo = true;

        internal static void Print(LogType type, object message)
        {
            string line = type == LogType.Log ? $"{message}" : $"{type}: {message}";
            Log.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        public static IEnumerable<GameObject> Objects => Live.Where(g => !g.asset);

        /// <summary>Marks an object the host made as a prefab: outside every scene, kept across loads.</summary>
        public static T MakeAsset<T>(T obj) where T : Object
        {
            foreach (var g in SelfAndDescendants(Root(obj))) g.asset = true;
            return obj;
        }

        public static void PressKey(KeyCode key) => _pressed.Enqueue(key);
        private static readonly ConcurrentQueue<KeyCode> _pressed = new ConcurrentQueue<KeyCode>();
        public static void MoveMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        internal static GameObject Root(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            return go;
        }

        internal static IEnumerable<GameObject> SelfAndDescendants(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in SelfAndDescendants(child.gameObject)) yield return g;
        }

        /// <summary>Runs Awake for every component of the active part of this object's hierarchy that has not had it.</summary>
        internal static void Activated(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (var g in SelfAndDescendants(go).Where(g => g.activeInHierarchy).ToList())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.awoken && !mb.destroyed && g.activeInHierarchy)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake");
                    }
        }

        private static readonly Dictionary<(Type, string), MethodInfo> _lifecycle = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls the named lifecycle method of the component's class or a base class, found once a class.</summary>
        private static void Call(MonoBehaviour mb, string method)
        {
            if (!_lifecycle.TryGetValue((mb.GetType(), method), out var m))
            {
                for (var type = mb.GetType(); m == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _lifecycle[(mb.GetType(), method)] = m;
            }
            if (m == null) return;
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Print(LogType.Error, e.InnerException); }
        }

        internal static void Destroy(Object obj)
        {
            // Destruction happens at once here, OnDestroy included; Unity delays it until after
            // the current frame's Update loop.
            if (obj is null || obj.destroyed) return;
            // Destroying a Transform falls through to destroying its whole GameObject; Unity
            // refuses to destroy a Transform and logs an error.
            if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var go = obj as GameObject ?? ((Component)obj).gameObject;
            foreach (var mb in SelfAndDescendants(go).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList()) Call(mb, "OnDestroy");
            go.transform.parent?.children.Remove(go.transform);
            foreach (var g in SelfAndDescendants(go).ToList())
            {
                g.destroyed = true;
                foreach (var comp in g.components) comp.destroyed = true;
                Live.Remove(g);
            }
        }

        private static readonly Type[] _engineTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && !_engineTypes.Contains(type) && type != typeof(object); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>What the engine's serializer gives the public fields of a new component.</summary>
        internal static void SetSerializedDefaults(object target, int depth)
        {
            foreach (var f in Fields(target.GetType()).Where(f => f.IsPublic && !f.IsInitOnly))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) value = Activator.CreateInstance(t);
                else if (depth < 5 && t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = Activator.CreateInstance(t);
                    SetSerializedDefaults(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            var copy = CopyHierarchy(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    foreach (var f in Fields(from.GetType()))
                        f.SetValue(pair.Value, Remap(f.GetValue(from), f.FieldType, map));
            building = wasBuilding;
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            else Activated(copy);
            return (T)map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            // The copy keeps the source's name; Unity adds " (Clone)" to the instantiated root's
            // name.
            var copy = new GameObject(source.name) { active = source.active, layer = source.layer, tag = source.tag };
            map[source] = copy;
            var from = (RectTransform)source.transform;
            var to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            to.sizeDelta = from.sizeDelta;
            map[from] = to;
            foreach (var component in source.components.Skip(1))
                map[component] = copy.AddComponent(component.GetType());
            foreach (var child in from.children)
                CopyHierarchy(child.gameObject, map).transform.SetParent(to, false);
            return copy;
        }

        private static object Remap(object value, Type fieldType, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Events.UnityEventBase unityEvent) return unityEvent.CopyFor(map);
            if (value is EventSystems.EventTrigger.Entry entry)
                return new EventSystems.EventTrigger.Entry { eventID = entry.eventID, callback = (EventSystems.EventTrigger.TriggerEvent)entry.callback.CopyFor(map) };
            if (value is Array array && !fieldType.GetElementType().IsValueType)
            {
                var copy = Array.CreateInstance(fieldType.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), fieldType.GetElementType(), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, typeof(object), map));
                return copy;
            }
            // Arrays of value types and instances of plain serializable classes come back as they
            // are, so the clone shares them with the original; Unity gives the clone its own
            // copies.
            return value;
        }

        /// <summary>Loads the named scene at the end of the frame.</summary>
        internal static void RequestLoad(string name) =>
            _sceneToLoad = SceneNames.FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) ?? name;

        private static void LoadPendingScene()
        {
            string name = _sceneToLoad;
            _sceneToLoad = null;
            foreach (var g in Live.Where(g => g.transform.parent == null && !g.kept && !g.asset).ToList()) Destroy(g);
            ActiveScene = name;
            var before = new HashSet<GameObject>(Live);
            building = true;
            try { SceneBuilder?.Invoke(name); }
            finally { building = false; }
            foreach (var g in Live.Where(g => !before.Contains(g) && g.transform.parent == null).ToList()) Activated(g);
            _loadedAt = DateTime.Now;
        }

        /// <summary>Runs one frame: Start, Update, coroutines, awaited continuations, then a pending scene load.</summary>
        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(_context);
            var now = DateTime.Now;
            // deltaTime is capped at 0.1 seconds, where Unity's default maximumDeltaTime is about
            // 0.333.
            Time.deltaTime = (float)Math.Min((now - _lastFrame).TotalSeconds, 0.1);
            _lastFrame = now;
            keysDown.Clear();
            while (_pressed.TryDequeue(out var key)) keysDown.Add(key);

            var behaviours = Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var mb in behaviours.Where(b => b.awoken && !b.started))
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            foreach (var mb in behaviours)
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");

            foreach (var c in coroutines.ToList())
            {
                bool alive = !c.owner.destroyed && c.owner.gameObject.activeInHierarchy;
                try { alive = alive && c.routine.MoveNext(); }
                catch (Exception e) { Print(LogType.Error, e); alive = false; }
                if (!alive) coroutines.Remove(c);
            }

            _context.Drain();
            if (_sceneToLoad != null) LoadPendingScene();
        }

        /// <summary>Runs frames for the given real time, counted from the end of a scene load that happens meanwhile.</summary>
        public static void RunFor(double seconds)
        {
            var start = DateTime.Now;
            do
            {
                Frame();
                Thread.Sleep(10);
            } while (DateTime.Now < (_loadedAt > start ? _loadedAt : start).AddSeconds(seconds) && !QuitRequested);
        }

        private class FrameContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> _queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => _queue.Enqueue((d, state));
            public override void Send(SendOrPostCallback d, object state) => d(state);

            internal void Drain()
            {
                int count = _queue.Count;
                for (int i = 0; i < count && _queue.TryDequeue(out var item); i++)
                {
                    try { item.Item1(item.Item2); }
                    catch (Exception e) { Print(LogType.Error, e); }
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// A name missing from Host.SceneNames is still loaded and handed to the builder as given;
        /// Unity logs an error and loads nothing.
        /// </summary>
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Host.ActiveScene };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();
        protected void Add(Delegate listener) => _listeners.Add(listener);
        protected void Remove(Delegate listener) => _listeners.Remove(listener);

        /// <summary>The inspector's hooks: a method with no argument or a fixed string, set by UnityEventTools.</summary>
        private readonly List<(Delegate call, string argument)> _persistent = new List<(Delegate, string)>();
        internal void AddPersistent(Delegate call, string argument) => _persistent.Add((call, argument));

        /// <summary>Runs the hooks, which come before the listeners added by code.</summary>
        protected void RunHooks()
        {
            foreach (var (call, argument) in _persistent.ToList().Where(p => !IsDead(p.call.Target)))
                if (call is UnityAction action) action(); else ((UnityAction<string>)call)(argument);
        }

        /// <summary>Listeners whose target is a destroyed object are skipped, as the engine does.</summary>
        protected IEnumerable<Delegate> Live() => _listeners.ToList().Where(d => !IsDead(d.Target));

        /// <summary>A clone's event: the hooks whose target is in the cloned hierarchy, pointed at its copy there.</summary>
        internal UnityEventBase CopyFor(IDictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (call, argument) in _persistent)
                if (call.Target != null && map.TryGetValue(call.Target, out var target))
                    copy.AddPersistent(Delegate.CreateDelegate(call.GetType(), target, call.Method), argument);
            return copy;
        }

        private static bool IsDead(object target)
        {
            if (target is Object o) return !o;
            var owner = target?.GetType().GetField("<>4__this", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return owner != null && owner.GetValue(target) is Object ownerObject && !ownerObject;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { RunHooks(); foreach (UnityAction d in Live()) d(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { RunHooks(); foreach (UnityAction<T0> d in Live()) d(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) { RunHooks(); foreach (UnityAction<T0, T1> d in Live()) d(arg0, arg1); }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>The editor's way to set an inspector hook (a persistent listener) on an event.</summary>
    public static class UnityEventTools
    {
        public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) => unityEvent.AddPersistent(call, null);
        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument) => unityEvent.AddPersistent(call, argument);
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        private Material _material;
        public Material material { get => _material ?? (_material = new Material()); set => _material = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text;
        public FontStyle fontStyle;
        public int fontSize = 14;
        public float lineSpacing = 1f;

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) =>
            new TextGenerationSettings { generationExtents = extents, fontSize = fontSize, lineSpacing = lineSpacing };
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick;
        public bool interactable = true;
    }

    public class LayoutGroup : Behaviour { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }
    public class ScrollRect : Behaviour { }
}
