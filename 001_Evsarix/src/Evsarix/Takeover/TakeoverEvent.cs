/*
 * Immutable record of one takeover event: its event name, provider and cargo. ToString shows the
 * cargo as JSON, or nothing when the cargo is null.
 */
using System.Collections;

namespace Evsarix.Takeover
{
	public class TakeoverEvent
	{
		public TakeoverEvent (string eventName, string provider, Hashtable cargo)
		{
			this.EventName = eventName;
			this.Provider = provider;
			this.Cargo = cargo;
		}

		public string EventName { get; private set; }
		public string Provider { get; private set; }
		public Hashtable Cargo { get; private set; }

		public override string ToString ()
		{
			return string.Format ("[TakeoverEvent: EventName={0}, Provider={1}, Cargo={2}]", EventName, Provider, Cargo == null ? null : MiniJSON.jsonEncode (Cargo));
		}
	}
}
