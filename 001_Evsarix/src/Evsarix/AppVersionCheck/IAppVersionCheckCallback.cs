/*
 * Callback told of a newer app version; the NewAppVersion it gets can open the store page through
 * GoToAppStore.
 */
namespace Evsarix.AppVersionCheck
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.appversioncheck.AppVersionCheckCallbackProxy" , IosProxyClass = "EvsarixUnityAppVersionCheckCallbackProxy" , UnityHandlerClass = "Evsarix.AppVersionCheck.AppVersionCheckUnityMessageHandler" )]
	public interface IAppVersionCheckCallback : IEvsarixCallback {
		void OnNewVersionAvailable (NewAppVersion newAppVersion);
	}
}
