/// <summary>
/// What the ad network reported, as HeyzapController passes it on to the game.
/// </summary>
public enum HeyzapAdEventType
{
	Hide,
	Click,
	Failed,
	FetchFailed,
	AudioFinished,
	HZIncentivizedAdCompleted,
	HZIncentivizedAdFailed,
	BannerAdClick,
	BannerAdError
}
