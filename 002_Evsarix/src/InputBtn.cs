/*
 * Sends this button's direction to the assigned InputController only when the press goes down; the
 * release is ignored.
 */
using UnityEngine;

public class InputBtn : MonoBehaviour {
	
	public InputController inputController;
	
	public InputBtnType inputBtnType;

	void OnPress(bool b){
		Debug.Log("InputBtn OnPress " + b);
		pressed(b);
	}

	void pressed(bool b){
		if( b == false ){
			return;
		}
		
		inputController.pressedBtn(inputBtnType);
	}
}
