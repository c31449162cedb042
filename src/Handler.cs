namespace Infragistics.Prototypes.Shell.Win.Render
{
    using Xilium.CefGlue;

    /// <summary>
    /// Exposes window-wide JavaScript callbacks.
    /// </summary>
    internal class Handler : CefV8Handler
    {
        /// <summary>
        /// Gets or sets the Chromium browser.
        /// </summary>
        public CefBrowser Browser
        {
            get;
            set;
        }

        /// <summary>
        /// Provides implementation of <c>CefV8Handler.Execute(...)</c> on the implementor.
        /// </summary>
        protected override bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception)
        {
            // The message name is the JavaScript native function name, so the host window tells
            // calls apart by it.
            CefProcessMessage m = CefProcessMessage.Create(name);
            // A resize call with any other argument count is still sent, but without width and
            // height.
            if ((name == "resize") && 
                (arguments.Length == 2))
            {
                m.Arguments.SetInt(0, arguments[0].GetIntValue());
                m.Arguments.SetInt(1, arguments[1].GetIntValue());
            }

            // Forward the JavaScript call to the browser process, through the calling page's browser.
            CefV8Context.GetCurrentContext().GetBrowser().SendProcessMessage(CefProcessId.Browser, m);

            // Every call returns undefined to the page and never raises a JavaScript exception.
            returnValue = CefV8Value.CreateUndefined();
            exception = string.Empty;
            return true;
        }
    }
}
