// Stands in for the core classes of the Evsarix SDK A's Java side: callback center, object manager, device ids, api calls and test triggers
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;

namespace StandIns.EvsarixA
{
	/// <summary>
	/// One registration of a Unity callback: the native proxy class of each interface it has, with
	/// the Unity handler class named for it, and the events it was registered for (none: all).
	/// </summary>
	internal class CallbackGroup
	{
		public readonly string Id;
		readonly Dictionary<string, string> handlers = new Dictionary<string, string>();
		readonly ArrayList events;

		public CallbackGroup(string id, ArrayList interfaces, ArrayList events)
		{
			Id = id;
			this.events = events ?? new ArrayList();
			foreach (object entry in interfaces ?? new ArrayList()) {
				Hashtable table = entry as Hashtable;
				string proxyClass = table == null ? null : table["androidProxyClass"] as string;
				if (proxyClass != null)
					handlers[proxyClass] = table["unityHandlerClass"] as string;
			}
		}

		public IEnumerable<string> ProxyClasses { get { return handlers.Keys; } }

		public bool Has(string proxyClass)
		{
			return handlers.ContainsKey(proxyClass);
		}

		public string HandlerOf(string proxyClass)
		{
			return handlers[proxyClass];
		}

		public bool Wants(string eventName)
		{
			return eventName == null || events.Count == 0 || events.Contains(eventName);
		}
	}

	/// <summary>
	/// core.EvsarixCallbackCenterBridge: keeps the registered callback groups. setCallback replaces
	/// the groups that share an interface with the new one.
	/// </summary>
	public class CallbackCenterBridge
	{
		readonly List<CallbackGroup> groups = new List<CallbackGroup>();
		// Never restarts, so that an id is not given twice in one process.
		int lastId;

		internal void Reset()
		{
			groups.Clear();
		}

		public string addCallback(string json)
		{
			return Add(json, false);
		}

		public string setCallback(string json)
		{
			return Add(json, true);
		}

		public void removeCallback(string json)
		{
			string id = PlatformA.Table(json)["objectGroupId"] as string;
			groups.RemoveAll(g => g.Id == id);
			PlatformA.Log("callback group " + id + " removed");
		}

		string Add(string json, bool replace)
		{
			Hashtable request = PlatformA.Table(json);
			var group = new CallbackGroup("group-" + (++lastId), request["interfaces"] as ArrayList, request["events"] as ArrayList);
			if (replace)
				groups.RemoveAll(g => g.ProxyClasses.Any(group.Has));
			groups.Add(group);
			PlatformA.Log("callback group " + group.Id + " added: " + string.Join(", ", group.ProxyClasses));
			PlatformA.Push.OnCallbackAdded(group);
			return group.Id;
		}

		internal List<CallbackGroup> Groups(string proxyClass, string eventName)
		{
			return groups.Where(g => g.Has(proxyClass) && g.Wants(eventName)).ToList();
		}
	}

	/// <summary>
	/// core.ObjectManager: the native objects handed to Unity by id (messages, packages, banners,
	/// conflicts), until Unity releases them.
	/// </summary>
	public class ObjectManager
	{
		readonly Dictionary<string, object> objects = new Dictionary<string, object>();
		int lastId;

		internal void Reset()
		{
			objects.Clear();
		}

		public object getInstance()
		{
			return this;
		}

		public object getObject(string objectId)
		{
			return Get<object>(objectId);
		}

		public void releaseObject(string objectId)
		{
			if (objectId != null)
				objects.Remove(objectId);
		}

		internal string Hold(object held)
		{
			string objectId = "object-" + (++lastId);
			objects[objectId] = held;
			return objectId;
		}

		internal T Get<T>(string objectId) where T : class
		{
			object held;
			return objectId != null && objects.TryGetValue(objectId, out held) ? held as T : null;
		}
	}

	/// <summary>
	/// A native message object: its text, asked for with getText.
	/// </summary>
	public class NativeText
	{
		readonly string text;

		public NativeText(string text)
		{
			this.text = text;
		}

		public string getText()
		{
			return text;
		}

		public string getText(string defaultString)
		{
			return text ?? defaultString;
		}
	}

	/// <summary>
	/// core.EvsarixBridge: device ids and cargo of this machine; api calls, which find no api
	/// service here and fail.
	/// </summary>
	public class EvsarixBridge
	{
		readonly Dictionary<string, Hashtable> apiPayloads = new Dictionary<string, Hashtable>();

		internal void Reset()
		{
			apiPayloads.Clear();
		}

		public string getDeviceId()
		{
			string androidId = PlatformA.MachineId("androidId");
			var ids = new Hashtable {
				{ "installId", PlatformA.MachineId("install:" + HeadlessEngine.DataFolder) },
				{ "androidId", androidId },
				{ "mac", MacAddress() },
				{ "odin1", PlatformA.Hash("odin1:" + androidId) },
				{ "openUdid", PlatformA.MachineId("openUdid") },
			};
			ids["json"] = new Hashtable(ids);
			return MiniJSON.jsonEncode(ids);
		}

		public bool isReady()
		{
			return true;
		}

		public string getCargo()
		{
			return MiniJSON.jsonEncode(new Hashtable { { "machineName", Environment.MachineName } });
		}

		public void registerApiHanlder(string apiMethod)
		{
			apiPayloads[apiMethod] = new Hashtable();
			PlatformA.Log("api handler registered: " + apiMethod);
		}

		public void executeApi(string apiMethod, string payloadJson)
		{
			PlatformA.Log("executeApi " + apiMethod + " " + payloadJson);
			if (!apiPayloads.ContainsKey(apiMethod)) {
				PlatformA.Log("no api handler registered for " + apiMethod);
				return;
			}
			apiPayloads[apiMethod] = PlatformA.Table(payloadJson);
			Answer(apiMethod, "handleFailure", new ArrayList { "no api service on this machine" });
		}

		/// <summary>
		/// Answers every registered api method with a response carrying the payload last sent to it.
		/// </summary>
		internal void AnswerApis()
		{
			foreach (string apiMethod in apiPayloads.Keys.ToList())
				Answer(apiMethod, "handleResponse", new ArrayList());
		}

		void Answer(string apiMethod, string method, ArrayList exceptions)
		{
			PlatformA.Send(new Hashtable {
				{ "type", "api" },
				{ "apiMethod", apiMethod },
				{ "method", method },
				{ "apiPayload", apiPayloads[apiMethod] },
				{ "exceptions", exceptions },
			});
		}

		static string MacAddress()
		{
			try {
				foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces()) {
					byte[] bytes = adapter.GetPhysicalAddress().GetAddressBytes();
					if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback && bytes.Length == 6 && bytes.Any(b => b != 0))
						return string.Join(":", bytes.Select(b => b.ToString("x2")));
				}
			} catch (NetworkInformationException) {
			}
			return null;
		}
	}

	/// <summary>
	/// core.EvsarixBridge$TextMessage: the text of the text message held under an object id.
	/// </summary>
	public class TextMessageBridge
	{
		public string getText(string objectId, string defaultString)
		{
			NativeText message = PlatformA.Objects.Get<NativeText>(objectId);
			return message == null ? defaultString : message.getText(defaultString);
		}
	}

	/// <summary>
	/// The Java side's test class: each call delivers one kind of callback, as the native test
	/// triggers do.
	/// </summary>
	public class TestBridge
	{
		public void onTextMessageReceive()
		{
			PlatformA.Callback(PlatformA.Bridge + "core.TextMessageCallbackProxy", "onTextMessageReceive", new Hashtable { { "message", Message("test text message") } });
		}

		public void onUntypedMessageReceive()
		{
			PlatformA.Callback(PlatformA.Bridge + "core.UntypedMessageCallbackProxy", "onUntypedMessageReceive", new Hashtable { { "message", Message(null) } });
		}

		public void crashCallback()
		{
			PlatformA.Callback(PlatformA.Bridge + "crashreport.CrashReportCallbackProxy", "onPreviousCrashDetect", new Hashtable());
		}

		public void onPushMessageReceive()
		{
			PlatformA.Callback(PlatformA.Bridge + "pushnotification.PushMessageCallbackProxy", "onPushMessageReceive", new Hashtable { { "pushMessage", Message("test push message") } });
		}

		public void apiResponse()
		{
			PlatformA.Core.AnswerApis();
		}

		public void onNewAppVersionAvailable()
		{
			var newAppVersion = new Hashtable { { "objectId", PlatformA.Objects.Hold(new NativeText(null)) }, { "version", null } };
			PlatformA.Callback(PlatformA.Bridge + "appversioncheck.AppVersionCheckCallbackProxy", "onNewVersionAvailable", new Hashtable { { "newAppVersion", newAppVersion } });
		}

		static Hashtable Message(string text)
		{
			return new Hashtable {
				{ "objectId", PlatformA.Objects.Hold(new NativeText(text)) },
				{ "source", "test" },
				{ "cargo", new Hashtable() },
				{ "attachment", null },
			};
		}
	}

	/// <summary>
	/// appversioncheck.AppVersionCheckBridge: there is no app store to go to here.
	/// </summary>
	public class AppVersionCheckBridge
	{
		public void goToAppStore(string objectId)
		{
			PlatformA.Log("goToAppStore " + objectId + ": no app store on this machine");
		}
	}

	/// <summary>
	/// android.os.Build$VERSION: the API level the game's own default assumes.
	/// </summary>
	public class BuildVersion
	{
		public int SDK_INT = 21;
	}

	/// <summary>
	/// com.test.test.DeviceLanguage: this machine's culture, written as Java's Locale prints it (zh_CN).
	/// </summary>
	public class DeviceLanguage
	{
		public string getDefaultLanguage()
		{
			return CultureInfo.CurrentCulture.Name.Replace('-', '_');
		}
	}
}
