// Stands in for the Prime31 plug-ins: the DTO base class and Etcetera for Android (an alert stays pending until the host answers it; review prompts only log)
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

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("EtceteraAndroid alert: " + title + " / " + message + " [" + positiveButton + "] [" + negativeButton + "]");
		pendingAlert = new[] { title, message, positiveButton, negativeButton };
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("EtceteraAndroid review prompt: " + title + " / " + message);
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
		if (alertButtonClickedEvent != null)
			alertButtonClickedEvent(text);
		return true;
	}
}
