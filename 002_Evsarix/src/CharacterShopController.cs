/*
 * Runs the character store screen. It shows and hides the store's scene objects, UI and cameras as
 * the game enters or leaves the characterStore state, and lets the player browse characters in
 * previewOrder with arrow buttons or swipes. Every selection goes through switchCharacter, which
 * records the type, sets up the preview model and calls updateShopPageInfo to refresh price,
 * arrows, page text, lock badges, upgrade button and camera. _isInUpgradePanel picks the camera
 * focus point. Purchase events keep the selection across purchase dialogs, and a first visit opens
 * the upgrade panel and runs a paged tutorial that blocks swipes until it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CYNEVEL;

public class CharacterShopController : MonoBehaviour
{
    /*INITAIL SETUP*/
    #region "INITIAL SETUP"	
    public delegate void UpgradePanelStateEventHandler();

    public static event UpgradePanelStateEventHandler OnUpgradePanelStateChanged; 
    public GameController gameController;
    public CameraController cameraController;
    /// <summary>
    /// Both roots are activated on entering the store and deactivated by closeShop one second after
    /// leaving it, while the UI camera and its input detector are cut at once.
    /// </summary>
    public GameObject root_UI;
    public GameObject root_objects;
    /// <summary>
    /// Shown only during the first-visit tutorial; hidden again if the store is left before the
    /// tutorial finishes.
    /// </summary>
    public GameObject tutor_UI;
    public Camera tutor_Cam;
    /// <summary>
    /// Browsing order of character type keys; a character's index here is its page number. Entries
    /// are looked up in _characterData, so each should match a charType in storeCharacterData.
    /// </summary>
    public string[] previewOrder;
	
	/// <summary>
	/// Per-character preview entry: the model shown in the store and the camera targets for the
	/// normal view and for the upgrade view.
	/// </summary>
	[System.Serializable]
	public class CharacterData
	{
		public string charType;
		public PlayerController playerController;
		public Transform camFocusPoint;
		public Transform camFocusPoint_upgrade;
	}
	
	/// <summary>
	/// One tutorial page: its page object, an optional tween replayed when the page opens, and the
	/// start and end points of the shadow highlight; a null start leaves the shadow as it was for
	/// that page.
	/// </summary>
	[System.Serializable]
	public class CharacterStoreTutorData
	{
		public GameObject characterTutorPage;
		public Transform characterShadowStart;
		public Transform characterShadowEnd;
		public TweenTransform tt_tutor;
	}

	public CharacterData[] storeCharacterData;
	public CharacterStoreTutorData[] characterStoreTutorData;
	/// <summary>
	/// Built in Awake from storeCharacterData and keyed by charType; a later entry with the same
	/// charType replaces an earlier one.
	/// </summary>
	private Dictionary<string,CharacterData> _characterData;
	/// <summary>
	/// Model of the character being previewed, set by switchCharacter; the purchase and equip
	/// handlers animate this model.
	/// </summary>
	private PlayerController _playerController;

    /// <summary>
    /// Grey tint for the upgrade button's label and sprite when the previewed character is locked.
    /// </summary>
    private Color _lockedColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    private Color _unlockedColor = new Color(1f, 1f, 1f, 1f);
	
	/// <summary>
	/// Key of the previewed character; page position, price, lock badges and camera targets are all
	/// derived from it.
	/// </summary>
	private string _currentSelectedCharType;
	
	/** auto play random idle animations if true. Set to false for shop preview */
	public bool autoPlayRandomIdleAnimations = false;
	
	//store char data 
	public StoreCharacter storeCharacter;
	public GameObject freeCoinsBtn;
    public StoreInviteBtn inviteBtn;
	
	//store character info
	public UILabel uiLabel_CharcterPage;

    public UILabel uiLabel_upgrade;
    public UISlicedSprite uis_upgrade;
    public UISlicedSprite uis_lockCharacter;

	public UpgradeBtnController[] upgradeBtnController;
	public CharacterStoreUpgradeBtn characterStoreUpgradeBtn;
	
	public UISlicedSprite nextBtn;
	public UISlicedSprite previousBtn;
	public BoxCollider nextBtnColl;
	public BoxCollider previousBtnColl;
	
	public GameObject upGradeBtn;
	
	public GameObject goBtn;
	
	/// <summary>
	/// True while the upgrade panel is open. updateCameraMode reads it to choose the camera target,
	/// and it survives character switches, so the panel stays open while browsing unlocked
	/// characters.
	/// </summary>
	private bool _isInUpgradePanel = false;
	
	/*Camera ref to disable when store was close*/
	public Camera ui_Camera;
	public UICamera ui_CameraDetector;
    
    /// <summary>
    /// When set, every skill lock badge is hidden before the new character's badge is shown;
    /// otherwise badges shown for earlier characters stay active.
    /// </summary>
    public bool showLockedSkills = false;
    public GameObject go_lockAllSkills;
    public GameObject go_lockMagnet;
    public GameObject go_lockHelm;
    public GameObject go_lockBoots;
    public GameObject go_lockShield;
    
    /// <summary>
    /// Set when a purchase dialog opens from the store, so re-entering keeps the previewed
    /// character instead of jumping to the equipped one; the second flag also reopens the upgrade
    /// panel if it was open. enableShop clears both.
    /// </summary>
    private bool _isBackFromPurchasePage;
    private bool _isBackFromPurchaseWithUpgradePage;
	
	public bool inTutorial = false;
	/// <summary>
	/// Index into characterStoreTutorData; reset to 0 when the tutorial starts and advanced by
	/// clickedTutorNextPage.
	/// </summary>
	private int _currentTutorPage = 0;
	public TweenTransform tt_shadowPage;

    GameDataManager gameDataManager;

    private static CharacterShopController _instance;
	
	
	/// <summary>
	/// Returns the instance registered in Awake; before that it logs an error and returns null, so
	/// callers must not run before this component has woken.
	/// </summary>
	public static CharacterShopController GetInstance()
	{
		if (_instance == null)
        {
            Debug.LogError("CharacterShopController uninitialized");
		}
		return _instance;
	}
	
	#endregion

    #region "ACTION"

    /// <summary>
    /// Registers the singleton, builds the charType lookup and subscribes to input, purchase, equip
    /// and game-state events; OnDestroy removes the same handlers so the static events keep none
    /// from a destroyed object.
    /// </summary>
    private void Awake()
	{
        gameDataManager = GameDataManager.GetInstance();
        _instance = this;

		_characterData = new Dictionary<string, CharacterData>();
		for(int i = 0; i < storeCharacterData.Length; ++i)
		{
			CharacterData data = storeCharacterData[i];
			_characterData[data.charType] = data;
		}
		
		addListeners();
	}

	private void OnDestroy()
	{
		removeListeners();
	}
	
	private void addListeners()
	{
		UpgradeBtnController.OnUtilEquiped += onUtilEquiped;
        StoreCharacter.OnPurchasedChar += onPurchasedChar;
        GameController.OnInPurchaseDialog += onInPurchaseDialog;
        GameController.OnInPurchaseDialogFromCharStore += onInPurchaseDialogFromStore;
        GameController.OnGameStateChanged += onGameStateChanged;
        InputController.InputEvent += inputEvent;
	}
	
	private void removeListeners()
	{
		UpgradeBtnController.OnUtilEquiped -= onUtilEquiped;
        StoreCharacter.OnPurchasedChar -= onPurchasedChar;
        GameController.OnInPurchaseDialog -= onInPurchaseDialog;
        GameController.OnInPurchaseDialogFromCharStore -= onInPurchaseDialogFromStore;
        GameController.OnGameStateChanged -= onGameStateChanged;
        InputController.InputEvent -= inputEvent;
	}
	
	/// <summary>
	/// Acts only on transitions across the store boundary; characterStore to characterStore, or a
	/// change between two other states, does nothing. The camera is refreshed after enableShop
	/// because the upgrade panel may have been reopened there.
	/// </summary>
	private void onGameStateChanged(GameController.gameState oldState, GameController.gameState newState)
	{
		if (oldState != GameController.gameState.characterStore
		    && newState == GameController.gameState.characterStore)
        {
			enableShop(true);
            updateCameraMode();
        }
		else if (oldState == GameController.gameState.characterStore
		         && newState != GameController.gameState.characterStore)
        {
			enableShop(false);
        }
		    
	}
	
	/// <summary>
	/// Equip toggles are saved and shown on the preview model only while the store is the active
	/// game state.
	/// </summary>
	private void onUtilEquiped(UpgradeBtnController.UtilityType utilityType, bool isEquiped)
	{
		if ( gameController.currentGameState == GameController.gameState.characterStore )
        {
            Debug.Log(" onUtilEquiped enableUtil  utilityType " + utilityType + " isEquiped " + isEquiped);
            enableUtil(utilityType, isEquiped);
        }
	}
	
	private void OnApplicationPause(bool b)
	{
	}

    private void onReadyPurchaseChar()
    {
        _isBackFromPurchasePage = true;
    }

    /// <summary>
    /// Runs after StoreCharacter unlocks a character. It equips the previewed type and grants
    /// starting utility levels by skill: AllMax sets helmet, boots and shield to 5, each Max skill
    /// sets one utility to 5, and each 2 skill sets one to 2; Magnet and None change no level. For
    /// example Helm2 sets helmet to 2 and leaves boots and shield as they were. The page refresh
    /// then hides the buy button and unlocks the upgrade button.
    /// </summary>
    private void onPurchasedChar()
    {
        Debug.Log("current selected Char Type after purchase: " + _currentSelectedCharType);

        gameDataManager.SetCurrentCharacter(_currentSelectedCharType);
        switch (_characterData[_currentSelectedCharType].playerController.skill)
        {
            case PlayerSkill.AllMax:
                gameDataManager.SetUtilsHelmet(5);
                gameDataManager.SetUtilsBoots(5);
                gameDataManager.SetUtilsShield(5);
                break;
            case PlayerSkill.BootsMax:
                gameDataManager.SetUtilsBoots(5);
                break;
            case PlayerSkill.HelmMax:
                gameDataManager.SetUtilsHelmet(5);
                break;
            case PlayerSkill.ShieldMax:
                gameDataManager.SetUtilsShield(5);
                break;
            case PlayerSkill.Boots2:
                gameDataManager.SetUtilsBoots(2);
                break;
            case PlayerSkill.Helm2:
                gameDataManager.SetUtilsHelmet(2);
                break;
            case PlayerSkill.Shield2:
                gameDataManager.SetUtilsShield(2);
                break;
        }
        Debug.Log("Player data using current Charactor: " + gameDataManager.GetCurrentCharacter());
        _playerController.playRandomAnimation(_playerController.clipsActivated);
        _playerController.playRandomAnimationQueued(_playerController.clipsIdle);

        updateShopPageInfo();
    }    

    /// <summary>
    /// Only dialogs opened from the store state are remembered, along with whether the upgrade
    /// panel was open so it can be restored on return.
    /// </summary>
    private void onInPurchaseDialog(GameController.gameState gs)
    {
        if ( gs == GameController.gameState.characterStore )
        {
            Debug.Log("On purchase dialog");
            _isBackFromPurchasePage = true;
            _isBackFromPurchaseWithUpgradePage = _isInUpgradePanel;
        }
    }

    private void onInPurchaseDialogFromStore()
    {
        Debug.Log("On purchase dialog from store");
        _isBackFromPurchasePage = true;
        _isBackFromPurchaseWithUpgradePage = _isInUpgradePanel;
    }

    /// <summary>
    /// Saves the equipped flag for one utility and shows or hides it on the preview model;
    /// equipping also plays an activation clip followed by a queued idle clip. Utility types other
    /// than helmet, boots and shield skip the save but still animate when enabled.
    /// </summary>
    private void enableUtil(UpgradeBtnController.UtilityType utilityType, bool enable)
	{
        Debug.Log("------=============================[Begin - EnableUtil]===================================================");
        Debug.Log(" utilityType " + utilityType + " enable " + enable);
        Debug.Log("------=============================[End - EnableUtil]===================================================");
		switch(utilityType)
		{
            case UpgradeBtnController.UtilityType.Helmet:
			    gameDataManager.SetIsUtilsHelmetEquiped(enable);
			    _playerController.enableHelmet(enable);
                break;
            case UpgradeBtnController.UtilityType.Boots:
			    gameDataManager.SetIsUtilsBootsEquiped(enable);
			    _playerController.enableBoots(enable);
                break;
            case UpgradeBtnController.UtilityType.Shield:
			    gameDataManager.SetIsUtilsShieldEquiped(enable);
			    _playerController.enableShield(enable);
                break;
		}
		
		if (enable)
        {
			_playerController.playRandomAnimation(_playerController.clipsActivated);
			_playerController.playRandomAnimationQueued(_playerController.clipsIdle);
		}
	}
	
	/// <summary>
	/// Plays a random idle only for an unlocked character that is not already in an alternate idle.
	/// </summary>
	public void playCharacterRandomIdle()
	{
		if (gameDataManager.GetCharacterUnlocked(_playerController.playerCharacter)
                && _playerController.isNotPlayingAlternateIdleAnimations())
		{
			_playerController.playRandomIdleAnimation();
		}
	}
	
	/// <summary>
	/// Finds the current index in previewOrder and moves one step forward, wrapping from the last
	/// entry to the first; with 3 entries, index 2 goes to index 0. If the current type is not in
	/// previewOrder nothing happens.
	/// </summary>
	public void switchToNextCharacter()
	{
		for (int i = 0; i < previewOrder.Length; ++i)
		{
			if (_currentSelectedCharType == previewOrder[i])
			{
				if (i == previewOrder.Length - 1)
				{
					switchCharacter(previewOrder[0]);
				}
				else
				{
					switchCharacter(previewOrder[i + 1]);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Mirror of switchToNextCharacter: index 0 wraps to the last entry, any other index moves back
	/// one.
	/// </summary>
	public void switchToPreviousCharacter()
	{
		for (int i = 0; i < previewOrder.Length; ++i)
		{
			if (_currentSelectedCharType == previewOrder[i])
			{
				if (i == 0)
				{
					switchCharacter(previewOrder[previewOrder.Length - 1]);
				}
				else
				{
					switchCharacter(previewOrder[i - 1]);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Both camera methods look up the current type in _characterData, so a character must already
	/// have been selected through switchCharacter.
	/// </summary>
	public void toUpgradeMode()
	{
		cameraController.targetTransform = _characterData[_currentSelectedCharType].camFocusPoint_upgrade;
		cameraController.camMode = CameraController.cameraMode.characterStore_upgrade;
	}
	
	public void toNormalMode()
	{
		cameraController.targetTransform
			= _characterData[_currentSelectedCharType].camFocusPoint;
		cameraController.camMode = CameraController.cameraMode.characterStore;
	}
	
	/// <summary>
	/// The first-time flag is read once at the start, so both branches use its value from before
	/// any tutorial step in this call.
	/// </summary>
	public void enableShop(bool b)
	{
		string currentCharEquipped = gameDataManager.GetCurrentCharacter();
		bool isFirstTimeInStore = gameDataManager.GetIsFirstTimeInCharStore();
		
		if (b)
		{	
			// A recent exit may still have closeShop pending from its one-second Invoke;
			// cancelling it keeps that call from hiding the store that was just reopened.
			CancelInvoke("closeShop");
			
			ui_Camera.enabled = true;
			ui_CameraDetector.enabled = true;
			
			root_objects.SetActive(true);
			root_UI.SetActive(true);	
			
			goBtn.SetActive(true);
				
				
			// Returning from a purchase dialog keeps the character that was being previewed;
			// otherwise the preview starts on the equipped character.
			if (!_isBackFromPurchasePage)
            {
                Debug.Log("current character: " + currentCharEquipped);
				switchCharacter(currentCharEquipped);
			}
            else
            {
                switchCharacter(_currentSelectedCharType);
            }
			
			// On a first visit the upgrade panel opens and the tutorial starts at page 0; the
			// coroutine is started by name so the exit branch can stop it by the same name.
			if (isFirstTimeInStore)
			{
				displayUpgradeWhenLogin();
				_currentTutorPage = 0;
				StartCoroutine("startTutorial");
			}
			else if (_isBackFromPurchaseWithUpgradePage)
			{
				displayUpgradeWhenLogin();
			}
			
			// The return flags apply to one re-entry only.
			_isBackFromPurchasePage = false;
			_isBackFromPurchaseWithUpgradePage = false;
		}
		else
		{
			// The first-time flag is cleared only when the tutorial finishes, so this hides a
			// tutorial left part way through.
			if (isFirstTimeInStore)
			{
				StopCoroutine("startTutorial");
				tutor_UI.SetActive(false);
				tutor_Cam.enabled = false;
			}
			resetUpgrade();
			
			// UI input stops immediately, while the scene objects stay visible for one second
			// before closeShop hides them.
			ui_Camera.enabled = false;
			ui_CameraDetector.enabled = false;
			Invoke("closeShop", 1f);
		}
	}
    
    private void closeShop()
    {
        root_objects.SetActive(false);
        root_UI.SetActive(false);
    }
	
	// Make upgrade menu close when leave shop
	private void resetUpgrade()
	{
		// Acts only when the panel is open, so the hide tween is not replayed on a panel that is
		// already hidden.
		if (_isInUpgradePanel)
		{
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
			enableUpgradePanel(false);
		}
	}

    // Make upgrade menu open if login back
    private void displayUpgradeWhenLogin()
    {
		// The flag is set before enableUpgradePanel, which turns it back off for a locked
		// character; the camera still moves to the upgrade focus point.
		_isInUpgradePanel = true;
		characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.Play(true);
		enableUpgradePanel(true);
		toUpgradeMode();
    }

    /// <summary>
    /// Order matters: initStoreUpgradeBtn can close the upgrade panel for a locked character before
    /// updateCameraMode reads _isInUpgradePanel to choose the camera target.
    /// </summary>
    private void updateShopPageInfo()
    {
        updateCharPrice();
        updateNextPreviousPageBtn();
        updateCurrentPageDisplayText();
        updateLockCharacterIcon();
        initStoreUpgradeBtn();
        updateCameraMode();
    }
	
	private void updateCharPrice()
	{
        // Passing the type tells the buy button which character a click will purchase.
        storeCharacter.updatePriceBtn(_currentSelectedCharType);
        // inviteBtn is optional and is skipped when unassigned.
        if ( inviteBtn != null ) inviteBtn.updatePriceBtn(_currentSelectedCharType);
	}
    
    private void updateCharUpgradeItem()
	{
		for (int i = 0; i < upgradeBtnController.Length; ++i)
		{
			upgradeBtnController[i].initUpgradeBtn();
		}
	}
    
    #region "UPGRADE"
    
    /// <summary>
    /// For a locked character the panel is forced closed whatever b is: the hide tween plays and
    /// both tweens are disabled. For an unlocked one, opening refreshes every upgrade button and
    /// enables only the hide tween, while closing enables only the display tween, so the toggle's
    /// next click plays the opposite animation. In every case the hide tween is set to call
    /// updateCharStoreInputRect on the InputController object when it finishes.
    /// </summary>
    private void enableUpgradePanel(bool b)
    {
		bool isUnlocked = gameDataManager.GetCharacterUnlocked(_currentSelectedCharType);
		
		if (!isUnlocked)
		{
			_isInUpgradePanel = false;
			characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = false;
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = false;
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.callWhenFinished = "updateCharStoreInputRect";
			characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.eventReceiver = InputController.GetInstance().gameObject;
			return;
		}
		
		
		
        if ( b == true )
        {
			_isInUpgradePanel = true;
			updateCharUpgradeItem();
            characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = false;
            characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = true;
        }
        else
        {
			_isInUpgradePanel = false;
            characterStoreUpgradeBtn.uiBtnTween_DisplayUpgrade.enabled = true;
            characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.enabled = false;
        }
		characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.callWhenFinished = "updateCharStoreInputRect";
		characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.eventReceiver = InputController.GetInstance().gameObject;
    }

    /// <summary>
    /// Called by the upgrade toggle button; flips the panel and moves the camera to match.
    /// </summary>
    public void toggleUpgradePanel()
    {	
		enableUpgradePanel(!_isInUpgradePanel);
        updateCameraMode();
    }

    private void updateCameraMode()
    {
		if (_isInUpgradePanel)
		{
			toUpgradeMode();
			return;
		}
		toNormalMode();
    }
    
    /// <summary>
    /// Shows the upgrade button only for unlocked characters and tints it white or grey. For an
    /// unlocked character the current panel state is reapplied, which refreshes the upgrade items
    /// if the panel is open; for a locked one an open panel is hidden.
    /// </summary>
    private void initStoreUpgradeBtn()
	{
		bool isUnlocked = gameDataManager.GetCharacterUnlocked(_currentSelectedCharType);
	    upGradeBtn.SetActive(isUnlocked);
		
		if ( isUnlocked == true )
		{
			characterStoreUpgradeBtn.canClick = true;
			uiLabel_upgrade.color = _unlockedColor;
			uis_upgrade.color = _unlockedColor;
			
			enableUpgradePanel(_isInUpgradePanel);
		}
		else
		{
			characterStoreUpgradeBtn.canClick = false;
			uiLabel_upgrade.color = _lockedColor;
			uis_upgrade.color = _lockedColor;
			
			if (_isInUpgradePanel)
			{
				characterStoreUpgradeBtn.uiBtnTween_HideUpgrade.Play(true);
				enableUpgradePanel(false);
				return;
			}
			enableUpgradePanel(_isInUpgradePanel);
			
		}
	}

	/// <summary>
	/// Hides the general lock sprite, then for a locked character shows the badge for its skill
	/// with the level it grants: Max skills read "Max Lv" and 2 skills read "Lv 2". AllMax and
	/// Magnet have their own badges, and PlayerSkill.None shows the general lock sprite instead.
	/// </summary>
	private void updateLockCharacterIcon()
	{
		bool isUnlocked = gameDataManager.GetCharacterUnlocked(_currentSelectedCharType);
		uis_lockCharacter.gameObject.SetActive(false);

        if (showLockedSkills)
        {
            go_lockAllSkills.SetActive(false);
            go_lockBoots.SetActive(false);
            go_lockHelm.SetActive(false);
            go_lockShield.SetActive(false);
            go_lockMagnet.SetActive(false);
        }
		
		if (!isUnlocked)
		{

            switch (_characterData[_currentSelectedCharType].playerController.skill)
            {
                case PlayerSkill.AllMax:
                    go_lockAllSkills.SetActive(true);
                    break;
                case PlayerSkill.BootsMax:
                    go_lockBoots.SetActive(true);
                    go_lockBoots.GetComponentInChildren<UILabel>().text = "Max Lv";
                    break;
                case PlayerSkill.HelmMax:
                    go_lockHelm.SetActive(true);
                    go_lockHelm.GetComponentInChildren<UILabel>().text = "Max Lv";
                    break;
                case PlayerSkill.ShieldMax:
                    go_lockShield.SetActive(true);
                    go_lockShield.GetComponentInChildren<UILabel>().text = "Max Lv";
                    break;
                case PlayerSkill.Magnet:
                    go_lockMagnet.SetActive(true);
                    break;
                case PlayerSkill.Boots2:
                    go_lockBoots.SetActive(true);
                    go_lockBoots.GetComponentInChildren<UILabel>().text = "Lv 2";
                    break;
                case PlayerSkill.Helm2:
                    go_lockHelm.SetActive(true);
                    go_lockHelm.GetComponentInChildren<UILabel>().text = "Lv 2";
                    break;
                case PlayerSkill.Shield2:
                    go_lockShield.SetActive(true);
                    go_lockShield.GetComponentInChildren<UILabel>().text = "Lv 2";
                    break;
                case PlayerSkill.None:
                    uis_lockCharacter.gameObject.SetActive(true);
                    break;
            }
        }
	}
    
    #endregion
	
	/// <summary>
	/// Arrows stop at the ends instead of wrapping: with 4 characters, position 0 disables
	/// previous, and position 3 gives 3 &lt; 3, which disables next. The colliders follow the
	/// sprites, and inputEvent checks them, so swipes stop at the same ends.
	/// </summary>
	private void updateNextPreviousPageBtn()
	{
		previousBtn.enabled = getCurrentCharacterPos() == 0 ? false : true;
		previousBtnColl.enabled = previousBtn.enabled;
		nextBtn.enabled = getCurrentCharacterPos() < (getTotalCharactersInStore() - 1);
		nextBtnColl.enabled = nextBtn.enabled;
	}
	
	private void updateCurrentPageDisplayText()
	{
		// Shows a one-based page number: position 1 of 4 reads "2/4".
		uiLabel_CharcterPage.text = (getCurrentCharacterPos() + 1).ToString() + "/" + getTotalCharactersInStore().ToString();
	}
	
	/// <summary>
	/// Linear search of previewOrder; returns -1 when the selected type is not in it, which the
	/// page text shows as page 0.
	/// </summary>
	public int getCurrentCharacterPos()
	{
		for (int i = 0; i < previewOrder.Length; ++i)
		{
			if (_currentSelectedCharType == previewOrder[i])
			{
				return i;
			}
		}
		return -1;
	}
	
	public int getTotalCharactersInStore()
	{
		return previewOrder.Length;
	}
	
	public string getCurrentPlayerCharacters()
	{
		return _currentSelectedCharType;
	}

	private void switchCharacter(string charType)
	{	
		// Read before SetCurrentCharacter below, so it holds the character that was equipped
		// before this switch.
		string currentPlayerCharacterEquipped = gameDataManager.GetCurrentCharacter();
        Debug.Log("chartype: " + charType);
        Debug.Log("currentCharacter: " + currentPlayerCharacterEquipped);
        Debug.Log("CharCurrencyType : " + GameCharSceneSetting.GetGameCharSceneSetting().getBuyCharCurrencyType(charType));

		// An unregistered type falls back to the owned character from GameCharSceneSetting when
		// that one is registered; otherwise the selection stays as it was.
		if(!_characterData.ContainsKey(charType))
		{
			Debug.LogWarning("character not registered to shop: " + charType);

            if (_characterData.ContainsKey(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar))
			    switchCharacter(GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar);
			return;
		}

		// Browsing onto an unlocked character also saves it as the current character, and the Go
		// button shows only for unlocked characters.
		if (gameDataManager.GetCharacterUnlocked(charType))
		{
            gameDataManager.SetCurrentCharacter(charType);
			goBtn.SetActive(true);
		}
		else
		{
			goBtn.SetActive(false);
		}


		_currentSelectedCharType = charType;
		_playerController = _characterData[charType].playerController;
		// The preview takes its auto idle setting from this component, and wings are always off in
		// the store.
		_playerController.autoRandomPlayIdle = autoPlayRandomIdleAnimations;
		_playerController.enableWings(false);

		// Only the character that was already equipped shows its upgrades; any other, including
		// one made current just above, has boots, helmet and shield hidden.
		if (currentPlayerCharacterEquipped == charType)
		{
			_playerController.checkAndEnableUpgrades();
		}
		else
		{
			_playerController.enableBoots(false);
			_playerController.enableHelmet(false);
			_playerController.enableShield(false);
		}
		
		_playerController.playRandomAnimation(_playerController.clipsActivated);
		
		updateShopPageInfo();
    }

    #endregion

    #region "TUTORIAL"

	
	/// <summary>
	/// Waits one frame after activating the tutorial UI before showing the first page and enabling
	/// the tutorial camera.
	/// </summary>
	private IEnumerator startTutorial()
	{
		inTutorial = true;
		tutor_UI.SetActive(true);
		yield return null;
		initTutor();
		tutor_Cam.enabled = true;
	}
	
	private void initTutor()
	{
		activeTutor(_currentTutorPage);
	}
	
	/// <summary>
	/// Hides every tutorial page and the shadow highlight.
	/// </summary>
	private void disableTutor()
	{
		for (int i = 0; i < characterStoreTutorData.Length; ++i)
		{
			CharacterStoreTutorData tutorTmp = characterStoreTutorData[i];
			
			tutorTmp.characterTutorPage.SetActive(false);
			if (tt_shadowPage.gameObject.active)
			{
				tt_shadowPage.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Past the last page the tutorial ends: the UI hides and the first-time flag is cleared, which
	/// also lets inputEvent accept swipes. Otherwise only the requested page is active, its tween
	/// replays from the start, and the shadow tween runs from that page's start point to its end
	/// point. With 3 pages, clicks move through 0, 1 and 2, and page 3 ends it.
	/// </summary>
	private void activeTutor(int page)
	{
		if (page >= characterStoreTutorData.Length)
		{
			tutor_UI.SetActive(false);
            inTutorial = false;
			gameDataManager.SetIsFirstTimeInCharStore(false);
			return;
		}
		
		for (int i = 0; i < characterStoreTutorData.Length; ++i)
		{
			CharacterStoreTutorData tutorTmp = characterStoreTutorData[i];
			
			tutorTmp.characterTutorPage.SetActive(i == page);
			if (i == page && tutorTmp.tt_tutor != null)
			{
				tutorTmp.tt_tutor.Reset();
				tutorTmp.tt_tutor.Play(true);
			}
		}
		
		CharacterStoreTutorData currentTutor = characterStoreTutorData[page];
		if (currentTutor.characterShadowStart != null)
		{
			if (!tt_shadowPage.gameObject.active)
			{
				tt_shadowPage.gameObject.SetActive(true);
			}
			tt_shadowPage.from = currentTutor.characterShadowStart;
			tt_shadowPage.to = currentTutor.characterShadowEnd;
			tt_shadowPage.Reset();
			tt_shadowPage.Play(true);
		}
	}
	
	public void clickedTutorNextPage()
	{
		++_currentTutorPage;
		activeTutor(_currentTutorPage);
	}
	
	#endregion

    #region "ACTION"

    /// <summary>
    /// Swipes are ignored outside the store and during the first visit, while the tutorial runs. A
    /// right swipe goes to the previous character and a left swipe to the next, each only when the
    /// matching arrow collider is enabled.
    /// </summary>
    public void inputEvent(InputController.inputAction action)
    {
        if ( gameController.currentGameState != GameController.gameState.characterStore ) return;
        
        bool isFirstTimeInStore = gameDataManager.GetIsFirstTimeInCharStore();
        if ( isFirstTimeInStore ) return;
        
        switch ( action )
        {
        case InputController.inputAction.swipeRight:
            if ( !previousBtnColl.enabled ) return;
            FlurryController.LogEvent("@ Char Store Previous Page Btn");
            GetInstance().switchToPreviousCharacter();
            break;
        case InputController.inputAction.swipeLeft:
            if ( !nextBtnColl.enabled ) return;
            FlurryController.LogEvent("@ Char Store Next Page Btn");
            GetInstance().switchToNextCharacter();
            break;
        }
    }

    #endregion
    
    
}
