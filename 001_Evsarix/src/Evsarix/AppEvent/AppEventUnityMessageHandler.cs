using System.Collections;

namespace Evsarix.AppEvent
{
	/// <summary>
	/// Params of onEvent: eventName and args (a table, empty when the event had none).
	/// </summary>
	public class AppEventUnityMessageHandler : IEvsarixCallbackUnityMessageHandler
	{
		public void HandleMessage (EvsarixCallbackUnityMessage evsarixCallbackUnityMessage, IEvsarixCallback evsarixCallback)
		{
			if (evsarixCallback is IAppEventCallback) {
				IAppEventCallback appEventCallback = evsarixCallback as IAppEventCallback;
				switch (evsarixCallbackUnityMessage.Method) {
				case "onEvent":
					Hashtable args = evsarixCallbackUnityMessage.Params.OptTable ("args") ?? new Hashtable ();
					appEventCallback.OnEvent (evsarixCallbackUnityMessage.Params.OptString ("eventName"), args);
					break;
				}
			}
		}
	}
}
