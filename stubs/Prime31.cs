// Stands in for the Prime31 plug-ins: the DTO base class and Etcetera for Android (alerts and review prompts only log)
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
	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("EtceteraAndroid alert: " + title + " / " + message + " [" + positiveButton + "] [" + negativeButton + "]");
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
}
