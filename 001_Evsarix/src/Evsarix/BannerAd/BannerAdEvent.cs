/*
 * Immutable record of a banner ad event: its event name, cargo table and size. ToString shows the
 * cargo as JSON, or nothing when the cargo is null.
 */
using System.Collections;

namespace Evsarix.BannerAd
{
	public class BannerAdEvent
	{
		public BannerAdEvent (string eventName, Hashtable cargo, BannerSize bannerSize)
		{
			this.EventName = eventName;
			this.Cargo = cargo;
			this.BannerSize = bannerSize;
		}

		public string EventName { get; private set; }
		public Hashtable Cargo { get; private set; }
		public BannerSize BannerSize { get; private set; }

		public override string ToString ()
		{
			return string.Format ("[BannerAdEvent: EventName={0}, Cargo={1}, BannerSize={2}]", EventName, Cargo == null ? null : MiniJSON.jsonEncode (Cargo), BannerSize);
		}
	}
}
