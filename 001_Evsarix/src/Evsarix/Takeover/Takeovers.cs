using System.Collections;

namespace Evsarix.Takeover
{
	/// <summary>
	/// Takeover requests of the native side. Results come back to ITakeoverCallback.
	/// </summary>
	public partial class Takeovers
	{
		const string TakeoversBridgeClass = "evsarix.unity.androidbridge.takeover.TakeoversBridge";

		/// <summary>
		/// Whether the native side shows a loaded takeover in its own view.
		/// </summary>
		public static bool ShowBuiltinUI {
			set {
				ReferenceManager.INSTANCE.GetAndroidJavaClass (TakeoversBridgeClass).CallStatic ("setShowBuiltinUI", value);
			}
		}

		public static bool HasTakeover (string eventName)
		{
			return ReferenceManager.INSTANCE.GetAndroidJavaClass (TakeoversBridgeClass).CallStatic<bool> ("hasTakeover", eventName);
		}

		public static void LoadTakeover (string provider, string eventName, Hashtable cargo)
		{
			ReferenceManager.INSTANCE.GetAndroidJavaClass (TakeoversBridgeClass).CallStatic ("loadTakeover", provider, eventName, cargo == null ? "{}" : MiniJSON.jsonEncode (cargo));
		}
	}
}
