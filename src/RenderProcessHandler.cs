namespace Infragistics.Prototypes.Shell.Win.Render
{
    using System.Text;
    using Xilium.CefGlue;

    /// <summary>
    /// Handles rendering process events (pretty much everything, but <c>CefApp.OnBeforeCommandLineProcessing</c>).
    /// </summary>
    internal class RenderProcessHandler : CefRenderProcessHandler
    {
        /// <summary>
        /// JavaScript window entry point.
        /// </summary>
        private readonly Handler _handler;

        /// <summary>
        /// Initializes new instance of the <see cref="RenderProcessHandler"/> class.
        /// </summary>
        public RenderProcessHandler()
        {
            // One handler serves every browser in this process, and sends each call through the
            // browser of the page that made it.
            _handler = new Handler();
        }

        /// <summary>
        /// Registers the indigo render extensions.
        /// </summary>
        public void RegisterExtensions()
        {
            var sb = new StringBuilder();
            sb.Append("var app;");
            // Keeps an existing app object and only adds members to it.
            sb.Append("if (!app) app = {};");
            sb.Append("(function() {");
            sb.Append("app.log = function() { native function log(); return log(); };");
            sb.Append("app.close = function() { native function close(); return close(); };");
            // Passes exactly two arguments, the only case where Handler copies width and height
            // into the message.
            sb.Append("app.resize = function(width, height) { native function resize(); return resize(width, height); };");
            sb.Append("app.error = function() { native function error(); return error(); };");
            sb.Append("app.previewLoaded = function() { native function previewLoaded(); return previewLoaded(); };");
            sb.Append("})();");
            CefRuntime.RegisterExtension("indigo/V8", sb.ToString(), _handler);
        }

        /// <summary>
        /// Provides implementation of <c>CefRenderProcessHandler.OnWebKitInitialized()</c> on the implementor.
        /// </summary>
        protected override void OnWebKitInitialized()
        {
            base.OnWebKitInitialized();
            // Registering here, before any script context exists, makes app available in every
            // page.
            RegisterExtensions();
        }

        /// <summary>
        /// Provides implementation of <c>CefRenderProcessHandler.OnBrowserCreated(CefBrowser browser)</c> on the implementor.
        /// </summary>
        protected override void OnBrowserCreated(CefBrowser browser)
        {
            _handler.Browser = browser;
            base.OnBrowserCreated(browser);
        }

        /// <summary>
        /// Detaches the destroyed browser from the JavaScript handler.
        /// </summary>
        protected override void OnBrowserDestroyed(CefBrowser browser)
        {
            _handler.Browser = null;
        }

        /// <summary>
        /// Provides implementation of <c>CefRenderProcessHandler.OnBeforeNavigation(CefBrowser browser, CefFrame frame,
        /// CefRequest request, CefNavigationType navigationType, bool isRedirect)</c> on the implementor.
        /// </summary>
        protected override bool OnBeforeNavigation(CefBrowser browser, CefFrame frame, CefRequest request, CefNavigationType navigationType, bool isRedirect)
        {
            // Cancel navigation started by clicking a link.
            if (navigationType == CefNavigationType.LinkClicked)
            {
                // Returning true cancels the navigation, so the preview stays on its current page.
                return true;
            }

            // Cancel navigation started by submitting a form.
            if ((navigationType == CefNavigationType.FormSubmitted) ||
                (navigationType == CefNavigationType.FormResubmitted))
            {
                return true;
            }

            // Reloads, back/forward and other navigation types go ahead.
            return false;
        }
    }
}
