/*
 * Static entry points that forward banner-ad requests to a Java bridge class through static JNI
 * calls. ReferenceManager looks the class up once and caches it. Positions and sizes cross the
 * bridge as their enum member names.
 */
using Evsarix;
using System.Collections;
namespace Evsarix.BannerAd
{
	public class BannerAds
	{
		const string BannerAdsBridgeClass= "evsarix.unity.androidbridge.bannerad.BannerAdsBridge";
		public static void LoadBannerAd(string name,Hashtable cargo){
			// A null cargo is sent as the empty JSON object "{}", so the bridge always receives an
			// object string.
			ReferenceManager.INSTANCE.GetAndroidJavaClass(BannerAds.BannerAdsBridgeClass).CallStatic("loadBannerAd", name, cargo == null ? "{}":cargo.toJson());
		}
		/// <summary>
		/// Register, set and set-default take the same position, size and visibility arguments.
		/// They differ only in the bridge method name, and the default variant takes no event name.
		/// </summary>
		public static void RegisterBannerAd(string eventName,BannerPosition bannerPosition,BannerSize bannerSize, bool isVisible){
			ReferenceManager.INSTANCE.GetAndroidJavaClass(BannerAds.BannerAdsBridgeClass).CallStatic("registerBannerAd",eventName,bannerPosition.ToString(),bannerSize.ToString(),isVisible);
		}
		public static void SetBannerAd(string eventName,BannerPosition bannerPosition,BannerSize bannerSize, bool isVisible){
			ReferenceManager.INSTANCE.GetAndroidJavaClass(BannerAds.BannerAdsBridgeClass).CallStatic("setBannerAd",eventName,bannerPosition.ToString(),bannerSize.ToString(),isVisible);
		}
		public static void SetDefaultBannerAd(BannerPosition bannerPosition,BannerSize bannerSize, bool isVisible){
			ReferenceManager.INSTANCE.GetAndroidJavaClass(BannerAds.BannerAdsBridgeClass).CallStatic("setDefaultBannerAd",bannerPosition.ToString(),bannerSize.ToString(),isVisible);
		}
	}
}
