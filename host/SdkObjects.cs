using System.Linq;
using UnityEngine;

namespace EvsarixHost
{
	// The SDK's objects in the game scene: the object that takes the native side's answers
	// (SendMessage "HandleMessage"), the controller of app events and takeovers, and the store's
	// purchase controller, with the values the inspector holds.
	public static class SdkObjects
	{
		public static void Build(SceneKit kit)
		{
			kit.Root(StandIns.EvsarixA.PlatformA.GameObjectName).AddComponent<EvsarixGameObject>();
			SceneKit.Set(kit.Root("EvsarixController").AddComponent<EvsarixController>(), "enabled", true, "promoFrequency", 3, "showPromo", true);
			// purchaseAmount: the quantities of the packs coinpack1..5, by pack number.
			SceneKit.Set(kit.Root("PurchaseController").AddComponent<PurchaseController>(),
				"purchaseAmount", Inspector.SceneInfo().consumablePackageMappings.Select(m => m.quantity).ToArray());
		}
	}
}
