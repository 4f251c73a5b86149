/*
 * Turns an onNewVersionAvailable message into a NewAppVersion holding the native objectId and the
 * version string, and hands it to an IAppVersionCheckCallback. The objectId lets
 * NewAppVersion.GoToAppStore reach the same native object later. Other callbacks and methods are
 * ignored.
 */
using System.Collections;

namespace Evsarix.AppVersionCheck
{
	/// <summary>
	/// Params of onNewVersionAvailable: newAppVersion{objectId, version}.
	/// </summary>
	public class AppVersionCheckUnityMessageHandler : IEvsarixCallbackUnityMessageHandler
	{
		public void HandleMessage (EvsarixCallbackUnityMessage evsarixCallbackUnityMessage, IEvsarixCallback evsarixCallback)
		{
			if (evsarixCallback is IAppVersionCheckCallback) {
				IAppVersionCheckCallback appVersionCheckCallback = evsarixCallback as IAppVersionCheckCallback;
				switch (evsarixCallbackUnityMessage.Method) {
				case "onNewVersionAvailable":
					Hashtable newAppVersionTable = evsarixCallbackUnityMessage.Params.OptTable ("newAppVersion");
					appVersionCheckCallback.OnNewVersionAvailable (new NewAppVersion (newAppVersionTable.OptString ("objectId"), newAppVersionTable.OptString ("version")));
					break;
				}
			}
		}
	}
}
