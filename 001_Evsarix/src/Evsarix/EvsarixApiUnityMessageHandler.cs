/*
 * Dispatches one "api" message to the handler registered for its apiMethod. The message's method
 * name selects HandleResponse or HandlerFailure.
 */
namespace Evsarix
{
	public class EvsarixApiUnityMessageHandler
	{
		public EvsarixApiUnityMessageHandler ()
		{
		}

		public void HandleMessage (EvsarixApiUnityMessage evsarixApiUnityMessage, EvsarixApiRegistry evsarixApiRegistry)
		{
			// A message is dropped without error if it has no apiMethod, names a method with no
			// registered handler, or carries any other method name.
			if (evsarixApiUnityMessage.ApiMethod != null) {
				IApiHandler apiHandler = evsarixApiRegistry.GetApiHandler (evsarixApiUnityMessage.ApiMethod);
				if (apiHandler != null) {
					switch (evsarixApiUnityMessage.Method) {
					case "handleResponse":
						apiHandler.HandleResponse (evsarixApiUnityMessage.ApiPayload);
						break;
					case "handleFailure":
						apiHandler.HandlerFailure (evsarixApiUnityMessage.ApiPayload, evsarixApiUnityMessage.Exceptions);
						break;
					}

				}
			}
		}
	}
}
