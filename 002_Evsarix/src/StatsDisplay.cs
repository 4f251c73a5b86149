/*
 * Statistics screen that, on every enable, clears its labels and then reveals them one by one with
 * a typewriter effect. Coins and highest multiplier are filled at once. Each of the six other
 * values gets a coroutine that writes its text while hidden, waits its delay, then shows the label
 * and adds a TypewriterEffect typing at showWordSpeed. The delays run from 1 s for highest score
 * up to 3.5 s for total coins, in 0.5 s steps. Disabling stops the coroutines, and the next enable
 * destroys the old effects before new ones are added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CYNEVEL;

public class StatsDisplay : MonoBehaviour {
    public UILabel availableCoins;
    public UILabel totalCoins;
    public UILabel mostCoins;
    public UILabel highestScore;
    public UILabel longestRun;
    public UILabel totalGames;
    public UILabel totalDistance;
    public UILabel highestMultiplier;
    private GameDataManager gameDataManager;
	public int showWordSpeed = 30;
	
	void Awake () {
		this.gameDataManager = GameDataManager.GetInstance();
	}
	
	// On enable show everything
	void OnEnable () {
        // Reset must run first, because a label can still carry a TypewriterEffect from the
        // previous showing. Those effects are destroyed long before the delayed coroutines add new
        // ones.
        this.resetAllStats();
        this.init();
	}

    void OnDisable() {
        // Stops pending reveals, so labels not yet revealed stay hidden until the next enable
        // restarts their coroutines.
        base.StopAllCoroutines();
    }

    private void init() {
        this.availableCoins.text = this.gameDataManager.GetCurrency().ToString("D6");

        this.highestMultiplier.text = "x" + this.gameDataManager.getHighestMultiplier();

        // Coroutines are started by name with one argument, which is the delay in seconds passed
        // to each show method.
        StartCoroutine("showHighestScore", 1f);
        StartCoroutine("showLongestRun", 1.5f);
        StartCoroutine("showMostCoins", 2f);
        StartCoroutine("showTotalGames", 2.5f);
        StartCoroutine("showTotalDistance", 3f);
        StartCoroutine("showTotalCoins", 3.5f);
    }

    private IEnumerator showHighestScore(float time) {
        this.highestScore.enabled = false;
        // D8 pads the score to eight digits, so 1234 shows as 00001234.
        this.highestScore.text = this.gameDataManager.GetHighestScore().ToString("D8");
        yield return new WaitForSeconds(time);
        this.highestScore.enabled = true;
        // A fresh effect is added on each reveal, and resetAllStats removes it on the next enable
        // so effects do not pile up.
        this.highestScore.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    private IEnumerator showLongestRun(float time) {
        // Values are read when the coroutine starts, not after the delay.
        int longestRunVal = this.gameDataManager.GetLongestRun();
        this.longestRun.enabled = false;
        this.longestRun.text = longestRunVal.ToString() + "m";
        yield return new WaitForSeconds(time);
        this.longestRun.enabled = true;
        this.longestRun.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    private IEnumerator showMostCoins(float time) {
        this.mostCoins.enabled = false;
        this.mostCoins.text = this.gameDataManager.GetMostCoins().ToString();
        yield return new WaitForSeconds(time);
        this.mostCoins.enabled = true;
        this.mostCoins.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    private IEnumerator showTotalGames(float time) {
        this.totalGames.enabled = false;
        this.totalGames.text = this.gameDataManager.GetTotalGames().ToString();
        yield return new WaitForSeconds(time);
        this.totalGames.enabled = true;
        this.totalGames.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    private IEnumerator showTotalDistance(float time) {
        this.totalDistance.enabled = false;
        this.totalDistance.text = this.gameDataManager.GetTotalDistance().ToString() + "m";
        yield return new WaitForSeconds(time);
        this.totalDistance.enabled = true;
        this.totalDistance.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    private IEnumerator showTotalCoins(float time) {
        this.totalCoins.enabled = false;
        this.totalCoins.text = this.gameDataManager.GetTotalCoins().ToString();
        yield return new WaitForSeconds(time);
        this.totalCoins.enabled = true;
        this.totalCoins.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    private void resetAllStats() {
        // Only the six delayed labels are checked, since the coin and multiplier labels never
        // receive an effect.
        if (this.highestScore.GetComponent<TypewriterEffect>() != null) {
            Destroy(this.highestScore.GetComponent<TypewriterEffect>());
        }

        if (this.longestRun.GetComponent<TypewriterEffect>() != null) {
            Destroy(this.longestRun.GetComponent<TypewriterEffect>());
        }

        if (this.mostCoins.GetComponent<TypewriterEffect>() != null) {
            Destroy(this.mostCoins.GetComponent<TypewriterEffect>());
        }

        if (this.totalGames.GetComponent<TypewriterEffect>() != null) {
            Destroy(this.totalGames.GetComponent<TypewriterEffect>());
        }

        if (this.totalDistance.GetComponent<TypewriterEffect>() != null) {
            Destroy(this.totalDistance.GetComponent<TypewriterEffect>());
        }

        if (this.totalCoins.GetComponent<TypewriterEffect>() != null) {
            Destroy(this.totalCoins.GetComponent<TypewriterEffect>());
        }

        // With its text cleared, a label shows nothing until its coroutine writes it again.
        this.highestScore.text = string.Empty;
        this.longestRun.text = string.Empty;
        this.mostCoins.text = string.Empty;
        this.totalGames.text = string.Empty;
        this.totalDistance.text = string.Empty;
        this.totalCoins.text = string.Empty;
    }
}
