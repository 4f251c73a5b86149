using UnityEngine;

namespace EvsarixHost
{
	// The SDK's objects in the game scene.
	public static class SdkObjects
	{
		public static void Build(SceneKit kit)
		{
		}
	}
}
