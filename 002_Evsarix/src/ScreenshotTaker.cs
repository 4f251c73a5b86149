/*
 * Saves a screenshot at four times the screen resolution each time the S key is pressed, and lives
 * across scene loads.
 */
using UnityEngine;

public class ScreenshotTaker : MonoBehaviour {
	public bool isGUIOn = false;

	void Awake () {
		DontDestroyOnLoad(this.gameObject);
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.S)) {
			takeScreenshot();
		}
	}

	void takeScreenshot () {
		// Builds a sortable year-month-day-hour-minute-second stamp, for example 20240305143007,
		// so each file name is unique per second.
		string dateTime = System.DateTime.Now.Year.ToString("D4") + System.DateTime.Now.Month.ToString("D2") + System.DateTime.Now.Day.ToString("D2") + 
			System.DateTime.Now.Hour.ToString("D2") + System.DateTime.Now.Minute.ToString("D2") + System.DateTime.Now.Second.ToString("D2");
		Debug.Log (dateTime);
		Application.CaptureScreenshot("Screenshot/Screenshot_"+dateTime+".png", 4);
	}
}
