/*
 * Keeps a keyed table of UI values and a stack of open views, and broadcasts changes to both
 * through static events. Awake registers the single instance and subscribes to game, player-data
 * and settings events. Start then seeds every property from the current game state and announces
 * the Title view, so binders can read values with GetProperty and follow updates through
 * OnPropertyChanged. Event handlers reformat incoming values (padding, clamping, thresholds) and
 * route them through changeProperty. Game-state changes are mapped to view types and announced
 * through OnViewChanged. Popups, the yes/cancel dialog and purchase-loading handling reach the
 * same instance through static helpers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CYNEVEL;

public class MenuController : MonoBehaviour {
	public static System.Action OnClosePopUp;
	public static System.Action OnShowPopUp;
	//Properties & event
	public bool isPopUpActive;
	public bool isNotEnoughCoinActive;
	
	/// <summary>
	/// Raised with the key and new value whenever a property is seeded or changed; listeners filter
	/// by key and check the value's runtime type themselves.
	/// </summary>
	public static System.Action<UIPropertyType, object> OnPropertyChanged;
	//views
	public static System.Action<UIViewType, UIViewType> OnViewChanged;
	public static System.Action<UIViewType> OnViewAdded;
	public static System.Action<UIViewType> OnViewRemoved;
	public static System.Action<UIViewType, Boolean> OnEnableView;
	public static System.Action<UIViewType, Boolean> OnViewTweeningFinish;
	
	/// <summary>
	/// Boxed property values; the value type of each key is fixed by the seeding in Start and by
	/// the handlers, e.g. int_Score holds an int while string_Score holds its padded text.
	/// </summary>
	private Dictionary<UIPropertyType, object> _dict_properties = new Dictionary<UIPropertyType, object>();
	
	/// <summary>
	/// When true, changeProperty also mirrors new values into list_watch_properties; entries
	/// themselves are added by addProperty whatever this flag is.
	/// </summary>
	public bool watchProperties = false;
	public List<UIPropertyWatch> list_watch_properties = new List<UIPropertyWatch>();
	
	/// <summary>
	/// Returns null for a key that was never added, so callers must null-check before unboxing.
	/// </summary>
	public object GetProperty ( UIPropertyType type ) {
		object obj;
		return _dict_properties.TryGetValue(type, out obj) ? obj : null;
	}

	public string gemSpriteName = "UI_coin_l2";
	public string coinSpriteName = "UI_coin_l";
	
	public GameObject ui_POPUP;
	public bool _isPopUp;
	public UILabel uiLable_PopUp;
	public GameObject ui_UPDATE;
	public UIYesCancel ui_YESCANCEL;
	GameDataManager gameDataManager;

	private static MenuController _instance;
	
	public UISlicedSprite uiss_continueBtn;
	public Color color_avaliable;
	public Color color_unavaliable;
	public IAPBtn iapBtn;
	
	/// <summary>
	/// Returns the instance registered in Awake; before that it logs a warning and returns null.
	/// </summary>
	public static MenuController GetInstance() {
		if(_instance == null) {
			Debug.LogWarning("MenuController uninitialized");
		}
		return _instance;
	}
	/// <summary>
	/// Listeners are attached here, before any Start runs, so events raised early still reach
	/// changeProperty, which adds any key not yet seeded.
	/// </summary>
	private void Awake() {
		gameDataManager = GameDataManager.GetInstance();
		
		_instance = this;
		init();
	}
	
	/// <summary>
	/// All source events are static, so without unsubscribing they would keep calling into this
	/// destroyed object.
	/// </summary>
	private void OnDestroy() {
		removeListeners();
	}
	
	public void init() {
		addListeners();
	}

	//UI related
	public UIViewType currentView = UIViewType.Title;
	/// <summary>
	/// Used as a stack: AddView pushes, GetTopView and PopView work on the last element, and
	/// AddView rejects duplicates so each view appears at most once.
	/// </summary>
	public List<UIViewType> ownedViews = new List<UIViewType>();

	// Use this for initialization
	void Start () {
		addProperty(UIPropertyType.float_CoinComboBonusRequirement,
		            (float)GameController.GetInstance().comboBonusRequirement[1]);
		addProperty(UIPropertyType.float_CoinsToNextStarSegment,
		            0f);
		addProperty(UIPropertyType.string_Coins,
		            GameController.GetInstance().currentCoins.ToString("D4"));
		addProperty(UIPropertyType.string_Score,
		            GameController.GetInstance().currentScore.ToString("D8"));
		addProperty(UIPropertyType.int_Score,
		            GameController.GetInstance().currentScore);
		addProperty(UIPropertyType.string_TopScore,
		            gameDataManager.GetHighestScore().ToString());
		addProperty(UIPropertyType.int_TopScore,
		            gameDataManager.GetHighestScore());
		addProperty(UIPropertyType.string_Multiplier,
		            "x" + GameController.GetInstance().AchievedMissionsCount);
		addProperty(UIPropertyType.int_Distance,
		            0);
		addProperty(UIPropertyType.string_HealthHelm,
		            "0");
		addProperty(UIPropertyType.string_HealthShield,
		            "0");
		addProperty(UIPropertyType.string_HealthBoots,
		            "0");
		addProperty(UIPropertyType.bool_StarTop,
		            false);
		addProperty(UIPropertyType.bool_StarCentre,
		            false);
		addProperty(UIPropertyType.bool_StarBottom,
				    false);
		addProperty(UIPropertyType.bool_Boost1000Button,
		            false);
		addProperty(UIPropertyType.bool_Boost2500Button,
		            false);
		addProperty(UIPropertyType.bool_ResurrectButton,
		            false);
		addProperty(UIPropertyType.string_ContinuePrice,
		            string.Empty);
		addProperty(UIPropertyType.int_OwnedCoins,
		            gameDataManager.GetCurrency());
		addProperty(UIPropertyType.bool_HasContinues,
		            false);
		addProperty(UIPropertyType.bool_HasGameCentre,
		            false);
		addProperty(UIPropertyType.bool_RestartingGame,
		            false);
		addProperty(UIPropertyType.int_OwnedGems,
		            gameDataManager.GetGem());
		addProperty(UIPropertyType.int_UtilsAhead1000, 
					gameDataManager.GetUtilsAhead1000());
		addProperty(UIPropertyType.int_UtilsAhead2500, 
					gameDataManager.GetUtilsAhead2500());
		addProperty(UIPropertyType.int_UtilsResurrect, 
					gameDataManager.GetUtilsResurrect());
		// True for any continue currency other than Coin.
		addProperty(UIPropertyType.bool_ContinueUseGems,
		            GameController.GetInstance().continueCurrencyType != CurrencyType.Coin);
		addProperty(UIPropertyType.int_ContinuePrice,
		            GameController.GetInstance().getContinuePrice());
		addProperty(UIPropertyType.bool_hasGooglePlay,
		            GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().canGooglePlayServices
		            );
		addProperty(UIPropertyType.bool_hasFacebook,
		            GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().hasFacebook);
		addProperty(UIPropertyType.bool_hasGameCircle,
		            GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().hasAmazonGameCircle);
		addProperty(UIPropertyType.int_energy,
					gameDataManager.GetEnergy());
		addProperty(UIPropertyType.float_CurrentStamina,
					0f);
		addProperty(UIPropertyType.float_TotalStamina,
					GlobalSettings.GetInstance().staminaPerGame);

		// Raised after seeding, so listeners reacting to the Title view find every property in
		// place.
		if(OnViewChanged != null)
			OnViewChanged(UIViewType.None,
			              UIViewType.Title);
	}
	
	// The handlers below are kept so that removeListeners can take them off the static events.
	private System.Action<int> _onCurrencyChanged, _onGemChanged, _onUtilsAhead1000Changed, _onUtilsAhead2500Changed, _onUtilsResurrectChanged, _onEnergyChanged;
	private System.Action<float> _onStaminaChanged, _onStaminaPerGameChanged;

	private void addListeners() {
		Debug.Log("[MenuController] AddEventListener  ");
		GameController.OnComboBonusRequirementChanged += HandleGameControllerOnComboBonusRequirementChanged;
		GameController.OnCoinsToNextStarSegmentChanged += HandleGameControllerOnCoinsToNextStarSegmentChanged;
		GameController.OnCoinsChanged += HandleGameControllerOnCoinsChanged;
		GameController.OnScoreChanged += HandleGameControllerOnScoreChanged;
		GameController.OnNewHighscore += HandleGameControllerOnNewHighscore;
		GameController.OnAchievedMissionsChanged += HandleGameControllerOnAchievedMissionsChanged;
		GameController.OnDistanceChanged += HandleGameControllerOnDistanceChanged;
		GameController.OnHealthHelmChanged += HandleGameControllerOnHealthHelmChanged;
		GameController.OnHealthShieldChanged += HandleGameControllerOnHealthShieldChanged;
		GameController.OnHealthBootsChanged += HandleGameControllerOnHealthBootsChanged;
		GameController.OnAhead1000Visible += HandleGameControllerOnAhead1000Visible;
		GameController.OnAhead2500Visible += HandleGameControllerOnAhead2500Visible;
		GameController.OnResurrectVisible += HandleGameControllerOnResurrectVisible;
		GameController.OnStarSegmentLevelChanged += HandleGameControllerOnStarSegmentLevelChanged;
		GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;
		PlayerData.OnCurrencyChanged += _onCurrencyChanged = (obj) => {
			changeProperty(UIPropertyType.int_OwnedCoins,
			               obj);
			// While the game is asking to continue, a balance change also recomputes the continue
			// price and availability.
			if(GameController.GetInstance().currentGameState == GameController.gameState.askForContinue)
				updateContinueInfo();
		};
		PlayerData.OnGemChanged += _onGemChanged = (obj) => {
			changeProperty(UIPropertyType.int_OwnedGems,
			               obj);
			if(GameController.GetInstance().currentGameState == GameController.gameState.askForContinue)
				updateContinueInfo();
		};
		PlayerData.OnUtilsAhead1000Changed += _onUtilsAhead1000Changed = (obj) => {
			changeProperty(UIPropertyType.int_UtilsAhead1000,
			               obj);
		};
		PlayerData.OnUtilsAhead2500Changed += _onUtilsAhead2500Changed = (obj) => {
			changeProperty(UIPropertyType.int_UtilsAhead2500,
			               obj);
		};
		PlayerData.OnUtilsResurrectChanged += _onUtilsResurrectChanged = (obj) => {
			changeProperty(UIPropertyType.int_UtilsResurrect,
			               obj);
		};
		PlayerData.OnEnergyChanged += _onEnergyChanged = (obj) => {
			changeProperty(UIPropertyType.int_energy,
			               obj);
		};
		GameController.OnStaminaChanged += _onStaminaChanged = (obj) => {
			changeProperty(UIPropertyType.float_CurrentStamina,
						   obj);
		};
		GlobalSettings.StaminaPerGameChanged += _onStaminaPerGameChanged = (obj) => {
			changeProperty(UIPropertyType.float_TotalStamina,
						   obj);
		};
	}

	/// <summary>
	/// Entering pauseMenu pushes Pause before OnViewChanged fires, and leaving it removes Pause
	/// only afterwards, so OnViewChanged listeners see Pause owned in both directions.
	/// bool_RestartingGame is refreshed on every state change.
	/// </summary>
	private void HandleGameControllerOnGameStateChanged (GameController.gameState oldState, GameController.gameState currentState)
	{
		currentView = getViewTypeFromState(currentState);
		if(currentState == GameController.gameState.pauseMenu)
			AddView(UIViewType.Pause);
		if(OnViewChanged != null)
			OnViewChanged(getViewTypeFromState(oldState), getViewTypeFromState(currentState));
		if(oldState == GameController.gameState.pauseMenu)
			RemoveView(UIViewType.Pause);
		
		if (currentState == GameController.gameState.askForContinue)
			updateContinueInfo();
		changeProperty(UIPropertyType.bool_RestartingGame, GameController.GetInstance().isRestartingGame);
	}


	/// <summary>
	/// Maps each game state to the view shown for it; opening and any unlisted state give None.
	/// </summary>
	private UIViewType getViewTypeFromState(GameController.gameState state) {
		switch(state)
		{
		case GameController.gameState.askForContinue:
			return UIViewType.Continue;
		case GameController.gameState.characterStore:
			return UIViewType.CharacterStore;
		case GameController.gameState.dailyBonus:
			return UIViewType.DailyBonus;
		case GameController.gameState.facebookList:
			return UIViewType.Facebook;
		case GameController.gameState.gameOver:
			return UIViewType.GameOver;
		case GameController.gameState.IAP:
			return UIViewType.IAP;
		case GameController.gameState.leaderboard:
			return UIViewType.Leaderboard;
		case GameController.gameState.missionReport:
			return UIViewType.MissionReport;
		case GameController.gameState.missions:
			return UIViewType.Mission;
		case GameController.gameState.notEnoughCoins:
			return UIViewType.NotEnoughCoins;
		case GameController.gameState.opening:
			return UIViewType.None;
		case GameController.gameState.options:
			return UIViewType.Options;
		case GameController.gameState.pauseMenu:
			return UIViewType.Pause;
		case GameController.gameState.playing:
			return UIViewType.InGame;
		case GameController.gameState.startMenu:
			return UIViewType.Title;
		case GameController.gameState.stats:
			return UIViewType.Stats;
		case GameController.gameState.store:
			return UIViewType.Store;
		case GameController.gameState.resumeCountDown:
			return UIViewType.Resume;
		case GameController.gameState.notEnoughGems:
			return UIViewType.NotEnoughGems;
		default:
			return UIViewType.None;
		}
	}
	
	/// <summary>
	/// The event's argument is unused; the text is built from currentMultiplier, e.g. 3 gives "x3".
	/// </summary>
	private void HandleGameControllerOnAchievedMissionsChanged (int obj)
	{
		changeProperty(UIPropertyType.string_Multiplier,
		               "x" + GameController.GetInstance().currentMultiplier);
	}
	private void HandleGameControllerOnResurrectVisible (bool obj)
	{
		changeProperty(UIPropertyType.bool_ResurrectButton,
		               obj);
	}
	
	private void HandleGameControllerOnAhead2500Visible (bool obj)
	{
		changeProperty(UIPropertyType.bool_Boost2500Button,
		               obj);
	}
	
	private void HandleGameControllerOnAhead1000Visible (bool obj)
	{
		changeProperty(UIPropertyType.bool_Boost1000Button,
		               obj);
	}

	/// <summary>
	/// Negative health is clamped to zero before formatting, so -2.5 shows as "0"; helm and shield
	/// below use the same rule.
	/// </summary>
	private void HandleGameControllerOnHealthBootsChanged (float obj)
	{
		changeProperty(UIPropertyType.string_HealthBoots,
		               (obj >= 0f ? obj : 0f).ToString());
	}
	private void HandleGameControllerOnHealthShieldChanged (float obj)
	{
		changeProperty(UIPropertyType.string_HealthShield,
		               (obj >= 0f ? obj : 0f).ToString());
	}
	
	private void HandleGameControllerOnHealthHelmChanged (float obj)
	{
		changeProperty(UIPropertyType.string_HealthHelm,
		               (obj >= 0f ? obj : 0f).ToString());
	}
	private void HandleGameControllerOnDistanceChanged (int obj)
	{
		changeProperty(UIPropertyType.int_Distance,
		               obj);
	}

	
	/// <summary>
	/// Turns the segment level into three threshold flags: level 2 sets top and centre true and
	/// bottom false; level 0 or below clears all three.
	/// </summary>
	private void HandleGameControllerOnStarSegmentLevelChanged (int obj)
	{
		changeProperty(UIPropertyType.bool_StarTop,
		               obj > 0);
		changeProperty(UIPropertyType.bool_StarCentre,
		               obj > 1);
		changeProperty(UIPropertyType.bool_StarBottom,
		               obj > 2);
	}
	/// <summary>
	/// The new best is padded to four digits, 57 giving "0057".
	/// </summary>
	private void HandleGameControllerOnNewHighscore (int obj)
	{
		changeProperty(UIPropertyType.string_TopScore,
		               obj.ToString("D4"));
		changeProperty(UIPropertyType.int_TopScore,
		               obj);
	}
	
	private void HandleGameControllerOnScoreChanged (int obj)
	{
		changeProperty(UIPropertyType.string_Score,
		               obj.ToString("D8"));
		changeProperty(UIPropertyType.int_Score,
		               obj);
	}
	private void HandleGameControllerOnCoinsChanged (int obj)
	{
		changeProperty(UIPropertyType.string_Coins,
		               obj.ToString("D4"));
	}
	
	/// <summary>
	/// Stored as a float because UIPropertySilder rejects any non-float value.
	/// </summary>
	private void HandleGameControllerOnCoinsToNextStarSegmentChanged (int obj)
	{
		changeProperty(UIPropertyType.float_CoinsToNextStarSegment,
		               (float)obj);
	}
	
	private void HandleGameControllerOnComboBonusRequirementChanged (float obj)
	{
		changeProperty(UIPropertyType.float_CoinComboBonusRequirement,
		               obj);
	}

	/// <summary>
	/// Must mirror addListeners; the lambda handlers are removed through the fields they were
	/// stored in, since a freshly written lambda would not match.
	/// </summary>
	private void removeListeners() {
		GameController.OnComboBonusRequirementChanged -= HandleGameControllerOnComboBonusRequirementChanged;
		GameController.OnCoinsToNextStarSegmentChanged -= HandleGameControllerOnCoinsToNextStarSegmentChanged;
		GameController.OnCoinsChanged -= HandleGameControllerOnCoinsChanged;
		GameController.OnScoreChanged -= HandleGameControllerOnScoreChanged;
		GameController.OnNewHighscore -= HandleGameControllerOnNewHighscore;
		GameController.OnAchievedMissionsChanged -= HandleGameControllerOnAchievedMissionsChanged;
		GameController.OnDistanceChanged -= HandleGameControllerOnDistanceChanged;
		GameController.OnHealthHelmChanged -= HandleGameControllerOnHealthHelmChanged;
		GameController.OnHealthShieldChanged -= HandleGameControllerOnHealthShieldChanged;
		GameController.OnHealthBootsChanged -= HandleGameControllerOnHealthBootsChanged;
		GameController.OnAhead1000Visible -= HandleGameControllerOnAhead1000Visible;
		GameController.OnAhead2500Visible -= HandleGameControllerOnAhead2500Visible;
		GameController.OnResurrectVisible -= HandleGameControllerOnResurrectVisible;
		GameController.OnStarSegmentLevelChanged -= HandleGameControllerOnStarSegmentLevelChanged;
		GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
		PlayerData.OnCurrencyChanged -= _onCurrencyChanged;
		PlayerData.OnGemChanged -= _onGemChanged;
		PlayerData.OnUtilsAhead1000Changed -= _onUtilsAhead1000Changed;
		PlayerData.OnUtilsAhead2500Changed -= _onUtilsAhead2500Changed;
		PlayerData.OnUtilsResurrectChanged -= _onUtilsResurrectChanged;
		PlayerData.OnEnergyChanged -= _onEnergyChanged;
		GameController.OnStaminaChanged -= _onStaminaChanged;
		GlobalSettings.StaminaPerGameChanged -= _onStaminaPerGameChanged;
	}
	
	/// <summary>
	/// Registers a new key, raises OnPropertyChanged with its first value and adds a watch entry.
	/// An existing key is left unchanged with a warning, so this never overwrites. obj.ToString()
	/// is called for the watch entry, so obj must not be null.
	/// </summary>
	private void addProperty(UIPropertyType property, object obj) {
		if(_dict_properties.ContainsKey(property)){
			Debug.LogWarning("MenuController already has property: " + property.ToString());
			return;
		}
		
		_dict_properties.Add(property, obj);
		Debug.Log("Add Property " + property.ToString());
		if(OnPropertyChanged != null){
			OnPropertyChanged(property, obj);
		}
		
		UIPropertyWatch _uiPW = new UIPropertyWatch();
		_uiPW.name=property.ToString();
		_uiPW.value=obj.ToString();
		list_watch_properties.Add(_uiPW);
	}
	
	/// <summary>
	/// Sets the value and raises OnPropertyChanged. A key not yet present goes through addProperty
	/// first, so listeners receive that first value twice.
	/// </summary>
	private void changeProperty(UIPropertyType property, object obj) {
		if(!_dict_properties.ContainsKey(property)) {
			addProperty(property, obj);
		}
		_dict_properties[property] = obj;
		if(OnPropertyChanged != null){
			OnPropertyChanged(property, obj);
			string test=obj.ToString();
		}
		
		// Watch entries are matched by the enum name text, and only the first match is updated.
		if(watchProperties){
			foreach(UIPropertyWatch uipw in list_watch_properties){
				if(uipw.name==property.ToString()){
					uipw.value=obj.ToString();
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true only when the view is newly pushed, and OnViewAdded fires only then.
	/// isNotEnoughCoinActive is set even when NotEnoughCoins was already owned.
	/// </summary>
	public bool AddView(UIViewType type) {
		Debug.Log(" AddView: UIViewType " + type);
		if(type == UIViewType.NotEnoughCoins) 
			isNotEnoughCoinActive = true;
		if (ownedViews.Contains(type))
			return false;
		ownedViews.Add (type);
		if (OnViewAdded != null) {
			OnViewAdded(type);
		}
		return true;
	}
	
	/// <summary>
	/// Removes the view wherever it sits in the stack, not only from the top; when the view is
	/// absent it returns false and raises nothing. isNotEnoughCoinActive is cleared before the
	/// ownership check.
	/// </summary>
	public bool RemoveView(UIViewType type) {
		Debug.Log(" RemoveView: UIViewType " + type);
		if(type == UIViewType.NotEnoughCoins) 
			isNotEnoughCoinActive = false;
		if (!ownedViews.Contains(type))
			return false;
		ownedViews.Remove (type);
		if (OnViewRemoved != null) {
			OnViewRemoved(type);
		}
		return true;
	}
	
	public bool ContainsView(UIViewType type) {
		return ownedViews.Contains (type);
	}
	
	/// <summary>
	/// Returns the most recently added view still owned, or None for an empty stack.
	/// </summary>
	public UIViewType GetTopView() {
		if (ownedViews.Count > 0) {
			return ownedViews [ownedViews.Count - 1];
		}
		return UIViewType.None;
	}
	
	/// <summary>
	/// Does nothing on an empty stack; unlike RemoveView, it does not touch isNotEnoughCoinActive.
	/// </summary>
	public void PopView() {
		if (ownedViews.Count > 0) {
			UIViewType type = ownedViews[ownedViews.Count - 1];
			ownedViews.RemoveAt (ownedViews.Count - 1);
			if (OnViewRemoved != null) {
				OnViewRemoved (type);
			}
		}
	}

	private void enablePopUP(Boolean b){
		ui_POPUP.SetActive(b);
	}
	
	/// <summary>
	/// The static helpers use _instance directly, so Awake must have run. Both popup flags are set
	/// and ui_POPUP is activated before OnShowPopUp is raised.
	/// </summary>
	public static void ShowPopUP(string str){
		_instance.isPopUpActive = true;
		_instance.uiLable_PopUp.text= str;
		_instance._isPopUp= true;
		_instance.enablePopUP(true);
		if(OnShowPopUp != null)
			OnShowPopUp();
	}
	
	public static void ClosePopUp(){
		_instance.isPopUpActive = false;
		_instance._isPopUp= false;
		_instance.enablePopUP(false);
		if(OnClosePopUp != null)
			OnClosePopUp();
	}
	
	public static void ShowUpdatePopUp(){
		_instance.ui_UPDATE.SetActive(true);
	}

	/// <summary>
	/// Publishes the continue price as text and as an int, plus whether a continue is possible.
	/// When it is not and an IAP button is assigned, that button goes to GameController; the
	/// continue button is tinted to match.
	/// </summary>
	public void updateContinueInfo() {
		changeProperty(UIPropertyType.string_ContinuePrice,
		               GameController.GetInstance().getContinuePrice().ToString());
		changeProperty(UIPropertyType.int_ContinuePrice,
		               GameController.GetInstance().getContinuePrice());
		bool hasContinue = GameController.GetInstance().canContinue();
		changeProperty(UIPropertyType.bool_HasContinues,
		               hasContinue);
		if(!hasContinue && iapBtn != null)
			GameController.GetInstance().setContinueIAPBtn(iapBtn);
		uiss_continueBtn.color = hasContinue ? color_avaliable : color_unavaliable;
	}
	
	/// <summary>
	/// Sets the yes button's eventReceiver to caller and its callWhenFinished to the callback
	/// method name. Cancel is routed to onYesNoDialogCancel on this object, which hides the dialog.
	/// </summary>
	public static void showYesCancelDialog(GameObject caller,
	                                       string callback,
	                                       string desc,
	                                       string yes,
	                                       string cancel) {
		_instance.ui_YESCANCEL.uiLabel_YesCancel_desc.text = desc;
		_instance.ui_YESCANCEL.uiLabel_Yes.text = yes;
		_instance.ui_YESCANCEL.uiLabel_No.text = cancel;
		_instance.ui_YESCANCEL.yesButton.eventReceiver = caller;
		_instance.ui_YESCANCEL.yesButton.callWhenFinished = callback;
		_instance.ui_YESCANCEL.cancelButton.eventReceiver = _instance.gameObject;
		_instance.ui_YESCANCEL.cancelButton.callWhenFinished = "onYesNoDialogCancel";
		
		_instance.ui_YESCANCEL.gameObject.SetActive(true);
	}
	
	private void onYesNoDialogCancel() {
		ui_YESCANCEL.gameObject.SetActive(false);
	}

	/// <summary>
	/// The back button is blocked only when StoreLoading is newly added and unblocked only when it
	/// was actually removed, so repeated calls do not toggle it.
	/// </summary>
	private void onPurchaseLoading() {
		if(MenuController.GetInstance().AddView(UIViewType.StoreLoading))
			GameController.GetInstance().blockBackBtn = true;
	}
	/// <summary>
	/// A finished purchase also closes both not-enough-currency views.
	/// </summary>
	private void onPurchaseFinished() {
		if(MenuController.GetInstance().RemoveView(UIViewType.StoreLoading))
			GameController.GetInstance().blockBackBtn = false;
		MenuController.GetInstance().RemoveView(UIViewType.NotEnoughCoins);
		MenuController.GetInstance().RemoveView(UIViewType.NotEnoughGems);
	}

	private void onPurchaseFailed() {
		if(MenuController.GetInstance().RemoveView(UIViewType.StoreLoading))
			GameController.GetInstance().blockBackBtn = false;
	}
	private void onPurchaseCancelled() {
		if(MenuController.GetInstance().RemoveView(UIViewType.StoreLoading))
			GameController.GetInstance().blockBackBtn = false;
	}

	/// <summary>
	/// Target key for c_val, chosen by name through c_prop; invalid means nothing chosen.
	/// </summary>
	UIPropertyType c_type = UIPropertyType.invalid;
	/// <summary>
	/// An unknown name, checked case-sensitively by Enum.IsDefined, resets c_type to invalid, so a
	/// following c_val is refused.
	/// </summary>
	public void c_prop(string type) {
		if (System.Enum.IsDefined(typeof(UIPropertyType), type)) {
			c_type = (UIPropertyType)System.Enum.Parse(typeof(UIPropertyType), type);
			LogController.Log("set c_type to " + c_type);
		} else {
			c_type = UIPropertyType.invalid;
			LogController.Log("name not defined for UIPropertyType");
		}
	}
	
	/// <summary>
	/// Acts only after a successful c_prop; the value is passed as is, so its type must match what
	/// that key's listeners expect.
	/// </summary>
	public void c_val(object obj) {
		if (c_type != UIPropertyType.invalid) {
			LogController.Log("change property " + c_type + " to " + obj.ToString());
			changeProperty(c_type, obj);
		} else {
			LogController.Log("property invalid, set using c_prop");
		}
	}
	
	/// <summary>
	/// The name is checked before parsing, so an unknown string is logged rather than thrown.
	/// </summary>
	public void c_addView(string view) {
		if (System.Enum.IsDefined(typeof(UIViewType), view)) {
			if(AddView((UIViewType)System.Enum.Parse(typeof(UIViewType), view))) {
				LogController.Log("adding view: " + view);
			} else {
				LogController.Log("view already owned");
			}
		} else {
			LogController.Log("name not defined for UIViewType");
		}
	}
	
	public void c_removeView(string view) {
		if (System.Enum.IsDefined(typeof(UIViewType), view)) {
			if(RemoveView((UIViewType)System.Enum.Parse(typeof(UIViewType), view))) {
				LogController.Log("removing view: " + view);
			} else {
				LogController.Log("view not owned");
			}
		} else {
			LogController.Log("name not defined for UIViewType");
		}
	}
}
