/*
 * Callback told that a crash in an earlier run was detected; OnPreviousCrashDetect receives no
 * details.
 */
namespace Evsarix.CrashReport
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.crashreport.CrashReportCallbackProxy" , IosProxyClass = "EvsarixUnityCrashReportCallbackProxy" , UnityHandlerClass = "Evsarix.CrashReport.CrashReportUnityMessageHandler" )]
	public interface ICrashReportCallback : IEvsarixCallback {
		void OnPreviousCrashDetect ();
	}
}
