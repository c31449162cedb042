using System;
using System.Windows.Forms;
using Xilium.CefGlue;

namespace Infragistics.Prototypes.Shell.Win.Render
{
	public enum RenderErrorCode
	{
		Ok = 0,
		DllNotFound = 1,
		CefRuntimeError = 2,
		UnknownError = 3,
	}

	public static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			try {
				// Each load failure maps to its own exit code, and the message goes to standard
				// error for the launching process.
				CefRuntime.Load();
			} catch (DllNotFoundException ex) {
				Console.Error.Write(ex.Message);

				return (int) RenderErrorCode.DllNotFound;
			} catch (CefRuntimeException ex) {
				Console.Error.Write(ex.Message);

				return (int) RenderErrorCode.CefRuntimeError;
			} catch (Exception ex) {
				Console.Error.Write(ex.Message);

				return (int) RenderErrorCode.UnknownError;
			}

			try {
				var mainArgs = new CefMainArgs(args);
				var app = new RenderApp();

				var exitCode = CefRuntime.ExecuteProcess(mainArgs, app, IntPtr.Zero);
				// -1 means this is not a CEF subprocess but the browser process: it shows the main
				// window, then falls through to shutdown and returns Ok once the window closes.
				if (exitCode != -1) {
					return exitCode;
				}

				CefRuntime.Initialize(mainArgs, new CefSettings { MultiThreadedMessageLoop = true }, app, IntPtr.Zero);
				Application.Run(new MainForm { StartUrl = args.Length > 0 ? args[0] : "about:blank" });
			} catch (Exception) {
				return (int) RenderErrorCode.UnknownError;
			}

			CefRuntime.Shutdown();

			return (int) RenderErrorCode.Ok;
		}
	}
}
