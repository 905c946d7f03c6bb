// Stand-in for the Windows Script Control interop assembly (Interop.MsScript), which only exists on Windows.
// It holds just the members ScriptMgr calls. JavaScript runs for real through Jint; no VBScript engine is
// available here: VBScript code is kept, and asking to run it throws NotSupportedException.
using System;
using System.Collections.Generic;
using Jint;

namespace Interop.MsScript
{
    public class ScriptControlClass
    {
        private readonly List<string> code = new List<string>();
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();
        private string language = "VBScript";
        private int timeout = 10000;
        private Engine engine;

        public bool AllowUI { get; set; }

        /// <summary>Milliseconds a single run may take.</summary>
        public int Timeout
        {
            get { return timeout; }
            set { if (value != timeout) { timeout = value; engine = null; } }
        }

        public string Language
        {
            get { return language; }
            set
            {
                if (!IsJavaScript(value) && !string.Equals(value, "VBScript", StringComparison.OrdinalIgnoreCase))
                    throw new NotSupportedException("Unknown script language: " + value);
                if (value != language) { language = value; engine = null; }
            }
        }

        public void AddCode(string code)
        {
            if (IsJavaScript(language))
                JavaScript().Execute(code);
            this.code.Add(code);
        }

        public void AddObject(string name, object obj, bool addMembers)
        {
            objects[name] = obj;
            engine?.SetValue(name, obj);
        }

        public object Run(string procedureName, ref object[] parameters)
        {
            return JavaScript().Invoke(procedureName, parameters).ToObject();
        }

        public void ExecuteStatement(string statement)
        {
            JavaScript().Execute(statement);
        }

        public object Eval(string expression)
        {
            return JavaScript().Evaluate(expression).ToObject();
        }

        public void Reset()
        {
            code.Clear();
            objects.Clear();
            engine = null;
        }

        private static bool IsJavaScript(string name)
        {
            return string.Equals(name, "JavaScript", StringComparison.OrdinalIgnoreCase)
                || string.Equals(name, "JScript", StringComparison.OrdinalIgnoreCase);
        }

        // The engine for the current language, built with the code and objects added so far.
        private Engine JavaScript()
        {
            if (!IsJavaScript(language))
                throw new NotSupportedException("No " + language + " engine is available here; only JavaScript can run.");
            if (engine == null)
            {
                var e = new Engine(o => { if (timeout > 0) o.TimeoutInterval(TimeSpan.FromMilliseconds(timeout)); });
                foreach (var pair in objects) e.SetValue(pair.Key, pair.Value);
                foreach (var c in code) e.Execute(c);
                engine = e;
            }
            return engine;
        }
    }
}
