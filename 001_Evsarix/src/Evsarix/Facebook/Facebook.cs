/*
 * Static wrappers over the native Facebook bridge. Each call looks the bridge class up again
 * through ReferenceManager and passes only strings, so tables and lists go over as JSON. Only
 * IsLoggedIn returns a value; the other calls start work whose result comes back later through the
 * callbacks.
 */
using System.Collections;

namespace Evsarix.Facebook
{
	/// <summary>
	/// Facebook session, dialogs and Graph API calls made by the native side. Results come back to
	/// IFacebookSessionCallback, IFacebookDialogCallback and IFacebookApiCallback, each with the
	/// cargo given here.
	/// </summary>
	public class Facebook
	{
		const string FacebookBridgeClass = "evsarix.unity.androidbridge.facebook.FacebookBridge";

		public static bool IsLoggedIn ()
		{
			return Bridge ().CallStatic<bool> ("isLoggedIn");
		}

		public static void LoginForRead ()
		{
			Bridge ().CallStatic ("loginForRead");
		}

		public static void Logout ()
		{
			Bridge ().CallStatic ("logout");
		}

		public static void ShowDialog (string action, Hashtable parameters, Hashtable cargo)
		{
			Bridge ().CallStatic ("showDialog", action, ToJson (parameters), ToJson (cargo));
		}

		public static void ExecuteApi (string path, Hashtable parameters, ArrayList permissions, HttpMethod httpMethod, Hashtable cargo)
		{
			// A null permission list is sent as "[]", and the HTTP method as its enum name, "GET"
			// or "POST".
			Bridge ().CallStatic ("executeApi", path, ToJson (parameters), permissions == null ? "[]" : MiniJSON.jsonEncode (permissions), httpMethod.ToString (), ToJson (cargo));
		}

		public static void ExecuteUploadPhotoApi (string filePath, Hashtable parameters, Hashtable cargo)
		{
			Bridge ().CallStatic ("executeUploadPhotoApi", filePath, ToJson (parameters), ToJson (cargo));
		}

		static UnityEngine.AndroidJavaClass Bridge ()
		{
			return ReferenceManager.INSTANCE.GetAndroidJavaClass (FacebookBridgeClass);
		}

		/// <summary>
		/// A null table becomes "{}", so this method hands the bridge a JSON object text and never
		/// null.
		/// </summary>
		static string ToJson (Hashtable table)
		{
			return table == null ? "{}" : MiniJSON.jsonEncode (table);
		}
	}
}
