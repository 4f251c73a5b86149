// Stands in for the Evsarix bridge's app states on the Android side: kept in a file of this machine, the cloud copy beside it.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace StandIns.EvsarixB
{
	/// <summary>
	/// Values by keyspace, "local" as saved on the device and "cloud" as backed up, both kept in
	/// evsarix_appstate.json in Application.persistentDataPath.
	/// </summary>
	static class AppStateStore
	{
		const string FileName = "evsarix_appstate.json";
		static string loadedFrom;
		internal static Dictionary<string, Dictionary<string, Dictionary<string, string>>> store;

		internal static Dictionary<string, string> Values(string copy, string keyspace)
		{
			var path = Path.Combine(Application.persistentDataPath, FileName);
			if (store == null || loadedFrom != path)
			{
				loadedFrom = path;
				store = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(File.ReadAllText(path)) : new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
			}
			if (!store.ContainsKey(copy))
			{
				store[copy] = new Dictionary<string, Dictionary<string, string>>();
			}
			if (!store[copy].ContainsKey(keyspace))
			{
				store[copy][keyspace] = new Dictionary<string, string>();
			}
			return store[copy][keyspace];
		}

		internal static void Write()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(store));
		}

		/// <summary>Replaces one copy of a keyspace by the other, if the other exists, and writes the file.</summary>
		internal static void Copy(string from, string to, string keyspace)
		{
			Values(to, keyspace);
			Dictionary<string, Dictionary<string, string>> source;
			if (store.TryGetValue(from, out source) && source.ContainsKey(keyspace))
			{
				store[to][keyspace] = new Dictionary<string, string>(source[keyspace]);
			}
			Write();
		}
	}

	public class AppStatesBridge
	{
		public string getAppState___AppState_String(string keyspace)
		{
			var state = new NativeObject("evsarix.android.appstate.AppState", "AppState{" + keyspace + "}");
			state.Data = keyspace;
			return PlatformB.Ref(state);
		}

		public string getDefaultAppState___AppState()
		{
			return getAppState___AppState_String("default");
		}
	}

	public class AppStateBridge
	{
		static string Keyspace(int id)
		{
			return (string) PlatformB.Get<NativeObject>(id).Data;
		}

		public void set___void_String_String(int id, string key, string value)
		{
			AppStateStore.Values("local", Keyspace(id))[key] = value;
		}

		public string get___String_String(int id, string key)
		{
			string value;
			AppStateStore.Values("local", Keyspace(id)).TryGetValue(key, out value);
			return value;
		}

		public bool containsKey___boolean_String(int id, string key)
		{
			return AppStateStore.Values("local", Keyspace(id)).ContainsKey(key);
		}

		public void save___void(int id)
		{
			AppStateStore.Values("local", Keyspace(id));
			AppStateStore.Write();
		}

		public string backup___BackupAppStateRequest(int id)
		{
			return PlatformB.Ref(new AppStateRequest(true, Keyspace(id)));
		}

		public string restore___RestoreAppStateRequest(int id)
		{
			return PlatformB.Ref(new AppStateRequest(false, Keyspace(id)));
		}
	}

	public class AppStateRequest : NativeObject
	{
		public bool IsBackup;
		public string Keyspace;
		public int CallbackId;

		public AppStateRequest(bool isBackup, string keyspace)
			: base(isBackup ? "evsarix.android.appstate.BackupAppStateRequest" : "evsarix.android.appstate.RestoreAppStateRequest", (isBackup ? "Backup" : "Restore") + "AppStateRequest{" + keyspace + "}")
		{
			IsBackup = isBackup;
			Keyspace = keyspace;
		}
	}

	/// <summary>Backup copies the keyspace's device values to the cloud copy, restore the other way; both fail when PlatformB.FailAppState is set.</summary>
	public class AppStateRequestBridge
	{
		public void setCallback___void_BackupAppStateCallback(int id, int callbackId)
		{
			PlatformB.Get<AppStateRequest>(id).CallbackId = callbackId;
		}

		public void setCallback___void_RestoreAppStateCallback(int id, int callbackId)
		{
			PlatformB.Get<AppStateRequest>(id).CallbackId = callbackId;
		}

		public void execute___void(int id)
		{
			var request = PlatformB.Get<AppStateRequest>(id);
			var callbackType = request.CallbackId != 0 ? PlatformB.InlineCallback : PlatformB.GlobalCallback;
			var keyspace = PlatformB.Text(request.Keyspace);
			var context = PlatformB.Context((request.IsBackup ? "backup " : "restore ") + request.Keyspace);
			var error = "null";
			if (PlatformB.FailAppState)
			{
				error = PlatformB.Error("evsarix.android.EvsarixException", (request.IsBackup ? "backup" : "restore") + " of " + request.Keyspace + " failed: the cloud is unreachable");
			}
			else if (request.IsBackup)
			{
				AppStateStore.Copy("local", "cloud", request.Keyspace);
			}
			else
			{
				AppStateStore.Copy("cloud", "local", request.Keyspace);
			}
			if (request.IsBackup)
			{
				PlatformB.Answer("evsarix.bridge.appstate.BackupAppStateCallbackProxy", "onBackupAppState", callbackType, request.CallbackId, keyspace, context, error);
			}
			else
			{
				PlatformB.Answer("evsarix.bridge.appstate.RestoreAppStateCallbackProxy", "onRestoreAppState", callbackType, request.CallbackId, keyspace, "null", context, error);
			}
		}
	}
}
