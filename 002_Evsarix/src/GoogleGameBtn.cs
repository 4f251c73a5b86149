/*
 * On click, sends this button's type to the Google game controller singleton.
 */
using UnityEngine;

public class GoogleGameBtn : MonoBehaviour {
	
	public GoogleGameBtnType googleGameBtnType;
	
	void OnClick(){
		clicked();
	}
	
	void clicked(){
		GoogleGameController.GetInstance().clickedBtn(googleGameBtnType);
	}
}
