/*
 * Shows the player's energy as up to five counter icons, plus either a recharge timer or an
 * overflow count. Awake draws the current value and subscribes setElements to energy changes.
 * Below 5, the timer label is refreshed every second with the remaining charge time and the buy
 * button shows; at 5 or more the timer stops, the label shows the amount above five and the energy
 * button shows instead.
 */
using UnityEngine;
using CYNEVEL;

public class EnergyViewController : MonoBehaviour {

	public GameObject energyBtn;
	public UILabel timer;
	public GameObject buyBtn;
	public GameObject[] counters;
	
	private int _cachedEnergy;
	
	private GameDataManager gameDataManager;

	void Awake() {
		gameDataManager = GameDataManager.GetInstance();
		PlayerData.OnEnergyChanged += setElements;
		_cachedEnergy = gameDataManager.GetEnergy();
        setElements(_cachedEnergy);
	}

	void OnDestroy() {
		PlayerData.OnEnergyChanged -= setElements;
	}
	
	private void setElements(int energy) {
        _cachedEnergy = energy;
        ResetCounter(_cachedEnergy);
        if (_cachedEnergy < 5){
            InvokeRepeating("updateTimer", 0.0f, 1.0f);
        }
        else {
			CancelInvoke("updateTimer");
			// For energy 7 this shows +2.
			timer.text = "+" + (_cachedEnergy-5);
		}

		buyBtn.SetActive(_cachedEnergy < 5);
		energyBtn.SetActive(_cachedEnergy >= 5);
    }
	
	private void ResetCounter(int energy){
        // counters needs at least five entries; icon i shows when energy is at least i, so energy
        // 3 shows the first three.
        for (int i = 1; i <= 5; i++) {
            counters[i-1].gameObject.SetActive(i <= energy);
        }
    }

	private void updateTimer() {
		float sec = EnergyController.GetInstance().getChargeRemainingSeconds();
		// Formats the seconds as minutes and seconds: 125.4 gives 02:05.
		timer.text = ((int)(sec / 60)).ToString("D2") + ":" + ((int)sec % 60).ToString("D2");
    }
} //class
