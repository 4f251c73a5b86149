namespace Evsarix.VirtualStore {
	/// <summary>
	/// The app store's own record of a package, held by the native side under ObjectId.
	/// </summary>
	public class AppStoreInfo : BridgedObject {
		public AppStoreInfo(string objectId) : base(objectId) {
		}

		public override string ToString () {
			return string.Format("[AppStoreInfo: ObjectId={0}]", ObjectId);
		}
	}
}
