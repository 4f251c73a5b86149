namespace Evsarix.BannerAd
{
	/// <summary>
	/// The loaded banner, held by the native side under ObjectId; each call passes that id to the
	/// banner bridge.
	/// </summary>
	public class BannerAdResponse : BridgedObject
	{
		const string BannerAdsBridgeClass = "evsarix.unity.androidbridge.bannerad.BannerAdsBridge";

		public BannerAdResponse (string objectId) : base(objectId)
		{
		}

		public void Show ()
		{
			ReferenceManager.INSTANCE.GetAndroidJavaClass (BannerAdsBridgeClass).CallStatic ("showBannerAd", ObjectId);
		}

		public void Hide ()
		{
			ReferenceManager.INSTANCE.GetAndroidJavaClass (BannerAdsBridgeClass).CallStatic ("hideBannerAd", ObjectId);
		}

		public void Remove ()
		{
			ReferenceManager.INSTANCE.GetAndroidJavaClass (BannerAdsBridgeClass).CallStatic ("removeBannerAd", ObjectId);
		}

		public override string ToString ()
		{
			return string.Format ("[BannerAdResponse: ObjectId={0}]", ObjectId);
		}
	}
}
