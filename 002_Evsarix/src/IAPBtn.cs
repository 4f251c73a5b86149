/*
 * Drives one store button. Start prefetches ads and fills the price and quantity labels for this
 * button's product ID. A click plays a sound, then either shows a rewarded ad for the free-coin
 * types or starts an in-app purchase. Pack1 to Pack5 map to fixed product IDs, and Package uses
 * the packageName set in the inspector.
 */
using UnityEngine;

public class IAPBtn : MonoBehaviour {
    public enum IAPType: int
    {
        Pack1,
        Pack2,
        Pack3,
        Pack4,
        Pack5,
		Free,
		FreeCoinsFromStore,
		FreeCoinsFromCharStore,
		FreeCoinsFromTitle,
		Package
    }
	public string packageName = string.Empty;//default is empty. assign it when u get IAPType.Package

	public IAPType iapType;
	
	public UILabel priceLabel;
	public UILabel quantityLabel;
	
	/// <summary>
	/// Clip names are looked up in AudioContainer on every enable.
	/// </summary>
	public string chingAudioName = "generic";
	public string activeAudioName = "mission";
	
	private AudioClip audioChing;
	private AudioClip audioActivate;
	
	private CYNEVEL.GameDataManager gameDataManager;
	private HeyzapController heyzapController;
	
	void Awake(){
		gameDataManager = CYNEVEL.GameDataManager.GetInstance();
		heyzapController = HeyzapController.GetInstance();
	}
	
	// Use this for initialization
	void Start () {
		// Prefetching both ad kinds at Start lets a later free-coin click check availability right
		// away.
		heyzapController.FetchHeyzapAds();
		heyzapController.FetchHeyzapIncentivizedAds();
		onPriceUpdated();
	}
	
	void OnDestroy(){

	}
	
	void onPriceUpdated(){
		// A missing label is skipped, so buttons without price or quantity text still work.
		if(priceLabel){
			priceLabel.text = gameDataManager.getPriceById(getPackageString());
		}
		
		if(quantityLabel){
			quantityLabel.text = gameDataManager.getQuantityById(getPackageString()).ToString();
		}
	}
	
	void OnEnable(){
		audioChing = AudioContainer.getAudioClip(chingAudioName);
		audioActivate = AudioContainer.getAudioClip(activeAudioName);
		// The sound setting is applied each time the button is enabled, so changes in settings
		// take effect. This needs an AudioSource on the same object.
		this.gameObject.audio.volume = gameDataManager.GetSettingSoundVolume();
	}
	
	void OnClick(){
		audio.clip = audioChing;
		// A clip name that is not found leaves the clip null, and the purchase still goes ahead
		// without a sound.
		if (audio.clip != null)
		{
			audio.Play();
		}
	
		purchaseItem();
		
	}
	
	void purchaseItem(){
		if( priceLabel != null && quantityLabel != null ){
			Debug.Log(" inapp purchase............. package name " + packageName + " iapType: " + iapType + " price " + priceLabel.text+ " quantity " + quantityLabel.text );
		}else{
			Debug.Log(" inapp purchase............. package name " + packageName + " iapType: " + iapType + " price label: null " + " quantity label: null " );
		}
		switch(iapType){
		case IAPType.Free:
		case IAPType.FreeCoinsFromStore:
		case IAPType.FreeCoinsFromCharStore:
		case IAPType.FreeCoinsFromTitle:
			Debug.Log("[IAPBtn] show evsarix free coins or ads");
			// When no rewarded ad is ready, the click does nothing. hasActiveReward is set only
			// after the ad is shown.
			if (heyzapController.IsHZIncentivizedAdAvailable())
			{
				heyzapController.ShowHeyzapIncentivizedAds();
				heyzapController.hasActiveReward = true;
			}
			break;
		default:
			// Pack1 to Pack5 and Package reach this branch with the ID from getPackageString.
			PurchaseController.PurchaseInAppProduct(getPackageString());
			break;
		}
	}
	
	string getPackageString(){
		switch(iapType){
			case IAPType.Pack1:
				return "coinpack1";
			case IAPType.Pack2:
				return "coinpack2";
			case IAPType.Pack3:
				return "coinpack3";
			case IAPType.Pack4:
				return "coinpack4";
			case IAPType.Pack5:
				return "coinpack5";
			case IAPType.Package:
				return packageName;
			// Every Free type returns string.Empty.
			default: return string.Empty;
		}
	}
}
