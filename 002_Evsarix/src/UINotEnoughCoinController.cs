/*
 * When enabled, this shows the current currency. It shows the free-coin button only if the Heyzap
 * controller reports an incentivized ad available at that moment. Both are checked once per
 * enable.
 */
using UnityEngine;
using CYNEVEL;

public class UINotEnoughCoinController : MonoBehaviour {

	private GameDataManager gameDataManager;
	public UILabel currentCurrencyLabel;
	public GameObject freeCoinButton;

	private HeyzapController heycontroller;

	void Awake () 
	{
		heycontroller = HeyzapController.GetInstance ();
		gameDataManager = GameDataManager.GetInstance ();
	}

	// Use this for initialization
	void Start () 
	{
	
	}

	void OnEnable()
	{
		UpdateInfo ();

		if(heycontroller.IsHZIncentivizedAdAvailable())
		{
			ShowHideFreeCoinButton(true);
		}
		else
		{
			ShowHideFreeCoinButton(false);
		}
	}

	void UpdateInfo()
	{
		if(currentCurrencyLabel != null)
		{
			int	currentCurrency = gameDataManager.GetCurrency();
			currentCurrencyLabel.text = string.Format ("{0}" , currentCurrency);
		}
	}
	 
	void ShowHideFreeCoinButton(bool val)
	{
		if(freeCoinButton != null)
		{
			freeCoinButton.SetActive(val);
		}
	}
}
