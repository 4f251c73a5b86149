/*
 * Receives banner ad lifecycle callbacks, logs each one and turns it into a BannerAdStatusType
 * raised on OnBannerAdStatusChange; EvsarixManager registers an instance with Callbacks and
 * forwards this event.
 */
using System;
using UnityEngine;
using Evsarix;
using Evsarix.Bannerad;

namespace CYNEVEL
{
	public class EvsarixBannerAd : IBannerAdCallback, ICallback
	{
		public event Action<BannerAdStatusType> OnBannerAdStatusChange;

		public EvsarixBannerAd()
		{

		}

		public void onInitBannerAd (BannerAdEvent bannerAdEvent)
		{
			Debug.Log("[EvsarixBannerAd]: onInitBannerAd bannerAdEvent " + bannerAdEvent);
			// The size is set on the event before Init is raised, so it is already chosen when
			// subscribers hear Init.
			bannerAdEvent.setBannerAdSize(BannerAdSize.Size320x50);
            DispatchBannerAdStatus(BannerAdStatusType.Init);
		}
		public void onLoadBannerAd (BannerAdEvent bannerAdEvent, BannerAdResponse bannerAdResponse)
		{
			Debug.Log("[EvsarixBannerAd]: onLoadBannerAd bannerAdEvent " + bannerAdEvent + " bannerAdResponse " + bannerAdResponse);
			BannerAdView bannerAdView = bannerAdResponse.getBannerAdView();
			// The view is positioned and show() is called before Load is raised, so subscribers
			// hear Load only after that has happened.
			bannerAdView.setPosition(0, 50);
			bannerAdView.show();
            DispatchBannerAdStatus(BannerAdStatusType.Load);
		}
		public void onDismissBannerAd (BannerAdEvent bannerAdEvent)
		{
			Debug.Log("[EvsarixBannerAd]: onDismissBannerAd bannerAdEvent " + bannerAdEvent);
            DispatchBannerAdStatus(BannerAdStatusType.Dismiss);
		}
		public void onFailBannerAd (BannerAdEvent bannerAdEvent, EvsarixException exception)
		{
			Debug.Log("[EvsarixBannerAd]: onFailBannerAd bannerAdEvent " + bannerAdEvent + " exception " + exception);
			DispatchBannerAdStatus(BannerAdStatusType.Fail);
		}

        private void DispatchBannerAdStatus(BannerAdStatusType bannerAdStatusType)
        {
            if (OnBannerAdStatusChange != null) {
                OnBannerAdStatusChange(bannerAdStatusType);
            }
        }
	}
}
