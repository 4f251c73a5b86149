/*
 * Plain data containers for scores, leaderboard metadata, achievement metadata and player details,
 * with public fields and no logic. Numeric fields are declared double, so callers cast them at the
 * point of use, for example (int)rank.
 */
using UnityEngine;
using Prime31;


// Note: All numbers are transmitted as doubles so they can be safely typecast as any C# number type.

public class GPGScore : Prime31.DTOBase
{
	public string leaderboardId;
	public double rank;
	public double writeTimestamp;
	public string avatarUrl;
	public string avatarUrlHiRes;
	public string formattedRank;
	public double value;
	public string playerId;
	public string formattedScore;
	public string displayName;
}


public class GPGLeaderboardMetadata : Prime31.DTOBase
{
	public string title;
	public double order;
	public string leaderboardId;
	public string iconUrl;
}


public class GPGAchievementMetadata : Prime31.DTOBase
{
	public string formattedCompletedSteps;
	public string achievementId;
	public string achievementDescription;
	public double numberOfSteps;
	/// <summary>
	/// type and state are stored as raw numbers; no enum maps them here.
	/// </summary>
	public double type;
	public double lastUpdatedTimestamp;
	public string formattedNumberOfSteps;
	public double state;
	public double progress;
	public string revealedIconUrl;
	public string unlockedIconUrl;
	public string name;
	public double completedSteps;
}

public class GPGPlayerInfo : Prime31.DTOBase
{
	public string avatarUrl;
	public string avatarUrlHiRes;
	public string name;
	public string playerId;
}
