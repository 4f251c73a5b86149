/*
 * Shows this button only when character pc is still locked and is bought with the Friends
 * currency; a click opens the Referral view.
 */
using UnityEngine;

public class StoreInviteBtn : MonoBehaviour {
    public UILabel num;
    CYNEVEL.GameDataManager gameDataManager;

    void Awake()
    {
        gameDataManager = CYNEVEL.GameDataManager.GetInstance();
    }
	
    public void updatePriceBtn(string pc)
    {
        // An unlocked character always hides the button, whatever its currency type.
        bool charactersUnlocked = gameDataManager.GetCharacterUnlocked(pc);
        if (charactersUnlocked == true)
        {
            gameObject.SetActive(false);
        }
        else if(GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(pc) == CurrencyType.Friends)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    void OnClick()
    {
        MenuController.GetInstance().AddView(UIViewType.Referral);
    }
}
