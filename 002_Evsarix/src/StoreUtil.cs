/*
 * Runs one store row for a consumable utility such as a head start or a resurrect. Its UtilMapping
 * comes from initFromMapping, which StoreController calls, or from hard-coded coin defaults when
 * no mapping was set. initFromMapping sets the description keys, the icons and the property the
 * quantity label is bound to. LoadUtils writes the owned count and the cost to the labels. OnClick
 * buys one unit with coins, refreshes the row and reports the result through ShopManager.
 */
using UnityEngine;	

public class StoreUtil : MonoBehaviour {
	private const string TAG = "StoreUtil";

	/// <summary>
	/// Energyx5 has no case in the switches below, so a default map for it keeps UtilMapping's
	/// constructed values, and LoadUtils leaves its quantity label unchanged.
	/// </summary>
	public enum UtilityType
	{
		Resurrect = 0,
		Ahead1000 = 1 , 
		Ahead2500 = 2 , 
		Energyx5 = 3
	}
	
	public UtilityType utilityType;
	public UILabel costLabel;
	public UILabel descLabel1;
	public UILabel descLabel2;
	public UILabel quantity;
	public UISprite icon;
	public UISprite currencyIcon;
	
	public string spriteName_1000 = "UI_icon_g";
	public string spriteName_2500 = "UI_icon_f";
	public string spriteName_res = "UI_icon_o";
	public string desc1key_1000 = "Ahead 400m";
	public string desc1key_2500 = "Ahead 800m";
	public string desc1key_res = "Resurrect";
	public string desc2key_1000 = "boost_400_desc";
	public string desc2key_2500 = "boost_800_desc";
	public string desc2key_res = "resurrect_desc";
	
	public string spriteName_coin = "UI_icon_l";
	public string spriteName_gem = "UI_icon_l2";
	
	private UILocalizeWithFont _UIlocalize_desc1;
	private UILocalizeWithFont _UIlocalize_desc2;
	
	/// <summary>
	/// Until a mapping is set this stays null, and Start or LoadUtils then builds a default from
	/// utilityType.
	/// </summary>
	private UtilMapping map;

    CYNEVEL.GameDataManager gameDataManager;
    CYNEVEL.ShopManager shopManager;

	void Awake ()
	{
        gameDataManager = CYNEVEL.GameDataManager.GetInstance();
        shopManager = CYNEVEL.ShopManager.GetInstance();
	}
    void OnEnable()
    {
        Debug.Log("StoreUtil<color=red>--=================================[ OnEnable ]===================================================</color>");
        LoadUtils();
        // The row is refreshed at once and once more half a second later, so a count that changes
        // just after enabling is still shown.
        Invoke("LoadUtils", 0.5f);

    }
    void OnDisable()
    {
        Debug.Log("StoreUtil<color=red>--=================================[ OnDisable ]===================================================</color>");
        // The labels are also refreshed on disable.
        LoadUtils();
    }
	// Use this for initialization
	void Start ()
	{
        if (map == null)
        {
            map = new UtilMapping();
            switch (utilityType)
            {
                case UtilityType.Ahead1000:
                    // The default costs are all in coins: Ahead1000 costs 1000, Ahead2500 costs
                    // 15000 and Resurrect costs 3000.
                    map.cost = 1000;
                    map.currency = CurrencyType.Coin;
                    map.type = utilityType;
                    break;
                case UtilityType.Ahead2500:
                    map.cost = 15000;
                    map.currency = CurrencyType.Coin;
                    map.type = utilityType;
                    break;
                case UtilityType.Resurrect:
                    map.cost = 3000;
                    map.currency = CurrencyType.Coin;
                    map.type = utilityType;
                    break;
            }

            initFromMapping(map);
        }
	}

    public void LoadUtils()
    {
        // This repeats Start's defaulting because LoadUtils can run from OnEnable before Start has
        // run.
        if (map == null)
        {
            map = new UtilMapping();
            switch (utilityType)
            {
                case UtilityType.Ahead1000:
                    map.cost = 1000;
                    map.currency = CurrencyType.Coin;
                    map.type = utilityType;
                    break;
                case UtilityType.Ahead2500:
                    map.cost = 15000;
                    map.currency = CurrencyType.Coin;
                    map.type = utilityType;
                    break;
                case UtilityType.Resurrect:
                    map.cost = 3000;
                    map.currency = CurrencyType.Coin;
                    map.type = utilityType;
                    break;
            }

            initFromMapping(map);
        }
        Debug.Log("StoreUtil<color=red>--=================================[ Start -  LoadUtils ]===================================================</color>");
        int _gameUtilsAhead1000 = gameDataManager.GetUtilsAhead1000();
        int _gameUtilsAhead2500 = gameDataManager.GetUtilsAhead2500();
        int _gameUtilsResurrect = gameDataManager.GetUtilsResurrect();

        Debug.Log("StoreUtilutilsAhead100: " + _gameUtilsAhead1000);
        Debug.Log("StoreUtilutilsAhead2500: " + _gameUtilsAhead2500);
        Debug.Log("StoreUtilutilsAheadResurrect: " + _gameUtilsResurrect);
        if (map.type == UtilityType.Ahead1000)
        {
            // The count is read from GameDataManager at each call, so it shows the stored value
            // after a purchase.
            quantity.text = string.Format("{0}", gameDataManager.GetUtilsAhead1000());
        }
        else if (map.type == UtilityType.Ahead2500)
        {
            quantity.text = string.Format("{0}", gameDataManager.GetUtilsAhead2500());
        }
        else if (map.type == UtilityType.Resurrect)
        {
            quantity.text = string.Format("{0}", gameDataManager.GetUtilsResurrect());
        }
        // The cost is shown unpadded, for example "1000", unlike the D4 format used for powerups.
        costLabel.text = string.Format("{0}", map.cost);

        if(quantity == null)
        {
            Debug.Log(" quantity.text is null!!!");
        }
        Debug.Log(" quantity.isEnable " + quantity.isActiveAndEnabled + " quantity visible: " + quantity.isVisible);
        if (map ==null)
        {
            Debug.Log(" map is null can't update... ");
        }
        else
        {
            Debug.Log(" map.type: " + map.type);
           
        }
        Debug.Log("StoreUtil<color=red>--=================================[ End - LoadUtils ]===================================================</color>");
    }

    void OnClick()
    {
        Debug.Log(" try buy map " + map.type.ToString() );
        int coins = gameDataManager.GetCurrency();

        // For example, 3500 coins buying Resurrect at 3000 leaves 500 and raises the resurrect
        // count by one.
        if (coins >= map.cost)
        {
            //only change if we have enough

            gameDataManager.UpdateCurrency(-map.cost);

            if (map.type == UtilityType.Ahead1000)
            {
                gameDataManager.UpdateUtilsAhead1000(1);
            }
            else if (map.type == UtilityType.Ahead2500)
            {
                gameDataManager.UpdateUtilsAhead2500(1);
            }
            else if (map.type == UtilityType.Resurrect)
            {
                gameDataManager.UpdateUtilsResurrect(1);
            }
            // The labels are refreshed before success is dispatched, so listeners run after the
            // new count is on screen.
            LoadUtils();

            shopManager.DispatchPurchaseUtility(map.type, map.currency, true);
        }
        else
        {
            shopManager.DispatchPurchaseUtility(map.type, map.currency, false);
        }
    }
	
	public void initFromMapping (UtilMapping mapping)
	{
		// Both description labels need a UILocalizeWithFont; the key assignments below assume they
		// exist.
		_UIlocalize_desc1 = descLabel1.GetComponent<UILocalizeWithFont>();
		_UIlocalize_desc2 = descLabel2.GetComponent<UILocalizeWithFont>();
		map = mapping;

        if (quantity.GetComponent<UIPropertyLabel>() == null)
        {
        quantity.gameObject.AddComponent<UIPropertyLabel>();
        }
        UIPropertyLabel upl = quantity.GetComponent<UIPropertyLabel>();



        // The list is cleared on each call, so calling this again with a new mapping binds the
        // label to exactly one property, not several.
        if (upl.parameters == null)
            upl.parameters = new System.Collections.Generic.List<UIPropertyType>();
        else
            upl.parameters.Clear();
		
		// The mapping's own type decides the text and the icons here, not the utilityType field.
		switch (map.type)
		{
		case UtilityType.Ahead1000:
			_UIlocalize_desc1.key = desc1key_1000;
			_UIlocalize_desc2.key = desc2key_1000;
			if (icon != null)
			{
				icon.spriteName = spriteName_1000;
			}
            upl.parameters.Add(UIPropertyType.int_UtilsAhead1000);
			break;
		case UtilityType.Ahead2500:

			_UIlocalize_desc1.key = desc1key_2500;
			_UIlocalize_desc2.key = desc2key_2500;
			if (icon != null) {icon.spriteName = spriteName_2500;}

            upl.parameters.Add(UIPropertyType.int_UtilsAhead2500);
		break;
		case UtilityType.Resurrect:
			_UIlocalize_desc1.key = desc1key_res;
			_UIlocalize_desc2.key = desc2key_res;
			if(icon != null)
			{
				icon.spriteName = spriteName_res;
			}

            upl.parameters.Add(UIPropertyType.int_UtilsResurrect);
			break;
		}
		
		if (currencyIcon != null)
		{
			// A currency other than Coin or Gem leaves the previous currency sprite in place.
			switch (map.currency)
			{
			case CurrencyType.Coin:
				currencyIcon.spriteName = spriteName_coin;
				break;
			case CurrencyType.Gem:
				currencyIcon.spriteName = spriteName_gem;
				break;
			}
		}
		
		_UIlocalize_desc1.Localize();
		_UIlocalize_desc2.Localize();
	}
}
