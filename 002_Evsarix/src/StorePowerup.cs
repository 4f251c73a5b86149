/*
 * Runs one store row for a single powerup type. The row reads the stored level from
 * GameDataManager and finds the PowerupMapping for that type and level in the scene setting's
 * list. It then shows that mapping's cost and currency, one pip per level and localized text for
 * the current effect and the next upgrade. A click checks the balance, deducts the cost, reports
 * the result through ShopManager, raises the level by one and refreshes the row. Static helpers
 * turn the levels held on GameController into distances and durations.
 */
using UnityEngine;

public class StorePowerup : MonoBehaviour {
	private const string TAG = "StorePowerup";

	public PowerupsController.PowerupType powerupType;
	public UILabel costLabel;
	public UILabel currentDescLabel;
	public UILabel upgradeDescLabel;
	public UISprite currencySprite;
	public string spriteName_coin = "UI_icon_l";
	public string spriteName_gem = "UI_icon_l4";
	
	/// <summary>
	/// These are the level pips power1_B to power5_B, found in Start; pip n is active once the
	/// level reaches n.
	/// </summary>
	private GameObject _power1;
	private GameObject _power2;
	private GameObject _power3;
	private GameObject _power4;
	private GameObject _power5;
	private UILocalizeWithFont _UIlocalize_currentDesc;
	private UILocalizeWithFont _UIlocalize_upgradeDesc;
	
	/// <summary>
	/// This is the mapping for the current level, and it decides whether the cost label and the
	/// currency sprite are shown.
	/// </summary>
	private PowerupMapping currentMap;

    CYNEVEL.GameDataManager gameDataManager;
    CYNEVEL.ShopManager shopManager;

	void Awake()
	{
        gameDataManager = CYNEVEL.GameDataManager.GetInstance();
        shopManager = CYNEVEL.ShopManager.GetInstance();
	}

	// Use this for initialization
	void Start ()
	{
		// FindChild returns null when a child is missing, and .gameObject would then throw, so all
		// five pips must exist under this row.
		_power1 = transform.FindChild("power1_B").gameObject;
		_power2 = transform.FindChild("power2_B").gameObject;
		_power3 = transform.FindChild("power3_B").gameObject;
		_power4 = transform.FindChild("power4_B").gameObject;
		_power5 = transform.FindChild("power5_B").gameObject;
		
		_UIlocalize_currentDesc = currentDescLabel.GetComponent<UILocalizeWithFont>();
		_UIlocalize_upgradeDesc = upgradeDescLabel.GetComponent<UILocalizeWithFont>();

        // The children and localize components are cached first, because LoadPowerMapping's call
        // to setDescription uses them.
        addListeners();
        LoadPowerMapping();
	}

    void OnEnable()
    {
        Debug.Log("StorePowerup<color=red>--=================================[ OnEnable ]===================================================</color>");
        // OnEnable runs before Start, so the reload is delayed by 2 seconds; setDescription
        // null-checks the cached references in case it still runs first.
        Invoke("LoadPowerMapping", 2f);
        
    }
    void OnDestroy()
    {
        removeListeners();
    }

    void addListeners()
    {
        Debug.Log("[Sam] add listener on power up upgrade!");
    }
	
    void removeListeners()
    {
        Debug.Log("[Sam]removeListeners on power up upgrade!");
    }

    void LoadPowerMapping()
    {
        Debug.Log("<color=green>-----------------=====================[Start LoadPowerMapping Buy Powerup upgrade]========================----------------------------------</color>");
        // A powerupType with no case leaves level at 0, and Find is then asked for level 0.
        int level = 0;
        switch (powerupType)
        {
            case PowerupsController.PowerupType.Boost:

                level = gameDataManager.GetPowerupBoost();
                // A stored level of 0 is raised to 1 here; the return value of the update call is
                // used as the level from now on.
                if (level == 0)
                {
                    level = gameDataManager.UpdatePowerupBoost(1);
                }
				break;
			case PowerupsController.PowerupType.CoinValue:

                level = gameDataManager.GetPowerupCoinValues();
                if (level == 0)
                {
                    level = gameDataManager.UpdatePowerupCoinValues(1);
                }
				break;
			case PowerupsController.PowerupType.Invisible:

                level = gameDataManager.GetPowerupInvisibility();
                if (level == 0)
                {
                    level = gameDataManager.UpdatePowerupInvisibility(1);
                }
				break;
			case PowerupsController.PowerupType.Magnet:

                level = gameDataManager.GetPowerupMagnet();
                if (level == 0)
                {
                    level = gameDataManager.UpdatePowerupMagnet(1);
                }
				break;
			case PowerupsController.PowerupType.MegaCoin:

                level = gameDataManager.GetPowerupMegaCoin();
                if(level == 0)
                {
                    level = gameDataManager.UpdatePowerupMegaCoin(1);
                }
				break;
		}
		
		// The cost shown is taken from the mapping for the current level, not for the level that
		// follows it.
		PowerupMapping map = PowerupMapping.Find(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().powerupMappings, powerupType , level);
		
		currentMap = map;
		Debug.Log("StorePowerup<color=yellow> Current power up ugrade Cost: </color>" + (currentMap != null ? currentMap.cost : 0));
        setDescription();
        Debug.Log("<color=green>-----------------=====================[End LoadPowerMapping Buy Powerup upgrade]========================----------------------------------</color>");

    }

    void BuyPowerupUpgrade()
    {
        Debug.Log("<color=red>-----------------=====================[Start Init Buy Powerup upgrade]========================----------------------------------</color>");
        int level = 0;
        switch (powerupType)
        {
            case PowerupsController.PowerupType.Boost:

                // Each case adds one level, and the returned value selects the mapping and
                // description to show next.
                level = gameDataManager.UpdatePowerupBoost(1);
                break;
            case PowerupsController.PowerupType.CoinValue:

                level = gameDataManager.UpdatePowerupCoinValues(1);
                break;
            case PowerupsController.PowerupType.Invisible:

                level = gameDataManager.UpdatePowerupInvisibility(1);
                break;
            case PowerupsController.PowerupType.Magnet:

                level = gameDataManager.UpdatePowerupMagnet(1);
                break;
            case PowerupsController.PowerupType.MegaCoin:


                level = gameDataManager.UpdatePowerupMegaCoin(1);
                break;
        }

        PowerupMapping map = PowerupMapping.Find(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().powerupMappings, powerupType, level);

        currentMap = map;
        setDescription();
        Debug.Log("<color=red>-----------------=====================[End Init Buy Powerup upgrade]========================----------------------------------</color>");

    }
	
	void OnClick()
	{
        // The level is read again from storage rather than from currentMap; with no matching
        // mapping the click does nothing.
        PowerupMapping map = PowerupMapping.Find(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().powerupMappings, powerupType, getPowerupLevel());
        if (map == null)
        {
            return;
        }
        // The check uses the single GetCurrency balance for any map.currency; for example, with
        // 500 and a cost of 300 the balance drops to 200.
        int coins = gameDataManager.GetCurrency();
        
        if (coins >= map.cost)
        {
            gameDataManager.UpdateCurrency(-map.cost);
            // Success is reported before the level is raised, so listeners still see the
            // pre-upgrade level in storage.
            shopManager.DispatchPurchasePowerUpUpgrade(powerupType, map.currency, true);
            BuyPowerupUpgrade();
            Debug.Log("StorePowerup buy power up: " + powerupType.ToString());
         
        }
        else
        {
            shopManager.DispatchPurchasePowerUpUpgrade(powerupType, map.currency, false);
        }
	}

    /// <summary>
    /// All five levels are read, but only the one for powerupType is returned; an unmatched type
    /// gives 0.
    /// </summary>
    int getPowerupLevel()
    {
        int magnetLevel = gameDataManager.GetPowerupMagnet();
        int megaCoinLevel = gameDataManager.GetPowerupMegaCoin();
        int invisibilityLevel = gameDataManager.GetPowerupInvisibility();
        int boostLevel = gameDataManager.GetPowerupBoost();
        int coinValuesLevel = gameDataManager.GetPowerupCoinValues();

        if (powerupType == PowerupsController.PowerupType.Magnet)
        {
            return magnetLevel;
        }
        else if (powerupType == PowerupsController.PowerupType.MegaCoin)
        {
            return megaCoinLevel;
        }
        else if (powerupType == PowerupsController.PowerupType.Invisible)
        {
            return invisibilityLevel;
        }
        else if (powerupType == PowerupsController.PowerupType.Boost)
        {
            return boostLevel;
        }
        else if (powerupType == PowerupsController.PowerupType.CoinValue)
        {
            return coinValuesLevel;
        }
        return 0;
    }

	// Update Description Mapping
	void setDescription ()
	{

        int level = getPowerupLevel();
		if(_power1 != null)
		{
			// For example, level 3 turns on pips 1 to 3 and turns off 4 and 5; level 0 hides all
			// of them.
			_power1.SetActive(level >= 1);
		}
		
		if(_power2 != null)
		{
			_power2.SetActive(level >= 2);
		}
		
		if(_power3 != null)
		{
			_power3.SetActive(level >= 3);
		}
		
		if(_power4 != null)
		{
			_power4.SetActive(level >= 4);
		}
		
		if(_power5 != null)
		{
			_power5.SetActive(level >= 5);
		}
		
		// set cost
		if (currentMap != null)
		{
			costLabel.gameObject.SetActive(true);
			// "D4" pads to at least four digits, so 300 shows as "0300" while 15000 stays "15000".
			costLabel.text = currentMap.cost.ToString("D4");
		}
		else 
		{ 
			costLabel.gameObject.SetActive(false); 
		}

		if(_UIlocalize_currentDesc != null && _UIlocalize_upgradeDesc != null)
		{
            // Each level from 0 to 5 sets both keys; any other level keeps the keys that were set
            // before, which Localize then shows again.
            switch (powerupType)
            {
                case PowerupsController.PowerupType.Magnet:
					if (level == 0)
					{
						_UIlocalize_currentDesc.key = "Coin Magnet";
						_UIlocalize_upgradeDesc.key = "magnet_unlock";
					}
					if (level == 1)
					{
						_UIlocalize_currentDesc.key = "magnet_100";
						_UIlocalize_upgradeDesc.key = "upgrade_250m";
					}
					if (level == 2)
					{
						_UIlocalize_currentDesc.key = "magnet_250";
						_UIlocalize_upgradeDesc.key = "upgrade_2x";
					}
					if (level == 3)
					{
						_UIlocalize_currentDesc.key = "magnet_250_2x";
						_UIlocalize_upgradeDesc.key = "upgrade_450m";
					}
					if (level == 4)
					{
						_UIlocalize_currentDesc.key = "magnet_450_2x";
						_UIlocalize_upgradeDesc.key = "upgrade_3x";
					}
					if (level == 5)
					{
						_UIlocalize_currentDesc.key = "magnet_450_3x";
						_UIlocalize_upgradeDesc.key = "Maximum";
					}
				break;
			case PowerupsController.PowerupType.MegaCoin:
				if (level == 0)
				{
					_UIlocalize_currentDesc.key = "Bonus Coin";
					_UIlocalize_upgradeDesc.key = "bonus_unlock";
				}
				if (level == 1)
				{
					_UIlocalize_currentDesc.key = "bonus_50";
					_UIlocalize_upgradeDesc.key = "upgrade_75c";
				}
				if (level == 2)
				{
					_UIlocalize_currentDesc.key = "bonus_75";
					_UIlocalize_upgradeDesc.key = "upgrade_100c";
				}
				if (level == 3)
				{
					_UIlocalize_currentDesc.key = "bonus_100";
					_UIlocalize_upgradeDesc.key = "upgrade_125c";
				}
				if (level == 4)
				{
					_UIlocalize_currentDesc.key = "bonus_125";
					_UIlocalize_upgradeDesc.key = "upgrade_150c";
				}
				if (level == 5)
				{
					_UIlocalize_currentDesc.key = "bonus_150";
					_UIlocalize_upgradeDesc.key = "Maximum";
				}
				break;
			case PowerupsController.PowerupType.Invisible:
				if (level == 0)
				{
					_UIlocalize_currentDesc.key = "Invisibility";
					_UIlocalize_upgradeDesc.key = "flying_unlock";
				}
				if (level == 1)
				{
					_UIlocalize_currentDesc.key = "invisibility_150";
					_UIlocalize_upgradeDesc.key = "upgrade_250m";
				}
				if (level == 2)
				{
					_UIlocalize_currentDesc.key = "invisibility_250";
					_UIlocalize_upgradeDesc.key = "upgrade_350m";
				}
				if (level == 3)
				{
					_UIlocalize_currentDesc.key = "invisibility_350";
					_UIlocalize_upgradeDesc.key = "upgrade_450m";
				}
				if (level == 4)
				{
					_UIlocalize_currentDesc.key = "invisibility_450";
					_UIlocalize_upgradeDesc.key = "upgrade_600m";
				}
				if (level == 5)
				{
					_UIlocalize_currentDesc.key = "invisibility_600";
					_UIlocalize_upgradeDesc.key = "Maximum";
				}
				break;
			case PowerupsController.PowerupType.Boost:
				if (level == 0)
				{
					_UIlocalize_currentDesc.key = "Flying Boost";
					_UIlocalize_upgradeDesc.key = "flying_unlock";
				}
				if (level == 1)
				{
					_UIlocalize_currentDesc.key = "flying_150";
					_UIlocalize_upgradeDesc.key = "upgrade_250m";
				}
				if (level == 2)
				{
					_UIlocalize_currentDesc.key = "flying_250";
					_UIlocalize_upgradeDesc.key = "upgrade_350m";
				}
				if (level == 3)
				{
					_UIlocalize_currentDesc.key = "flying_350";
					_UIlocalize_upgradeDesc.key = "upgrade_450m";
				}
				if (level == 4)
				{
					_UIlocalize_currentDesc.key = "flying_450";
					_UIlocalize_upgradeDesc.key = "upgrade_600m";
				}
				if (level == 5)
				{
					_UIlocalize_currentDesc.key = "flying_600";
					_UIlocalize_upgradeDesc.key = "Maximum";
				}
				break;
			case PowerupsController.PowerupType.CoinValue:
				if (level == 0)
				{
					_UIlocalize_currentDesc.key = "Coin Value";
					_UIlocalize_upgradeDesc.key = "coin_unlock";
				}
				if (level == 1)
				{
					_UIlocalize_currentDesc.key = "coin_2x_1500";
					_UIlocalize_upgradeDesc.key = "upgrade_2x_1000m";
				}
				if (level == 2)
				{
					_UIlocalize_currentDesc.key = "coin_2x_1000";
					_UIlocalize_upgradeDesc.key = "upgrade_3x_3000m";
				}
				if (level == 3)
				{
					_UIlocalize_currentDesc.key = "coin_3x_3000";
					_UIlocalize_upgradeDesc.key = "upgrade_3x_2500m";
				}
				if (level == 4)
				{
					_UIlocalize_currentDesc.key = "coin_3x_2500";
					_UIlocalize_upgradeDesc.key = "upgrade_3x_2000m";
				}
				if (level == 5)
				{
					_UIlocalize_currentDesc.key = "coin_3x_2000";
					_UIlocalize_upgradeDesc.key = "Maximum";
				}
				break;
			}
			
			_UIlocalize_currentDesc.Localize();
			_UIlocalize_upgradeDesc.Localize();
		}
		
		if (currencySprite != null) 
		{
			if (currentMap != null) 
			{
				currencySprite.gameObject.SetActive(true);
				// Any currency other than Coin, not only Gem, gets the gem sprite.
				currencySprite.spriteName = (currentMap.currency == CurrencyType.Coin) ? spriteName_coin : spriteName_gem;
			} 
			else 
			{
				currencySprite.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Reads the static GameController level rather than stored data: levels 1 to 5 give 150, 250,
	/// 350, 450 and 600, and any other value gives 0.
	/// </summary>
	public static int GetInvisibilityDistance()
	{
		if(GameController.PowerupInvisibility == 1)
		{
			return 150;
		}
		else if(GameController.PowerupInvisibility == 2)
		{
			return 250;
		}
		else if(GameController.PowerupInvisibility == 3)
		{
			return 350;
		}
		else if(GameController.PowerupInvisibility == 4)
		{
			return 450;
		}
		else if(GameController.PowerupInvisibility == 5)
		{
			return 600;
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Uses the same table as invisibility: 1 to 5 give 150 to 600, and anything else gives 0.
	/// </summary>
	public static int GetBoostDistance()
	{
		if(GameController.PowerupBoost == 1)
		{
			return 150;
		}
		else if(GameController.PowerupBoost == 2)
		{
			return 250;
		}
		else if(GameController.PowerupBoost == 3)
		{
			return 350;
		}
		else if(GameController.PowerupBoost == 4)
		{
			return 450;
		}
		else if(GameController.PowerupBoost == 5)
		{
			return 600;
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Levels 2 and 3 share 250, and every level from 4 up returns 450, so level 5 adds nothing
	/// here; 0 or below gives 0.
	/// </summary>
	public static int GetMagnetDuration()
	{
		if(GameController.PowerupMagnet == 1)
		{
			return 100;
		}
		else if(GameController.PowerupMagnet == 2)
		{
			return 250;
		}
		else if(GameController.PowerupMagnet == 3)
		{
			return 250;
		}
		else if(GameController.PowerupMagnet >= 4)
		{
			return 450;
		}
		else
		{
			return 0;
		}
	}
}
