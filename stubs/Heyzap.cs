// Stands in for the Heyzap ad network SDK: no ad fills (fetches and shows end in their failed state) unless HeyzapAds.Fill is set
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
			Debug.Log("Heyzap: " + kind + " ad fetch: " + (HeyzapAds.Fill ? "a blank ad" : "no fill"));
			answer(HeyzapAds.Fill ? "available" : "fetch_failed");
		}

		public bool IsAvailable()
		{
			return HeyzapAds.Fill;
		}

		public void Show()
		{
			if (!HeyzapAds.Fill)
			{
				Debug.Log("Heyzap: no " + kind + " ad to show");
				answer("failed");
				return;
			}
			// A blank ad, watched to its end at once.
			Debug.Log("Heyzap: " + kind + " ad shown");
			answer("show");
			if (kind == "incentivized")
			{
				answer("incentivized_result_complete");
			}
			answer("hide");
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
		/// <summary>
		/// Whether the network has ads to give (false: no fill).
		/// </summary>
		public static bool Fill;

		public static readonly HZAdType Interstitial = new HZAdType("interstitial");
		public static readonly HZAdType Incentivized = new HZAdType("incentivized");
	}
}
