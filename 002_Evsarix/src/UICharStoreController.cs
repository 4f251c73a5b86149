/*
 * This keeps the character store's currency label matched to the current balance. It refreshes on
 * enable, when a menu pop-up closes, and after a successful character or character-upgrade
 * purchase. Subscriptions to the shared ShopManager and MenuController's static event are made in
 * Start and removed in OnDestroy.
 */
using UnityEngine;
using CYNEVEL;
public class UICharStoreController : MonoBehaviour {

	private GameDataManager gameDataManager;
	public UILabel currentCurrencyLabel;
	private ShopManager shopManager;

	void Awake () 
	{
		gameDataManager = GameDataManager.GetInstance ();
		// GetInstance creates the shop hub if no other screen has yet, so AddEventListener always
		// has an instance to subscribe to.
		shopManager = ShopManager.GetInstance ();

	}

	// Use this for initialization
	void Start () 
	{
		AddEventListener ();
	}

	void OnDestroy()
	{
		RemoveEventListener ();
	}


	void OnEnable()
	{
		UpdateInfo ();
	}
	
	void OnDisable()
	{
		
	}
	
	void AddEventListener()
	{
		shopManager.OnPurchaseCharacterUpgrade += OnPurchaseCharacterUpgrade;
		shopManager.OnPurchaseCharacter += OnPurchaseCharacter;
		
		MenuController.OnClosePopUp += OnClosePopUp;
	}
	
	void RemoveEventListener()
	{
		shopManager.OnPurchaseCharacterUpgrade -= OnPurchaseCharacterUpgrade;
		shopManager.OnPurchaseCharacter -= OnPurchaseCharacter;
		
		MenuController.OnClosePopUp -= OnClosePopUp;
	}


	void UpdateInfo()
	{
		int currentCurrency = gameDataManager.GetCurrency ();

		Debug.Log ("[UIInAppPurchaseController] currentCurrency " + currentCurrency);

		UpdateCurrenCurrency (currentCurrency);
		
	}

	void UpdateCurrenCurrency(int val)
	{
		if(currentCurrencyLabel != null)
		{
			currentCurrencyLabel.text = string.Format ("{0}" , val);
		}
	}



	void OnClosePopUp()
	{
		UpdateInfo ();
	}
	
	/// <summary>
	/// Only successful results (status true) refresh the label. The item and currency arguments are
	/// ignored.
	/// </summary>
	void OnPurchaseCharacterUpgrade(UpgradeBtnController.UtilityType utilityType , CurrencyType currencyType , bool status)
	{
		if(status)
		{
			UpdateInfo();
		}
	}
	
	void OnPurchaseCharacter(string characterName, CurrencyType currencyType , bool status)
	{
		if(status)
		{
			UpdateInfo ();
		}
	}

}
