using UnityEngine;

namespace EvsarixHost
{
	// Facebook, leaderboard, game services and the debug console.
	public static class SocialViews
	{
		public static void Build(SceneKit kit)
		{
		}
	}
}
