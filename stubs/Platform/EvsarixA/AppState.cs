// Stands in for the Evsarix SDK A's app state bridge (appstate.AppStateBridge): values kept in a file on this machine, the cloud copy beside them
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

namespace StandIns.EvsarixA
{
	/// <summary>
	/// Each owner has a working copy (get/set/unset), a saved copy (save) and a cloud copy
	/// (backup); the saved and cloud copies live in evsarix-appstate.json in the data folder.
	/// Restore with no cloud copy, or one equal to the saved copy, completes at once; a different
	/// one is a conflict that the app resolves by replace (the cloud takes the saved copy) or
	/// restore (the saved and working copies take the cloud copy), then the restore completes.
	/// </summary>
	public class AppStateBridge
	{
		const string AppStateProxy = PlatformA.Bridge + "appstate.AppStateCallbackProxy";
		const string FileName = "evsarix-appstate.json";

		class Conflict
		{
			public string Owner;
		}

		readonly Hashtable working = new Hashtable();
		Hashtable store;
		string storeFolder;

		internal void Reset()
		{
			store = null;
		}

		public string get(string owner, string name)
		{
			return Working(owner)[name] as string;
		}

		public void set(string owner, string name, string value)
		{
			Working(owner)[name] = value;
		}

		public void unset(string owner, string name)
		{
			Working(owner).Remove(name);
		}

		public bool containsName(string owner, string name)
		{
			return Working(owner).ContainsKey(name);
		}

		public string getNames(string owner)
		{
			return MiniJSON.jsonEncode(new ArrayList(Working(owner).Keys.Cast<string>().OrderBy(n => n).ToList()));
		}

		public void save(string owner)
		{
			Copies("saved")[owner] = new Hashtable(Working(owner));
			Write();
		}

		public void backup(string owner)
		{
			Copies("cloud")[owner] = new Hashtable(Saved(owner));
			Write();
			PlatformA.Log("app state of " + owner + " backed up");
			PlatformA.Callback(AppStateProxy, "onAppStateBackupComplete", new Hashtable { { "owner", owner } });
		}

		public void restore(string owner)
		{
			Hashtable cloud = Copies("cloud")[owner] as Hashtable;
			if (cloud != null && !Same(cloud, Saved(owner))) {
				string objectId = PlatformA.Objects.Hold(new Conflict { Owner = owner });
				PlatformA.Callback(AppStateProxy, "onAppStateConflict", new Hashtable { { "owner", owner }, { "appStateConflict", new Hashtable { { "objectId", objectId } } } });
				return;
			}
			Restored(owner);
		}

		public void resolveConflictByReplace(string objectId)
		{
			Conflict conflict = PlatformA.Objects.Get<Conflict>(objectId);
			if (conflict == null)
				return;
			PlatformA.Objects.releaseObject(objectId);
			Copies("cloud")[conflict.Owner] = new Hashtable(Saved(conflict.Owner));
			Write();
			Restored(conflict.Owner);
		}

		public void resolveConflictByRestore(string objectId)
		{
			Conflict conflict = PlatformA.Objects.Get<Conflict>(objectId);
			if (conflict == null)
				return;
			PlatformA.Objects.releaseObject(objectId);
			Hashtable cloud = (Hashtable)Copies("cloud")[conflict.Owner];
			Copies("saved")[conflict.Owner] = new Hashtable(cloud);
			working[conflict.Owner] = new Hashtable(cloud);
			Write();
			Restored(conflict.Owner);
		}

		void Restored(string owner)
		{
			PlatformA.Log("app state of " + owner + " restored");
			PlatformA.Callback(AppStateProxy, "onAppStateRestoreComplete", new Hashtable { { "owner", owner } });
		}

		Hashtable Working(string owner)
		{
			Load();
			if (!working.ContainsKey(owner))
				working[owner] = new Hashtable(Saved(owner));
			return (Hashtable)working[owner];
		}

		Hashtable Saved(string owner)
		{
			return Copies("saved")[owner] as Hashtable ?? new Hashtable();
		}

		Hashtable Copies(string which)
		{
			Load();
			if (!(store[which] is Hashtable))
				store[which] = new Hashtable();
			return (Hashtable)store[which];
		}

		static bool Same(Hashtable a, Hashtable b)
		{
			return a.Count == b.Count && a.Keys.Cast<object>().All(k => b.ContainsKey(k) && Equals(a[k], b[k]));
		}

		// Reads the file again when the data folder changed since it was read.
		void Load()
		{
			if (store != null && storeFolder == HeadlessEngine.DataFolder)
				return;
			storeFolder = HeadlessEngine.DataFolder;
			working.Clear();
			string path = FilePath();
			store = path != null && File.Exists(path) ? PlatformA.Table(File.ReadAllText(path)) : new Hashtable();
		}

		void Write()
		{
			string path = FilePath();
			if (path != null)
				File.WriteAllText(path, MiniJSON.jsonEncode(store));
		}

		string FilePath()
		{
			return string.IsNullOrEmpty(storeFolder) ? null : Path.Combine(storeFolder, FileName);
		}
	}
}
