namespace Evsarix.AppState
{
	/// <summary>
	/// A restore found the cloud copy and the saved copy of an owner different; the native side
	/// waits for one of the two choices, then ends the restore.
	/// </summary>
	public class AppStateConflict : BridgedObject
	{
		const string AppStateBridgeClass = "evsarix.unity.androidbridge.appstate.AppStateBridge";

		public AppStateConflict (string objectId) : base(objectId)
		{
		}

		/// <summary>
		/// Keeps the device's copy and writes it over the cloud copy.
		/// </summary>
		public void Replace ()
		{
			ReferenceManager.INSTANCE.GetAndroidJavaClass (AppStateBridgeClass).CallStatic ("resolveConflictByReplace", ObjectId);
		}

		/// <summary>
		/// Takes the cloud copy over the device's copy.
		/// </summary>
		public void Restore ()
		{
			ReferenceManager.INSTANCE.GetAndroidJavaClass (AppStateBridgeClass).CallStatic ("resolveConflictByRestore", ObjectId);
		}

		public override string ToString ()
		{
			return string.Format ("[AppStateConflict: ObjectId={0}]", ObjectId);
		}
	}
}
