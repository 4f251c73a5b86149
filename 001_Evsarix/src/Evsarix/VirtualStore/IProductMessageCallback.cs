/*
 * Declares one callback that receives each ProductMessage; the attribute names the Android and iOS
 * proxy classes and the VirtualStore Unity handler class.
 */
using EvsarixUnity;


namespace Evsarix.VirtualStore
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.virtualstore.ProductEvsarixMessageCallbackProxy" , IosProxyClass = "EvsarixUnityProductMessageCallbackProxy" , UnityHandlerClass = "Evsarix.VirtualStore.VirtualStoreUnityMessageHandler" )]
	public interface IProductMessageCallback : IEvsarixCallback {
		void OnProductMessageReceive (ProductMessage productMessage);
	}
}
