// Stands in for the Evsarix bridge's app events, banner ads and takeovers on the Android side.
using System.Collections.Generic;
using UnityEngine;

namespace StandIns.EvsarixB
{
	/// <summary>
	/// What a reported app event brings: the pages held for "customersupport" and "moreapps", a
	/// takeover if one is held for the event, else a banner ad (a blank placeholder, or no fill).
	/// </summary>
	public class AppEventsBridge
	{
		public string report___AppEventReportRequest_String(string eventName)
		{
			var request = new NativeObject("evsarix.android.appevent.AppEventReportRequest", "AppEventReportRequest{" + eventName + "}");
			request.Data = eventName;
			return PlatformB.Ref(request);
		}
	}

	public class AppEventReportRequestBridge
	{
		static Dictionary<string, string> pages = new Dictionary<string, string> { { "customersupport", "customer support" }, { "moreapps", "more apps" } };

		public void execute___void(int id)
		{
			var eventName = (string) PlatformB.Get<NativeObject>(id).Data;
			Debug.Log("[PlatformB] app event reported: " + eventName);
			int held;
			if (pages.ContainsKey(eventName))
			{
				Debug.Log("[PlatformB] " + pages[eventName] + " page shown (blank placeholder)");
			}
			else if (PlatformB.takeovers.TryGetValue(eventName, out held) && held > 0)
			{
				PlatformB.takeovers[eventName] = held - 1;
				TakeoverResponseBridge.Request(eventName);
			}
			else
			{
				BannerAdEventBridge.Request(eventName);
			}
		}
	}

	public class BannerAdEventBridge
	{
		const string Proxy = "evsarix.bridge.bannerad.BannerAdCallbackProxy";
		static string[] Sizes = { "320x50" };

		/// <summary>Init (the callback may set the size), then load a placeholder or fail with no fill.</summary>
		internal static void Request(string eventName)
		{
			var bannerEvent = new NativeObject("evsarix.android.bannerad.BannerAdEvent", "BannerAdEvent{" + eventName + "}");
			bannerEvent.Data = 0;
			var json = PlatformB.Ref(bannerEvent);
			PlatformB.Post(() => {
				PlatformB.Invoke(Proxy, "onInitBannerAd", PlatformB.GlobalCallback, 0, json);
				if (!PlatformB.BannerFill)
				{
					PlatformB.Answer(Proxy, "onFailBannerAd", PlatformB.GlobalCallback, 0, json, PlatformB.Error("evsarix.android.bannerad.BannerAdLoadingException", "no fill for " + eventName));
					return;
				}
				var view = new NativeObject("evsarix.android.bannerad.BannerAdView", "BannerAdView{" + eventName + ", " + Sizes[(int) bannerEvent.Data] + "}");
				var response = new NativeObject("evsarix.android.bannerad.BannerAdResponse", "BannerAdResponse{" + eventName + "}");
				response.Data = view;
				PlatformB.Answer(Proxy, "onLoadBannerAd", PlatformB.GlobalCallback, 0, json, PlatformB.Ref(response));
			});
		}

		public int getCallback___BannerAdCallback(int id)
		{
			return 0;
		}

		public string getExceptions___List(int id)
		{
			return "[]";
		}

		public int getBannerAdSize___BannerAdSize(int id)
		{
			return (int) PlatformB.Get<NativeObject>(id).Data;
		}

		public string getBannerSizeDimension___Dimension(int id)
		{
			var size = Sizes[(int) PlatformB.Get<NativeObject>(id).Data].Split('x');
			return "{\"width\":" + size[0] + ",\"height\":" + size[1] + "}";
		}

		public string getCargo___JSONObject(int id)
		{
			return "{}";
		}

		public void setBannerAdSize___void_BannerAdSize(int id, int size)
		{
			PlatformB.Get<NativeObject>(id).Data = size;
		}

		public void setBannerSize___void_Dimension(int id, string dimension)
		{
		}

		public string getEvent___String(int id)
		{
			return PlatformB.Get<NativeObject>(id).Text;
		}
	}

	public class BannerAdResponseBridge
	{
		public string getBannerAdView___BannerAdView(int id)
		{
			return PlatformB.Ref((NativeObject) PlatformB.Get<NativeObject>(id).Data);
		}
	}

	public class BannerAdViewBridge
	{
		public void setPosition___void_int_int(int id, int x, int y)
		{
			PlatformB.Get<NativeObject>(id).Data = x + "," + y;
		}

		public void show___void(int id)
		{
			var view = PlatformB.Get<NativeObject>(id);
			Debug.Log("[PlatformB] banner shown: " + view.Text + " at (" + view.Data + "), blank placeholder");
		}
	}

	public class TakeoversBridge
	{
		public string checkAvailability___TakeoverAvailability_String(string eventName)
		{
			int held;
			PlatformB.takeovers.TryGetValue(eventName, out held);
			var availability = new NativeObject("evsarix.android.takeover.TakeoverAvailability", "TakeoverAvailability{" + eventName + ": " + held + "}");
			availability.Data = held;
			return PlatformB.Ref(availability);
		}
	}

	public class TakeoverAvailabilityBridge
	{
		public int getAvailableCount___int(int id)
		{
			return (int) PlatformB.Get<NativeObject>(id).Data;
		}

		public bool isPrecise___boolean(int id)
		{
			return true;
		}
	}

	public class TakeoverResponseBridge
	{
		const string Proxy = "evsarix.bridge.takeover.TakeoverCallbackProxy";

		/// <summary>Start, then load the held takeover; once shown, the placeholder is closed: dismiss, end.</summary>
		internal static void Request(string eventName)
		{
			var takeoverEvent = "{\"eventName\":" + PlatformB.Text(eventName) + ",\"provider\":\"evsarix\",\"cargo\":null}";
			var response = new NativeObject("evsarix.android.takeover.TakeoverResponse", "TakeoverResponse{" + eventName + "}");
			response.Data = takeoverEvent;
			PlatformB.Answer(Proxy, "onStartTakeoverRequest", PlatformB.GlobalCallback, 0, takeoverEvent);
			PlatformB.Answer(Proxy, "onLoadTakeover", PlatformB.GlobalCallback, 0, takeoverEvent, PlatformB.Ref(response));
		}

		public void showBuiltInView___void(int id)
		{
			var response = PlatformB.Get<NativeObject>(id);
			var takeoverEvent = (string) response.Data;
			Debug.Log("[PlatformB] takeover shown: " + response.Text + ", blank placeholder, closed");
			PlatformB.Answer(Proxy, "onDismissTakeover", PlatformB.GlobalCallback, 0, takeoverEvent);
			PlatformB.Answer(Proxy, "onEndTakeoverRequest", PlatformB.GlobalCallback, 0, takeoverEvent);
		}
	}
}
