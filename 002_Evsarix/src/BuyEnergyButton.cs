/*
 * Handles a click that buys energy for 500 coins. With enough coins it closes the top menu view,
 * deducts the coins, sets energy to 5 and reports success through ShopManager. Otherwise it
 * reports a failed purchase of zero energy.
 */
using UnityEngine;
using CYNEVEL;

public class BuyEnergyButton : MonoBehaviour {
	
	GameDataManager gameDataManager;
	ShopManager shopManager;
	
	public BuyType type;
	public enum BuyType { AD, Coin };
	
	void Awake () {
		gameDataManager = GameDataManager.GetInstance();
		shopManager = ShopManager.GetInstance();
	}
	
	void OnClick () {
		Debug.Log("----=========================BuyEnergyButton==============-------------------");
		int coin = gameDataManager.GetCurrency();
		int buyCoin = 500;
		int buyEnergy = 5;
		if(coin >= buyCoin)
		{
			
			MenuController.GetInstance().PopView();
			gameDataManager.UpdateCurrency(-buyCoin);
			gameDataManager.SetEnergy(buyEnergy);
			shopManager.DispatchPurchaseEnergy(buyEnergy, true);
		}else
		{
			shopManager.DispatchPurchaseEnergy(0, false);
		}
	}
}
