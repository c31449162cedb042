// Stand-in for the Xilium.CefGlue binding and Chromium's renderer process: only the members that
// Render calls. Standard input stands in for the channel from the browser process (page script,
// "navigate <CefNavigationType>", "browser <id>" or "destroy <id>"), standard output for the channel
// to it; Jint runs each browser's page script.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Jint;
using Jint.Native;
using Jint.Runtime.Interop;

namespace Xilium.CefGlue
{
    public static class CefRuntime
    {
        private static List<Action<CefV8Context>> _extensions;

        /// <summary>
        /// Empty in this stub, whereas CefGlue's Load loads the native CEF library and checks its
        /// version.
        /// </summary>
        public static void Load() { }

        /// <summary>
        /// Does nothing here, unlike CefGlue, where Shutdown shuts CEF down in the browser process.
        /// </summary>
        public static void Shutdown() { }

        /// <summary>
        /// Ignores all its arguments, whereas CefGlue's Initialize starts CEF in the browser
        /// process with these settings.
        /// </summary>
        public static void Initialize(CefMainArgs args, CefSettings settings, CefApp app, IntPtr windowsSandboxInfo) { }

        /// <summary>Starts in browser "1"; "browser id" creates or selects a browser for the lines after it.</summary>
        public static int ExecuteProcess(CefMainArgs args, CefApp app, IntPtr windowsSandboxInfo)
        {
            if (!args.Args.Contains("--type=renderer"))
                return -1;
            _extensions = new List<Action<CefV8Context>>();
            var handler = app.GetRenderProcessHandler();
            handler.OnWebKitInitialized();
            var browsers = new Dictionary<string, CefBrowser>();
            string line = "browser 1";
            CefBrowser browser = null;
            do
            {
                var words = line.Split(' ');
                if (words[0] == "navigate")
                {
                    var type = (CefNavigationType)Enum.Parse(typeof(CefNavigationType), words[1]);
                    Console.Out.WriteLine(handler.OnBeforeNavigation(browser, new CefFrame(), new CefRequest(), type, false) ? "cancelled" : "navigated");
                }
                else if (words[0] == "browser" && !browsers.TryGetValue(words[1], out browser))
                {
                    browsers[words[1]] = browser = new CefBrowser();
                    handler.OnBrowserCreated(browser);
                    _extensions.ForEach(install => install(browser.Context));
                }
                else if (words[0] == "destroy")
                {
                    handler.OnBrowserDestroyed(browsers[words[1]]);
                    browsers.Remove(words[1]);
                }
                else if (words[0] != "browser")
                    browser.Context.Execute(line);
            }
            while ((line = Console.In.ReadLine()) != null);
            foreach (var open in browsers.Values)
                handler.OnBrowserDestroyed(open);
            return 0;
        }

        /// <summary>Runs the extension in each page, each <c>native function f();</c> calling the handler.</summary>
        public static void RegisterExtension(string extensionName, string javascriptCode, CefV8Handler handler)
        {
            _extensions.Add(context => context.Execute(Regex.Replace(javascriptCode, @"native function (\w+)\(\);", m =>
            {
                var name = m.Groups[1].Value;
                context.Engine.SetValue("$native_" + name, new ClrFunction(context.Engine, name, (self, arguments) =>
                {
                    handler.Execute(name, new CefV8Value(self), arguments.Select(a => new CefV8Value(a)).ToArray(), out var returnValue, out _);
                    return returnValue.Value;
                }));
                return "var " + name + " = $native_" + name + ";";
            })));
        }
    }

    public class CefRuntimeException : Exception { }

    public class CefMainArgs
    {
        internal readonly string[] Args;

        public CefMainArgs(string[] args) { Args = args; }
    }

    public class CefSettings
    {
        public bool MultiThreadedMessageLoop { get; set; }
    }

    public abstract class CefApp
    {
        protected internal virtual CefRenderProcessHandler GetRenderProcessHandler() { return null; }
    }

    public abstract class CefRenderProcessHandler
    {
        protected internal virtual void OnWebKitInitialized() { }

        protected internal virtual void OnBrowserCreated(CefBrowser browser) { }

        protected internal virtual void OnBrowserDestroyed(CefBrowser browser) { }

        protected internal virtual bool OnBeforeNavigation(CefBrowser browser, CefFrame frame, CefRequest request, CefNavigationType navigationType, bool isRedirect) { return false; }
    }

    public enum CefProcessId { Browser, Renderer }

    public enum CefNavigationType { LinkClicked, FormSubmitted, BackForward, Reload, FormResubmitted, Other }

    public class CefFrame { }

    public class CefRequest { }

    public class CefBrowser
    {
        internal readonly CefV8Context Context;

        internal CefBrowser() { Context = new CefV8Context(this); }

        /// <summary>Writes the message name and its int arguments in index order as one line.</summary>
        public void SendProcessMessage(CefProcessId target, CefProcessMessage message)
        {
            Console.Out.WriteLine(string.Join(" ", new[] { message.Name }.Concat(message.Arguments.Values.Values.Select(v => v.ToString()))));
        }
    }

    public class CefProcessMessage
    {
        internal string Name;

        public CefListValue Arguments { get; } = new CefListValue();

        public static CefProcessMessage Create(string name) { return new CefProcessMessage { Name = name }; }
    }

    public class CefListValue
    {
        internal readonly SortedDictionary<int, int> Values = new SortedDictionary<int, int>();

        public void SetInt(int index, int value) { Values[index] = value; }
    }

    public abstract class CefV8Handler
    {
        protected internal abstract bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception);
    }

    public class CefV8Context
    {
        private static CefV8Context _current;
        private readonly CefBrowser _browser;
        internal readonly Engine Engine = new Engine();

        internal CefV8Context(CefBrowser browser) { _browser = browser; }

        /// <summary>The context whose script is running.</summary>
        public static CefV8Context GetCurrentContext() { return _current; }

        public CefBrowser GetBrowser() { return _browser; }

        internal void Execute(string script)
        {
            var entered = _current;
            _current = this;
            try { Engine.Execute(script); }
            finally { _current = entered; }
        }
    }

    public class CefV8Value
    {
        internal readonly JsValue Value;

        internal CefV8Value(JsValue value) { Value = value; }

        public static CefV8Value CreateUndefined() { return new CefV8Value(JsValue.Undefined); }

        /// <summary>A number's integer value; 0 for anything else, as V8 gives for undefined.</summary>
        public int GetIntValue() { return Value.IsNumber() ? (int)Value.AsNumber() : 0; }
    }
}
