/*
 * Buy button for the character the store is previewing. The shop controller passes the selected
 * type to updatePriceBtn, which hides the button for unlocked characters and otherwise shows a
 * coin, gem or in-app price. A click pays coins or gems straight from the GameDataManager
 * balances, or hands in-app purchases to PurchaseController, whose OnFinishPurchaseChar event
 * later completes them. Each completed purchase refreshes the button and raises OnPurchasedChar,
 * which the shop controller uses to equip the new character.
 */
using UnityEngine;
using System;
using CYNEVEL;

public class StoreCharacter : MonoBehaviour
{
	public string character;
	public UILabel costLabel;

    public UILabel iapLabel;

    public UISprite uis_coinIcon;
    public UISprite uis_gemIcon;

    public static event Action OnPurchasedChar;
    public AudioClip audioChing;
    public AudioClip audioActivate;
    public string chingAudioName = "ui_purchase";
    public string activateAudioName = "error";
    
    private string purchasingItemName;
    GameDataManager gameDataManager;
    ShopManager shopManager;

    // Use this for initialization
    void Awake()
    {
        gameDataManager = GameDataManager.GetInstance();
        shopManager = ShopManager.GetInstance();
        addListener();
    }

    void Start()
    {
        audioChing = AudioContainer.getAudioClip(chingAudioName);
        audioActivate = AudioContainer.getAudioClip(activateAudioName);
        gameObject.audio.volume = gameDataManager.GetSettingSoundVolume();
    }

    void addListener()
    {
        PurchaseController.OnFinishPurchaseChar += onFinishedPurchaseChar;
    }

    void removeListener()
    {
        PurchaseController.OnFinishPurchaseChar -= onFinishedPurchaseChar;
    }

    void OnDestroy()
    {
        removeListener();
    }

    /// <summary>
    /// The item name is ignored; completion applies to whichever character updatePriceBtn last gave
    /// this button.
    /// </summary>
    void onFinishedPurchaseChar(string itemName)
	{
		finishPurchasing();
	}

    void OnClick()
	{
		Debug.Log("<color=red>---==================Purchase character==================------------------</color>");
		// The gem and IAP prices are strings parsed with int.Parse on every click, whatever the
		// currency, so both must be integer text or the click throws before any branch runs.
		CurrencyType currencyPriceType = GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(character);
		int characterCost = GameCharSceneSetting.GetGameCharSceneSetting().getCharPricing(character);
		int playerCionCount = gameDataManager.GetCurrency();

        int characterGemPrice = int.Parse(GameCharSceneSetting.GetGameCharSceneSetting().getCharGemPricing(character));
        int playerGemCount = gameDataManager.GetGem();

        int characterIAP = int.Parse(GameCharSceneSetting.GetGameCharSceneSetting().getCharIAPPricing(character));

        // Coin and gem purchases unlock first and raise OnPurchasedChar through finishPurchasing
        // before the balance is reduced, so handlers see the old balance. With 500 coins and a
        // cost of 300 the character unlocks and 200 coins remain; with 200 coins only a failed
        // dispatch is sent and nothing else changes.
        if (currencyPriceType == CurrencyType.Coin)
		{
			if (playerCionCount >= characterCost)
			{
				gameDataManager.SetCharacterUnlocked(character, true);
				finishPurchasing();
				
                gameDataManager.UpdateCurrency(-characterCost);

                shopManager.DispatchPurchaseCharacter(character, currencyPriceType, true);
                
			}
			else
			{
                shopManager.DispatchPurchaseCharacter(character, currencyPriceType, false);
				Debug.Log(" DispatchPurchaseCharacter character " + character + " status not enough coin... ");
			}
		}
        else if ( currencyPriceType == CurrencyType.Gem )
        {
            if (playerGemCount >= characterGemPrice)
            {
                gameDataManager.SetCharacterUnlocked(character, true);
                finishPurchasing();

                gameDataManager.UpdateGem(-characterGemPrice);

                shopManager.DispatchPurchaseCharacter(character, currencyPriceType, true);
            }
            else
            {
                shopManager.DispatchPurchaseCharacter(character, currencyPriceType, false);
                Debug.Log(" DispatchPurchaseCharacter character " + character + " status not enough coin... ");
            }
        }
        else if ( currencyPriceType == CurrencyType.IAP )
        {
            // In-app purchases are not unlocked here; completion arrives through
            // PurchaseController.OnFinishPurchaseChar.
            PurchaseController.GetInstance().purchaseCharacter(character);
        }
	}
    
    /// <summary>
    /// The refresh reads the unlock state again, so after a successful purchase the button hides
    /// itself before subscribers run.
    /// </summary>
    private void finishPurchasing()
    {
        updatePriceBtn(character);

		if (OnPurchasedChar != null)
			OnPurchasedChar();
    }

    /// <summary>
    /// Records pc as the character a click will buy, then hides the button if that character is
    /// unlocked. A locked one shows a coin or gem price in costLabel with the matching icon, or the
    /// parsed IAP price in iapLabel; the icons and iapLabel are optional. Any other currency type
    /// hides the button.
    /// </summary>
    public void updatePriceBtn(string pc)
	{
        Debug.Log("<color=red> load character price!!!!!!!! </color>");
		character = pc;
		bool isCharacterUnlocked = gameDataManager.GetCharacterUnlocked(character);
		
		if ( isCharacterUnlocked == true )
		{
            gameObject.SetActive(false);
        }
		else
		{

            gameObject.SetActive(true);
            if (GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(pc) == CurrencyType.Coin)
            {
                costLabel.enabled = true;
                if (uis_coinIcon != null) uis_coinIcon.enabled = true;
                if (uis_gemIcon != null) uis_gemIcon.enabled = false;
                if (iapLabel != null) iapLabel.enabled = false;
			    int characterPrice = GameCharSceneSetting.GetGameCharSceneSetting().getCharPricing(pc);
				
                costLabel.text = string.Format("{0}", characterPrice);
            }
            else if (GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(pc) == CurrencyType.IAP)
            {
                costLabel.enabled = false;
                if (uis_coinIcon != null) uis_coinIcon.enabled = false;
                if (uis_gemIcon != null) uis_gemIcon.enabled = false;
                if (iapLabel != null)
                {
                    iapLabel.enabled = true;
                    int characterIAP = int.Parse(GameCharSceneSetting.GetGameCharSceneSetting().getCharIAPPricing(pc));
                    iapLabel.text = string.Format("{0}", characterIAP);
                }
            }
            else if (GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(pc) == CurrencyType.Gem)
            {
                costLabel.enabled = true;
                if (uis_coinIcon != null) uis_coinIcon.enabled = false;
                if (iapLabel != null) iapLabel.enabled = false;
                if (uis_gemIcon != null) uis_gemIcon.enabled = true;
                int gemPrice = int.Parse(GameCharSceneSetting.GetGameCharSceneSetting().getCharGemPricing(pc));
                costLabel.text = string.Format("{0}", gemPrice);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
	
}
