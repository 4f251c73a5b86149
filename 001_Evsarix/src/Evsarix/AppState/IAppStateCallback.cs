/*
 * Results of AppState.Backup and AppState.Restore for one owner, with an AppStateException on
 * failure, and a restore conflict settled through AppStateConflict.Replace or Restore.
 */
namespace Evsarix.AppState
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.appstate.AppStateCallbackProxy" , IosProxyClass = "EvsarixUnityAppStateCallbackProxy" , UnityHandlerClass = "Evsarix.AppState.AppStateUnityMessageHandler" )]
	public interface IAppStateCallback : IEvsarixCallback {
		void OnAppStateBackupComplete (string owner);
		void OnAppStateBackupFail (string owner, AppStateException e);
		void OnAppStateRestoreComplete (string owner);
		void OnAppStateRestoreFail (string owner, AppStateException e);
		void OnAppStateConflict (string owner, AppStateConflict appStateConflict);
	}
}
