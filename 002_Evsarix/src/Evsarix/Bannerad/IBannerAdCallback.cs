/*
 * Banner ad callbacks: the native side inits a banner for an app event (the callback may set its
 * size), then reports it loaded with a response to show, dismissed, or failed.
 */
namespace Evsarix.Bannerad
{
    public interface IBannerAdCallback : ICallback
    {
        void onInitBannerAd(BannerAdEvent bannerAdEvent);
        void onLoadBannerAd(BannerAdEvent bannerAdEvent, BannerAdResponse bannerAdResponse);
        void onDismissBannerAd(BannerAdEvent bannerAdEvent);
        void onFailBannerAd(BannerAdEvent bannerAdEvent, EvsarixException e);
    }
}
