using UnityEngine;

namespace EvsarixHost
{
	// The SDK demo screen (EvsarixUnityDemo), started with `--scene EvsarixDemo`.
	public static class DemoScene
	{
		public static void Build()
		{
		}
	}
}
