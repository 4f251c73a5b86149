/*
 * The clock of the timers (energy recharge, daily stamps, review prompt): the device's local time.
 */
using System;

public static class TimeManager
{
	public static DateTime GetCurrentDateTime()
	{
		return DateTime.Now;
	}

	// Now plus the given seconds (negative for the past).
	public static DateTime GetTargetDateTime(int seconds)
	{
		return GetCurrentDateTime().AddSeconds(seconds);
	}

	// Seconds from now until the given time; zero or less once it has passed.
	public static float GetRemainingTime(DateTime target)
	{
		return (float)(target - GetCurrentDateTime()).TotalSeconds;
	}
}
