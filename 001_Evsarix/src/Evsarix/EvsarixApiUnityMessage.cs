/*
 * Read-only view over a decoded "api" message table. The string and table accessors return null
 * when the table is null, the key is missing, or the value has another type.
 */
using System.Collections;
namespace Evsarix
{
	public class EvsarixApiUnityMessage
	{
		public EvsarixApiUnityMessage (Hashtable msgDict)
		{
			this.MsgDict = msgDict;
		}

		public Hashtable MsgDict{ get; private set;}


		public string ApiMethod {
			get {
				if (this.MsgDict != null && this.MsgDict.ContainsKey ("apiMethod")) {
					return this.MsgDict ["apiMethod"] as string;
				}
				return null;
			}
		}

		public string Method {
			get {
				if (this.MsgDict != null && this.MsgDict.ContainsKey ("method")) {
					return this.MsgDict ["method"] as string;
				}
				return null;
			}
		}

		public Hashtable ApiPayload {
			get {
				if (this.MsgDict != null && this.MsgDict.ContainsKey ("apiPayload")) {
					return this.MsgDict ["apiPayload"] as Hashtable;
				}
				return null;
			}
		}


		/// <summary>
		/// Builds a new list on every read, wrapping each element as an EvsarixException with that
		/// string as its message; non-string elements are passed as null. Example: ["timeout","bad
		/// json"] gives two exceptions in that order.
		/// </summary>
		public ArrayList Exceptions {
			get {
				if (this.MsgDict != null && this.MsgDict.ContainsKey ("exceptions")) {
					ArrayList exceptionList = new ArrayList ();
					ArrayList rawStrs = this.MsgDict ["exceptions"] as ArrayList;
					foreach (object rawStr in rawStrs) {
						string str = rawStr as string;
						exceptionList.Add (new EvsarixException (str));
					}
					return exceptionList;
				}
				return null;
			}
		}
	}
}
