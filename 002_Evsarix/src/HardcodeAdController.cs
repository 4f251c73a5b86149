using UnityEngine;

/// <summary>
/// The game's own hard-coded ad after a mission report. No such ad ships in this build, so the
/// report shows none; the flags stay false and no pending reward arises.
/// </summary>
public class HardcodeAdController
{
	public static bool isPendingAdReward = false;
	public static bool isShowingAd = false;

	public static void OnMissionReport()
	{
		Debug.Log("HardcodeAdController: no hard-coded ad to show after the mission report");
	}
}
