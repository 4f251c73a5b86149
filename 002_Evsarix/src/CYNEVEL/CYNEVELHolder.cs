/*
 * The scene-persistent parent object of the CYNEVEL managers (EvsarixManager, GameEventManager),
 * made on the first GetInstance call and kept across scene loads.
 */
using UnityEngine;

namespace CYNEVEL
{
	public class CYNEVELHolder : MonoBehaviour
	{
		private static GameObject container;
		private static CYNEVELHolder instance;

		public static CYNEVELHolder GetInstance()
		{
			if (instance == null)
			{
				container = new GameObject();
				container.name = "CYNEVELHolder";
				instance = container.AddComponent(typeof(CYNEVELHolder)) as CYNEVELHolder;
				DontDestroyOnLoad(instance.gameObject);
			}

			return instance;
		}
	}
}
