using UnityEngine;

namespace EvsarixHost
{
	// The NGUI views of the game scene: one UIViewComponent panel for every view the code switches to.
	public static class Views
	{
		public static void Build(SceneKit kit)
		{
		}
	}
}
