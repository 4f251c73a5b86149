/*
 * Read-only view over a decoded "callback" message table: method name, objectGroupId, params
 * table, handler class name and interface name. Each accessor returns null when the table is null,
 * the key is absent or the value has another type, so a message without "params" gives null
 * Params.
 */
using System.Collections;

namespace Evsarix
{
	public class EvsarixCallbackUnityMessage
	{
		public EvsarixCallbackUnityMessage (Hashtable msgHash)
		{
			this.MsgHashtable = msgHash;
		}

		public Hashtable MsgHashtable{ get; private set;}


		public string Method {
			get {
				if (this.MsgHashtable != null && this.MsgHashtable.ContainsKey ("method")) {
					return this.MsgHashtable ["method"] as string;
				}
				return null;
			}
		}

		public string ObjectGroupId {
			get {
				if (this.MsgHashtable != null && this.MsgHashtable.ContainsKey ("objectGroupId")) {
					return this.MsgHashtable ["objectGroupId"] as string;
				}
				return null;
			}
		}

		/// <summary>
		/// Handlers read event data from this table with the Opt helpers, which return null instead
		/// of throwing when the table is null.
		/// </summary>
		public Hashtable Params {
			get {
				if (this.MsgHashtable != null && this.MsgHashtable.ContainsKey ("params")) {
					return this.MsgHashtable ["params"] as Hashtable;
				}
				return null;
			}
		}

		public string HandlerClassName {
			get {
				if (this.MsgHashtable != null && this.MsgHashtable.ContainsKey ("handler")) {
					return this.MsgHashtable ["handler"] as string;
				}
				return null;
			}
		}

		public string Interface {
			get {
				if (this.MsgHashtable != null && this.MsgHashtable.ContainsKey ("interface")) {
					return this.MsgHashtable ["interface"] as string;
				}
				return null;
			}
		}

		/// <summary>
		/// Params and the raw table are left out, so log lines show only the routing fields.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[EvsarixUnityMessage: Method={0}, ObjectGroupId={1}, HandlerClassName={2}, Interface={3}]", Method, ObjectGroupId, HandlerClassName, Interface);
		}

	}
}
