/*
 * Runs the host's loop from text commands. The constructor hands Scenes' builder and name lists to
 * Host, loads the first scene and runs settle frames. Execute splits a line into words, dispatches
 * it through Run, and turns any exception into a "Command failed" reply. Unless the command is
 * quit, look or wait, it then runs settle frames and returns the newly logged lines followed by
 * the reply. Objects are addressed by slash paths from PathOf, where a repeated sibling name gets
 * a "#n" suffix, and Find resolves a path to the first active match. _printed is the read cursor
 * into Host.Log that Output advances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's loop: loads a scene, runs frames and carries out typed commands (see README).
    /// </summary>
    public class Player
    {
        /// <summary>Real seconds of frames run after each command, so tweens and short waits finish.</summary>
        public double Settle = 0.8;
        /// <summary>
        /// Index of the first Host.Log entry not yet returned by Output. It starts at the log's
        /// count at construction, so anything logged earlier is never returned.
        /// </summary>
        private int _printed;

        public Player(string scene)
        {
            Host.Echo = false;
            _printed = Host.Log.Count;
            // The builder and the name lists are handed to Host before the LoadScene call below.
            Host.SceneBuilder = Scenes.Build;
            Host.LayerNames = Scenes.LayerNames;
            Host.SceneNames = Scenes.SceneNames;
            // Makes sure the save folder exists; CreateDirectory does nothing when it is already
            // there.
            Directory.CreateDirectory(Application.persistentDataPath);
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Host.RunFor(Settle);
        }

        /// <summary>What the engine logged since the last call.</summary>
        public string Output()
        {
            var text = new StringBuilder();
            // Advancing _printed inside the loop returns each log line exactly once; with nothing
            // new the result is an empty string.
            for (; _printed < Host.Log.Count; _printed++) text.AppendLine(Host.Log[_printed]);
            return text.ToString();
        }

        public string Execute(string line)
        {
            string[] words = Split(line);
            string reply = "";
            // An empty or all-space line gives no words, so it only returns pending output and
            // runs no frames.
            if (words.Length == 0) return Output();
            try
            {
                reply = Run(words);
            }
            catch (Exception e)
            {
                // Methods invoked through reflection have their exceptions wrapped in
                // TargetInvocationException, so the inner one is unwrapped to report the method's
                // own message. For example, "click Nowhere" replies "Command failed: No active
                // object at Nowhere".
                reply = "Command failed: " + (e is TargetInvocationException ? e.InnerException : e).Message + "\n";
            }
            // look only reads and wait already ran its own frames, so neither runs settle frames.
            // A failed command still gets them.
            if (words[0] != "quit" && words[0] != "look" && words[0] != "wait") Host.RunFor(Settle);
            return Output() + reply;
        }

        private string Run(string[] words)
        {
            // A missing argument makes words[1] throw, and a bad number throws from Parse; Execute
            // reports both as failed commands.
            switch (words[0])
            {
                case "look": return Look();
                case "click": return Pointer(Find(words[1]), EventTriggerType.PointerClick);
                case "hover": return Pointer(Find(words[1]), EventTriggerType.PointerEnter);
                case "unhover": return Pointer(Find(words[1]), EventTriggerType.PointerExit);
                case "press": return Pointer(Find(words[1]), EventTriggerType.PointerDown);
                case "release": return Pointer(Find(words[1]), EventTriggerType.PointerUp);
                case "call": return Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                // Key names are parsed ignoring case, so "key return" gives KeyCode.Return.
                case "key": Host.PressKey(Enum.Parse<KeyCode>(words[1], true)); return "";
                case "mouse": Host.MoveMouse(float.Parse(words[1]), float.Parse(words[2])); return "";
                // Parsed with the invariant culture, so "0.5" means half a second whatever the
                // machine's locale.
                case "wait": Host.RunFor(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); return "";
                case "quit": Application.Quit(); return "";
                default: return "Unknown command: " + words[0] + "\n";
            }
        }

        /// <summary>
        /// Splits on double quotes first: odd-numbered pieces lie inside quotes and are kept whole,
        /// even when they are empty. The others are split on spaces. For example, `click
        /// "Canvas/New game" x` gives click, Canvas/New game and x. An unclosed quote keeps the
        /// rest of the line as one word.
        /// </summary>
        private static string[] Split(string line)
        {
            var words = new List<string>();
            foreach (var part in line.Trim().Split('"').Select((text, i) => (text, quoted: i % 2 == 1)))
            {
                if (part.quoted) words.Add(part.text);
                else words.AddRange(part.text.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            return words.ToArray();
        }

        public static string PathOf(GameObject go)
        {
            var siblings = go.transform.parent == null
                ? Host.Objects.Where(g => g.transform.parent == null)
                : go.transform.parent.Cast<Transform>().Select(t => t.gameObject);
            // The index is 1-based among same-named siblings, so the first keeps its bare name and
            // the second gets "#2". For example, two "Email" children give .../Emails/Email and
            // .../Emails/Email#2. An object not found among its siblings gets index 0 and is left
            // bare.
            int index = siblings.Where(g => g.name == go.name).ToList().IndexOf(go) + 1;
            string name = index > 1 ? go.name + "#" + index : go.name;
            return go.transform.parent == null ? name : PathOf(go.transform.parent.gameObject) + "/" + name;
        }

        /// <summary>The first active object whose path is, or ends with, the given path.</summary>
        public static GameObject Find(string path)
        {
            // Inactive objects are skipped, so the same path can resolve to another object when
            // visibility changes. A suffix must start at a slash: "Text" matches ".../Text" but
            // not ".../SubText". Ties go to the first object in Host.Objects order.
            var found = Host.Objects.Where(g => g.activeInHierarchy).FirstOrDefault(g =>
            {
                string full = PathOf(g);
                return full == path || full.EndsWith("/" + path);
            });
            return found ?? throw new ArgumentException("No active object at " + path);
        }

        private static string Look()
        {
            var text = new StringBuilder();
            // Walks each active root depth-first, one line per object, then names the current
            // cursor.
            foreach (var go in Host.Objects.Where(g => g.transform.parent == null && g.activeInHierarchy)) Describe(go, text);
            text.AppendLine("Cursor: " + (Cursor.current == null ? "none" : Cursor.current.name));
            return text.ToString();
        }

        private static void Describe(GameObject go, StringBuilder text)
        {
            string shown = string.Join(" ", go.GetComponents<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => $"\"{t.text}\""));
            string sprite = go.GetComponent<Image>()?.sprite?.name;
            // An x scale of zero is reported as " (shrunk)"; the phone apps start that way.
            string shrunk = go.transform.localScale.x == 0 ? " (shrunk)" : "";
            var at = go.transform.localPosition;
            // The world position is printed only when the local position is non-zero, rounded by
            // "0". For example, world (1803.4, 100) prints " @1803,100".
            string moved = at.x != 0 || at.y != 0 ? $" @{go.transform.position.x:0},{go.transform.position.y:0}" : "";
            text.AppendLine(PathOf(go) + shrunk + moved + (sprite != null ? $" [{sprite}]" : "") + (shown.Length > 0 ? " " + shown : ""));
            // Only active children are visited, so an inactive object hides its whole subtree.
            foreach (Transform child in go.transform)
                if (child.gameObject.activeInHierarchy) Describe(child.gameObject, text);
        }

        private static string Pointer(GameObject go, EventTriggerType type)
        {
            var button = go.GetComponent<Button>();
            // Only a click reaches Button.onClick, and only while the button is interactable.
            // EventTrigger entries still run for a non-interactable button.
            if (type == EventTriggerType.PointerClick && button != null && button.interactable) button.onClick.Invoke();
            var trigger = go.GetComponent<EventTrigger>();
            if (trigger != null)
                foreach (var entry in trigger.triggers.Where(e => e.eventID == type).ToList()) entry.callback.Invoke(new BaseEventData());
            return "";
        }

        private static string Call(GameObject go, string methodName, string[] args)
        {
            foreach (var component in go.GetComponents<Component>())
            {
                // Takes the first component, in GetComponents order, with a public instance method
                // of that name that can take this many arguments once the remaining parameters are
                // optional. Parameter types are not compared, so among overloads the first one
                // that fits the count wins.
                var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= args.Length
                        && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
                if (method == null) continue;
                var parameters = method.GetParameters();
                // Trailing parameters without an argument get their declared default values.
                var values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                object result = method.Invoke(component, values);
                // A void method replies with nothing; any other method replies, for example,
                // "Count returned 3", or "null" for a null result.
                return method.ReturnType == typeof(void) ? "" : $"{methodName} returned {result ?? "null"}\n";
            }
            throw new ArgumentException($"No public method {methodName} with {args.Length} arguments on {PathOf(go)}");
        }

        private static object Convert(string value, Type type)
        {
            // The literal word null passes null for any parameter type. Enums parse ignoring case,
            // and everything else converts with the invariant culture, so "1.5" becomes a float
            // 1.5.
            if (value == "null") return null;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
