/*
 * Shows the current energy as up to five counter sprites. The counters are drawn once in Awake and
 * again on every PlayerData.OnEnergyChanged event until the object is destroyed.
 */
using UnityEngine;
using CYNEVEL;

public class AddEnergyViewController : MonoBehaviour {
	
	GameDataManager gameDataManager;
	
	public UISprite[] counter;

	// Use this for initialization
	void Awake () {
		gameDataManager = GameDataManager.GetInstance();
		
		int energy = gameDataManager.GetEnergy();
		PlayerData.OnEnergyChanged += ResetCounter;
		
		ResetCounter(energy);
	}

	void OnDestroy () {
		PlayerData.OnEnergyChanged -= ResetCounter;
	}

	void ResetCounter (int energy) {
		for(int i = 1; i <=5; i++)
		{
			counter[i-1].gameObject.SetActive(i <= energy);
		}
	}
}
