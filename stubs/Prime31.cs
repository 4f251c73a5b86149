// Stands in for the Prime31 plug-ins: the DTO base class and Etcetera for Android (an alert or a review prompt stays pending until the host answers it)
using System;
using UnityEngine;

namespace Prime31
{
	public class DTOBase
	{
	}
}

public class EtceteraAndroid
{
	// The alert on screen (host-facing): title, message, then its buttons; null when none shows.
	public static string[] pendingAlert;
	// Whether the pending alert is a review prompt, whose buttons answer: open the market, remind me later, don't ask again.
	internal static bool pendingReview;

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("EtceteraAndroid alert: " + title + " / " + message + " [" + positiveButton + "] [" + negativeButton + "]");
		pendingAlert = new[] { title, message, positiveButton, negativeButton };
		pendingReview = false;
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("EtceteraAndroid review prompt: " + title + " / " + message);
		pendingAlert = new[] { title, message, "Rate now", "Remind me later", "No, thanks" };
		pendingReview = true;
	}
}

public class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;
	public static event Action askForReviewDontAskAgainEvent;
	public static event Action askForReviewRemindMeLaterEvent;
	public static event Action askForReviewWillOpenMarketEvent;

	// The player taps the pending alert's button of that text (host-facing); false when no alert shows one.
	public static bool clickAlertButton(string text)
	{
		string[] alert = EtceteraAndroid.pendingAlert;
		if (alert == null || Array.IndexOf(alert, text, 2) < 0)
			return false;
		EtceteraAndroid.pendingAlert = null;
		if (EtceteraAndroid.pendingReview) {
			int answer = Array.IndexOf(alert, text, 2) - 2;
			Action answered = answer == 0 ? askForReviewWillOpenMarketEvent : answer == 1 ? askForReviewRemindMeLaterEvent : askForReviewDontAskAgainEvent;
			if (answered != null)
				answered();
		} else if (alertButtonClickedEvent != null)
			alertButtonClickedEvent(text);
		return true;
	}
}
