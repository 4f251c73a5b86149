using UnityEngine;

/// <summary>
/// This script lets you link one game object's active state to the press/click/hover event of the object housing the collider.
/// You can use it, for example, to create a button that brings up some kind of pop-up menu that would otherwise be inactive.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		if (target != null) NGUITools.SetActive(target, state);
	}
}
