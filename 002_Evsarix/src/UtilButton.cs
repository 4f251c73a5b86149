/*
 * In-game utility button. Press and release are forwarded to GameController.utilButtonPressed, and
 * a click triggers the boost or resurrect matching utilType, then plays audioClip if one is set.
 * Volume is taken from the saved sound setting on each enable.
 */
using UnityEngine;
using CYNEVEL;
public class UtilButton : MonoBehaviour {

    public StoreUtil.UtilityType utilType;
    public AudioClip audioClip;
    private GameDataManager gameDataManager;

	void Awake () {
        gameDataManager = GameDataManager.GetInstance();
	}

    void OnEnable() {
        this.gameObject.audio.volume = gameDataManager.GetSettingSoundVolume();
    }

    public void OnPress(bool isPressed) {
        GameController gameController = GameController.GetInstance();
        gameController.utilButtonPressed(isPressed);
    }

	public void OnClick () {

        // Utility types without a case here do nothing on click except play the sound.
        switch (utilType) {
            case StoreUtil.UtilityType.Ahead1000:
                GameController.GetInstance().boost1000();
                break;
            case StoreUtil.UtilityType.Ahead2500:
                GameController.GetInstance().boost2500();
                break;
            case StoreUtil.UtilityType.Resurrect:
                GameController.GetInstance().resurrect();
                break;
        }

        this.audio.clip = audioClip;
        if (this.audio.clip != null) { this.audio.Play(); }
    }
}
