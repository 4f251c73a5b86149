/*
 * Runs the daily bonus screen: a card of three stamps, collected one per day, that ends in a
 * treasure opening with a random coin reward. Entering the DailyBonus view resets the UI.
 * finishedUIMoveIn adds a stamp once the stored next-collect time has passed, and a third stamp
 * clears the count and starts a chained hide animation. That chain runs stamp 3, 2, 1 through the
 * public coinXFinishTweening callbacks and then plays the treasure tween. When gettingBonus is
 * set, treasureFinishAnimation emits smoke, picks and credits the coins and shows them, and
 * getBonusGiftTweeningFinish raises OnFinishGetBonusGift a second later.
 */
using UnityEngine;
using System.Collections;
using System;
using CYNEVEL;

public class DailyBonusController : MonoBehaviour {
	public static Action OnFinishGetBonusGift;
	
	/// <summary>
	/// There are three coin tables, each with a matching chance array, and GetBonusCoin picks one
	/// by tier. Each chance array here sums to 1.00, and a chance array must be at least as long as
	/// its coin array.
	/// </summary>
	public int[] bonusCoins = new int[]{500, 1050, 2000, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 12000, 18000};
	public float[] bonusCoinChances = new float[]{0.03f, 0.04f, 0.15f, 0.15f, 0.13f, 0.12f, 0.11f, 0.09f, 0.07f, 0.05f, 0.04f, 0.02f};
	
	public int[] bonusCoins2 = new int[]{500, 1050, 2000, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 12000, 18000};
	public float[] bonusCoinChances2 = new float[]{0.03f, 0.04f, 0.15f, 0.15f, 0.13f, 0.12f, 0.11f, 0.09f, 0.07f, 0.05f, 0.04f, 0.02f};
	
	public int[] bonusCoins3 = new int[]{500, 1050, 2000, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 12000, 18000};
	public float[] bonusCoinChances3 = new float[]{0.03f, 0.04f, 0.15f, 0.15f, 0.13f, 0.12f, 0.11f, 0.09f, 0.07f, 0.05f, 0.04f, 0.02f};
	
	public DialogInfo[] dialogInfo_Stamp;
	
	public UISprite uis_bonusIcon;
	public UISprite uis_bonusCharacter;
	public UISprite uis_bonusEquip;
	public UIButtonTween uibt_Treasure;
	public UISlicedSprite uiss_Treasure;
	
	private bool _isPlayingGetBonusAnimation = false;
	
	
	public bool gettingBonus = false;
	
	public ParticleSystem ps_smoke;
	
	public string[] bonusGiftIconName;
	public string[] bonusGiftEquipName;
	
	public UILabel uiLabel_IncreaseItem;
	public UIButtonTween uibt_IncreaseItem;
	public UIButtonTween uibt_GiftIcon;
	public GameObject go_GiftIcon;
	
	public GameObject go_confirmButton;
	public GameObject go_describeLabel;
	
	public UIButtonTween uibt_IncreaseCoin;
	public UIButtonTween uibt_CoinLabel;
	public UIButtonTween uibt_Coin;
	
	public AudioSource treasureAudio;
	public string[] bonusCharacter;
	
	private int currentBonusCoin;
	/// <summary>
	/// genBonus uses min(luckyDrawCount, 2) as the tier, so the starting value 3, which is restored
	/// after every finished game, selects bonusCoins3.
	/// </summary>
	private int luckyDrawCount = 3;
	
	private GameDataManager gameDataManager;
	
	private void Awake() {
		gameDataManager = GameDataManager.GetInstance();
		addListeners();
	}
	
	private void OnDestroy()
	{
		removeListeners();
	}
	
	private void Start() {
	}
	
	private void Update()
	{
		// Q key shortcut that raises the daily bonus GUI event after the same 0.5 s delay used by
		// checkGetStamp.
		if(Input.GetKeyDown(KeyCode.Q))
		{
			Debug.Log("Get Bonus");
			StartCoroutine(getDailyBonus());
		}
	}
	
	private void OnApplicationPause(bool b)
	{
		if(b == false)
		{
		}
	}
	
	private void addListeners()
	{
		MenuController.OnViewChanged += tryInitDailyBonusPage;
		GameController.OnDailyBonusOpenButtonPressed += OnDailyBonusOpenButtonPressed;
		GameController.OnGameFinishedDistance += onGameFinishedDistance;
	}
	
	void onGameFinishedDistance(int distance)
	{
		luckyDrawCount = 3;
	}
	
	private void OnDailyBonusOpenButtonPressed()
	{
		// The open button skips the stamp chain: it marks a bonus as in progress, hides the
		// confirm button and plays the treasure tween directly.
		gettingBonus = true;
		go_confirmButton.SetActive(false);
		treasureAnimation();
	}
	
	private void removeListeners()
	{
		MenuController.OnViewChanged -= tryInitDailyBonusPage;
		GameController.OnDailyBonusOpenButtonPressed -= OnDailyBonusOpenButtonPressed;
		GameController.OnGameFinishedDistance -= onGameFinishedDistance;
	}
	
	private void tryInitDailyBonusPage(UIViewType lastType, UIViewType thisType)
	{
		// Only entering the DailyBonus view resets the page; other view changes are ignored.
		if(thisType != UIViewType.DailyBonus)
		{
			return;
		}
		
		resetAll();
	}
	
	public void initDailyBonusPage()
	{
		int numStamp = gameDataManager.GetNumCollectedStamp();
		
		for(int i = 0; i < dialogInfo_Stamp.Length; i++)
		{
			// Shows the first numStamp stamps and hides the rest; a count above the array length
			// shows them all.
			dialogInfo_Stamp[i].gameObject.SetActiveRecursively(i < numStamp);
		}
		
		uiLabel_IncreaseItem.enabled = false;
		go_GiftIcon.SetActiveRecursively(false);
		uiss_Treasure.color = new Color(1f,1f,1f,1f);
	}
	
	private void checkGetStamp()
	{
		string nextCoinTime = gameDataManager.GetNextCollectStampTime();
		
		// An empty stored time is replaced with the current local time, so there is always a time
		// to compare against.
		if(nextCoinTime.Equals(string.Empty, StringComparison.Ordinal))
		{
			nextCoinTime = System.DateTime.Now.ToString();
			gameDataManager.SetNextCollectStampTime(nextCoinTime);
		}
		
		float secondsFromNow = (float)(System.DateTime.Parse(nextCoinTime) - TimeManager.GetCurrentDateTime()).TotalSeconds;
		
		// Only a time already in the past triggers the daily bonus event, after a 0.5 s delay.
		if(secondsFromNow < 0)
		{
			StartCoroutine(getDailyBonus());
		}
	}
	
	private void finishedUIMoveIn()
	{
		string nextCoinTime = gameDataManager.GetNextCollectStampTime();
		
		// Does nothing if the current view is no longer DailyBonus when the move-in finishes.
		if(MenuController.GetInstance().currentView != UIViewType.DailyBonus)
		{
			return;
		}
		
		if(nextCoinTime.Equals(string.Empty, StringComparison.Ordinal))
		{
			gameDataManager.SetNextCollectStampTime(System.DateTime.Now.ToString());
		}
		
		// A due time equal to now counts here, unlike the strict test in checkGetStamp.
		if((System.DateTime.Parse(gameDataManager.GetNextCollectStampTime()) - TimeManager.GetCurrentDateTime()).TotalSeconds <= 0)
		{
			addStamp();
		}
	}
	
	private IEnumerator getDailyBonus()
	{
		yield return new WaitForSeconds(0.5f);

		GameController.GetInstance().guiEvent(GuiEvents.GuiEventType.DailyBonus);
	}
	
	private void addStamp()
	{
		int numStamp = gameDataManager.GetNumCollectedStamp();
		
		// Stamps cap at three, and each new one sets the next collect time from
		// TimeManager.GetTargetDateTime(86400).
		if(numStamp < 3)
		{
			FlurryController.LogEvent("Stamp Collection - Got a Stamp");
			
			gameDataManager.UpdateNumCollectedStamp(1);
			numStamp++;
			gameDataManager.SetNextCollectStampTime(TimeManager.GetTargetDateTime(86400).ToString());
		}
		
		for(int i = 0; i < dialogInfo_Stamp.Length; i++)
		{
			// Only stamps not already visible are activated and play their display tween, so
			// earlier stamps don't replay.
			if(i < numStamp && !dialogInfo_Stamp[i].gameObject.active)
			{
				dialogInfo_Stamp[i].gameObject.SetActiveRecursively(true);
				dialogInfo_Stamp[i].uib_Display.Play(true);
			}
		}
		
		checkBonus();
	}
	
	private void checkBonus()
	{
		if(gameDataManager.GetNumCollectedStamp() == 3)
		{
			FlurryController.LogEvent("Stamp Collection - Completed a Collection");
			
			// The count is cleared before the animation starts, so the card restarts from zero
			// stamps.
			gameDataManager.SetNumCollectedStamp(0);
			gettingBonus = true;
			StartCoroutine("getBonusAnimation");
		}
	}
	
	private IEnumerator getBonusAnimation()
	{
		yield return new WaitForSeconds(1.0f);
		_isPlayingGetBonusAnimation = true;
		
		// Hide tweens use EaseIn, and each finish callback restores BounceIn so the next display
		// tween bounces again.
		dialogInfo_Stamp[2].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		dialogInfo_Stamp[2].uib_Hide.Play(true);
	}
	
	public void coinThreeFinishTweening()
	{
		// Does nothing unless getBonusAnimation has set the flag, which resetAll clears.
		if(!_isPlayingGetBonusAnimation) 
		{
			return ;
		}
		
		dialogInfo_Stamp[2].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		dialogInfo_Stamp[1].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		
		dialogInfo_Stamp[2].gameObject.SetActiveRecursively(false);
		dialogInfo_Stamp[1].uib_Hide.Play(true);
	}
	
	public void coinTwoFinishTweening()
	{
		if(!_isPlayingGetBonusAnimation) 
		{
			return ;
		}
		
		dialogInfo_Stamp[1].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		dialogInfo_Stamp[0].GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
		dialogInfo_Stamp[1].gameObject.SetActiveRecursively(false);
		dialogInfo_Stamp[0].uib_Hide.Play(true);
	}
	
	public void coinOneFinishTweening()
	{
		if(!_isPlayingGetBonusAnimation) 
		{
			return ;
		}
		
		dialogInfo_Stamp[0].GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
		dialogInfo_Stamp[0].gameObject.SetActiveRecursively(false);
		
		treasureAnimation();
	}
	
	private void treasureAnimation()
	{
		uibt_Treasure.Play(true);
	}
	
	public void treasureFinishAnimation()
	{
		// With no bonus in progress, the treasure finish does nothing, so the tween alone grants
		// no coins.
		if(!gettingBonus)
		{
			return;
		}
		
		StartCoroutine("treasureParticle");
	}
	
	private IEnumerator treasureParticle()
	{
		// Smoke bursts for 0.25 s; the coins are picked and credited as it starts and shown a
		// second after it stops.
		ps_smoke.emissionRate = 40f;
		genBonus();
		yield return new WaitForSeconds(0.25f);
		ps_smoke.emissionRate = 0.0f;
		uibt_Treasure.gameObject.transform.localScale = Vector3.one;
		yield return new WaitForSeconds(1.0f);
		getBonusGift();
	}
	
	private void getBonusGift()
	{
		uiLabel_IncreaseItem.enabled = true;
		// Shows the amount that genBonus stored in currentBonusCoin.
		uiLabel_IncreaseItem.text = "+" + currentBonusCoin;
		uibt_IncreaseItem.Play(true);
		uibt_Coin.Play(true);
		uibt_CoinLabel.Play(true);
	}
	
	public void getBonusGiftTweeningFinish()
	{
		StartCoroutine("finishGetBonusProcess");
	}
	
	private IEnumerator finishGetBonusProcess()
	{
		yield return new WaitForSeconds(1.0f);
		
		if(OnFinishGetBonusGift != null)
		{
			OnFinishGetBonusGift();
		}
	}
	
	private void genBonus()
	{
		DailyRewardMapping[] rewardMapping = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().dailyRewardMappings;
		int index = UnityEngine.Random.Range(0, rewardMapping.Length);
		
		string giftURL = string.Empty;
		// The tier is luckyDrawCount capped at 2, and the amount is added to both current currency
		// and total coins.
		int tier = luckyDrawCount > 2 ? 2 : luckyDrawCount;
		currentBonusCoin = GetBonusCoin(tier);
		
		gameDataManager.UpdateCurrency(currentBonusCoin);
		gameDataManager.UpdateTotalCoins(currentBonusCoin);
		
		Hashtable luckyDrawData = new Hashtable();
		
		gameDataManager.UpdateLuckyDrawCount(1);
		
		luckyDrawData.Add("time", gameDataManager.GetLuckyDrawCount().ToString());
		luckyDrawData.Add("reward", currentBonusCoin.ToString());
		
		
		
		uibt_GiftIcon.Play(true);
	}
	
	private void resetAll()
	{
		_isPlayingGetBonusAnimation = false;
		uiLabel_IncreaseItem.enabled = false;
		uiLabel_IncreaseItem.text = string.Empty;
		uibt_Coin.GetComponent<UISprite>().color = new Color(1f,1f,1f,0f);
		uiLabel_IncreaseItem.color = new Color(1f,1f,1f,0f);
		gettingBonus = false;
		go_confirmButton.SetActive(true);
		
		initDailyBonusPage();
	}
	
	private int GetBonusCoin(int tier = 0){
		int[] targetCoins = null;
		float[] targetChance = null;
		switch(tier)
		{
			case 0:
				targetCoins = bonusCoins;
				targetChance = bonusCoinChances;
				break;
			case 1:
				targetCoins = bonusCoins2;
				targetChance = bonusCoinChances2;
				break;
			case 2:
				targetCoins = bonusCoins3;
				targetChance = bonusCoinChances3;
				break;
			// Unknown tiers fall back to the first table.
			default:
				targetCoins = bonusCoins;
				targetChance = bonusCoinChances;
				break;
		}
		// Cumulative pick: p is compared with running chance totals. With the first table and p
		// 0.30, the totals 0.03, 0.07, 0.22, 0.37 stop at index 3, giving 3000.
		float p = UnityEngine.Random.value;
		int index = 0;
		float accum = 0.0f;
		for(; index < targetCoins.Length; index++)
		{
			accum += targetChance[index];
			if(p < accum)
				break;
		}
		
		Debug.Log("Set " + tier + " Random Coin: " + index);
		// If rounding leaves p at or above the final total, the loop ends at Length and Min clamps
		// the index to the last coin value.
		return targetCoins[Mathf.Min(index, targetCoins.Length - 1)];
	}
	
	public void d_checkGetStamp()
	{
		checkGetStamp();
	}
	
	[ContextMenu("Test Get")]
	private void d_testStamp()
	{
		// Context-menu helper that clears the stored time and sets two stamps, so one more
		// addStamp completes the card.
		gameDataManager.SetNextCollectStampTime(string.Empty);
		gameDataManager.SetNumCollectedStamp(2);
	}
}
