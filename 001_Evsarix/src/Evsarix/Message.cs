/*
 * Received message tied to a native object id, carrying its source, cargo table and attachment. As
 * a BridgedObject, it requests release of its native counterpart when finalized.
 */
using System.Collections;

namespace Evsarix
{
	public class Message : BridgedObject 
	{
		public Message (string objectId, string source, Hashtable cargo, Attachment attachment) : base(objectId)
		{
			this.Source = source;
			this.Cargo = cargo;
			this.Attachment = attachment;
		}

		public string Source { get; private set; }
		public Hashtable Cargo { get; private set; }
		public Attachment Attachment { get; private set; }

		public override string ToString ()
		{
			return string.Format ("[Message: Source={0}, Cargo={1}, Attachment={2}]", Source, Cargo, Attachment);
		}
	}
}
