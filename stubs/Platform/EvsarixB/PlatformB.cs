// Stands in for the Android side of the Evsarix bridge SDK: the evsarix.bridge.* Java classes and the services behind them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace StandIns.EvsarixB
{
	/// <summary>
	/// Registers the bridge classes, keeps the native objects the SDK holds by id and the callback
	/// proxies it handed over, and answers through those proxies on the next frame
	/// (HeadlessEngine.Post). Host-facing: what the stand-in holds (takeovers, virtual goods), the
	/// fill and failure switches, and the acts of the native store UI and the message service.
	/// </summary>
	public static class PlatformB
	{
		public const int GlobalCallback = 0;
		public const int InlineCallback = 1;

		/// <summary>Banner ads load a blank placeholder when true, else report no fill.</summary>
		public static bool BannerFill = true;
		/// <summary>App state backups and restores fail when true.</summary>
		public static bool FailAppState;

		internal static Dictionary<string, int> takeovers = new Dictionary<string, int>();
		internal static List<VirtualGoodObject> virtualGoods = new List<VirtualGoodObject>();
		private static Dictionary<int, NativeObject> objects = new Dictionary<int, NativeObject>();
		private static Dictionary<string, AndroidJavaProxy> proxies = new Dictionary<string, AndroidJavaProxy>();
		private static int lastId;
		private static string[] callbackInterfaces = {
			"evsarix.bridge.bannerad.BannerAdCallbackProxy",
			"evsarix.bridge.takeover.TakeoverCallbackProxy",
			"evsarix.bridge.pushnotification.RegisterPushNotificationCallbackProxy",
			"evsarix.bridge.pushnotification.UnregisterPushNotificationCallbackProxy",
			"evsarix.bridge.pushnotification.OpenPushNotificationCallbackProxy",
			"evsarix.bridge.virtualgood.FindVirtualGoodsCallbackProxy",
			"evsarix.bridge.virtualgood.PurchaseVirtualGoodCallbackProxy",
			"evsarix.bridge.virtualgood.RestoreVirtualGoodsCallbackProxy",
			"evsarix.bridge.messaging.ReceiveVirtualItemBundleMessageCallbackProxy",
			"evsarix.bridge.messaging.SendVirtualItemBundleAcknowledgmentCallbackProxy",
			"evsarix.bridge.appstate.BackupAppStateCallbackProxy",
			"evsarix.bridge.appstate.RestoreAppStateCallbackProxy"
		};

		/// <summary>Registers every bridge class and callback interface (call it before the SDK adds its first callback), and clears what the stand-in holds (not the proxies the SDK handed over); app states are read again from their file.</summary>
		public static void Register()
		{
			BannerFill = true;
			FailAppState = false;
			takeovers.Clear();
			virtualGoods.Clear();
			Push.registrationId = null;
			AppStateStore.store = null;
			foreach (var name in callbackInterfaces)
			{
				AndroidJavaObject.Register(name, new JavaInterface(name));
			}
			AndroidJavaObject.Register("evsarix.bridge.core.CallbackCenterBridge", new CallbackCenterBridge());
			AndroidJavaObject.Register("evsarix.bridge.core.ObjectBridge", new ObjectBridge());
			AndroidJavaObject.Register("evsarix.bridge.EvsarixExceptionBridge", new EvsarixExceptionBridge());
			AndroidJavaObject.Register("evsarix.bridge.DeviceIdentifiersBridge", new DeviceIdentifiersBridge());
			AndroidJavaObject.Register("evsarix.bridge.appevent.AppEventsBridge", new AppEventsBridge());
			AndroidJavaObject.Register("evsarix.bridge.appevent.AppEventReportRequestBridge", new AppEventReportRequestBridge());
			AndroidJavaObject.Register("evsarix.bridge.bannerad.BannerAdEventBridge", new BannerAdEventBridge());
			AndroidJavaObject.Register("evsarix.bridge.bannerad.BannerAdResponseBridge", new BannerAdResponseBridge());
			AndroidJavaObject.Register("evsarix.bridge.bannerad.BannerAdViewBridge", new BannerAdViewBridge());
			AndroidJavaObject.Register("evsarix.bridge.takeover.TakeoversBridge", new TakeoversBridge());
			AndroidJavaObject.Register("evsarix.bridge.takeover.TakeoverAvailabilityBridge", new TakeoverAvailabilityBridge());
			AndroidJavaObject.Register("evsarix.bridge.takeover.TakeoverResponseBridge", new TakeoverResponseBridge());
			AndroidJavaObject.Register("evsarix.bridge.pushnotification.PushNotificationsBridge", new PushNotificationsBridge());
			AndroidJavaObject.Register("evsarix.bridge.pushnotification.RegisterDeviceRequestBridge", new RegisterDeviceRequestBridge());
			AndroidJavaObject.Register("evsarix.bridge.messaging.VirtualItemBundleMessageBridge", new VirtualItemBundleMessageBridge());
			AndroidJavaObject.Register("evsarix.bridge.messaging.VirtualItemBundleBridge", new VirtualItemBundleBridge());
			AndroidJavaObject.Register("evsarix.bridge.appstate.AppStatesBridge", new AppStatesBridge());
			AndroidJavaObject.Register("evsarix.bridge.appstate.AppStateBridge", new AppStateBridge());
			AndroidJavaObject.Register("evsarix.bridge.appstate.BackupAppStateRequestBridge", new AppStateRequestBridge());
			AndroidJavaObject.Register("evsarix.bridge.appstate.RestoreAppStateRequestBridge", new AppStateRequestBridge());
		}

		/// <summary>Holds one more takeover for the app event: reporting it shows the takeover in place of a banner.</summary>
		public static void HoldTakeover(string eventName)
		{
			int count;
			takeovers.TryGetValue(eventName, out count);
			takeovers[eventName] = count + 1;
		}

		/// <summary>Holds a virtual good in the native store.</summary>
		public static void HoldVirtualGood(string id, string name)
		{
			virtualGoods.Add(new VirtualGoodObject(id, name));
		}

		/// <summary>The native store lists its goods: onFindVirtualGoods gets every good held.</summary>
		public static void FindVirtualGoods()
		{
			var goods = new List<string>();
			foreach (var good in virtualGoods)
			{
				goods.Add(Ref(good));
			}
			Answer("evsarix.bridge.virtualgood.FindVirtualGoodsCallbackProxy", "onFindVirtualGoods", GlobalCallback, 0, "[" + string.Join(",", goods) + "]", Context("find virtual goods"), "null");
		}

		/// <summary>The player buys a good in the native store: no billing here, so the purchase fails unpaid.</summary>
		public static void PurchaseVirtualGood(string id)
		{
			var good = virtualGoods.Find(g => g.Id == id);
			Answer("evsarix.bridge.virtualgood.PurchaseVirtualGoodCallbackProxy", "onPurchaseVirtualGood", GlobalCallback, 0, good == null ? "null" : Ref(good), Context("purchase " + id),
				Error("evsarix.android.EvsarixException", "purchase of " + id + " not paid: no billing service on this machine"));
		}

		/// <summary>The native store restores earlier purchases: nothing was ever paid, so none.</summary>
		public static void RestoreVirtualGoods()
		{
			Answer("evsarix.bridge.virtualgood.RestoreVirtualGoodsCallbackProxy", "onRestoreVirtualGoods", GlobalCallback, 0, "[]", Context("restore virtual goods"), "null");
		}

		/// <summary>A virtual item bundle message arrives; once received it is acknowledged and the acknowledgment answered.</summary>
		public static void DeliverBundleMessage(string itemId, int quantity)
		{
			var bundle = new VirtualItemBundleObject(itemId, quantity);
			var message = new NativeObject("evsarix.android.messaging.VirtualItemBundleMessage", "VirtualItemBundleMessage{" + bundle.Text + "}");
			message.Data = bundle;
			Post(() => {
				Invoke("evsarix.bridge.messaging.ReceiveVirtualItemBundleMessageCallbackProxy", "onReceiveVirtualItemBundleMessage", GlobalCallback, 0, Ref(message));
				var acknowledgment = new NativeObject("evsarix.android.messaging.VirtualItemBundleAcknowledgment", "VirtualItemBundleAcknowledgment{message=" + message.Id + "}");
				var outbox = new NativeObject("evsarix.android.messaging.VirtualItemBundleAcknowledgment", "VirtualItemBundleAcknowledgment{message=" + message.Id + ", outbox=sent}");
				Debug.Log("[PlatformB] acknowledgment of message " + message.Id + " sent");
				Answer("evsarix.bridge.messaging.SendVirtualItemBundleAcknowledgmentCallbackProxy", "onSendVirtualItemBundleAcknowledgment", GlobalCallback, 0, Ref(acknowledgment), Ref(outbox), Context("send acknowledgment"), "null");
			});
		}

		internal static void SetProxy(AndroidJavaProxy proxy)
		{
			proxies[proxy.javaInterface.Call<string>("getName")] = proxy;
		}

		internal static T Get<T>(int id) where T : NativeObject
		{
			NativeObject value;
			objects.TryGetValue(id, out value);
			return value as T;
		}

		internal static int Keep(NativeObject value)
		{
			if (value.Id == 0)
			{
				value.Id = ++lastId;
				objects[value.Id] = value;
			}
			return value.Id;
		}

		/// <summary>The JSON the SDK reads a native object from.</summary>
		internal static string Ref(NativeObject value)
		{
			return "{\"objectId\":" + Keep(value) + ",\"nativeClass\":" + Text(value.NativeClass) + "}";
		}

		internal static string Text(string value)
		{
			return JsonSerializer.Serialize(value);
		}

		internal static string Context(string operation)
		{
			return Ref(new NativeObject("evsarix.android.CallbackContext", "CallbackContext{" + operation + "}"));
		}

		internal static string Error(string nativeClass, string message)
		{
			var exception = new NativeObject(nativeClass, nativeClass + ": " + message);
			exception.Data = message;
			return Ref(exception);
		}

		/// <summary>A stable id of this machine, the salt telling its uses apart.</summary>
		internal static string MachineId(string salt)
		{
			var hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName + "/" + salt));
			return Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
		}

		internal static void Post(Action action)
		{
			HeadlessEngine.Post(action);
		}

		/// <summary>Calls the proxy on the next frame.</summary>
		internal static void Answer(string proxyName, string method, int callbackType, int callbackId, params string[] json)
		{
			Post(() => Invoke(proxyName, method, callbackType, callbackId, json));
		}

		/// <summary>Calls the proxy now: callback type and id, then one JSON string per parameter.</summary>
		internal static void Invoke(string proxyName, string method, int callbackType, int callbackId, params string[] json)
		{
			AndroidJavaProxy proxy;
			if (!proxies.TryGetValue(proxyName, out proxy))
			{
				Debug.Log("[PlatformB] no callback proxy " + proxyName + " for " + method);
				return;
			}
			var args = new object[json.Length + 2];
			args[0] = callbackType;
			args[1] = callbackId;
			Array.Copy(json, 0, args, 2, json.Length);
			proxy.Invoke(method, args);
		}
	}

	/// <summary>An object of the native side, known to the SDK by its id; Text is its toString.</summary>
	public class NativeObject
	{
		public int Id;
		public string NativeClass;
		public string Text;
		public object Data;

		public NativeObject(string nativeClass, string text)
		{
			NativeClass = nativeClass;
			Text = text;
		}
	}

	/// <summary>A callback interface of the Java side, as the proxies implementing it name it.</summary>
	public class JavaInterface
	{
		private string name;

		public JavaInterface(string name)
		{
			this.name = name;
		}

		public string getName()
		{
			return name;
		}
	}

	public class CallbackCenterBridge
	{
		public void setCallbackProxy___void_CallbackProxy(AndroidJavaProxy proxy)
		{
			PlatformB.SetProxy(proxy);
		}
	}

	public class ObjectBridge
	{
		public string toString___String(int id)
		{
			var value = PlatformB.Get<NativeObject>(id);
			return value == null ? null : value.Text;
		}
	}

	public class EvsarixExceptionBridge
	{
		public string getMessage___String(int id)
		{
			var value = PlatformB.Get<NativeObject>(id);
			return value == null ? null : value.Data as string;
		}
	}

	public class DeviceIdentifiersBridge
	{
		// An install is a data folder: its id is made once, at random, and kept there.
		public string getInstallationId___DeviceIdentifier()
		{
			string file = Path.Combine(HeadlessEngine.DataFolder, "evsarix-installation.txt");
			if (!File.Exists(file))
				File.WriteAllText(file, Guid.NewGuid().ToString("N"));
			return PlatformB.Ref(new NativeObject("evsarix.android.DeviceIdentifier", File.ReadAllText(file)));
		}
	}
}
