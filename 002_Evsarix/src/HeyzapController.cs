/*
 * Wraps the Heyzap ad SDK in a lazily created singleton that survives scene loads. Its Awake
 * registers display listeners for interstitial and incentivized ads. The listeners turn SDK state
 * strings into HeyzapAdEventType values and raise OnHeyzapAdEvent. The fetch, availability and
 * show calls pass straight through to the SDK.
 */
using UnityEngine;
using System;
using Heyzap;

/// <summary>
/// The game's wrapper around the Heyzap ad network: fetches and shows interstitial and
/// incentivized ads and passes what the network reports on as OnHeyzapAdEvent. A completed
/// incentivized ad leaves a pending reward, which the game clears when it pays it out.
/// </summary>
public class HeyzapController : MonoBehaviour
{
	private const string TAG = "HeyzapController";

	private static GameObject container;
	private static HeyzapController instance;

	public event Action<HeyzapAdEventType> OnHeyzapAdEvent;

	public bool hasActiveReward = false;
	/// <summary>
	/// Set true only by a completed incentivized ad; this class never sets it back to false.
	/// </summary>
	public bool hasPendingReward = false;

	/// <summary>
	/// The first call builds a GameObject named TAG that carries this component. AddComponent runs
	/// Awake at once, so the listeners are registered before the instance is returned.
	/// </summary>
	public static HeyzapController GetInstance()
	{
		if (instance == null)
		{
			container = new GameObject();
			container.name = TAG;
			instance = container.AddComponent(typeof(HeyzapController)) as HeyzapController;
			DontDestroyOnLoad(instance.gameObject);
		}
		return instance;
	}

	void Awake()
	{
		HeyzapAds.Interstitial.SetDisplayListener(onInterstitialState);
		HeyzapAds.Incentivized.SetDisplayListener(onIncentivizedState);
	}

	public void FetchHeyzapAds()
	{
		HeyzapAds.Interstitial.Fetch();
	}

	public void FetchHeyzapIncentivizedAds()
	{
		HeyzapAds.Incentivized.Fetch();
	}

	public bool IsHZIncentivizedAdAvailable()
	{
		return HeyzapAds.Incentivized.IsAvailable();
	}

	public void ShowHeyzapIncentivizedAds()
	{
		HeyzapAds.Incentivized.Show();
	}

	void onInterstitialState(string state, string tag)
	{
		Debug.Log(TAG + ": interstitial " + state);
		// States not listed here are logged but not dispatched.
		switch (state)
		{
			case "hide": dispatch(HeyzapAdEventType.Hide); break;
			case "click": dispatch(HeyzapAdEventType.Click); break;
			case "failed": dispatch(HeyzapAdEventType.Failed); break;
			case "fetch_failed": dispatch(HeyzapAdEventType.FetchFailed); break;
			case "audio_finished": dispatch(HeyzapAdEventType.AudioFinished); break;
		}
	}

	void onIncentivizedState(string state, string tag)
	{
		Debug.Log(TAG + ": incentivized " + state);
		switch (state)
		{
			case "incentivized_result_complete":
				// The flag is set before dispatching, so handlers already see a pending reward.
				hasPendingReward = true;
				dispatch(HeyzapAdEventType.HZIncentivizedAdCompleted);
				break;
			case "incentivized_result_incomplete": dispatch(HeyzapAdEventType.HZIncentivizedAdFailed); break;
			case "hide": dispatch(HeyzapAdEventType.Hide); break;
			case "failed": dispatch(HeyzapAdEventType.Failed); break;
			case "fetch_failed": dispatch(HeyzapAdEventType.FetchFailed); break;
			case "audio_finished": dispatch(HeyzapAdEventType.AudioFinished); break;
		}
	}

	void dispatch(HeyzapAdEventType eventType)
	{
		// An event with no subscribers is null, and invoking it would throw.
		if (OnHeyzapAdEvent != null)
		{
			OnHeyzapAdEvent(eventType);
		}
	}
}
