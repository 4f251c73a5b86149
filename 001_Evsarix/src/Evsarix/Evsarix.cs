/*
 * Unity-side entry point. A lazily created singleton owns one callback center and one API registry
 * and routes JSON messages from the native layer to them. It also wraps direct static bridge calls
 * for device ids, readiness, cargo and API execution. Incoming messages are split by their "type"
 * field: "callback" messages go to the callback center, and "api" messages go to a new handler
 * that looks up the registered API handler. Callback and handler helpers act on Instance, so using
 * any of them creates the singleton.
 */
using System;
using System.Collections;
namespace Evsarix
{
	public class Evsarix
	{
		public const string Version = "3.2.1";
		private static Evsarix evsarix = null;
		public const string AndroidEvsarixBridgeClass = "evsarix.unity.androidbridge.core.EvsarixBridge";

		private EvsarixCallbackCenter evsarixCallbackCenter;
		private EvsarixApiRegistry evsarixApiRegistry;
		public Evsarix ()
		{
			this.evsarixCallbackCenter = new EvsarixCallbackCenter ();
			this.evsarixApiRegistry = new EvsarixApiRegistry ();
		}

		/// <summary>
		/// Created on first access. Later reads return the same object, so every static helper
		/// shares one center and one registry.
		/// </summary>
		public static Evsarix Instance {
			get {
				if (evsarix == null) {
					evsarix = new Evsarix ();
				}
				return evsarix;
			}
		}

		public static void AddCallback (IEvsarixCallback evsarixCallback, params string[] events)
		{
			Instance.evsarixCallbackCenter.AddCallback (evsarixCallback, events);
		}

		public static void RemoveCallback (IEvsarixCallback evsarixCallback, params string[] events)
		{
			Instance.evsarixCallbackCenter.RemoveCallback (evsarixCallback, events);
		}

		/// <summary>
		/// The message must decode to a JSON object. A missing "type", or any value other than
		/// "callback" and "api", makes the message a no-op.
		/// </summary>
		public void HandleMessage (string message)
		{
			Hashtable msgJson = MiniJSON.jsonDecode (message) as Hashtable;
			if (msgJson.ContainsKey ("type")) {
				string type = msgJson ["type"] as string;
				if ("callback".Equals (type)) {
					EvsarixCallbackUnityMessage evsarixCallbackUnityMessage = new EvsarixCallbackUnityMessage (msgJson);
					this.evsarixCallbackCenter.HandleUnityMessage (evsarixCallbackUnityMessage);
				} else if ("api".Equals (type)) {
					EvsarixApiUnityMessage evsarixApiUnityMessage = new EvsarixApiUnityMessage (msgJson);
					// A new handler is made per message; it has no fields, so routing depends only
					// on the shared registry.
					EvsarixApiUnityMessageHandler evsarixApiUnityMessageHandler = new EvsarixApiUnityMessageHandler ();
					evsarixApiUnityMessageHandler.HandleMessage (evsarixApiUnityMessage, this.evsarixApiRegistry);
				}
			}
		}

		public DeviceId GetDeviceId ()
		{
			// The bridge returns the ids as a JSON string. Each field is read with the Opt
			// helpers, so a missing key comes back as null instead of throwing.
			string deviceId = ReferenceManager.INSTANCE.GetAndroidJavaClass (AndroidEvsarixBridgeClass).CallStatic<string> ("getDeviceId");
			Hashtable deviceIdTable = MiniJSON.jsonDecode (deviceId) as Hashtable;
			DeviceId deviceIdStuct = new DeviceId (){
				InstallId = deviceIdTable.OptString ("installId"),
				AndroidId = deviceIdTable.OptString ("androidId"),
				Mac = deviceIdTable.OptString ("mac"),
				Odin1 = deviceIdTable.OptString ("odin1"),
				OpenUdid = deviceIdTable.OptString ("openUdid"),
				SerialNo = deviceIdTable.OptString ("serialNo"),
				TelephonyDeviceId = deviceIdTable.OptString ("telephonyDeviceId"),
				Idfa = deviceIdTable.OptString ("idfa"),
				IdfaTrack = deviceIdTable.OptBool ("idfaTrack"),
				Idfv = deviceIdTable.OptString ("idfv"),
				Table = deviceIdTable.OptTable ("json")
			};
			return deviceIdStuct;
		}

		public bool IsReady {
			get {
				// Queried from the native side on every read; nothing is cached.
				return ReferenceManager.INSTANCE.GetAndroidJavaClass (AndroidEvsarixBridgeClass).CallStatic<bool> ("isReady");
			}
		}

		public Hashtable GetCargo ()
		{
			string cargoJson = ReferenceManager.INSTANCE.GetAndroidJavaClass (AndroidEvsarixBridgeClass).CallStatic<string> ("getCargo");
			return MiniJSON.jsonDecode (cargoJson) as Hashtable;
		}

		public static void RegisterApiHandler (IApiHandler apiHandler)
		{
			Evsarix.Instance.evsarixApiRegistry.RegisterApiHandler (apiHandler);
		}

		public static void ExecuteApi (string method, Hashtable @params)
		{
			// Parameters are JSON-encoded before crossing the bridge, and the call returns nothing
			// to the caller.
			ReferenceManager.INSTANCE.GetAndroidJavaClass (AndroidEvsarixBridgeClass).CallStatic ("executeApi", method, MiniJSON.jsonEncode (@params));
		}
	}
}
