/*
 * Message variant whose text is held on the native side. GetText asks a nested Java bridge class
 * for it, passing this object's id and a default string.
 */
using System.Collections;

namespace Evsarix{
	public class TextMessage : Message
	{
		private const string TextMessageBridgeClass = "evsarix.unity.androidbridge.core.EvsarixBridge$TextMessage";
		public TextMessage (string objectId, string source, 
		                    Hashtable cargo, Attachment attachment):
				base(objectId,source,cargo,attachment){

		}
		public string GetText(string defaultString){

			return ReferenceManager.INSTANCE.GetAndroidJavaClass(TextMessageBridgeClass).CallStatic<string>("getText",ObjectId,defaultString);
		}
		public override string ToString ()
		{
			return "[TextMessage] [base]" + base.ToString ();
		}
	}
}
