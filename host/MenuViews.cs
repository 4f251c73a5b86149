using UnityEngine;

namespace EvsarixHost
{
	// Title, options, pause, quit dialog, pop-ups and language (menus and screens).
	public static class MenuViews
	{
		public static void Build(SceneKit kit)
		{
		}
	}
}
