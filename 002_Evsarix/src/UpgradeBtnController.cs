/*
 * Drives one upgrade button for a helmet, boots or shield item. Levels and equipped flags are read
 * from GameDataManager. The next level's UpgradeMapping is looked up in the current character's
 * pricing map. From these the button draws its level, icon, price, currency icon and On/Off state.
 * Buying checks the coin or gem balance, raises the level, redraws the button, charges the price
 * and reports the result through ShopManager. initUpgradeBtn must run before upgradeItem can do
 * anything, because currentMapping stays null until it is set there.
 */
using UnityEngine;
using System;

public class UpgradeBtnController : MonoBehaviour {
    private const string TAG = "UpgradeBtnController";
    public enum UtilityType{
        Helmet,
        Boots,
        Shield,
    }

    /// <summary>
    /// Selects which stored level and equipped flag this button reads and writes.
    /// </summary>
    public UpgradeBtnController.UtilityType utilityType;
    public UILabel uiLabel_ItemName;
    public UILabel uiLabel_ItemLv;
    public UILabel uiLabel_ItemOnOff;
    public UILabel uiLabel_ItemPrice;
    public UILabel uiLabel_InfoDesc;
    public UILabel uiLabel_infoTitle;
    public UISlicedSprite uis_ItemOnOff;
    public UISlicedSprite uis_itemIcon;
    public UISlicedSprite uis_upgradeIcon;
    public UISlicedSprite uis_coinsIcon;
    public UISlicedSprite uis_InfoIcon;
    /// <summary>
    /// When true, icons use the itemIconName entries as they stand, without the character prefix.
    /// </summary>
    public bool itemIconNameNoPrefix  = false;
    /// <summary>
    /// Icon names indexed by item level; the array's length also sets the maximum level, which is
    /// Length - 1.
    /// </summary>
    public string[] itemIconName;
    public UISlicedSprite infoDescBox;
    public BoxCollider infoCancelBox;
    private UILocalizeWithFont _UILocalizeWithFont_itemOnOff;
    private UILocalizeWithFont _UILocalizeWithFont_infoDesc;

    /// <summary>
    /// Price, currency and level of the next upgrade; set by initUpgradeBtn and null until then.
    /// </summary>
    private UpgradeMapping currentMapping;
    private CYNEVEL.GameDataManager gameDataManager;
    private CYNEVEL.ShopManager shopManager;
    /// <summary>
    /// Tracks whether the info panel is open, so showInfoDesc can toggle it.
    /// </summary>
    private bool _openedInfoDesc = false;
    string itemOnBtnName = "UI_button_h_on";
    string itemOffBtnName = "UI_button_h_off";
    string infoDescOn = "UI_button_n_on";
    string infoDescOff = "UI_button_n_off";

    /// <summary>
    /// Static, so it is shared by all instances; raised from equip, including the call inside
    /// initUpgradeBtn, with this button's type and its new state.
    /// </summary>
    public static event Action<UpgradeBtnController.UtilityType, bool> OnUtilEquiped;
    public string spriteName_coin = "UI_icon_l";
    /// <summary>
    /// The coin and gem icons each get their own localScale when the price row shows that currency.
    /// </summary>
    public Vector3 spriteScale_coin = new Vector3(51,42,1);

    public string spriteName_gem = "UI_icon_l4";
    public Vector3 spriteScale_gem = new Vector3(40,42,1);
    void Awake(){
        // Both managers are fetched here, so any method that reads them needs Awake to have run
        // first.
        gameDataManager = CYNEVEL.GameDataManager.GetInstance();
        shopManager = CYNEVEL.ShopManager.GetInstance();
        addListeners();
    }
    void OnDestroy(){
        removeListeners();
    }
    void addListeners(){	
        Debug.Log(" add listener purchase upgrade");
    }
    void removeListeners(){
        Debug.Log("remove listener purchase upgrade");
    }
    void HandlePurchaseControllerOnCharUpgraded (UpgradeBtnController.UtilityType upgradedType)
    {
        // Buttons for other item types ignore the call.
        if(upgradedType == utilityType){
            initUpgradeBtn();
            updateEquipItem();
        }
    }

    private void initLocalize(){
    }

    public void initUpgradeBtn() {
        // Applies the stored equipped state, which isEquipped reports as false at level 0.
        equip(isEquipped());
        string selecterCharName = gameDataManager.GetCurrentCharacter();
        Debug.LogWarning(selecterCharName);
        // Looks up the mapping for the level after the current one: at level 2 it reads the level
        // 3 entry for this type in the selected character's upgradeMappings.
        currentMapping = UpgradeMapping.Find(
        GameCharSceneSetting.GetGameCharSceneSetting().PricingMaps[selecterCharName].upgradeMappings, utilityType,getCurrentItemLv() + 1);
        setDescription();
        // Every refresh starts with the info panel closed.
        enableInfoDesc(false);
    }

    public bool upgradeItem() {
        Debug.Log("[Sam] upgrade item");

        // With no mapping nothing happens; every path, success included, returns false.
        if(currentMapping != null) {
            // coinsAvailable and coinsNeeded only feed the log lines; the checks below use the
            // values read next.
            int coinsAvailable = gameDataManager.GetCurrency();
            int coinsNeeded = currentMapping.cost;

            Debug.Log(" currentMapping " + currentMapping.type + " cost " + currentMapping.cost + " currency " + currentMapping.currency + " level " + currentMapping.level);

            Debug.Log(" coinsNeeded " + coinsNeeded + " coinsAvailable " + coinsAvailable);
            Debug.Log(" utilityType " + utilityType);

            CurrencyType currencyType = currentMapping.currency;
            // The price is captured before initUpgradeBtn replaces currentMapping with the next
            // level's entry, so the amount charged is the price shown at purchase time.
            int needed =currentMapping.cost;
            int current = gameDataManager.GetCurrency();
            int currentGem = gameDataManager.GetGem();

            if(currencyType == CurrencyType.Coin) {
                		// The level goes up first, the button redraws at the new level, and only
                		// then is the coin balance reduced: 300 coins against a price of 250
                		// leaves 50.
                		if(current >= needed) {
                    UpgradeUtils();
                    initUpgradeBtn();
                    updateEquipItem();
                    gameDataManager.UpdateCurrency(-needed);
                    shopManager.DispatchPurchaseUpgrade(utilityType, currencyType, true);
                    Debug.Log("<color=red>Buy Successful</color>");
                } else {
                    // The failure report uses the mapping's own type, while the success report
                    // uses this button's utilityType.
                    shopManager.DispatchPurchaseUpgrade(currentMapping.type, currencyType, false);
                    Debug.Log(" DispatchPurchaseUpgrade currentMapping.type "+currentMapping.type +  " status not enough coin... ");
                }
            } else if(currencyType == CurrencyType.Gem) {
                // Gems follow the same order as coins, checked against the gem balance.
                if(currentGem >= needed) { 
                    UpgradeUtils();
                    initUpgradeBtn();
                    updateEquipItem();
                    gameDataManager.UpdateGem(-needed);
                    shopManager.DispatchPurchaseUpgrade(utilityType, currencyType, true);
                    Debug.Log("<color=red>Buy Successful</color>");
                } else {
                    shopManager.DispatchPurchaseUpgrade(currentMapping.type, currencyType, false);
                    Debug.Log(" DispatchPurchaseUpgrade currentMapping.type "+currentMapping.type +  " status not enough coin... ");
                }

            }   else if (currencyType == CurrencyType.IAP){
                    
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the stored level that matches utilityType from GameDataManager.
    /// </summary>
    private int getCurrentItemLv() {
        int utilsBoots = gameDataManager.GetUtilsBoots();
        int utilsShield = gameDataManager.GetUtilsShield();
        int utilsHelmet = gameDataManager.GetUtilsHelmet();

        Debug.Log("UpgradeBtnController=======================================[ Begin getCurrentItemLv    ]========================================================================================================= ");
        Debug.Log(" getCurrentItemLv  utilsBoost " + utilsBoots + " utilsShield " + utilsShield + " utilsHelmet " + utilsHelmet);
        Debug.Log("UpgradeBtnController=======================================[ End getCurrentItemLv      ]========================================================================================================= ");


        int currentItemLv = 0;

        if(utilityType == UtilityType.Boots) {
            currentItemLv = utilsBoots;
        }
        else if(utilityType == UtilityType.Shield) {
            currentItemLv = utilsShield;
        }
        else if(utilityType == UtilityType.Helmet) {
            currentItemLv = utilsHelmet;
        }

        return currentItemLv;
    }

    private void UpgradeUtils() {
        if(utilityType == UtilityType.Boots) {
            // Each purchase raises the stored level by exactly one.
            gameDataManager.UpdateUtilsBoots(1);
        } else if(utilityType == UtilityType.Shield) {
            gameDataManager.UpdateUtilsShield(1);
        } else if(utilityType == UtilityType.Helmet) {
            gameDataManager.UpdateUtilsHelmet(1);
        }

    }

    private void setDescription() {
        int utilsBoots = gameDataManager.GetUtilsBoots();
        int utilsShield = gameDataManager.GetUtilsShield();
        int utilsHelmet = gameDataManager.GetUtilsHelmet();
        Debug.Log("===========================[Begin]======================================");
        Debug.Log(" setDescription");
        Debug.Log(" utilsHelmet: " + utilsHelmet);
        Debug.Log(" utilsShield: " + utilsShield);
        Debug.Log(" utilsBoots: " + utilsBoots);
        Debug.Log("===========================[End]======================================");

        string des = string.Empty;
        switch(this.utilityType) {
            case UtilityType.Boots:
            des = "Boots";
            // The d2 format pads to two digits, so level 3 shows as Lv 03.
            uiLabel_ItemLv.text = "Lv " + utilsBoots.ToString("d2");
            break;
            case UtilityType.Helmet:
            des = "Helmet";
            uiLabel_ItemLv.text = "Lv " + utilsHelmet.ToString("d2");
            break;
            case UtilityType.Shield:
            des = "Shield";
            uiLabel_ItemLv.text = "Lv " + utilsShield.ToString("d2");
            break;
        }

        // Level 0 shows the first icon without a prefix. Higher levels add the character prefix
        // unless it is turned off, so a panda at level 2 shows Panda_ followed by itemIconName[2].
        if(getCurrentItemLv() == 0) {
            uiLabel_ItemName.enabled = false;
            uis_itemIcon.enabled = true;
            uis_itemIcon.spriteName = itemIconName[0];
        } else {
            uiLabel_ItemName.enabled = false;
            uis_itemIcon.enabled = true;
            uis_itemIcon.spriteName = (itemIconNameNoPrefix?string.Empty:getItemIconName()) + itemIconName[getCurrentItemLv()];
        }

        // At or past the last icon index the item is maxed: with six icon names, level 5 shows Max
        // Lv and hides the upgrade and currency icons.
        if(getCurrentItemLv() >= itemIconName.Length - 1) {
            uiLabel_ItemPrice.text = ("Max Lv");
            uis_upgradeIcon.enabled = false;
            uis_coinsIcon.enabled = false;
        } else {
            // Needs a non-null currentMapping; #,##0 groups thousands, so 12500 shows as 12,500.
            uiLabel_ItemPrice.text = (currentMapping.cost.ToString("#,##0"));
            uis_upgradeIcon.enabled = true;
            uis_coinsIcon.enabled = true;
            // Any currency other than Coin gets the gem sprite and scale.
            uis_coinsIcon.spriteName = (currentMapping.currency == CurrencyType.Coin ? spriteName_coin :  spriteName_gem);
            uis_coinsIcon.gameObject.transform.localScale = (currentMapping.currency == CurrencyType.Coin ? spriteScale_coin : spriteScale_gem);
        }
        
    }
    private string getItemIconName()
    {
        string str = string.Empty;
        // Maps the current character id to its icon prefix. Three ids share atom_, and an unknown
        // id gives an empty prefix, leaving the bare icon name.
        switch(CharacterShopController.GetInstance().getCurrentPlayerCharacters())
        {
            case "panda":
                str = "Panda_";
                break;
            case "penguin":
                str = "Penguin_";
                break;
            case "lizard":
                str = "Lizard_";
                break;
            case "hamster":
                str = "Hamster_";
                break;
            case "rabbit":
                str = "Rabbit_";
                break;
            case "penguin_xmas":
                str = "Penguin_Xmas_";
                break;
            case "AstroBoy":
            case "Atom2":
            case "Atom3":
                str = "atom_";
                break;
            case "Uran":
                str = "uran_";
                break;
            default:
                break;
        }
        return str;
        
        
    }
    /// <summary>
    /// Redraws the On/Off sprite and the localized label from this type's stored flag, without the
    /// level 0 check that isEquipped applies.
    /// </summary>
    public void updateEquipItem() {
        bool isUtilsBootsEquiped = gameDataManager.GetIsUtilsBootsEquiped();
        bool isUtilsHelmetEquiped = gameDataManager.GetIsUtilsHelmetEquiped();
        bool isUtilsShieldEquiped = gameDataManager.GetIsUtilsShieldEquiped();

        Debug.Log("===========================[Begin]======================================");
        Debug.Log("UpgradeBtnController updateEquipItem");
        Debug.Log("UpgradeBtnController isUtilsBootsEquiped: " + isUtilsBootsEquiped);
        Debug.Log("UpgradeBtnController isUtilsHelmetEquiped: " + isUtilsHelmetEquiped);
        Debug.Log("UpgradeBtnController isUtilsShieldEquiped: " + isUtilsShieldEquiped);
        Debug.Log("===========================[End]=========================================");


        bool isEquiped = false;
        if(this.utilityType == UtilityType.Boots) {
            isEquiped = isUtilsBootsEquiped;
        }
        if(this.utilityType == UtilityType.Helmet) {
            isEquiped = isUtilsHelmetEquiped;
        }
        if(this.utilityType == UtilityType.Shield) {
            isEquiped = isUtilsShieldEquiped;
        }

        uis_ItemOnOff.spriteName = isEquiped?itemOnBtnName:itemOffBtnName;
        
        initLocalize();
        Localization localization = Localization.instance;
        uiLabel_ItemOnOff.text = localization.Get(isEquiped?"On":"Off");
        
    }

    public void equipItem() {

        // Items not yet bought cannot be toggled.
        if(getCurrentItemLv() == 0) {
            return;
        }

        // Toggles against the stored state as isEquipped reports it.
        equip(!isEquipped());
    }

    private void equip(bool b) {
        bool isUtilsBootsEquiped = gameDataManager.GetIsUtilsBootsEquiped();
        bool isUtilsHelmetEquiped = gameDataManager.GetIsUtilsHelmetEquiped();
        bool isUtilsShieldEquiped = gameDataManager.GetIsUtilsShieldEquiped();

        Debug.Log("UpgradeBtnController=======================================[ Begin Character Equip - " + b + " Type: " +
                utilityType + " ]================================================================ ");
        Debug.Log(" isUtilsHelmetEquiped " + isUtilsHelmetEquiped);
        Debug.Log(" isUtilsShieldEquiped " + isUtilsShieldEquiped);
        Debug.Log(" isUtilsBootsEquiped " + isUtilsBootsEquiped);
        Debug.Log("UpgradeBtnController=======================================[ END Character Equip         ]========================================================================================================= ");


        // Only local copies change here; the new state leaves this method through the sprite, the
        // label and OnUtilEquiped, not through gameDataManager.
        if(this.utilityType == UtilityType.Boots) {
            isUtilsBootsEquiped = b;
        }
        if(this.utilityType == UtilityType.Helmet) {
            isUtilsHelmetEquiped = b;
        }
        if(this.utilityType == UtilityType.Shield) {
            isUtilsShieldEquiped = b;
        }

        uis_ItemOnOff.spriteName = b?itemOnBtnName:itemOffBtnName;

        initLocalize();
        Localization localization = Localization.instance;
        uiLabel_ItemOnOff.text = localization.Get(b?"On":"Off");

        // Raised only when something has subscribed.
        if(OnUtilEquiped != null) {
            OnUtilEquiped(utilityType, b);
        }
        
    }
    private bool isEquipped() {
        // An item at level 0 counts as unequipped, whatever its stored flag says.
        if(getCurrentItemLv() == 0) {
            return false;
        }

        bool isUtilsBootsEquiped = gameDataManager.GetIsUtilsBootsEquiped();
        bool isUtilsHelmetEquiped = gameDataManager.GetIsUtilsHelmetEquiped();
        bool isUtilsShieldEquiped = gameDataManager.GetIsUtilsShieldEquiped();

        if(utilityType == UtilityType.Boots) {
            return isUtilsBootsEquiped;
           
        }
        if(utilityType == UtilityType.Helmet) {
            return isUtilsHelmetEquiped;
        }
        if(utilityType == UtilityType.Shield) {
            return isUtilsShieldEquiped;
        }

        return false;
    }

    public void showInfoDesc() {
        // Each call flips the panel between open and closed.
        enableInfoDesc(!_openedInfoDesc);
    }

    private void enableInfoDesc(bool b){
        _openedInfoDesc = b;

        infoDescBox.enabled = b;
        uiLabel_InfoDesc.enabled = b;
        uiLabel_infoTitle.enabled = b;
        // The cancel collider follows the panel's open state.
        infoCancelBox.enabled = b;
        uis_InfoIcon.spriteName = _openedInfoDesc?infoDescOn:infoDescOff;

        if (b){
            Localization localization = Localization.instance;
            uiLabel_InfoDesc.text  = localization.Get(getInfoDescMsgKey());
            Debug.Log(localization.Get(getInfoDescMsgKey()));
            // Every opening adds another TypewriterEffect to the label, which reveals the text at
            // 60 characters per second.
            uiLabel_InfoDesc.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = 60;
        }
    }

    /// <summary>
    /// Each item type has its own localization key; the text itself is fetched through
    /// Localization.instance.
    /// </summary>
    private string getInfoDescMsgKey(){
        string str = string.Empty;
        switch(this.utilityType) {
            case UtilityType.Boots:
            str = "shoe_desc";
            break;
            case UtilityType.Helmet:
            str = "hat_desc";
            break;
            case UtilityType.Shield:
            str = "shield_desc";
            break;
        }
        return str;
    }
}
