/*
 * Holds the hide and display UIButtonTween references for a dialog.
 */
using UnityEngine;

public class DialogInfo : MonoBehaviour {

	public UIButtonTween uib_Hide;
	public UIButtonTween uib_Display;
}
