/*
 * Adapts four optional delegates to IBannerAdCallback, so a caller can handle banner ad init,
 * load, dismiss and failure without writing a class. Each interface method forwards its arguments
 * to the matching delegate and does nothing when that delegate is null. Passing null for events
 * that need no handling is therefore allowed.
 */
using Evsarix.Bridge;

namespace Evsarix.Bannerad
{
    public class IBannerAdCallbackDelegates : IBannerAdCallback
    {
        public delegate void onInitBannerAdDelegate (BannerAdEvent bannerAdEvent);
        public delegate void onLoadBannerAdDelegate (BannerAdEvent bannerAdEvent ,BannerAdResponse bannerAdResponse);
        public delegate void onDismissBannerAdDelegate (BannerAdEvent bannerAdEvent);
	    public delegate void onFailBannerAdDelegate (BannerAdEvent bannerAdEvent,EvsarixException e);
	    
        private onInitBannerAdDelegate m_onInitBannerAdDelegate;
        private onLoadBannerAdDelegate m_onLoadBannerAdDelegate;
        private onDismissBannerAdDelegate m_onDismissBannerAdDelegate;
        private onFailBannerAdDelegate m_onFailBannerAdDelegate;
        
        /// <summary>
        /// The delegates are fixed at construction and nothing here changes them later, so
        /// different handlers need a new instance.
        /// </summary>
        public IBannerAdCallbackDelegates(onInitBannerAdDelegate _onInitBannerAdDelegate,onLoadBannerAdDelegate _onLoadBannerAdDelegate,onDismissBannerAdDelegate _onDismissBannerAdDelegate,onFailBannerAdDelegate _onFailBannerAdDelegate)
        {
            m_onInitBannerAdDelegate = _onInitBannerAdDelegate;
            m_onLoadBannerAdDelegate = _onLoadBannerAdDelegate;
            m_onDismissBannerAdDelegate = _onDismissBannerAdDelegate;
            m_onFailBannerAdDelegate = _onFailBannerAdDelegate;
        }
        
        public void onInitBannerAd (BannerAdEvent bannerAdEvent) 
        {
             if (m_onInitBannerAdDelegate != null) { m_onInitBannerAdDelegate(bannerAdEvent); }
        }
        public void onLoadBannerAd (BannerAdEvent bannerAdEvent ,BannerAdResponse bannerAdResponse) 
        {
             if (m_onLoadBannerAdDelegate != null) { m_onLoadBannerAdDelegate(bannerAdEvent,bannerAdResponse); }
        }
        public void onDismissBannerAd (BannerAdEvent bannerAdEvent) 
        {
             if (m_onDismissBannerAdDelegate != null) { m_onDismissBannerAdDelegate(bannerAdEvent); }
        }
	    public void onFailBannerAd (BannerAdEvent bannerAdEvent,EvsarixException e) 
	    {
             // The exception arrives already built, and with a null delegate a failure is dropped
             // without notice.
             if (m_onFailBannerAdDelegate != null) { m_onFailBannerAdDelegate(bannerAdEvent,e); }
        }
    }
}
