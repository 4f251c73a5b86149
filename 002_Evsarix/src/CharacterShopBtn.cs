/*
 * Handles clicks on the character shop's Back, Next and Previous buttons. On each enable it loads
 * the named click sound and applies the current volume setting. A click plays that sound, logs an
 * analytics event and calls the shop controller singleton: Back closes the shop, and Next and
 * Previous step through the characters. Next and Previous do nothing while a menu popup is active.
 */
using UnityEngine;
using CYNEVEL;

//script to be used by character shop buttons (next, previous and back)
public class CharacterShopBtn : MonoBehaviour
{
    /// <summary>
    /// Set per button in the Inspector to pick which branch OnClick takes.
    /// </summary>
    public enum CharacterShopBtnType
    {
        Back,
        Next,
        Previous
    }

    public CharacterShopBtnType characterShopBtnType;
    private AudioClip audioActivate;
    public string activateAudioName ="generic";

    private GameDataManager gameDataManager;

    void Awake()
    {
       

	  	// Awake runs before OnEnable, so the manager is ready when OnEnable reads the volume from
	  	// it.
	  	gameDataManager = GameDataManager.GetInstance ();	
    }
 
	void OnEnable()
	{
		// The clip and volume are read again on every enable, so a volume changed in settings
		// applies the next time the button is shown.
		audioActivate = AudioContainer.getAudioClip(activateAudioName);		
		this.gameObject.audio.volume = gameDataManager.GetSettingSoundVolume ();
		this.gameObject.audio.clip = audioActivate;
	}

    void OnClick()
    {

        // No sound plays if no clip was found under activateAudioName.
        if (this.audio.clip!=null)
            this.audio.Play ();

        switch (characterShopBtnType)
        {
            case CharacterShopBtnType.Back:
            FlurryController.LogEvent("@ Char Store Back Page Btn");
            CharacterShopController.GetInstance().enableShop(false);
            break;
            case CharacterShopBtnType.Next:
            FlurryController.LogEvent("@ Char Store Next Page Btn");
            // In the Next case the analytics event is logged before this popup check, so it is
            // logged even when the switch is skipped.
            if (MenuController.GetInstance().isPopUpActive)
                return;
            CharacterShopController.GetInstance().switchToNextCharacter();
            break;
            case CharacterShopBtnType.Previous:
            if (MenuController.GetInstance().isPopUpActive)
                return;
            FlurryController.LogEvent("@ Char Store Previous Page Btn");
            CharacterShopController.GetInstance().switchToPreviousCharacter();
            break;
        }
    }
}
