/*
 * Toggles the character store's upgrade panel on click, but only while canClick is set; the shop
 * controller sets that flag from whether the previewed character is unlocked. Every click plays a
 * sound: the activate clip when the toggle goes ahead, the error clip when it is refused.
 */
using UnityEngine;
using CYNEVEL;

public class CharacterStoreUpgradeBtn : MonoBehaviour
{
    public UIButtonTween uiBtnTween_DisplayUpgrade;
    public UIButtonTween uiBtnTween_HideUpgrade;	
	
	public bool canClick = false;

    public string activateAudioName = "generic";
    public string errorAudioName = "error";
    public AudioClip audioActivate;
    public AudioClip audioError;
	
	GameDataManager gameDataManager;
	
	void Awake()
	{
		gameDataManager = GameDataManager.GetInstance();
	}

    // Use this for initialization
    void Start()
    {
        audioError = AudioContainer.getAudioClip(errorAudioName);
        audioActivate = AudioContainer.getAudioClip(activateAudioName);
        gameObject.audio.volume = gameDataManager.GetSettingSoundVolume();
    }

    void OnClick()
	{
        gameObject.audio.clip = canClick ? audioActivate : audioError;
        gameObject.audio.Play();
		
		if (!canClick) return;
        
		FlurryController.LogEvent("@ Char Store Toggle Upgrade Panel");

		CharacterShopController.GetInstance().toggleUpgradePanel();
        
	}


}
