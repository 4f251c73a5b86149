/*
 * Sends this button's type to the Google game controller if one exists, otherwise to the iOS one.
 */
using UnityEngine;

public class GameServiceBtn : MonoBehaviour {
	public GameServiceBtnType type;
	
	void OnClick(){
		clicked();
	}
	
	void clicked(){
		if (GoogleGameController.GetInstance() != null) GoogleGameController.GetInstance().clickedBtn(type);
		else if (IOSGameController.GetInstance() != null) IOSGameController.GetInstance().clickedBtn(type);
	}
}
