/*
 * This shows the currency balance from GameDataManager each time the purchase panel is enabled. It
 * subscribes to nothing, so the label changes only when the panel is enabled again.
 */
using UnityEngine;
using CYNEVEL;

public class UIInAppPurchaseController : MonoBehaviour {

	private GameDataManager gameDataManager;
	public UILabel currentCurrencyLabel;

	void Awake () 
	{
		gameDataManager = GameDataManager.GetInstance ();
	}

	// Use this for initialization
	void Start () 
	{
	
	}

	void OnEnable()
	{
		UpdateInfo ();
	}
	
	void OnDisable()
	{
		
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
}
