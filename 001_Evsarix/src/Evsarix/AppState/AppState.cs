using System.Collections;
using System.Collections.Generic;

namespace Evsarix.AppState
{
	/// <summary>
	/// Named string values kept by the native side per owner. Set and Unset change the working
	/// copy, Save stores it on the device, Backup and Restore copy it to and from the cloud and
	/// answer through IAppStateCallback. An empty owner or name throws AppStateException.
	/// </summary>
	public class AppState
	{
		const string AppStateBridgeClass = "evsarix.unity.androidbridge.appstate.AppStateBridge";

		public static string Get (string owner, string name)
		{
			Check (owner, name);
			return Bridge ().CallStatic<string> ("get", owner, name);
		}

		public static void Set (string owner, string name, string value)
		{
			Check (owner, name);
			Bridge ().CallStatic ("set", owner, name, value);
		}

		public static bool ContainsName (string owner, string name)
		{
			Check (owner, name);
			return Bridge ().CallStatic<bool> ("containsName", owner, name);
		}

		public static List<string> GetNames (string owner)
		{
			Check (owner);
			List<string> names = new List<string> ();
			ArrayList namesJson = MiniJSON.jsonDecode (Bridge ().CallStatic<string> ("getNames", owner)) as ArrayList;
			if (namesJson != null) {
				foreach (object name in namesJson) {
					names.Add (name as string);
				}
			}
			return names;
		}

		public static void Unset (string owner, string name)
		{
			Check (owner, name);
			Bridge ().CallStatic ("unset", owner, name);
		}

		public static void Save (string owner)
		{
			Check (owner);
			Bridge ().CallStatic ("save", owner);
		}

		public static void Backup (string owner)
		{
			Check (owner);
			Bridge ().CallStatic ("backup", owner);
		}

		public static void Restore (string owner)
		{
			Check (owner);
			Bridge ().CallStatic ("restore", owner);
		}

		static UnityEngine.AndroidJavaClass Bridge ()
		{
			return ReferenceManager.INSTANCE.GetAndroidJavaClass (AppStateBridgeClass);
		}

		static void Check (string owner)
		{
			if (string.IsNullOrEmpty (owner)) {
				throw new AppStateException ("owner must not be empty");
			}
		}

		static void Check (string owner, string name)
		{
			Check (owner);
			if (string.IsNullOrEmpty (name)) {
				throw new AppStateException ("name must not be empty");
			}
		}
	}
}
