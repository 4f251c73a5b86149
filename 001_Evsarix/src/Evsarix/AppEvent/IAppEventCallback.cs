/*
 * Callback for app events the app handles itself; AppEventUnityMessageHandler calls OnEvent with
 * args never null.
 */
using System.Collections;

namespace Evsarix.AppEvent
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.appevent.AppEventCallbackProxy" , IosProxyClass = "EvsarixUnityAppEventCallbackProxy" , UnityHandlerClass = "Evsarix.AppEvent.AppEventUnityMessageHandler" )]
	public interface IAppEventCallback : IEvsarixCallback {
		void OnEvent (string eventName, Hashtable args);
	}
}
