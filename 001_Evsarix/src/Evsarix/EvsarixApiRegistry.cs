/*
 * Maps API method names to their handlers and tells the native bridge about each registered name.
 */
using System;
using System.Collections;
namespace Evsarix
{
	public class EvsarixApiRegistry
	{
		Hashtable apiHandlers = new Hashtable ();

		public EvsarixApiRegistry ()
		{
		}

		public void RegisterApiHandler (IApiHandler apiHandler)
		{
			string apiMethod = apiHandler.GetApiMethod ();
			// Handlers that report a null method are dropped silently. Registering the same name
			// twice makes Hashtable.Add throw after the bridge call has already run.
			if (apiMethod != null) {
				ReferenceManager.INSTANCE.GetAndroidJavaClass (Evsarix.AndroidEvsarixBridgeClass).CallStatic ("registerApiHanlder", apiMethod);
				apiHandlers.Add (apiMethod, apiHandler);
			}
		}

		/// <summary>
		/// Unknown names return null, which the API message handler treats as nothing to do.
		/// </summary>
		public IApiHandler GetApiHandler (string apiMethod)
		{
			if (apiHandlers.Contains (apiMethod)) {
				return apiHandlers [apiMethod] as IApiHandler;
			}
			return null;
		}
	}
}
