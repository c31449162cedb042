/*
 * Lists numbered outcome codes, where zero (Ok) means success.
 */
namespace Infragistics.Prototypes.Shell.Win.Render
{
	public enum RenderErrorCodes
	{
		Ok = 0,
		DllNotFound = 1,
		CefRuntimeError = 2,
		UnknownError = 3
	}
}
