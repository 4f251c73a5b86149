/*
 * Raises OnPPACompleted with fixed event names for play milestones. Day-based milestones are
 * checked at start and on every resume from pause, and distance milestones each time a game
 * finishes. The first-login date is stored as text on the first check and later compared with
 * TimeManager's current time.
 */
using System;
using UnityEngine;
using CYNEVEL;

/// <summary>
/// PPA controller.
/// </summary>
public class PPAController : MonoBehaviour {

    private GameDataManager gameDataManager;
    public static Action<string> OnPPACompleted;

    void Awake() {
        this.gameDataManager = GameDataManager.GetInstance();

        this.addListeners();
    }

    void OnDestroy() {
        this.removeListeners();
    }

    void Start() {
        this.checkSecondDay();
    }

    private void addListeners() {
        GameController.OnGameFinishedDistance += this.checkDistancePPA;
    }

    private void removeListeners() {
        GameController.OnGameFinishedDistance -= this.checkDistancePPA;
    }

    void OnApplicationPause(bool b) {
        if (!b) {
            this.checkSecondDay();
        }
    }

    private void checkSecondDay() {

        string firstTime = this.gameDataManager.GetFirstTimeLoginDate();
        if (firstTime == string.Empty) {
			// The date is saved with DateTime.ToString and read back with DateTime.Parse, so both
			// depend on the current culture's format.
			this.gameDataManager.SetFirstTimeLoginDate(DateTime.Now.ToString());
            Debug.Log(" DateTime.Now.ToString() check: " + DateTime.Now.ToString());
        }
		firstTime = this.gameDataManager.GetFirstTimeLoginDate();
        Debug.Log("FirstTimeLoginDate " + firstTime);
        
        int numSec24Hrs = 86400;

        float durationSec;
        durationSec = (float)(TimeManager.GetCurrentDateTime() - DateTime.Parse(firstTime)).TotalSeconds;

        // These are whole-day windows since first login. 90,000 seconds (25 hours) falls in
        // [86400, 172800) and fires "playsecondday". From four days on, nothing fires.
        if (durationSec >= numSec24Hrs && durationSec < (numSec24Hrs*2)) {
            if (OnPPACompleted != null) {
                OnPPACompleted("playsecondday");
                Debug.Log("Second day play.... ");
            }   
        }
        if (durationSec >= (numSec24Hrs * 2) && durationSec < (numSec24Hrs * 3)) {
            if (OnPPACompleted != null) { OnPPACompleted("playthirdday"); Debug.Log("3rd day play.... "); }
         
        }
        if (durationSec >= (numSec24Hrs * 3) && durationSec < (numSec24Hrs * 4)) {
            if (OnPPACompleted != null) { OnPPACompleted("playforthday"); Debug.Log("4th day play.... "); }
        }
    }

    private void checkDistancePPA(int distance) {
        if (OnPPACompleted == null) { return; }
        // The thresholds add up, so a 2,500 m run fires both "run1000m" and "run2000m".
        if (distance >= 1000) { if (OnPPACompleted != null) { OnPPACompleted("run1000m"); } }
        if (distance >= 2000) {if (OnPPACompleted != null) { OnPPACompleted("run2000m"); } }
        if (distance >= 3000) {if (OnPPACompleted != null) { OnPPACompleted("run3000m"); } }
        if (distance >= 4000) {if (OnPPACompleted != null) { OnPPACompleted("run4000m"); } }
    }
}
