/*
 * Exception type for errors from the native layer. The protected constructor gets its message from
 * a static call on a Java bridge class, passing the object id.
 */
using System;

namespace Evsarix
{
	public class EvsarixException : Exception
	{
		public EvsarixException(string str): base(str){

		}
		protected EvsarixException(Bridge.ObjectId objectId): base(Bridge.JniHelper.CallStatic<string>("evsarix.bridge.EvsarixExceptionBridge", "getMessage___String", objectId)){
		}
	}
}
