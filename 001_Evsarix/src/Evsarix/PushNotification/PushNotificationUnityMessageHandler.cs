/*
 * Turns push callback messages into calls on IPushMessageCallback and IPushNotificationCallback.
 * The two interface checks are independent, so an object that implements both is tested against
 * each switch, and their method names do not overlap. Received pushes are rebuilt as a PushMessage
 * with its Attachment from nested tables.
 */
using System.Collections;

namespace Evsarix.PushNotification
{
	/// <summary>
	/// Params: registrationId on the register methods; exception (a message) on the fail methods;
	/// pushMessage{objectId, source, cargo, attachment} on onPushMessageReceive.
	/// </summary>
	public class PushNotificationUnityMessageHandler : IEvsarixCallbackUnityMessageHandler
	{
		public void HandleMessage (EvsarixCallbackUnityMessage evsarixCallbackUnityMessage, IEvsarixCallback evsarixCallback)
		{
			Hashtable @params = evsarixCallbackUnityMessage.Params;
			if (evsarixCallback is IPushMessageCallback) {
				switch (evsarixCallbackUnityMessage.Method) {
				case "onPushMessageReceive":
					Hashtable pushMessageTable = @params.OptTable ("pushMessage");
					// On every push the Attachment is built from the url, checksum, fileName and
					// cargo of the nested table, before the PushMessage that carries it.
					Hashtable attachmentTable = pushMessageTable.OptTable ("attachment");
					Attachment attachment = new Attachment (attachmentTable.OptString ("url"), attachmentTable.OptString ("checksum"), attachmentTable.OptString ("fileName"), attachmentTable.OptTable ("cargo"));
					PushMessage pushMessage = new PushMessage (pushMessageTable.OptString ("objectId"), pushMessageTable.OptString ("source"), pushMessageTable.OptTable ("cargo"), attachment);
					(evsarixCallback as IPushMessageCallback).OnPushMessageReceive (pushMessage);
					break;
				}
			}
			if (evsarixCallback is IPushNotificationCallback) {
				IPushNotificationCallback pushNotificationCallback = evsarixCallback as IPushNotificationCallback;
				// Read once for every method, the fail ones included, where it goes unused.
				string registrationId = @params.OptString ("registrationId");
				switch (evsarixCallbackUnityMessage.Method) {
				case "onGooglePushRegister":
					pushNotificationCallback.OnGooglePushRegister (registrationId);
					break;
				case "onGooglePushUnregister":
					pushNotificationCallback.OnGooglePushUnregister (registrationId);
					break;
				case "onGooglePushRegistrationFail":
					// The Google-specific and the general registration failures both carry only a
					// message, wrapped in a PushRegistrationException.
					pushNotificationCallback.OnGooglePushRegistrationFail (new PushRegistrationException (@params.OptString ("exception")));
					break;
				case "onPushRegister":
					pushNotificationCallback.OnPushRegister (registrationId);
					break;
				case "onPushRegistrationFail":
					pushNotificationCallback.OnPushRegistrationFail (new PushRegistrationException (@params.OptString ("exception")));
					break;
				}
			}
		}
	}
}
