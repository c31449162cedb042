/*
 * A CefApp that returns the same RenderProcessHandler instance, created with the app, each time
 * CEF requests a render process handler.
 */
using Xilium.CefGlue;

namespace Infragistics.Prototypes.Shell.Win.Render
{
	sealed class RenderApp
		: CefApp
	{
		private readonly CefRenderProcessHandler _renderProcessHandler = new RenderProcessHandler();

		protected override CefRenderProcessHandler GetRenderProcessHandler()
		{
			return _renderProcessHandler;
		}
	}
}
