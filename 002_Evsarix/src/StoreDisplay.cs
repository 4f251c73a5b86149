/*
 * Store screen that redraws the coin balance as six digits each frame while active. On enable it
 * shows the back-to-menu button outside a game restart and the character-store button during one,
 * never both.
 */
using UnityEngine;
using CYNEVEL;
public class StoreDisplay : MonoBehaviour {

    public UILabel availableCoins;
    public GameObject backMainMenuBtn;
    public GameObject toCharStoreBtn;
	
	private GameDataManager gameDataManager;
	
	void Awake ()
	{
		this.gameDataManager = GameDataManager.GetInstance();
	}
	
	void Update () {
        int coins = gameDataManager.GetCurrency();
		
        if(this.transform.gameObject.active){
			availableCoins.text = coins.ToString("D6");
		}
	}

    void OnEnable() {
        backMainMenuBtn.SetActive(!GameController.GetInstance().isRestartingGame);
        toCharStoreBtn.SetActive(GameController.GetInstance().isRestartingGame);
    }
}
