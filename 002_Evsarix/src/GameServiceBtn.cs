using UnityEngine;

public class GameServiceBtn : MonoBehaviour {
	public GameServiceBtnType type;
	
	void OnClick(){
		clicked();
	}
	
	void clicked(){
		PlayerPrefs.DeleteAll();
	}
}
