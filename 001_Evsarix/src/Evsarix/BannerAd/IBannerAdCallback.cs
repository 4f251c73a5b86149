/*
 * Banner ad lifecycle callback for init, load, dismiss and failure, each with a BannerAdEvent;
 * OnBannerAdLoad also gets the BannerAdResponse whose Show, Hide and Remove act on the loaded
 * banner.
 */
namespace Evsarix.BannerAd
{
	[EvsarixInterface( AndroidProxyClass = "evsarix.unity.androidbridge.bannerad.BannerAdCallbackProxy" , IosProxyClass = "EvsarixUnityBannerAdCallbackProxy" , UnityHandlerClass = "Evsarix.BannerAd.BannerAdUnityMessageHandler" )]
	public interface IBannerAdCallback : IEvsarixCallback {
		void OnBannerAdInit (BannerAdEvent bannerAdEvent);
		void OnBannerAdLoad (BannerAdEvent bannerAdEvent, BannerAdResponse bannerAdResponse);
		void OnBannerAdDismiss (BannerAdEvent bannerAdEvent);
		void OnBannerAdFail (BannerAdEvent bannerAdEvent, EvsarixException evsarixException);
	}
}
