/*
 * Shows the player's coin balance padded to six digits (42 becomes 000042), refreshed every frame
 * while the object is active.
 */
using UnityEngine;
using CYNEVEL;

/// <summary>
/// IAP Display
/// </summary>
public class IAPDisplay : MonoBehaviour {
    public UILabel availableCoins;
	
	private GameDataManager gameDataManager;
	
	void Awake () {
		this.gameDataManager = GameDataManager.GetInstance();
	}
	
	void Update () {
        int coins = gameDataManager.GetCurrency();
		
        if(this.transform.gameObject.active){
			availableCoins.text = coins.ToString("D6");
		}
	}
}
