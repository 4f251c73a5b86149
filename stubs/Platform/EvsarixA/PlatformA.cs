// Stands in for the native (Java) side of the Evsarix SDK A: registers its bridge classes and sends its answers back as JSON
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace StandIns.EvsarixA
{
	/// <summary>
	/// Registers every evsarix.unity.androidbridge.* class with the AndroidJavaObject stand-in and
	/// keeps what they share: the registered callbacks, the native objects handed out by id, and
	/// the way back (a posted SendMessage("HandleMessage", json) to the EvsarixGameObject).
	/// </summary>
	public static class PlatformA
	{
		public const string Bridge = "evsarix.unity.androidbridge.";

		/// <summary>
		/// Name of the scene object that carries the EvsarixGameObject component.
		/// </summary>
		public static string GameObjectName = "EvsarixGameObject";

		// One instance of each for the process: the SDK keeps the AndroidJavaClass it looked up once.
		internal static readonly CallbackCenterBridge Callbacks = new CallbackCenterBridge();
		internal static readonly ObjectManager Objects = new ObjectManager();
		internal static readonly EvsarixBridge Core = new EvsarixBridge();
		internal static readonly TextMessageBridge TextMessages = new TextMessageBridge();
		internal static readonly VirtualStoreBridge Store = new VirtualStoreBridge();
		internal static readonly BannerAdsBridge Banners = new BannerAdsBridge();
		internal static readonly TakeoversBridge Takeovers = new TakeoversBridge();
		internal static readonly AppEventsBridge AppEvents = new AppEventsBridge();
		internal static readonly AppStateBridge AppStates = new AppStateBridge();
		internal static readonly FacebookBridge Facebook = new FacebookBridge();
		internal static readonly PushNotificationBridge Push = new PushNotificationBridge();

		/// <summary>
		/// Registers the bridge classes, their state cleared (as at a start of the app).
		/// </summary>
		public static void Register()
		{
			Callbacks.Reset();
			Objects.Reset();
			Core.Reset();
			Banners.Reset();
			Takeovers.Reset();
			AppStates.Reset();
			Facebook.Reset();
			AndroidJavaObject.Register(Bridge + "core.EvsarixCallbackCenterBridge", Callbacks);
			AndroidJavaObject.Register(Bridge + "core.ObjectManager", Objects);
			AndroidJavaObject.Register(Bridge + "core.EvsarixBridge", Core);
			AndroidJavaObject.Register(Bridge + "core.EvsarixBridge$TextMessage", TextMessages);
			AndroidJavaObject.Register(Bridge + "Test", new TestBridge());
			AndroidJavaObject.Register(Bridge + "virtualstore.VirtualStoreBridge", Store);
			AndroidJavaObject.Register(Bridge + "bannerad.BannerAdsBridge", Banners);
			AndroidJavaObject.Register(Bridge + "takeover.TakeoversBridge", Takeovers);
			AndroidJavaObject.Register(Bridge + "appevent.AppEventsBridge", AppEvents);
			AndroidJavaObject.Register(Bridge + "appstate.AppStateBridge", AppStates);
			AndroidJavaObject.Register(Bridge + "appversioncheck.AppVersionCheckBridge", new AppVersionCheckBridge());
			AndroidJavaObject.Register(Bridge + "facebook.FacebookBridge", Facebook);
			AndroidJavaObject.Register(Bridge + "pushnotification.PushNotificationBridge", Push);
			AndroidJavaObject.Register("android.os.Build$VERSION", new BuildVersion());
			AndroidJavaObject.Register("com.test.test.DeviceLanguage", new DeviceLanguage());
		}

		/// <summary>
		/// Makes a takeover available for that app event: the next report or load of it shows one.
		/// </summary>
		public static void HoldTakeover(string eventName)
		{
			Takeovers.Hold(eventName);
		}

		/// <summary>
		/// Puts a package in the store's catalogue: its id, price text, and the product and quantity
		/// it gives.
		/// </summary>
		public static void Sell(string packageId, string price, string productId, int quantity)
		{
			Store.Sell(packageId, price, productId, quantity);
		}

		/// <summary>
		/// Delivers a product message (the store granting quantity of a product, with a text) to the
		/// IProductMessageCallback listeners.
		/// </summary>
		public static void DeliverProductMessage(string productId, int quantity, string text)
		{
			Store.DeliverProductMessage(productId, quantity, text);
		}

		/// <summary>
		/// Whether banner loads find an ad (true) or fail with no fill (false).
		/// </summary>
		public static bool BannerAdsFill {
			get { return Banners.Fill; }
			set { Banners.Fill = value; }
		}

		/// <summary>
		/// Sends a callback message to every registered callback group that has the interface of
		/// that native proxy class; a group registered for named events only gets the callbacks of
		/// those events.
		/// </summary>
		internal static void Callback(string proxyClass, string method, Hashtable parameters, string eventName = null)
		{
			foreach (CallbackGroup group in Callbacks.Groups(proxyClass, eventName))
				SendCallback(group, proxyClass, method, parameters);
		}

		internal static void SendCallback(CallbackGroup group, string proxyClass, string method, Hashtable parameters)
		{
			Send(new Hashtable {
				{ "type", "callback" },
				{ "method", method },
				{ "objectGroupId", group.Id },
				{ "handler", group.HandlerOf(proxyClass) },
				{ "interface", proxyClass },
				{ "params", parameters },
			});
		}

		internal static void Send(Hashtable message)
		{
			string json = MiniJSON.jsonEncode(message);
			HeadlessEngine.Post(() => {
				GameObject target = GameObject.Find(GameObjectName);
				if (target == null) {
					Debug.Log("[EvsarixA] no " + GameObjectName + " in the scene, message dropped: " + json);
					return;
				}
				target.SendMessage("HandleMessage", json);
			});
		}

		internal static void Log(string text)
		{
			Debug.Log("[EvsarixA] " + text);
		}

		/// <summary>
		/// A stable id of this machine for that purpose: the first 16 hex digits of a SHA-256.
		/// </summary>
		internal static string MachineId(string purpose)
		{
			return Hash(purpose + ":" + Environment.MachineName);
		}

		internal static string Hash(string text)
		{
			byte[] digest = SHA256.HashData(Encoding.UTF8.GetBytes(text));
			return Convert.ToHexString(digest, 0, 8).ToLowerInvariant();
		}

		internal static Hashtable Table(string json)
		{
			return MiniJSON.jsonDecode(json) as Hashtable ?? new Hashtable();
		}
	}
}
