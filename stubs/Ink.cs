// Stand-in for the ink runtime (Ink.Runtime): each call is handed to the npm package inkjs, whose
// dist/ink.js is embedded in this assembly and runs in the Jint JavaScript interpreter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Jint;
using Jint.Native;

namespace Ink.Runtime
{
    public class Choice
    {
        public string text;
        public int index;
    }

    public class StoryState
    {
        private readonly Story _story;
        internal StoryState(Story story) { _story = story; }
        public string ToJson() => _story.Call(_story.State, "ToJson").AsString();
        public void LoadJson(string json) => _story.Call(_story.State, "LoadJson", json);
    }

    public class VariablesState
    {
        private readonly Story _story;
        internal VariablesState(Story story) { _story = story; }
        public object this[string variableName] => Story.ToClr(_story.Call(_story.Js.Get("variablesState"), "$", variableName));
    }

    public class Story
    {
        public delegate void VariableObserver(string variableName, object newValue);

        private static readonly Lazy<Prepared<Acornima.Ast.Script>> _inkjs = new Lazy<Prepared<Acornima.Ast.Script>>(() =>
        {
            using var reader = new StreamReader(typeof(Story).Assembly.GetManifestResourceStream("ink.js"));
            return Engine.PrepareScript(reader.ReadToEnd());
        });

        private readonly Engine _engine;
        internal readonly JsValue Js;

        public Story(string jsonString)
        {
            _engine = new Engine();
            _engine.Execute(_inkjs.Value);
            _engine.SetValue("storyJson", jsonString);
            Js = _engine.Evaluate("new inkjs.Story(storyJson)");
            state = new StoryState(this);
            variablesState = new VariablesState(this);
        }

        public StoryState state { get; }
        public VariablesState variablesState { get; }
        internal JsValue State => Js.Get("state");

        internal JsValue Call(JsValue target, string method, params object[] args) =>
            _engine.Invoke(target.Get(method), target, args);

        internal static object ToClr(JsValue value)
        {
            if (value.IsNumber())
            {
                double number = value.AsNumber();
                // Any whole number comes back as int, so an ink float holding 2.0 reads as the int
                // 2 here, while the ink runtime keeps it a float.
                return number == Math.Floor(number) ? (object)(int)number : (float)number;
            }
            if (value.IsNull() || value.IsUndefined()) return null;
            // Values that are not numbers, strings or booleans, such as ink lists, come back as
            // their JavaScript string form here, not as the ink runtime's own objects.
            return value.IsString() || value.IsBoolean() ? value.ToObject() : value.ToString();
        }

        private bool _continuing;

        /// <summary>False while a Continue is running, so an external function cannot start another one.</summary>
        public bool canContinue => !_continuing && Js.Get("canContinue").AsBoolean();

        public string Continue()
        {
            if (_continuing) throw new InvalidOperationException("The story is already continuing.");
            _continuing = true;
            try { return Call(Js, "Continue").AsString(); }
            finally { _continuing = false; }
        }
        public void ChooseChoiceIndex(int choiceIdx) => Call(Js, "ChooseChoiceIndex", choiceIdx);
        public void ChoosePathString(string path) => Call(Js, "ChoosePathString", path);

        public List<Choice> currentChoices => Js.Get("currentChoices").AsArray()
            .Select(c => new Choice { text = c.Get("text").AsString(), index = (int)c.Get("index").AsNumber() }).ToList();

        public List<string> currentTags => Js.Get("currentTags").AsArray().Select(t => t.AsString()).ToList();

        public void ObserveVariable(string variableName, VariableObserver observer)
        {
            Action<string, JsValue> callback = (name, value) => observer(name, ToClr(value));
            Call(Js, "ObserveVariable", variableName, callback);
        }

        private void Bind(string funcName, Delegate function)
        {
            var types = function.Method.GetParameters().Select(p => p.ParameterType).ToArray();
            Func<JsValue, JsValue> call = args =>
            {
                var values = args.AsArray().Select((a, i) => Convert.ChangeType(ToClr(a), types[i])).ToArray();
                try { function.DynamicInvoke(values); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return JsValue.Null;
            };
            var bind = _engine.Evaluate("(function (story, name, call) { story.BindExternalFunction(name, function () { return call(Array.prototype.slice.call(arguments)); }, false); })");
            _engine.Invoke(bind, null, new object[] { Js, funcName, call });
        }

        public void BindExternalFunction(string funcName, Action act) => Bind(funcName, act);
        public void BindExternalFunction<T>(string funcName, Action<T> act) => Bind(funcName, act);
        public void BindExternalFunction<T1, T2>(string funcName, Action<T1, T2> act) => Bind(funcName, act);
        public void BindExternalFunction<T1, T2, T3>(string funcName, Action<T1, T2, T3> act) => Bind(funcName, act);
        public void BindExternalFunction<T1, T2, T3, T4>(string funcName, Action<T1, T2, T3, T4> act) => Bind(funcName, act);
    }
}
