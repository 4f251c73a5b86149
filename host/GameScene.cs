using UnityEngine;

namespace EvsarixHost
{
	// The run: GameController, the characters, the chaser, the road, the camera and the HUD.
	public static class GameScene
	{
		public static void Build(SceneKit kit)
		{
			kit.Root("Main Camera").AddComponent<Camera>().tag = "MainCamera";
		}
	}
}
