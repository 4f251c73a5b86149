// Stands in for the Heyzap ad network SDK: no ad ever fills, so fetches and shows end in their failed state
using System;
using UnityEngine;

namespace Heyzap
{
	/// <summary>
	/// Interstitial or incentivized ads; the listener gets (state, tag) on the main loop, as the network answers.
	/// </summary>
	public class HZAdType
	{
		readonly string kind;
		Action<string, string> listener;

		public HZAdType(string kind)
		{
			this.kind = kind;
		}

		public void SetDisplayListener(Action<string, string> listener)
		{
			this.listener = listener;
		}

		public void Fetch()
		{
			Debug.Log("Heyzap: no " + kind + " ad to fetch (no fill)");
			answer("fetch_failed");
		}

		public bool IsAvailable()
		{
			return false;
		}

		public void Show()
		{
			Debug.Log("Heyzap: no " + kind + " ad to show");
			answer("failed");
		}

		void answer(string state)
		{
			HeadlessEngine.Post(() => {
				if (listener != null)
				{
					listener(state, string.Empty);
				}
			});
		}
	}

	public static class HeyzapAds
	{
		public static readonly HZAdType Interstitial = new HZAdType("interstitial");
		public static readonly HZAdType Incentivized = new HZAdType("incentivized");
	}
}
