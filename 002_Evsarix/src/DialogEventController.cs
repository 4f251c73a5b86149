/*
 * Holds a GameController reference and two static tween-finish callbacks, with no logic.
 */
using UnityEngine;

public class DialogEventController : MonoBehaviour {

	public GameController gameController;

	public static System.Action OnMapTweeningFinish;
	public static System.Action OnDailyBonusTweeningFinish;

}
