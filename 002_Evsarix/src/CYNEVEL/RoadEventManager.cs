/*
 * Carries the road tutorial from RoadTutorialController to its listeners (InGameTutorController):
 * a tutorial index and the direction it is about (for the fork tutorial north_east means the
 * right branch and north_west the left one). Made on the first GetInstance call, under the
 * CYNEVELHolder, and kept across scene loads.
 */
using UnityEngine;
using System;

namespace CYNEVEL
{
	public class RoadEventManager : MonoBehaviour
	{
		private static RoadEventManager instance;
		private static GameObject container;

		public event Action<int, RoadCell.cellDirection> OnRoadTutorialTriggered;

		public static RoadEventManager GetInstance()
		{
			if (instance == null)
			{
				container = new GameObject();
				container.name = "RoadEventManager";
				instance = container.AddComponent(typeof(RoadEventManager)) as RoadEventManager;
				instance.gameObject.transform.SetParent(CYNEVELHolder.GetInstance().gameObject.transform);
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}

		public void DispatchRoadTutorialTriggered(int tutorialIndex, RoadCell.cellDirection direction)
		{
			if (OnRoadTutorialTriggered != null)
			{
				OnRoadTutorialTriggered(tutorialIndex, direction);
			}
		}

		/// <summary>
		/// For a tutorial that was held back: its caller has already waited the delay, so it is
		/// passed on at once.
		/// </summary>
		public void DispatchRoadTutorialTriggeredDelay(int tutorialIndex, RoadCell.cellDirection direction, float delay)
		{
			DispatchRoadTutorialTriggered(tutorialIndex, direction);
		}
	}
}
