using UnityEngine;

namespace EvsarixHost
{
	// Missions, daily bonus, referral and stats views.
	public static class MetaViews
	{
		public static void Build(SceneKit kit)
		{
		}
	}
}
