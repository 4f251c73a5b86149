/*
 * Relays an onPreviousCrashDetect message to an ICrashReportCallback as a call with no arguments;
 * other callbacks and method names are ignored.
 */
namespace Evsarix.CrashReport
{
	/// <summary>
	/// onPreviousCrashDetect carries no params.
	/// </summary>
	public class CrashReportUnityMessageHandler : IEvsarixCallbackUnityMessageHandler
	{
		public void HandleMessage (EvsarixCallbackUnityMessage evsarixCallbackUnityMessage, IEvsarixCallback evsarixCallback)
		{
			if (evsarixCallback is ICrashReportCallback) {
				switch (evsarixCallbackUnityMessage.Method) {
				case "onPreviousCrashDetect":
					(evsarixCallback as ICrashReportCallback).OnPreviousCrashDetect ();
					break;
				}
			}
		}
	}
}
