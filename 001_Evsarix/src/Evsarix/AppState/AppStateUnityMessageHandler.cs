/*
 * Turns app state callback messages into calls on an IAppStateCallback, and ignores other
 * callbacks. The two fail methods wrap the exception message in an AppStateException.
 */
using System.Collections;

namespace Evsarix.AppState
{
	/// <summary>
	/// Params: owner; exception (a message) on the fail methods; appStateConflict{objectId} on
	/// onAppStateConflict.
	/// </summary>
	public class AppStateUnityMessageHandler : IEvsarixCallbackUnityMessageHandler
	{
		public void HandleMessage (EvsarixCallbackUnityMessage evsarixCallbackUnityMessage, IEvsarixCallback evsarixCallback)
		{
			if (evsarixCallback is IAppStateCallback) {
				IAppStateCallback appStateCallback = evsarixCallback as IAppStateCallback;
				Hashtable @params = evsarixCallbackUnityMessage.Params;
				// The owner is read once for every method, so each result names whose state it
				// concerns.
				string owner = @params.OptString ("owner");
				switch (evsarixCallbackUnityMessage.Method) {
				case "onAppStateBackupComplete":
					appStateCallback.OnAppStateBackupComplete (owner);
					break;
				case "onAppStateBackupFail":
					appStateCallback.OnAppStateBackupFail (owner, new AppStateException (@params.OptString ("exception")));
					break;
				case "onAppStateRestoreComplete":
					appStateCallback.OnAppStateRestoreComplete (owner);
					break;
				case "onAppStateRestoreFail":
					appStateCallback.OnAppStateRestoreFail (owner, new AppStateException (@params.OptString ("exception")));
					break;
				case "onAppStateConflict":
					// The AppStateConflict keeps only the native objectId, which its Replace or
					// Restore later passes back to the bridge to settle the restore.
					appStateCallback.OnAppStateConflict (owner, new AppStateConflict (@params.OptTable ("appStateConflict").OptString ("objectId")));
					break;
				}
			}
		}
	}
}
