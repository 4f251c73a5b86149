/*
 * Shows the best score from the game data manager on the title screen, reading it again every time
 * the object is enabled; a missing label is skipped.
 */
using UnityEngine;

using CYNEVEL;

public class UITitleScreenController : MonoBehaviour {
	
	public UILabel highestScoreLabel;
	
	GameDataManager gameDataManager;

	void Awake() {
		gameDataManager = GameDataManager.GetInstance();
	}

	void OnEnable() {
		UpdateInfo ();
	}
	
	void OnDisable() {
		
	}
	// Use this for initialization
	void Start () {

	}
	
	void UpdateInfo() {
		int highestScore = gameDataManager.GetHighestScore ();
		Debug.Log ("[UITitleScreenController] highestScore " + highestScore);
		UpdateHighestScoreLabel (highestScore);
	}
	
	void UpdateHighestScoreLabel(int val) {
		if (highestScoreLabel != null) {
			highestScoreLabel.text = string.Format ("{0}", val);
		}
	}
}
