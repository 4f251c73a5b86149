/*
 * Turns store actions into currency changes, unlocks and notifications, reported through static
 * events that UI code subscribes to. Coin and gem purchases of characters, utilities, powerups and
 * upgrades are checked against PlayerData balances and settled at once. In-app purchases go out
 * through EvsarixController and come back as Evsarix callbacks, which are routed into
 * interpretIAPSucceed or interpretIAPFailed. Each outcome is also logged through FlurryController.
 * The single instance registers with Evsarix and restores past purchases when
 * GameController.OnGameInit fires, so it must already exist by then.
 */
using UnityEngine;
using System.Collections;
using System;
using Evsarix;
using Evsarix.VirtualStore;

public class PurchaseController : MonoBehaviour, IEvsarixCallback, IProductMessageCallback, IProductPurchaseStatusCallback {
	/// <summary>
	/// Holds the first controller that survives Awake; GetInstance returns null until then.
	/// </summary>
	private static PurchaseController _Instance;

	/// <summary>
	/// Set in the inspector and read by getPackage with the pack number as index; an index outside
	/// the array throws IndexOutOfRangeException.
	/// </summary>
	public int[] purchaseAmount;

	/// <summary>
	/// Every raise is null-checked because an event with no subscribers is null; these static
	/// events outlive scenes and are never cleared here, so subscribers must remove themselves.
	/// </summary>
	public static event System.Action  OnPurchaseLoading;
	public static event System.Action  OnPurchaseFinished;
	public static event System.Action  OnPurchaseFailed;
	public static event System.Action  OnPurchaseCancelled;
	public static event System.Action<int, string>   OnMoneyReceived;
	public static event System.Action<int, string>   OnGemReceived;
	public static event System.Action  OnPurchasedCharNotEnoughCoins;
	public static event System.Action OnReadyPurchaseChar;
	public static event System.Action  OnPurchasedCharNotEnoughGems;
	/// <summary>
	/// A plain static delegate, not an event, so any code can invoke or replace it; it fires after
	/// a character is unlocked by coins, gems or a granted in-app product.
	/// </summary>
	public static System.Action<string> OnFinishPurchaseChar;
	public static event System.Action  OnPurchaseStoreNotEnoughCoins;
	public static event System.Action  OnPurchasePowerUpNotEnoughCoins;
	public static event System.Action  OnPurchaseUpgradeNotEnoughCoins;
	public static event System.Action  OnPurchaseStoreNotEnoughGems;
	public static event System.Action  OnPurchasePowerUpNotEnoughGems;
	public static event System.Action  OnPurchaseUpgradeNotEnoughGems;
	
	public static event System.Action<StoreUtil.UtilityType> OnUtilUpgraded;
	public static event System.Action<PowerupsController.PowerupType> OnPowerupUpgraded;
	public static event System.Action<UpgradeBtnController.UtilityType> OnCharUpgraded;
	
	private void Awake() {
		// FindObjectsOfType counts this object too, so more than one means a controller already
		// exists; the newcomer destroys its whole GameObject and never becomes _Instance.
		if (FindObjectsOfType(typeof(PurchaseController)).Length > 1) {
			Debug.LogWarning("More than 1 PurchaseController?");
			DestroyImmediate(gameObject);
			return;
		}
		_Instance = this;
		DontDestroyOnLoad(gameObject);

		addListeners();
	}
	private void OnDestroy() {
		removeListeners();
	}
	private void addListeners() {
		GameController.OnGameInit += onGameInit;
	}
	private void removeListeners() {
		GameController.OnGameInit -= onGameInit;
	}
	private void onGameInit() {
		// Registers this object for the product message and purchase status callbacks implemented
		// below.
		Evsarix.Evsarix.AddCallback(this);
		// Restore is skipped when EvsarixController's enabled flag is off; results arrive through
		// OnProductRestoreComplete or OnProductRestoreFail.
		if (EvsarixController.GetInstance().enabled) Evsarix.VirtualStore.VirtualStore.Restore();
	}
	public static PurchaseController GetInstance() {
		return _Instance;
	}
	public int getPackage(int packNum) {
		return purchaseAmount[packNum];
	}
	// IAP
	public static void PurchaseInAppProduct(string productIndex) {
		// The purchase result is not returned by this call; it comes back later through the
		// OnProduct callbacks, which raise the finished, failed or cancelled events.
		if (OnPurchaseLoading != null) OnPurchaseLoading();
		EvsarixController.GetInstance().RequestPurchase(productIndex);
        
		// Closes the quote opened by GetPurchaseFlurryEventSuffix, for example giving googleiap:
		// package "P2" selected for prefix P and index 2 on Android.
		FlurryController.LogEvent(GetPurchaseFlurryEventSuffix(productIndex)+"\" selected");
	}
	//Evsarix stuff
	public void OnProductMessageReceive(ProductMessage productMessage) {
		// Grants whatever the message carries and passes its text, empty when there is none, to
		// the money and gem receivers.
		interpretIAPSucceed(productMessage);
        
		LogController.Log("OnProductMessageReceive: " + productMessage);
	}
	public void OnProductPurchaseComplete(ProductPackage productPackage) {
		// Only signals completion and logs; this handler grants nothing itself.
		if (OnPurchaseFinished != null) OnPurchaseFinished();
		
		LogController.Log("OnProductPurchaseComplete: " + productPackage);
		FlurryController.LogEvent("@ Purchase success, Package "+productPackage.PackageId+" from " + GameController.GetInstance().currentGameState);
	}

	public void OnProductPurchaseFail(ProductPackage productPackage, VirtualStoreException e) {
		if (OnPurchaseFailed != null) OnPurchaseFailed();
		
		interpretIAPFailed(productPackage);
		LogController.Log(e.ToString());
		LogController.Log("OnProductPurchaseFail: " + productPackage);
		Localization loc = Localization.instance;
		MenuController.ShowPopUP(loc.Get("Purchase Failed"));
	}
	public void OnProductPurchaseCancel(ProductPackage productPackage) {
		if (OnPurchaseCancelled != null) OnPurchaseCancelled();
		
		LogController.Log("OnProductPurchaseCancel: " + productPackage);
	}
	public void OnProductRestoreComplete(System.Collections.ArrayList productPackages) {
		// Every bundle of every restored package goes through interpretIAPSucceed again with no
		// message, currency bundles included.
		foreach (ProductPackage p in productPackages) {
			LogController.Log(p.ToString());
			foreach (ProductPackageBundle b in p.ProductPackageBundles) {
				interpretIAPSucceed(b.Product.ProductId, b.Quantity, null);
			}
		}
		LogController.Log("OnProductRestoreComplete: ");
	}
	public void OnProductRestoreFail(VirtualStoreException e) {
		LogController.Log("OnProductRestoreFail: " + e);
	}
	private void interpretIAPSucceed(string productId, int? quantity, string msg) {
		// Coins and Money raise OnMoneyReceived, Gem and GamePoint raise OnGemReceived; any other
		// id is treated as a character product.
		if (productId == "Coins" || productId == "Money" || productId == "Gem" || productId == "GamePoint") {
			// Currency products must carry a quantity, since reading Value on an empty int? throws
			// InvalidOperationException.
			int receivedAmount = quantity.Value;
			if (productId == "Coins" || productId == "Money") {
				if (OnMoneyReceived != null) OnMoneyReceived(receivedAmount, msg);
			}
			else if (productId == "Gem" || productId == "GamePoint") {
				if (OnGemReceived != null) OnGemReceived(receivedAmount, msg);
			}
		}
		else {
			// A null result means no character matches the store id, so the grant is dropped after
			// logging.
			string character = GameCharSceneSetting.GetGameCharSceneSetting().productIdToChar(productId);
			
			if(character == null) {
				LogController.Log("unknown productID");
				return;
			}
			
			LogController.Log("finish purchase character: " + character);
			// The unlock is set to true rather than toggled, so granting the same character twice
			// leaves it unlocked and only raises OnFinishPurchaseChar again.
			PlayerData.setCharacterUnlocked(character, true);
			
			if (OnFinishPurchaseChar != null) OnFinishPurchaseChar(character);
		}
	}
	private void interpretIAPSucceed(ProductMessage p) {
		interpretIAPSucceed(p.Product.ProductId, p.Quantity, p.GetText(string.Empty));
	}
	private void interpretIAPSucceed(ProductPackage p) {
		foreach (ProductPackageBundle b in p.ProductPackageBundles) {
			interpretIAPSucceed(b.Product.ProductId, b.Quantity, null);
		}
	}
	private void interpretIAPFailed(ProductPackage p) {
		// The popup needs a MenuController; the failure is logged either way.
		if (MenuController.GetInstance() != null) {
			Localization loc = Localization.instance;
			MenuController.ShowPopUP(loc.Get("Purchase Failed"));
		}
		// Uses the package id, where the selected event used the product index.
		FlurryController.LogEvent(GetPurchaseFlurryEventSuffix(p.PackageId) + "\" failed");
		Debug.Log("Purchase Failed: " + p.PackageId);
	}
	// END of IAP

	public static string GetPurchaseFlurryEventSuffix(string productIndex) {
		string res = string.Empty;
		// On Android the app config chooses between the Amazon and Google labels; other platforms
		// are told apart by Application.platform alone.
		if (Application.platform == RuntimePlatform.Android) {
			if (AppConfigController.GetCurrentAppConfig().platform == Platform.Amazon) {
				res = "amazoniap: package \"";
			} else {
				res = "googleiap: package \"";
			}
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			res = "itunesiap: package \"";
		} else if (Application.platform == RuntimePlatform.WindowsEditor ||
		           Application.platform == RuntimePlatform.OSXEditor) {
			res = "editoriap: package \"";
		} else {
			res = "iap: package \"";
		}
		// The returned text leaves the quote open for the caller to close: on iOS with prefix P
		// and index 2 it is itunesiap: package "P2.
		return res + AppConfigController.GetCurrentAppConfig().productSKUPrefix + productIndex;
	}

	// IAP
	public void purchaseCharacter(string character) {
		// The currency type is looked up again for each branch; a type other than Coin, IAP or Gem
		// leaves everything unchanged.
		if(GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(character) == CurrencyType.Coin) {
            
			int currentCoin = PlayerData.currency;
            // Zero for an owned character, so buying it again costs nothing and raises
            // OnFinishPurchaseChar again.
            int reqPrice = getRequiredPriceForPurchase(character);
			// Example: 500 coins against a price of 800 fails here, raises
			// OnPurchasedCharNotEnoughCoins and changes nothing.
			if(reqPrice > currentCoin) {
				Debug.Log("Not enough money");
				if (OnPurchasedCharNotEnoughCoins != null) OnPurchasedCharNotEnoughCoins();
				FlurryController.LogEvent("Not Enough Coins","From Character Store Buy Char",character.ToString());
				return;
			}
			
			// Coins are taken before the unlock; with 1000 coins and a price of 800 the player
			// keeps 200.
			PlayerData.currency -= reqPrice;
			PlayerData.setCharacterUnlocked(character, true);
			if (OnFinishPurchaseChar != null) OnFinishPurchaseChar(character);
		}
		else if(GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(character) == CurrencyType.IAP){
			string packageId = GameCharSceneSetting.GetGameCharSceneSetting().getPurchaseCharIAPIndex(character);
			// getPurchaseCharIAPIndex only gates this path; the package actually bought comes from
			// charToPackageId.
			if(!string.IsNullOrEmpty(packageId)) {
				// start IAP
				if (OnReadyPurchaseChar != null) OnReadyPurchaseChar();
				string charPackageId = GameCharSceneSetting.GetGameCharSceneSetting().charToPackageId(character);
				
				if(!string.IsNullOrEmpty(charPackageId)) PurchaseInAppProduct(charPackageId);
                return;
			}
		}
		else if(GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(character) == CurrencyType.Gem){
			int currentGem = PlayerData.gems;
            int reqPrice = getRequiredPriceForPurchase(character);
			if(reqPrice > currentGem) {
				Debug.Log("Not enough gems");
				if (OnPurchasedCharNotEnoughGems != null) OnPurchasedCharNotEnoughGems();
				FlurryController.LogEvent("Not Enough Gems","From Character Store Buy Char",character.ToString());
				return;
			}
			
			PlayerData.gems -= reqPrice;
			PlayerData.setCharacterUnlocked(character, true);
			if (OnFinishPurchaseChar != null) OnFinishPurchaseChar(character);
			
		}
	}
	
    public int getRequiredPriceForPurchase(string character) {
		// Owned characters are priced 0, which the coin and gem checks in purchaseCharacter always
		// pass.
		if(PlayerData.getCharacterUnlocked(character)) return 0;

        return GameCharSceneSetting.GetGameCharSceneSetting().getCharPricing(character);
	}

	public string getRequiredIAPForPurchase(string character) {
		// Null for an owned character, otherwise the IAP pricing string from GameCharSceneSetting.
		if(PlayerData.getCharacterUnlocked(character)) return null;
		
		return GameCharSceneSetting.GetGameCharSceneSetting().getCharIAPPricing(character);
		
	}
	// end of IAP

	public void tryBuyUtil(UtilMapping map) {
        
        // Checks coins when the currency is Coin and gems for any other currency.
        if (map.cost > ((map.currency == CurrencyType.Coin) ? PlayerData.currency : PlayerData.gems)) {
			if (map.currency == CurrencyType.Coin) {
				if (OnPurchaseStoreNotEnoughCoins != null) OnPurchaseStoreNotEnoughCoins();
				FlurryController.LogEvent("Not Enough Coins","From Store Utility",map.type.ToString());
			}
			else if (map.currency == CurrencyType.Gem) {
				if (OnPurchaseStoreNotEnoughGems != null) OnPurchaseStoreNotEnoughGems();
				FlurryController.LogEvent("Not Enough Gems","From Store Utility",map.type.ToString());
			}
		}
		else {
			if (map.currency == CurrencyType.Coin) {
				PlayerData.currency -= map.cost;
			}
			else if (map.currency == CurrencyType.Gem) {
				PlayerData.gems -= map.cost;
			}
			// Each purchase adds exactly one to the matching PlayerData count.
			if (map.type == StoreUtil.UtilityType.Ahead1000) {
				PlayerData.utilsAhead1000 += 1;
			}
			else if (map.type == StoreUtil.UtilityType.Ahead2500) {
				PlayerData.utilsAhead2500 += 1;
			}
			else if (map.type == StoreUtil.UtilityType.Resurrect) {
				PlayerData.utilsResurrect += 1;
			}
			FlurryController.LogEvent("Utility Upgrade","Type",map.type.ToString());
			if (OnUtilUpgraded != null) OnUtilUpgraded(map.type);
		}
		
	}
	public void tryBuyPowerup(PowerupMapping map) {
		int currentPowerupLvl = 0;
		// Unknown powerup types log an error and return before any charge.
		switch (map.type) {
			case PowerupsController.PowerupType.Boost:
				currentPowerupLvl = PlayerData.powerupBoost;
				break;
			case PowerupsController.PowerupType.CoinValue:
				currentPowerupLvl = PlayerData.powerupCoinValues;
				break;
			case PowerupsController.PowerupType.Invisible:
				currentPowerupLvl = PlayerData.powerupInvisibility;
				break;
			case PowerupsController.PowerupType.Magnet:
				currentPowerupLvl = PlayerData.powerupMagnet;
				break;
			case PowerupsController.PowerupType.MegaCoin:
				currentPowerupLvl = PlayerData.powerupMegaCoin;
				break;
			default:
				Debug.LogError("unsupported powerup type");
				return;
		}
		
		// map.level is the level being bought and must exceed the current one; with level 3 owned,
		// an offer of map.level 3 is rejected with no charge.
		if (currentPowerupLvl >= map.level) {
			Debug.LogError("currentPowerupLvl >= map.level");
			return;
		}
        
        if (map.cost > ((map.currency == CurrencyType.Coin) ? PlayerData.currency : PlayerData.gems)) {
			if (map.currency == CurrencyType.Coin) {
				if (OnPurchasePowerUpNotEnoughCoins != null) OnPurchasePowerUpNotEnoughCoins();
				FlurryController.LogEvent("Not Enough Coins","From Store PowerUp upgrade",map.type.ToString());
			}
			else if (map.currency == CurrencyType.Gem) {
				if (OnPurchasePowerUpNotEnoughGems != null) OnPurchasePowerUpNotEnoughGems();
				FlurryController.LogEvent("Not Enough Gems","From Store PowerUp upgrade",map.type.ToString());
			}
		}
		else {
			// Example: 600 coins, cost 500, Magnet at level 2 with map.level 3 leaves 100 coins
			// and Magnet at level 3.
			if (map.currency == CurrencyType.Coin) {
				PlayerData.currency -= map.cost;
			}
			else if (map.currency == CurrencyType.Gem) {
				PlayerData.gems -= map.cost;
			}
			
			// The level always rises by one, however far map.level is above the current level.
			if (map.type == PowerupsController.PowerupType.Boost) {
					PlayerData.powerupBoost += 1;
			}
			else if (map.type == PowerupsController.PowerupType.CoinValue) {
					PlayerData.powerupCoinValues += 1;
			}
			else if (map.type == PowerupsController.PowerupType.Invisible) {
					PlayerData.powerupInvisibility += 1;
			}
			else if (map.type == PowerupsController.PowerupType.Magnet) {
					PlayerData.powerupMagnet += 1;
			}
			else if (map.type == PowerupsController.PowerupType.MegaCoin) {
					PlayerData.powerupMegaCoin += 1;
			}
			
			FlurryController.LogEvent("Powerup Upgrade - "+map.type.ToString()+" (since v1.1.1)","level",(map.level - 1).ToString());
			if (OnPowerupUpgraded != null) OnPowerupUpgraded(map.type);
		}
		
	}
	/// <summary>
	/// Returns true only when the upgrade was paid for and applied; the level check and both
	/// shortage paths return false.
	/// </summary>
	public bool tryBuyUpgrade(UpgradeMapping map) {
		int currentPowerupLvl = 0;
		bool isSuccess = false;
		// Types other than Boots, Helmet and Shield leave the current level at 0.
		switch (map.type) {
			case UpgradeBtnController.UtilityType.Boots:
				currentPowerupLvl = PlayerData.utilsBoots;
				break;
			case UpgradeBtnController.UtilityType.Helmet:
				currentPowerupLvl = PlayerData.utilsHelmet;
				break;
			case UpgradeBtnController.UtilityType.Shield:
				currentPowerupLvl = PlayerData.utilsShield;
				break;
		}
		
		if (currentPowerupLvl >= map.level) {
			Debug.LogError("currentPowerupLvl >= map.level");
			return false;
		}
        
        if (map.cost > ((map.currency == CurrencyType.Coin) ? PlayerData.currency : PlayerData.gems)) {
			if (map.currency == CurrencyType.Coin) {
				if (OnPurchaseUpgradeNotEnoughCoins != null) OnPurchaseUpgradeNotEnoughCoins();
				FlurryController.LogEvent("Not Enough Coins","From Character Store Upgrade "+PlayerData.currentCharacter,
				                          map.type.ToString()+"_"+(map.level - 1));
				isSuccess = false;
			}
			else if (map.currency == CurrencyType.Gem) {
				if (OnPurchaseUpgradeNotEnoughGems != null) OnPurchaseUpgradeNotEnoughGems();
				FlurryController.LogEvent("Not Enough Gems","From Character Store Upgrade "+PlayerData.currentCharacter,
				                          map.type.ToString()+"_"+(map.level - 1));
				isSuccess = false;
			}
		}
		else {
			isSuccess = true;
			if (map.currency == CurrencyType.Coin) {
				PlayerData.currency -= map.cost;
			}
			else if (map.currency == CurrencyType.Gem) {
				PlayerData.gems -= map.cost;
			}
			
			if (map.type == UpgradeBtnController.UtilityType.Boots) {
				PlayerData.utilsBoots += 1;
			}
			else if (map.type == UpgradeBtnController.UtilityType.Helmet) {
				PlayerData.utilsHelmet += 1;
			}
			else if (map.type == UpgradeBtnController.UtilityType.Shield) {
				PlayerData.utilsShield += 1;
			}
			FlurryController.LogEvent("Character Upgrade - "+map.type.ToString()+" (since v1.1.1)","level",map.level.ToString());
			if (OnCharUpgraded != null) OnCharUpgraded(map.type);
		}
		return isSuccess;
	}
	

	/// <summary>
	/// Instance wrapper around the static PurchaseInAppProduct, for callers that hold a reference
	/// to the controller.
	/// </summary>
	public void c_buy(string package) {
		PurchaseInAppProduct(package);
	}
}
