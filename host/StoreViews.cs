using UnityEngine;

namespace EvsarixHost
{
	// Store, character store, IAP, not-enough and add-energy views (store and purchases).
	public static class StoreViews
	{
		public static void Build(SceneKit kit)
		{
		}
	}
}
