// Stands in for the Evsarix SDK A's ad and app event bridges (bannerad.BannerAdsBridge, takeover.TakeoversBridge, appevent.AppEventsBridge)
using System.Collections;
using System.Collections.Generic;

namespace StandIns.EvsarixA
{
	/// <summary>
	/// Banners are blank placeholders: a load answers init then load with a banner object (or a
	/// fail when Fill is off); show and hide log; remove logs and answers dismiss.
	/// </summary>
	public class BannerAdsBridge
	{
		const string BannerAdProxy = PlatformA.Bridge + "bannerad.BannerAdCallbackProxy";

		class Banner
		{
			public string EventName, Position, Size;
			public bool Visible;
		}

		readonly Dictionary<string, Banner> registered = new Dictionary<string, Banner>();
		Banner defaultBanner;
		internal bool Fill;

		internal void Reset()
		{
			registered.Clear();
			defaultBanner = new Banner { Position = "BOTTOM", Size = "SMALL", Visible = true };
			Fill = true;
		}

		public void registerBannerAd(string eventName, string bannerPosition, string bannerSize, bool isVisible)
		{
			setBannerAd(eventName, bannerPosition, bannerSize, isVisible);
		}

		public void setBannerAd(string eventName, string bannerPosition, string bannerSize, bool isVisible)
		{
			registered[eventName] = new Banner { EventName = eventName, Position = bannerPosition, Size = bannerSize, Visible = isVisible };
			PlatformA.Log("banner ad for " + eventName + ": " + bannerSize + " at " + bannerPosition + (isVisible ? ", visible" : ", hidden"));
		}

		public void setDefaultBannerAd(string bannerPosition, string bannerSize, bool isVisible)
		{
			defaultBanner = new Banner { Position = bannerPosition, Size = bannerSize, Visible = isVisible };
			PlatformA.Log("default banner ad: " + bannerSize + " at " + bannerPosition + (isVisible ? ", visible" : ", hidden"));
		}

		public void loadBannerAd(string eventName, string cargoJson)
		{
			Banner setting;
			if (!registered.TryGetValue(eventName, out setting))
				setting = defaultBanner;
			var banner = new Banner { EventName = eventName, Position = setting.Position, Size = setting.Size, Visible = setting.Visible };
			Hashtable bannerAdEvent = Event(banner, PlatformA.Table(cargoJson));
			PlatformA.Callback(BannerAdProxy, "onBannerAdInit", new Hashtable { { "bannerAdEvent", bannerAdEvent } }, eventName);
			if (!Fill) {
				PlatformA.Log("banner ad " + eventName + ": no fill");
				PlatformA.Callback(BannerAdProxy, "onBannerAdFail", new Hashtable { { "bannerAdEvent", bannerAdEvent }, { "exception", "no banner ad to fill " + eventName } }, eventName);
				return;
			}
			string objectId = PlatformA.Objects.Hold(banner);
			PlatformA.Log("banner ad " + eventName + " loaded (" + objectId + "): a blank " + banner.Size + " placeholder at " + banner.Position + (banner.Visible ? ", shown" : ", hidden"));
			PlatformA.Callback(BannerAdProxy, "onBannerAdLoad", new Hashtable { { "bannerAdEvent", bannerAdEvent }, { "bannerAdResponse", new Hashtable { { "objectId", objectId } } } }, eventName);
		}

		public void showBannerAd(string objectId)
		{
			Banner banner = PlatformA.Objects.Get<Banner>(objectId);
			if (banner != null)
				banner.Visible = true;
			PlatformA.Log("banner ad " + objectId + (banner == null ? ": gone" : ": shown"));
		}

		public void hideBannerAd(string objectId)
		{
			Banner banner = PlatformA.Objects.Get<Banner>(objectId);
			if (banner != null)
				banner.Visible = false;
			PlatformA.Log("banner ad " + objectId + (banner == null ? ": gone" : ": hidden"));
		}

		public void removeBannerAd(string objectId)
		{
			Banner banner = PlatformA.Objects.Get<Banner>(objectId);
			PlatformA.Log("banner ad " + objectId + (banner == null ? ": gone" : ": removed"));
			if (banner == null)
				return;
			PlatformA.Objects.releaseObject(objectId);
			PlatformA.Callback(BannerAdProxy, "onBannerAdDismiss", new Hashtable { { "bannerAdEvent", Event(banner, new Hashtable()) } }, banner.EventName);
		}

		static Hashtable Event(Banner banner, Hashtable cargo)
		{
			return new Hashtable { { "event", banner.EventName }, { "cargo", cargo }, { "bannerSize", banner.Size } };
		}
	}

	/// <summary>
	/// Takeovers: none is available unless the host holds one for an event (PlatformA.HoldTakeover).
	/// A request answers start, then loaded and dismiss (the takeover is used up) or fail, then end.
	/// </summary>
	public class TakeoversBridge
	{
		const string TakeoverProxy = PlatformA.Bridge + "takeover.TakeoverCallbackProxy";

		readonly List<string> held = new List<string>();
		bool showBuiltinUI;

		internal void Reset()
		{
			held.Clear();
			showBuiltinUI = false;
		}

		public void setShowBuiltinUI(bool show)
		{
			showBuiltinUI = show;
		}

		public bool hasTakeover(string eventName)
		{
			return held.Contains(eventName);
		}

		public void loadTakeover(string provider, string eventName, string cargoJson)
		{
			Request(eventName, provider, PlatformA.Table(cargoJson));
		}

		internal void Hold(string eventName)
		{
			held.Add(eventName);
		}

		internal void Request(string eventName, string provider, Hashtable cargo)
		{
			var takeoverEvent = new Hashtable { { "event", eventName }, { "provider", provider }, { "cargo", cargo } };
			PlatformA.Callback(TakeoverProxy, "onTakeoverRequestStart", new Hashtable { { "takeoverEvent", takeoverEvent } }, eventName);
			if (held.Remove(eventName)) {
				PlatformA.Log("takeover " + eventName + " loaded" + (showBuiltinUI ? ": a blank placeholder shown, then closed" : ", not shown"));
				PlatformA.Callback(TakeoverProxy, "onTakeoverLoaded", new Hashtable { { "takeoverEvent", takeoverEvent } }, eventName);
				PlatformA.Callback(TakeoverProxy, "onTakeoverDismiss", new Hashtable { { "takeoverEvent", takeoverEvent } }, eventName);
			} else {
				PlatformA.Callback(TakeoverProxy, "onTakeoverFail", new Hashtable { { "takeoverEvent", takeoverEvent }, { "exception", "no takeover available for " + eventName } }, eventName);
			}
			PlatformA.Callback(TakeoverProxy, "onTakeoverRequestEnd", new Hashtable { { "takeoverEvent", takeoverEvent } }, eventName);
		}
	}

	/// <summary>
	/// App events: an event the host holds a takeover for runs that takeover; any other event has
	/// no action bound here and goes back to the app's IAppEventCallback.
	/// </summary>
	public class AppEventsBridge
	{
		const string AppEventProxy = PlatformA.Bridge + "appevent.AppEventCallbackProxy";

		public void report(string eventName, string argsJson)
		{
			PlatformA.Log("app event reported: " + eventName + " " + argsJson);
			if (PlatformA.Takeovers.hasTakeover(eventName))
				PlatformA.Takeovers.Request(eventName, null, PlatformA.Table(argsJson));
			else
				PlatformA.Callback(AppEventProxy, "onEvent", new Hashtable { { "eventName", eventName }, { "args", PlatformA.Table(argsJson) } }, eventName);
		}
	}
}
