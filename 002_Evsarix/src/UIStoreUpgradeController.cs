/*
 * Keeps the shop's coin and gem labels in step with the totals held by the game data manager. The
 * totals are read again each time the panel is enabled, when a pop-up closes, and after any
 * successful power or utility purchase reported by the shop manager. Subscriptions last from Start
 * until the object is destroyed, so a purchase made while the panel is disabled still refreshes
 * the labels.
 */
using UnityEngine;

using CYNEVEL;

public class UIStoreUpgradeController : MonoBehaviour {
	
	GameDataManager gameDataManager;
	ShopManager shopManager;

	public UILabel currentCurrencyLabel;
	public UILabel currentGemLabel;

	/// <summary>
	/// Awake runs before OnEnable, so both managers are cached before the first refresh reads them.
	/// </summary>
	void Awake() {
		gameDataManager = GameDataManager.GetInstance();
		shopManager = ShopManager.GetInstance();
	}
	
	// Use this for initialization
	void Start () {
		AddEventListener ();
	}

	void OnDestroy() {
		RemoveEventListener ();
	}
	
	void OnEnable() {
		UpdateInfo ();
	}
	
	void OnDisable() {

	}

	void AddEventListener() {
		shopManager.OnPurchasePowerUpgrade += OnPurchasePowerUpgrade;
		shopManager.OnPurchaseUtility += OnPurchaseUtility;
		MenuController.OnClosePopUp += OnClosePopUp;
	}
	
	void RemoveEventListener() {
		shopManager.OnPurchasePowerUpgrade -= OnPurchasePowerUpgrade;
		shopManager.OnPurchaseUtility -= OnPurchaseUtility;
		MenuController.OnClosePopUp -= OnClosePopUp;
	}
	
	void UpdateInfo() {
		int currentCurrency = gameDataManager.GetCurrency ();
		int currentGem = gameDataManager.GetGem ();
		Debug.Log ("[UIStoreUpgradeController] currentCurrency " + currentCurrency);
		Debug.Log ("[UIStoreUpgradeController] currentGem " + currentGem);

		UpdateCurrenCurrency (currentCurrency);
		UpdateCurrentGem (currentGem);
	}
	
	void UpdateCurrenCurrency(int val) {
		if (currentCurrencyLabel != null) {
			currentCurrencyLabel.text = string.Format ("{0}", val);
		}
	}
	
	void UpdateCurrentGem(int val) {
		if (currentGemLabel != null) {
			currentGemLabel.text = string.Format ("{0}", val);
		}
	}

	void OnClosePopUp () {
		UpdateInfo ();
	}
	
	/// <summary>
	/// A failed purchase leaves the totals unchanged, so only a true status triggers a refresh.
	/// </summary>
	void OnPurchasePowerUpgrade(PowerupsController.PowerupType powerUpType, CurrencyType currencyType, bool status) {
		if (status) {
			UpdateInfo ();
		}
	}
	
	void OnPurchaseUtility(StoreUtil.UtilityType utilityType, CurrencyType currencyType, bool status) {
		if (status) {
			UpdateInfo ();
		}
	}
}
