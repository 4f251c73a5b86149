using UnityEngine;

/// <summary>
/// Attaching this script to a collider allows you to bind a specific key on the keyboard to its OnClick() event.
/// Simply attach this to the collider that you want to receive "clicks" and specify which key code should be bound to it.
/// </summary>

[AddComponentMenu("Game/UI/Button Key Binding")]
public class UIButtonKeyBinding : MonoBehaviour
{
	public KeyCode keyCode;

	void Update () { if (!UICamera.inputHasFocus) {
        if (keyCode == KeyCode.None) return;
		if (Input.GetKeyDown(this.keyCode)) SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		if (Input.GetKeyUp(this.keyCode))
        {
            SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    } }
}
