namespace Evsarix.AppVersionCheck
{
	/// <summary>
	/// A newer version of the app in its store, held by the native side under ObjectId.
	/// </summary>
	public class NewAppVersion : BridgedObject
	{
		const string AppVersionCheckBridgeClass = "evsarix.unity.androidbridge.appversioncheck.AppVersionCheckBridge";

		public NewAppVersion (string objectId, string version) : base(objectId)
		{
			this.Version = version;
		}

		public string Version { get; private set; }

		/// <summary>
		/// Opens the app's page in the store.
		/// </summary>
		public void GoToAppStore ()
		{
			ReferenceManager.INSTANCE.GetAndroidJavaClass (AppVersionCheckBridgeClass).CallStatic ("goToAppStore", ObjectId);
		}

		public override string ToString ()
		{
			return string.Format ("[NewAppVersion: Version={0}]", Version);
		}
	}
}
