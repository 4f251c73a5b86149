/*
 * A Message delivered by push notification; it adds nothing to Message except a prefix in
 * ToString.
 */
using System.Collections;

namespace Evsarix.PushNotification
{
	public class PushMessage : Message
	{
		public PushMessage (string objectId, string source, Hashtable cargo, Attachment attachment) : base(objectId, source, cargo, attachment)
		{
		}

		public override string ToString ()
		{
			return "[PushMessage] [base]" + base.ToString ();
		}
	}
}
