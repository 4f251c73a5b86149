/*
 * Drives a game session from the menus through a run to the game-over report. It owns the screen
 * state machine, the per-run counters and the saving of results through GameDataManager. Awake
 * subscribes handlers for shop, ad, platform, coin, powerup and dialog events, and Update advances
 * stamina, score, HUD and the back key each frame. UI buttons arrive at guiEvent, which changes
 * state through changeGameState and sometimes calls itself. TapToStart launches prepareRun, which
 * clears the counters and starts play; the player's death reaches toMissionReport, which credits
 * stats via updateStats. Most counters are properties whose setters raise static events for
 * listeners.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using Evsarix;
using Evsarix.Unity;
using Evsarix.Pushnotification;
using Evsarix.Messaging;
using Evsarix.Virtualgood;
using CYNEVEL;

/// <summary>
/// Scene controller used as a singleton: Awake stores the instance in _Instance, so GetInstance,
/// GetCurrentGameState and the static dialog and debug helpers act on whichever GameController
/// awoke last.
/// </summary>
public class GameController : MonoBehaviour
{
    private const string TAG = "GameController";

    private RoadTutorialController roadTutorialController;

    /// <summary>
    /// Screens of the session state machine. Every state change made by this class goes through
    /// changeGameState, so OnGameStateChanged listeners see each transition; the back key, the HUD
    /// refresh and the score update all branch on this value.
    /// </summary>
    public enum gameState
    {
        startMenu,
        resumeCountDown,
        pauseMenu,
        playing,
        options,
        missions,
        store,
        missionReport,
        gameOver,
        stats,
        IAP,
        characterStore,
        leaderboard,
        facebookList,
        opening,
        dailyBonus,
        notEnoughCoins,
        askForContinue,
        notEnoughGems,

    }

    #region EVENTS

    #endregion

    //--- singleton
    private static GameController _Instance;

    //--- player interface
    [HideInInspector]
    public PlayerController playerController;
    /// <summary>
    /// Root object of the instantiated character prefab; createCharacter destroys it before
    /// building the next one, so only one character object is kept.
    /// </summary>
    private GameObject _playerObject;

    //--- references
    public ChaserController chaserController;
    public GameObject[] characters;
    public Camera ui_GAME_Camera;
    public GameObject floor;
    /// <summary>
    /// Current screen state, starting in startMenu; Update, UpdateScore, UpdateGUI and
    /// checkBackBtnClicked read it every frame.
    /// </summary>
    public gameState currentGameState = gameState.startMenu;

    //--- GUI
    public UILabel gameoverDeathReason;
    public UISprite gameOverDeathPic;
    private UILocalizeWithFont _UILocalizeWithFont_gameoverReason;

    public UISprite puMagnet;
    public UISprite puInvis;
    public UISprite puBoost;
    public TweenColor tc_Magnet;
    public TweenColor tc_Invis;
    public TweenColor tc_Boost;

    /// <summary>
    /// Three parallel pools indexed together by _flyOffCoinIndex: the sprite that flies to the HUD,
    /// its color tween and the tween that plays it. coinEvent indexes all three with the same slot,
    /// so they need the same length.
    /// </summary>
    public List<UISprite> flyOffCoins;
    public List<TweenColor> flyOffCoinsTweenColor;
    public List<UIButtonTween> flyOffCoinsButtonTween;
    public Transform flyOffPos;
    public GameObject missionButton;
    public GameObject p_openingEffect;

    //--- private vars
    private bool _playerInitialised = false;
    /// <summary>
    /// Set while prepareRun is resetting the run; TapToStart checks it so a second tap during
    /// preparation does not start a second coroutine. It is cleared after setupUtils, before the
    /// coroutine's final two-second wait.
    /// </summary>
    private bool _isPreparingRun = false;
    private int _numGamesPlayed = 0;
    // What updateStats already credited for this run (it runs at pause and again at the run's end).
    private bool _runCredited;
    private int _creditedCoins;
    private int _creditedDistance;
    private bool _isShowingAD;
    /// <summary>
    /// Run coins. Every assignment, including += in coinEvent and powerupEvent, raises
    /// OnCoinsChanged with the new total, even when the value did not change; the other counters
    /// below follow the same pattern.
    /// </summary>
    private int _CurrentCoins
    {
        get
        {
            return _currentCoins;
        }
        set
        {
            _currentCoins = value;
            if (OnCoinsChanged != null)
            {
                OnCoinsChanged(_currentCoins);
            }
        }
    }
    private int _CurrentGems
    {
        get
        {
            return _currentGems;
        }
        set
        {
            _currentGems = value;
            if (OnGemsChanged != null)
            {
                OnGemsChanged(_currentGems);
            }
        }
    }
    /// <summary>
    /// Unlike the other counters, the score event fires only when the value changes, and it fires
    /// before the field is stored, so a handler reading currentScore still sees the old score.
    /// UpdateScore assigns this every frame, so the check keeps the event from firing on frames
    /// where nothing changed.
    /// </summary>
    private int _CurrentScore
    {
        get
        {
            return _currentScore;
        }
        set
        {
            if (OnScoreChanged != null && _currentScore != value)
            {
                OnScoreChanged(value);
            }
            _currentScore = value;
        }
    }
    private int _CurrentDistanceRun
    {
        get
        {
            return _currentDistanceRun;
        }
         
        set
        {
            _currentDistanceRun = value;
            if (OnDistanceChanged != null)
            {
                OnDistanceChanged(_currentDistanceRun);
            }

        }
    }
    private int _CoinsToNextStarSegment
    {
        get
        {
            return _coinsToNextStarSegment;
        }
        set
        {
           
            _coinsToNextStarSegment = value;
            if (OnCoinsToNextStarSegmentChanged != null)
            {
                OnCoinsToNextStarSegmentChanged(_coinsToNextStarSegment);
            }

        }
    }
    private int _StarSegmentLevel
    {
        get
        {
            return _starSegmentLevel;
        }
        set
        {
            
            _starSegmentLevel = value;
            if (OnStarSegmentLevelChanged != null)
            {
                OnStarSegmentLevelChanged(_starSegmentLevel);
            }
        }
    }
    private int _NormalCoinsCollected
    {
        get
        {
            return _normalCoinsCollected;
        }
        set
        {
            
            _normalCoinsCollected = value;
            if (OnNormalCoinsCollectedChanged != null)
            {
                OnNormalCoinsCollectedChanged(_normalCoinsCollected);
            }
        }
    }
    private int _NumCoinsUsedInThisRound
    {
        get
        {
            return _numCoinsUsedInThisRound;
        }
        set
        {
            _numCoinsUsedInThisRound = value;
            if (OnNumCoinsUsedInThisRoundChanged != null)
            {
                OnNumCoinsUsedInThisRoundChanged(_numCoinsUsedInThisRound);
            }
        }
    }
    private int _AchievedMissionCount
    {
        get
        {
            return _achievedMissionCount;
        }
        set
        {
            _achievedMissionCount = value;

            if (OnAchievedMissionsChanged != null)
            {
                OnAchievedMissionsChanged(_achievedMissionCount);
            }
        }
    }

    /// <summary>
    /// Remaining stamina for the run, public so other components can read and set it; each set
    /// raises OnStaminaChanged. Update drains it while playing and kills the player once it falls
    /// below zero.
    /// </summary>
    public float _CurrentStamina
    {
        get
        {
            return _currentStamina;
        }
        set
        {
            _currentStamina = value;

            if (OnStaminaChanged != null)
            {
                OnStaminaChanged(value);
            }
        }
    }

    /// <summary>
    /// Last GUI event handled. guiEvent assigns it before its switch, so OnGUIEvent listeners hear
    /// each event, including those from guiEvent's nested calls, before the state change the event
    /// causes.
    /// </summary>
    private GuiEvents.GuiEventType _GUIEvent
    {
        get
        {
            return _guiEvent;
        }
        set
        {

            _guiEvent = value;
            if (OnGUIEvent != null)
            {
                OnGUIEvent(_guiEvent);
            }

        }
    }

    public bool isUtilButtonPressed
    {
        get;
        set;
    }
    public bool playerInitialised
    {
        get
        {
            return _playerInitialised;
        }
    }


    public Vector3 puMagnetScale
    {
        get
        {
            return _puMagnetScale;
        }
    }

    public Vector3 puInvisScale
    {
        get
        {
            return _puInvisScale;
        }
    }

    public Vector3 puBoostScale
    {
        get
        {
            return _puBoostScale;
        }
    }

    public int currentCoins
    {
        get
        {
            return _CurrentCoins;
        }
    }
    public int currentScore
    {
        get
        {
            return _CurrentScore;
        }
    }
    public int starSegmentLevel
    {
        get
        {
            return _StarSegmentLevel;
        }
    }

    /// <summary>
    /// One plus the missions achieved so far as stored by GameDataManager; prepareRun copies it
    /// into _AchievedMissionCount, which UpdateScore uses as the score multiplier. For example 2
    /// stored missions give a multiplier of 3.
    /// </summary>
    public int currentMultiplier
    {
        get
        {
            return (1 + gameDataManager.GetAchievedMissionCount());
        }
    }
    public bool ahead1000Active
    {
        get;
        set;
    }
    public bool ahead2500Active
    {
        get;
        set;
    }

    /// <summary>
    /// Helmet health, set in setupUtils to the number of owned helmets when a helmet is equipped
    /// and to 0 otherwise; each set raises OnHealthHelmChanged. HealthShield and HealthBoots follow
    /// the same rule.
    /// </summary>
    public float HealthHelm
    {
        get
        {
            return healthHelm;
        }
        set
        {
            healthHelm = value;
            if (OnHealthHelmChanged != null)
            {
                OnHealthHelmChanged(healthHelm);
            }
        }
    }
    public float HealthShield
    {
        get
        {
            return healthShield;
        }
        set
        {
            healthShield = value;
            if (OnHealthShieldChanged != null)
            {
                OnHealthShieldChanged(healthShield);
            }
        }
    }
    public float HealthBoots
    {
        get
        {
            return healthBoots;
        }
        set
        {
            healthBoots = value;
            if (OnHealthBootsChanged != null)
            {
                OnHealthBootsChanged(healthBoots);
            }
        }
    }


    public bool isAheadUsed
    {
        get;
        set;
    }

    public int numResurrectUsed
    {
        get;
        set;
    }

    public int numStumbles
    {
        get;
        set;
    }

    public int numPowerupsCollected
    {
        get;
        set;
    }

    public int AchievedMissionsCount
    {
        get
        {
            return _achievedMissionCount;
        }
    }

    /// <summary>
    /// Localization key shown as the game-over reason; UpdateGUI localizes it every frame in
    /// gameOver and toMissionReport replaces it from getDeathReasonDescriptionKey.
    /// </summary>
    private string _deathMessageKey = "gameover_generic_1";
    private MissionsController.MissionList _lastAchievedMission = MissionsController.MissionList.NONE;

    /// <summary>
    /// Star level at the previous coin pickup; coinEvent compares against it so
    /// OnComboBonusRequirementChanged fires only when the level moved. Starting at -1 makes the
    /// first pickup after launch always fire it; prepareRun does not reset it.
    /// </summary>
    private int _lastStarSegmentLevel = -1;

    /// <summary>
    /// Upgrade levels copied from GameDataManager by UpdateSnapshotPowerups at the start of each
    /// run. coinEvent and powerupEvent read these copies, so upgrades bought after the snapshot
    /// take effect only at the next run.
    /// </summary>
    public static int PowerupMagnet;
    public static int PowerupMagaCoin;
    public static int PowerupInvisibility;
    public static int PowerupBoost;
    public static int PowerupCoinsValue;
    private int _currentDistanceRun;
    private int _currentScore = 0;
    private int _currentCoins = 0;
    private int _currentGems = 0;
    private float _currentStamina = 0;
    private int _coinsToNextStarSegment = 0;
    private int _starSegmentLevel = 0;
    /// <summary>
    /// How many times each star combo level was reached this run; UpdateScore multiplies each count
    /// by comboGetBonusScore at the same index.
    /// </summary>
    private int _starLevel1Count = 0;
    private int _starLevel2Count = 0;
    private int _starLevel3Count = 0;
    private int _normalCoinsCollected = 0;
    private int _numCoinsUsedInThisRound = 0;
    public int numCoinsUsedLastRound = 0;
    /// <summary>
    /// Countdown values for the ahead buttons' visibility. updateUtils drains them at 0.2 per
    /// second and raises the matching visible(false) event when one reaches zero, so a value of 1
    /// lasts five seconds.
    /// </summary>
    private float _ahead1000Visible = 0f;
    private float _ahead2500Visible = 0f;
    private string _cellMessage;
    /// <summary>
    /// Fade value for the current cell message: playerEvent sets it to 1 and Update lowers it by
    /// 0.25 per second, so it reaches zero after four seconds.
    /// </summary>
    private float _cellMessageFade = 0f;
    private AudioSource _music;

    private Vector3 _puMagnetScale;
    private Vector3 _puInvisScale;
    private Vector3 _puBoostScale;
    /// <summary>
    /// Next slot in the fly-off coin pool; coinEvent advances it before use and wraps it to 0 at
    /// the pool size.
    /// </summary>
    private int _flyOffCoinIndex = 0;

    private Mission _mission;
    private float _missionDisplayTimeOut = 0f;
    private int _achievedMissionCount;

    public ParticleSystem ps_SliderBarStar;
    public ParticleSystem ps_SliderBarStarLayout;
    /// <summary>
    /// Seconds the combo slider sparkle keeps emitting; each coin pickup sets it to 0.5 and
    /// sliderBarEffChecking counts it down.
    /// </summary>
    float coinSliderBarEffTimeRemain = 0;

    public Transform tran_StarUpgrade;
    public GameObject[] go_StarUpgradeEff;
    /// <summary>
    /// Both arrays are read at indices 1 to 3, one entry per star level, so each needs at least
    /// four entries. comboBonusRequirement[n] is the coins needed to reach, or at level 3 to
    /// repeat, level n; comboGetBonusScore[n] is the score added each time level n is reached.
    /// </summary>
    public int[] comboGetBonusScore;
    public int[] comboBonusRequirement;

    public UIButtonTween uibt_ComboScoreAdd;
    public TweenColor tc_ComboScoreAdd;
    public TweenTransform tt_ComboScoreAdd;
    public TweenScale ts_ComboScoreAdd;
    public UILabel uiLabel_ComboSoreAdd;

    public bool isRestartingGame = false;

    private bool _isFadingOutMusic = false;
    private bool _isFadingInMusic = false;

    /// <summary>
    /// _numOfThemePerGame counts themes completed in the current run and is reported to analytics
    /// in toMissionReport; _numOfRunPerSession counts runs started and is cleared when the app
    /// loses focus.
    /// </summary>
    private int _numOfThemePerGame = 0;
    private int _numOfRunPerSession = 0;

    /// <summary>
    /// Continues bought in the current run; getContinuePrice grows with it and TapToStart resets it
    /// to 0.
    /// </summary>
    private int _continuousTimes;

    /// <summary>
    /// Inspector settings for continuing after death: the currency type and base price used by
    /// getContinuePrice, and alwaysContinue, which lets canContinue pass without checking the
    /// balance.
    /// </summary>
    public int numOfGameToShowTakeOver = 1;
    public CurrencyType continueCurrencyType;
    public int continuePrice = 100;
    public bool alwaysContinue = false;
    public bool hasResumeCountdown = false;
    public UITweener d_resumeTween;
    public bool checkEnergy = true;
    public GameObject NotEnoughEnergySet_hasVideo;
    public GameObject NotEnoughEnergySet_noVideo;

    public bool checkStamina = true;

    //--- free gift
    public GameObject freeGiftButton;
    public UISlicedSprite freeGiftCoinIcon;
    public ParticleSystem coinSmoke;
    public GameObject earnCoinButton;
    public GameObject luckyDrawButton;
    public Transform winPrizeButton;

    /// <summary>
    /// Counts mission reports; toMissionReport increments it and the FreeGift GUI event picks a
    /// reward from its value modulo 4.
    /// </summary>
    private int freeGiftCount = 0;

    private bool usedEarnCoin = false;
    public bool isAlreadyWatchEarnCoinAd = false;

    private GuiEvents.GuiEventType _guiEvent;

    /// <summary>
    /// Stack of screens the IAP screen was opened from. The IAP event pushes the state it leaves,
    /// without duplicates and never the not-enough dialog states, and ToPreviousState reads and
    /// removes the top entry to return there.
    /// </summary>
    private List<gameState> _previousIAPRoutineState = new List<gameState>();

    /// <summary>
    /// Static so the static helpers (currency popups, askForRanking, UpdateSnapshotPowerups) can
    /// reach it; it is assigned in Awake, so those helpers need an awakened instance first.
    /// </summary>
    private static GameDataManager gameDataManager;
    private ShopManager shopManager;
    private HeyzapController heyzapController;
    public bool blockBackBtn = false;
    private EvsarixManager evsarixManager;

    private float healthHelm;
    private float healthShield;
    private float healthBoots;

    private string _nextThemeName = string.Empty;

    #region event

    /// <summary>
    /// All events are static: subscribers attach to the type rather than an instance, so they stay
    /// attached until they remove themselves. Each is raised only after a null check.
    /// </summary>
    public static event Action OnInPurchaseDialogFromCharStore;
    public static event Action<gameState> OnInPurchaseDialog;
    public static event Action<int> OnGameFinishedDistance;
    public static event Action<gameState, gameState> OnGameStateChanged;
    public static event Action OnPrepareRun;
    public static event Action OnGameStarted;
    public static event Action<int> OnNewHighscore;
    public static event Action<float> OnComboBonusRequirementChanged;
    public static event Action<int> OnCoinsToNextStarSegmentChanged;
    public static event Action<int> OnCoinsChanged;
    public static event Action<int> OnGemsChanged;
    public static event Action<int> OnScoreChanged;
    public static event Action<int> OnAchievedMissionsChanged;
    public static event Action<int> OnDistanceChanged;
    public static event Action<int> OnStarSegmentLevelChanged;
    public static event Action<int> OnNormalCoinsCollectedChanged;
    public static event Action<int> OnNumCoinsUsedInThisRoundChanged;
    public static event Action<float> OnHealthHelmChanged;
    public static event Action<float> OnHealthShieldChanged;
    public static event Action<float> OnHealthBootsChanged;
    public static event Action<bool> OnAhead1000Visible;
    public static event Action<bool> OnAhead2500Visible;
    public static event Action<bool> OnResurrectVisible;
    public static event Action<float> OnStaminaChanged;
    public static event Action OnGameInit;
    public static event Action OnDailyBonusOpenButtonPressed;
    public static event Action<GuiEvents.GuiEventType> OnGUIEvent;
    public static event Action<bool> OnHideShowAhead1000;
    public static event Action<bool> OnHideShowAhead2500;
    public static event Action<bool> OnHideShowResurrect;


    #endregion

    #region UNITY_METHOD

    /// <summary>
    /// Editor context menu helpers: wipe all PlayerPrefs, or grant currency or gems through
    /// GameDataManager.
    /// </summary>
    [ContextMenu("Delete All Saves")]
    void ResetAll()
    {
        PlayerPrefs.DeleteAll();
    }

    [ContextMenu("Add Coins")]
    void addCoins()
    {
        gameDataManager.UpdateCurrency(50000);
    }

    [ContextMenu("Add 10 Gems")]
    void addGems10()
    {
        gameDataManager.UpdateGem(10);
    }

    [ContextMenu("Add 100 Gems")]
    void addGems100()
    {
        gameDataManager.UpdateGem(100);
    }

    /// <summary>
    /// Losing focus during a run credits the run so far and pauses it, and clears the per-session
    /// run count. Regaining focus switches the energy panels, pays a pending ad reward and resyncs
    /// the powerup icons.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        int currency = gameDataManager.GetCurrency();

        if (hasFocus)
        {
            if (currentGameState == gameState.gameOver)
            {
                if (isAlreadyWatchEarnCoinAd == false)
                {

                }
            }

            // If the add-energy view is on top when focus returns, it is switched to the panel
            // without the video option, as Start and the AddEnergy event also do.
            if (MenuController.GetInstance().GetTopView() == UIViewType.AddEnergy)
            {
                NotEnoughEnergySet_hasVideo.SetActive(false);
                NotEnoughEnergySet_noVideo.SetActive(true);
            }

            // The flag is cleared before the 500 coins are credited, so a second focus event does
            // not pay the same reward again.
            if (HardcodeAdController.isPendingAdReward)
            {
                Debug.Log("Get Reward");
                HardcodeAdController.isPendingAdReward = false;
                onIAPMoneyReceived(500,string.Empty);
            }
            SetGUIStates();
        }
        else
        {

            // updateStats runs before the pause so the run so far is saved even if the app is
            // closed while away; the credit fields keep the later end-of-run call from counting it
            // twice.
            if (currentGameState == gameState.playing)
            {
                updateStats();
                changeGameState(gameState.pauseMenu);
            }
            _numOfRunPerSession = 0;
        }

    }

    /// <summary>
    /// Caches the manager singletons before subscribing, because addListener attaches to
    /// shopManager, heyzapController and evsarixManager directly; only evsarixManager is
    /// null-checked there.
    /// </summary>
    void Awake()
    {
        gameDataManager = GameDataManager.GetInstance();
        shopManager = ShopManager.GetInstance();
        heyzapController = HeyzapController.GetInstance();
        evsarixManager = EvsarixManager.GetInstance();
        roadTutorialController = RoadTutorialController.GetInstance();

        _Instance = this;
        addListener();

    }

    /// <summary>
    /// Detaches every handler addListener attached, plus the player event attached by initialise,
    /// so the static events stop calling this controller once it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        removeListener();
    }


    /// <summary>
    /// Startup order: the scene's owned character is marked unlocked before createCharacter reads
    /// the current character, the powerup icons' original scales are cached, and OnGameInit is
    /// raised once the player and helper components exist.
    /// </summary>
    void Start()
    {

        Localization local = Localization.instance;

        Debug.Log(local.Get("You've received"));
        SetGUIStates();
        _numOfThemePerGame = 0;
        // An AudioController is added only when none exists on this object or its children, so one
        // supplied by the prefab is kept.
        if (this.GetComponentInChildren<AudioController>() == null)
        {
            this.gameObject.AddComponent<AudioController>();
        }

        string currentChar = GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar;
        gameDataManager.SetCharacterUnlocked(currentChar, true);
        Debug.Log("set char unlocked: " + currentChar);
        createCharacter();
        // Original icon scales, exposed read-only through puBoostScale, puInvisScale and
        // puMagnetScale.
        _puBoostScale = puBoost.transform.localScale;
        _puInvisScale = puInvis.transform.localScale;
        _puMagnetScale = puMagnet.transform.localScale;
        // A PPAController child is created only if none exists yet.
        if (GetComponentInChildren<PPAController>() == null)
        {
            GameObject ppaObject = new GameObject("PPAController");
            ppaObject.AddComponent<PPAController>();
            ppaObject.transform.parent = this.transform;
        }
        if (OnGameInit != null)
        {
            OnGameInit();
        }
        NotEnoughEnergySet_hasVideo.SetActive(false);
        NotEnoughEnergySet_noVideo.SetActive(true);

        // Only logs the installation id reported by the platform manager.
        GetInstallationId();
    }


    /// <summary>
    /// Per-frame work in order: one-time player setup, message fade, HUD coins and game-over text,
    /// score recompute, ahead timers, back key, background color easing, and last the stamina drain
    /// during play.
    /// </summary>
    void Update()
    {



        // Does work only once, on the first frame where both the player and the road exist.
        initialise();

        if (_cellMessageFade>0f)
        {
            _cellMessageFade -= (Time.deltaTime*0.25f);
        }


        UpdateGUI();

        // The score is rebuilt after UpdateGUI from counters that coin, powerup and player events
        // changed since the previous frame.
        UpdateScore();
        updateUtils();

        checkBackBtnClicked();

        updateThemeChange();

        //---

        if (checkStamina && currentGameState == GameController.gameState.playing)
        {

            // Drain is skipped in both tunnel cell types and once stamina is negative; the second
            // guard means killPlayer is called only on the frame stamina first drops below zero.
            if (_CurrentStamina >= 0 && playerController.currentCell.type != RoadCell.cellType.I_Tile_TunnelInterior && playerController.currentCell.type != RoadCell.cellType.I_Tile_Tunnel)
            {
                // For example with a drain of 2 per second at 60 frames per second, each frame
                // removes about 0.033.
                _CurrentStamina -= Time.deltaTime * GlobalSettings.GetInstance().staminaDrainPerSecond;
                if (_CurrentStamina < 0)
                {
                    playerController.killPlayer(PlayerController.playerCollisionResult.noStamina);
                }

            }

        }

    }
#endregion

    #region PUBLIC_METHOD
    public int GetGamesPlayed()
    {
        return _numGamesPlayed;
    }

    /// <summary>
    /// Adds to the run gem counter and raises OnGemsChanged; updateStats does not save this
    /// counter.
    /// </summary>
    public void AddCurrentGems(int i)
    {
        _CurrentGems += i;
    }

    /// <summary>
    /// Adds to the run coin counter; the next updateStats credits the added amount to saved
    /// currency.
    /// </summary>
    public void AddCurrentCoins(int i)
    {
        _CurrentCoins += i;
    }

    /// <summary>
    /// Copies each powerup upgrade level into the static snapshot fields; prepareRun calls it
    /// before the run counters are reset.
    /// </summary>
    public static void UpdateSnapshotPowerups()
    {
        PowerupMagnet = gameDataManager.GetPowerupMagnet();
        PowerupMagaCoin = gameDataManager.GetPowerupMegaCoin();
        PowerupBoost = gameDataManager.GetPowerupBoost();
        PowerupCoinsValue = gameDataManager.GetPowerupCoinValues();
        PowerupInvisibility = gameDataManager.GetPowerupInvisibility();
    }

    /// <summary>
    /// Mission unlock handler: clears the achievement-sent flag in saved data and raises the live
    /// multiplier by one. UpdateScore rebuilds the whole score from it each frame, so the raise
    /// applies to the run so far; with a base of 500, going from 2 to 3 moves the score from 1000
    /// to 1500.
    /// </summary>
    public void unlockMission(MissionsController.MissionList mission)
    {
        gameDataManager.SetLastTimeHaveSentAchievement(false);
        _AchievedMissionCount++;
    }

    /// <summary>
    /// Consumes one stored ahead1000 item: hides its button, sets the ahead flags, shows the boost
    /// icon, starts the boost, decrements the saved count and tells the player a Boost powerup was
    /// picked. boost2500 does the same with the ahead2500 count.
    /// </summary>
    public void boost1000()
    {
        if (OnHideShowAhead1000 != null)
        {
            OnHideShowAhead1000(false);
        }

        ahead1000Active = true;
        isAheadUsed = true;
        puBoost.gameObject.SetActive(true);
        playerController.startBoost();
        gameDataManager.UpdateUtilsAhead1000(-1);
        playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_consumable"));
        playerController.pickPowerup(PowerupsController.PowerupType.Boost);
    }

    public void boost2500()
    {
        if (OnHideShowAhead2500 != null)
        {
            OnHideShowAhead2500(false);
        }

        ahead2500Active = true;
        isAheadUsed = true;
        puBoost.gameObject.SetActive(true);
        playerController.startBoost();
        gameDataManager.UpdateUtilsAhead2500(-1);
        playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_consumable"));
        playerController.pickPowerup(PowerupsController.PowerupType.Boost);
    }

    /// <summary>
    /// Consumes one stored resurrect item: hides its button, gives the player wings, decrements the
    /// saved count and counts the use for this run.
    /// </summary>
    public void resurrect()
    {
        if (OnHideShowResurrect != null)
        {
            OnHideShowResurrect(false);
        }

        playerController.enableWings(true);
        playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_consumable"));

        gameDataManager.UpdateUtilsResurrect(-1);
        numResurrectUsed++;
    }

    public void utilButtonPressed(bool isPressed)
    {
        isUtilButtonPressed = isPressed;
    }

    #region event func

    /// <summary>
    /// Static handler for dialog buttons: compares the pressed button's text with the localized
    /// quit-confirm text and quits only while the game is in the start menu; any other text is
    /// treated as cancel.
    /// </summary>
    public static void onDialogClicked(string option)
    {

        Localization localization = Localization.instance;

        // This is the text that is stored in the Localize component on the popup button you pressed
        if (option == localization.Get(AppConfigController.GetCurrentAppConfig().quitAppConfirmText))
        {
            // The method is static, so the state is read through _Instance and needs an awakened
            // instance.
            switch (_Instance.currentGameState)
            {

                case gameState.startMenu:
                    Application.Quit();
                    break;
            }
        }
        else
        {
            // they pressed cancel
        }


    }
    /// <summary>
    /// Shows the received-energy popup; the amount is only displayed here, not credited.
    /// </summary>
    private static void onEnergyReceived(int amount)
    {
        Localization localization = Localization.instance;
        MenuController.ShowPopUP(localization.Get("You've received ") + amount + " Energy!");
    }

    /// <summary>
    /// Credits the amount to saved currency first, then shows a localized popup; a non-empty msg is
    /// added on its own line, so the debug helpers' "debug" appears under the amount.
    /// </summary>
    private static void onIAPMoneyReceived(int amount, string msg)
    {
        gameDataManager.UpdateCurrency(amount);
        Localization localization = Localization.instance;
        MenuController.ShowPopUP(localization.Get("You've received") + " " + amount + " " + localization.Get("Coins") + "!" + (string.IsNullOrEmpty(msg) ? string.Empty : "\n" + msg));
    }

    /// <summary>
    /// Gem version: the plural key is chosen only when amount is above 1, so 0 and 1 both use the
    /// singular.
    /// </summary>
    public static void onIAPGemReceived(int amount, string msg)
    {
        gameDataManager.UpdateGem(amount);
        Localization localization = Localization.instance;

        MenuController.ShowPopUP(localization.Get("You've received") + " " + amount + " " + (amount > 1 ? localization.Get("Gems") : localization.Get("Gem")) + "!" + (string.IsNullOrEmpty(msg) ? string.Empty : "\n" + msg));
    }

    #endregion
#endregion
    #region PRIVATE_METHOD
    /// <summary>
    /// Eases the camera background and fog toward the active road theme's color. Lerping by
    /// deltaTime closes about 1.7% of the gap per frame at 60 frames per second, roughly two thirds
    /// per second, so a theme change blends in instead of cutting.
    /// </summary>
    void updateThemeChange()
    {
        Camera.mainCamera.backgroundColor = Color.Lerp(Camera.mainCamera.backgroundColor,
                                                       RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].backGroundColor,
                                                       Time.deltaTime);
        RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor,
                                             RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].backGroundColor,
                                             Time.deltaTime);
    }

    /// <summary>
    /// Replaces the playable character: the old controller is unhooked and dropped and its object
    /// destroyed, then the prefab for GameDataManager's current character is instantiated, linked
    /// back to this controller and given its upgrades.
    /// </summary>
    void createCharacter()
    {
        Debug.Log("<color=red>-------------=============== createCharacter ==============--------------------- </color>");

        if (playerController != null)
        {
            playerController.UnHook();
            playerController = null;
        }

        // Destroy takes effect at the end of the frame, so the old object still exists alongside
        // the new one for the rest of this frame.
        if (_playerObject != null)
        {
            Destroy(_playerObject);
        }

        string character = gameDataManager.GetCurrentCharacter();

        _playerObject = instantiateCharacter(character);
        playerController = (PlayerController)_playerObject.transform.GetComponent(typeof(PlayerController));
        playerController.gameController = this;
        // initialise does not rerun for a new character because _playerInitialised stays true, so
        // callers such as the MainMenu event reset the new player themselves.
        playerController.checkAndEnableUpgrades();
    }

    /// <summary>
    /// Returns a new instance of the first prefab whose PlayerController.playerCharacter equals the
    /// name, and the first prefab when none matches. Every prefab in characters needs a
    /// PlayerController for the lookup to work.
    /// </summary>
    GameObject instantiateCharacter(string character)
    {


        GameSeries curStyle = GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType();

        foreach (GameObject obj in characters)
        {
            if (obj.GetComponent<PlayerController>().playerCharacter == character)
            {
                //--- newly implemented UI char selection, no need for additional SeriesIndex 
                return (GameObject)Instantiate(obj);
            }
        }
        // just instantiate the first character
        if (characters.Length == 0)
        {
            Debug.LogError("GameController does not contain any characters");
        }
        return (GameObject)Instantiate(characters[0]);
    }

    /// <summary>
    /// One-time hookup: once the road controller reports initialized, resets the player and
    /// subscribes playerEvent. Update calls this every frame until then.
    /// </summary>
    void initialise()
    {
        if (playerController != null)
        {
            if (!_playerInitialised && RoadController.GetInstance().initialized)
            {
                playerController.reset();
                PlayerController.PlayerEvent += playerEvent;
                _playerInitialised = true;
            }
        }
    }

    /// <summary>
    /// During play, moves each fly-off coin toward flyOffPos, or to a fixed local point when
    /// flyOffPos is unset, while shrinking it; in gameOver it refreshes the localized death reason.
    /// </summary>
    void UpdateGUI()
    {
        if (currentGameState == gameState.playing)
        {
            sliderBarEffChecking();

            for (int i = 0; i < flyOffCoins.Count; i++)
            {
                // Slerp by deltaTime * 5 covers about 8% of the remaining distance per frame at 60
                // frames per second, so coins ease in rather than move at a constant speed; the
                // scale shrinks at half that rate.
                if (flyOffPos != null)
                    flyOffCoins[i].transform.position = Vector3.Slerp(flyOffCoins[i].transform.position, flyOffPos.position, Time.deltaTime * 5);
                else
                    flyOffCoins[i].transform.localPosition = Vector3.Slerp(flyOffCoins[i].transform.localPosition, new Vector3(35f, 375f, -1f), Time.deltaTime * 5);
                flyOffCoins[i].transform.localScale = Vector3.Slerp(flyOffCoins[i].transform.localScale, Vector3.zero, Time.deltaTime * 2.5f);
            }
        }

        if (currentGameState == gameState.gameOver)
        {
            Localization localization = Localization.instance;
            gameoverDeathReason.text = localization.Get(_deathMessageKey);
        }

    }

    /// <summary>
    /// Both slider particle systems emit 5 per second while the timer from the last coin runs and
    /// stop once it expires.
    /// </summary>
    void sliderBarEffChecking()
    {
        if (coinSliderBarEffTimeRemain > 0)
        {
            coinSliderBarEffTimeRemain -= Time.deltaTime;
            ps_SliderBarStarLayout.emissionRate = 5;
            ps_SliderBarStar.emissionRate = 5;
        }
        else
        {
            ps_SliderBarStarLayout.emissionRate = 0;
            ps_SliderBarStar.emissionRate = 0;
        }
    }

    /// <summary>
    /// Run-start setup of consumables and equipment: clears the ahead flags and wings, shows each
    /// consumable button only when its stored count is positive, then sets each equipment health
    /// from its stored count when that piece is equipped.
    /// </summary>
    void setupUtils()
    {
        ahead1000Active = false;
        ahead2500Active = false;
        playerController.enableWings(false);

        int utilsAhead1000 = gameDataManager.GetUtilsAhead1000();
        int utilsAhead2500 = gameDataManager.GetUtilsAhead2500();
        int utilsRessurect = gameDataManager.GetUtilsResurrect();

        if (utilsAhead1000 > 0)
        {
            if (OnHideShowAhead1000 != null)
            {
                OnHideShowAhead1000(true);
            }
        }
        else
        {
            if (OnHideShowAhead1000 != null)
            {
                OnHideShowAhead1000(false);
            }
        }

        if (utilsAhead2500 > 0)
        {
            if (OnHideShowAhead2500 != null)
            {
                OnHideShowAhead2500(true);
            }
        }
        else
        {
            if (OnHideShowAhead2500 != null)
            {
                OnHideShowAhead2500(false);
            }
        }

        if (utilsRessurect > 0)
        {
            if (OnHideShowResurrect != null)
            {
                OnHideShowResurrect(true);
            }
        }
        else
        {
            if (OnHideShowResurrect != null)
            {
                OnHideShowResurrect(false);
            }
        }

        Debug.Log("GameController<color=red>---------==============================[setupUtils - Begin]===================================-----------------------</color>");

        Debug.Log(" utilsAhead1000: " + utilsAhead1000);
        Debug.Log(" utilsAhead2500: " + utilsAhead2500);
        Debug.Log(" utilsRessurect: " + utilsRessurect);

        Debug.Log("GameController<color=red>---------==============================[setupUtils - End]===================================-----------------------</color>");

        playerController.enableHelmet(false);
        playerController.enableShield(false);
        playerController.enableBoots(false);

        int utilsHelmet = gameDataManager.GetUtilsHelmet();
        bool isHelmetEquiped = gameDataManager.GetIsUtilsHelmetEquiped();
        int utilsShield = gameDataManager.GetUtilsShield();
        bool isShieldEquiped = gameDataManager.GetIsUtilsShieldEquiped();
        int utilsBoots = gameDataManager.GetUtilsBoots();
        bool utilsBootsEquiped = gameDataManager.GetIsUtilsBootsEquiped();

        // Health equals the stored count, so 3 equipped helmets give HealthHelm 3; none or
        // unequipped gives 0 and the model stays hidden.
        if (utilsHelmet > 0 && isHelmetEquiped)
        {
            HealthHelm = (1 * utilsHelmet);
            playerController.enableHelmet(true);
        }
        else
        {
            HealthHelm = 0;
        }
        if (utilsShield > 0 && isShieldEquiped)
        {
            HealthShield = (1 * utilsShield);
            playerController.enableShield(true);
        }
        else
        {
            HealthShield = 0;
        }
        if (utilsBoots > 0 && utilsBootsEquiped)
        {
            HealthBoots = (1 * utilsBoots);
            playerController.enableBoots(true);
        }
        else
        {
            HealthBoots = 0;
        }
    }

    /// <summary>
    /// Counts down the ahead visibility timers; the false event fires once, on the frame a timer
    /// reaches zero or below.
    /// </summary>
    void updateUtils()
    {
        if (_ahead1000Visible > 0f)
        {
            _ahead1000Visible -= Time.deltaTime * 0.2f;
            if (_ahead1000Visible <= 0f)
            {
                if (OnAhead1000Visible != null)
                {
                    OnAhead1000Visible(false);
                }
            }
        }
        if (_ahead2500Visible > 0f)
        {
            _ahead2500Visible -= Time.deltaTime * 0.2f;
            if (_ahead2500Visible <= 0f)
            {
                if (OnAhead2500Visible != null)
                {
                    OnAhead2500Visible(false);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole score each frame of a live run rather than adding to it: multiplier times
    /// (distance + 5 per coin + combo bonus per star level reached + 500 per 100 normal coins + 25
    /// per powerup). Nothing changes while the player is dying or dead, so the score freezes at
    /// death.
    /// </summary>
    void UpdateScore()
    {
        if (currentGameState == gameState.playing && playerController.currentAction != PlayerController.playerAction.dead && playerController.currentAction != PlayerController.playerAction.dying)
        {
            int multi = _AchievedMissionCount;
            int dist = _CurrentDistanceRun;
            int coins = _CurrentCoins;
            int starLevel1 = _starLevel1Count;
            int starLevel2 = _starLevel2Count;
            int starLevel3 = _starLevel3Count;
            // Integer division: 250 normal coins give a box bonus of 2, and 99 give 0.
            int boxBonus = _NormalCoinsCollected / 100;
            int powerups = numPowerupsCollected;
            int score = _CurrentScore;

            // Example: multiplier 2, distance 300, 40 coins, no stars, 40 normal coins and 1
            // powerup give 2 * (300 + 200 + 0 + 25) = 1050.
            _CurrentScore = (multi) * ((dist) + 5 * (coins) + comboGetBonusScore[1] * (starLevel1) + comboGetBonusScore[2] * (starLevel2) + comboGetBonusScore[3] * (starLevel3) + 500 * (boxBonus) + 25 * (powerups));
        }
    }

    /// <summary>
    /// Handles Escape, which Unity also reports for the Android back button. An open popup is
    /// closed first and takes the press; otherwise the press is ignored while blockBackBtn is set,
    /// while a view other than None, Update or Pause is on top, or while an ad shows, and is
    /// otherwise routed by game state.
    /// </summary>
    void checkBackBtnClicked()
    {
        bool popUpActive = (MenuController.GetInstance().isPopUpActive);

        // Popups are closed before the blockBackBtn check, so Escape still closes a popup while
        // back is blocked.
        if (Input.GetKeyDown(KeyCode.Escape) && popUpActive)//close pop up window
        {
            MenuController.ClosePopUp();
            return;
        }


        String firstTimeLogin = gameDataManager.GetFirstTimeLoginDate();
        if (blockBackBtn) return;
        if (MenuController.GetInstance().GetTopView() != UIViewType.None && MenuController.GetInstance().GetTopView() != UIViewType.Update && MenuController.GetInstance().GetTopView() != UIViewType.Pause) return;
        if (HardcodeAdController.isShowingAd) return;
        if (Input.GetKeyDown(KeyCode.Escape))
        {



            switch (_Instance.currentGameState)
            {
                case gameState.characterStore:
                    // Leaving the character store is refused while its tutorial runs.
                    if (!CharacterShopController.GetInstance().inTutorial)
                    {
                        CharacterShopController.GetInstance().enableShop(false);
                        _Instance.guiEvent(GuiEvents.GuiEventType.BackMenuFromCharacterStore);
                    }
                    break;
                case gameState.stats:
                    _Instance.guiEvent(GuiEvents.GuiEventType.Options);
                    break;
                case gameState.pauseMenu:
                    _Instance.guiEvent(GuiEvents.GuiEventType.Resume);
                    break;
                case gameState.startMenu:
                    Localization localization = Localization.instance;
                    EtceteraAndroid.showAlert(localization.Get(AppConfigController.GetCurrentAppConfig().quitAppTitle), localization.Get(AppConfigController.GetCurrentAppConfig().quitAppDesc2), localization.Get(AppConfigController.GetCurrentAppConfig().quitAppConfirmText), localization.Get(AppConfigController.GetCurrentAppConfig().quitAppCancelText));
                    break;

                case gameState.askForContinue:
                    //ignore this event
                    break;
                case gameState.missionReport:
                    _Instance.guiEvent(GuiEvents.GuiEventType.Restart);
                    break;
                // The Pause event already runs updateStats, so the stats are credited twice in a
                // row; the credit fields make the second call add nothing.
                case gameState.playing:
                    _Instance.guiEvent(GuiEvents.GuiEventType.Pause);
                    updateStats();
                    break;
                case gameState.resumeCountDown:
                    _Instance.guiEvent(GuiEvents.GuiEventType.Pause);
                    break;
                default:
                    _Instance.guiEvent(GuiEvents.GuiEventType.MainMenu);
                    break;
            }

        }


    }

    //### EVENTS


    public void coinEvent(CoinController.CoinValue coinValue, Vector3 worldPos)
    {

        // Coin pickup handler: turns the coin into 1, 2 or 3, applies the magnet upgrade bonus,
        // adds it to the run totals, launches a fly-off coin from the pickup's screen position and
        // advances the star combo.
        int coinVal = 0;

        if (coinValue == CoinController.CoinValue.One)
            coinVal = 1;
        if (coinValue == CoinController.CoinValue.Two)
            coinVal = 2;
        if (coinValue == CoinController.CoinValue.Three)
            coinVal = 3;

        // Only with the magnet active: level 5 triples the value and levels 3 and 4 double it, so
        // a Two coin at level 4 is worth 4; lower levels add nothing.
        if (playerController.magnetActive)
        {
            if (PowerupMagnet == 5)
            {
                coinVal = coinVal * 3;
            }
            else if (PowerupMagnet >= 3)
            {
                coinVal = coinVal * 2;
            }
        }

        _CurrentCoins += coinVal;
        _NormalCoinsCollected += coinVal;
        // Counts pickups, not value; onThemeChangeCompleted moves this count to
        // numCoinsUsedLastRound at each theme change.
        _NumCoinsUsedInThisRound++;

        // The world position is turned into a screen point of the game camera, its z zeroed, and
        // mapped back through the UI camera, so the sprite starts where the coin was seen.
        Vector3 flyPos = Camera.main.WorldToScreenPoint(worldPos);
        flyPos.z = 0f;
        Vector3 flyUIPos = ui_GAME_Camera.ScreenToWorldPoint(flyPos);

        // The index advances before use, so after launch the first coin uses slot 1 and slot 0
        // comes up after a full lap.
        _flyOffCoinIndex++;
        if (_flyOffCoinIndex == flyOffCoins.Count)
        {
            _flyOffCoinIndex = 0;
        }
        flyOffCoins[_flyOffCoinIndex].transform.position = flyUIPos;
        if (coinValue == CoinController.CoinValue.One)
        {
            flyOffCoins[_flyOffCoinIndex].spriteName = "UI_icon_l";
            flyOffCoins[_flyOffCoinIndex].transform.localScale = new Vector3(60f, 60f, 1f);
        }

        if (coinValue == CoinController.CoinValue.Two)
        {
            flyOffCoins[_flyOffCoinIndex].spriteName = "UI_icon_l2";
            flyOffCoins[_flyOffCoinIndex].transform.localScale = new Vector3(100f, 80f, 1f);
        }

        if (coinValue == CoinController.CoinValue.Three)
        {
            flyOffCoins[_flyOffCoinIndex].spriteName = "UI_icon_l3";
            flyOffCoins[_flyOffCoinIndex].transform.localScale = new Vector3(100f, 80f, 1f);
        }

        // Resetting the color tween and replaying the fly tween makes a reused slot start fresh.
        flyOffCoinsTweenColor[_flyOffCoinIndex].Reset();
        flyOffCoinsButtonTween[_flyOffCoinIndex].Play(true);


        // Star combo: at levels 0, 1 and 2 the counter needs comboBonusRequirement[level + 1]
        // coins to move up; at level 3 every comboBonusRequirement[3] coins counts another level
        // 3. Each step resets the counter to 0 and drops the excess, so with a requirement of 20
        // and 18 collected, a Three coin reaches level 1 and the extra coin is lost.
        _CoinsToNextStarSegment += coinVal;
        // Each branch tests a different current level, so at most one step happens per pickup.
        if (_CoinsToNextStarSegment >= comboBonusRequirement[3] && _StarSegmentLevel == 3)
        {
            _CoinsToNextStarSegment = 0;
            _starLevel3Count++;

            starUpgradeEff();

            playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_cool"));
        }
        else if (_CoinsToNextStarSegment >= comboBonusRequirement[3] && _StarSegmentLevel == 2)
        {
            _CoinsToNextStarSegment = 0;

            _StarSegmentLevel = 3;
            _starLevel3Count++;

            starUpgradeEff();

            playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_cool"));
        }
        else if (_CoinsToNextStarSegment >= comboBonusRequirement[2] && _StarSegmentLevel == 1)
        {
            _CoinsToNextStarSegment = 0;
            _StarSegmentLevel = 2;
            _starLevel2Count++;

            starUpgradeEff();
            playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_cool"));
        }
        else if (_CoinsToNextStarSegment >= comboBonusRequirement[1] && _StarSegmentLevel == 0)
        {
            _CoinsToNextStarSegment = 0;
            _StarSegmentLevel = 1;
            _starLevel1Count++;

            starUpgradeEff();
            playerController.audio.PlayOneShot(AudioContainer.getAudioClip("ui_wow"));

        }

        float maxValue = 100;
        if (_StarSegmentLevel == 0) maxValue = comboBonusRequirement[1];
        if (_StarSegmentLevel == 1) maxValue = comboBonusRequirement[2];
        if (_StarSegmentLevel >= 2) maxValue = comboBonusRequirement[3];
        coinSliderBarEffTimeRemain = 0.5f;

        // The requirement event carries the target for the next level, or comboBonusRequirement[3]
        // at level 3.
        if (_lastStarSegmentLevel != _StarSegmentLevel)
        {
            if (OnComboBonusRequirementChanged != null)
            {
                OnComboBonusRequirementChanged(_StarSegmentLevel > 2 ? comboBonusRequirement[3] : comboBonusRequirement[_StarSegmentLevel + 1]);
            }
        }

        if (OnCoinsToNextStarSegmentChanged != null)
        {
            OnCoinsToNextStarSegmentChanged(_CoinsToNextStarSegment);
        }

        // Stored last so the next pickup can detect a level change made here or by a stumble in
        // between.
        _lastStarSegmentLevel = _StarSegmentLevel;
    }

    /// <summary>
    /// Feedback for a reached star level: spawns that level's effect prefab under tran_StarUpgrade
    /// when one is set and plays the "+bonus" label tweens. Level 0 gets nothing; level 2 with
    /// comboGetBonusScore[2] of 500 shows "+500".
    /// </summary>
    void starUpgradeEff()
    {
        if (_StarSegmentLevel <= 0)
        {
            return;
        }

        if (go_StarUpgradeEff[_StarSegmentLevel] != null)
        {
            GameObject starUpgradeEffect = (GameObject)Instantiate(go_StarUpgradeEff[_StarSegmentLevel]);
            starUpgradeEffect.transform.parent = tran_StarUpgrade;
            starUpgradeEffect.transform.localPosition = Vector3.zero;
        }

        // The label is set back to opaque white and each tween is reset before replaying, so a new
        // bonus restarts the animation even if the previous one was still running.
        uiLabel_ComboSoreAdd.color = new Color(1, 1, 1, 1);
        uiLabel_ComboSoreAdd.text= "+" + comboGetBonusScore[_StarSegmentLevel].ToString();
        tc_ComboScoreAdd.Reset(); 
        tt_ComboScoreAdd.Reset();
        ts_ComboScoreAdd.StopAllCoroutines();
        ts_ComboScoreAdd.Reset();
        uibt_ComboScoreAdd.Play(true);

    }

    /// <summary>
    /// Powerup pickup: counts it for the score, tells the player, then applies the type's effect
    /// and shows and resets its HUD icon. value is used only by the Stamina type.
    /// </summary>
    public void powerupEvent(PowerupsController.PowerupType powerupType, Vector3 worldPos, float value)
    {
        numPowerupsCollected++;
        playerController.pickPowerup(powerupType);

        // MegaCoin pays 50 plus 25 per level above 1, so level 3 pays 100 and level 5 pays 150;
        // any other level pays nothing.
        if (powerupType == PowerupsController.PowerupType.MegaCoin)
        {
            if (PowerupMagaCoin == 1)
            {
                _CurrentCoins += 50;
            }
            if (PowerupMagaCoin == 2)
            {
                _CurrentCoins += 75;
            }
            if (PowerupMagaCoin == 3)
            {
                _CurrentCoins += 100;
            }
            if (PowerupMagaCoin == 4)
            {
                _CurrentCoins += 125;
            }
            if (PowerupMagaCoin == 5)
            {
                _CurrentCoins += 150;
            }

        }

        if (powerupType == PowerupsController.PowerupType.Invisible)
        {
            playerController.makeInvisible(true);
            puInvis.gameObject.SetActive(true);
            resetInvi();
        }
        // ShortInvisible passes false to makeInvisible where Invisible passes true; both show the
        // same icon.
        if (powerupType == PowerupsController.PowerupType.ShortInvisible)
        {
            playerController.makeInvisible(false);
            puInvis.gameObject.SetActive(true);
            resetInvi();
        }
        if (powerupType == PowerupsController.PowerupType.Boost)
        {
            playerController.startBoost();
            puBoost.gameObject.SetActive(true);
            resetBoost();
        }
        if (powerupType == PowerupsController.PowerupType.Magnet)
        {
            playerController.startMagnet();
            puMagnet.gameObject.SetActive(true);
            resetMagnet();
        }
        if (powerupType == PowerupsController.PowerupType.Stamina)
        {
            Debug.LogWarning("added stamina: " + value);
            float stamina = _currentStamina+value;
            
            // Stamina never goes down here and is capped at staminaPerGame: with 60 left, a cap of
            // 100 and a value of 50 it becomes 100.
            _CurrentStamina = Mathf.Clamp(stamina, _currentStamina, GlobalSettings.GetInstance().staminaPerGame);
            
        }
    }

    /// <summary>
    /// Handles player events: death goes to the mission report, a cell message starts its fade, a
    /// state change syncs the run distance, and a stumble resets the star combo and costs stamina.
    /// </summary>
    public void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
    {
        if (eventType == PlayerController.playerEventType.playerDied)
        {
            Debug.Log("GameController playerEvent playerDied..........................................  ");

            if(roadTutorialController !=null)
            {
                // The tutorial check runs before toMissionReport changes the state.
                roadTutorialController.CheckIfNeedsToRollBackTutorial();
            }
            toMissionReport();
            SetGUIStates();
        }

        if (eventType == PlayerController.playerEventType.CellMessage)
        {
            _cellMessage = playerController.currentCell.cellMessage;
            _cellMessageFade = 1f;

        }

        if (eventType == PlayerController.playerEventType.stateChange)
        {
            // Distance is copied from the player only on stateChange events, so between events the
            // HUD and score use the last copied value.
            _CurrentDistanceRun = playerController.distanceTravelled;
        }
 
        // A stumble drops the combo to level 0 with an empty counter; level-ups already counted
        // stay and keep their score.
        if (eventType == PlayerController.playerEventType.playerStumbled)
        {
            _CoinsToNextStarSegment = 0;
            _StarSegmentLevel = 0;
            numStumbles++;

            if (checkStamina)
            {
                // Takes StaminaPerGame times staminaPenaltyOnStumble, floored at 0; for example
                // 100 and 0.2 take 20.
                _CurrentStamina = Mathf.Clamp(_CurrentStamina - GlobalSettings.GetInstance().StaminaPerGame * GlobalSettings.GetInstance().staminaPenaltyOnStumble, 0, _CurrentStamina);

            }

        }
    }

    /// <summary>
    /// Stores the new state, then raises OnGameStateChanged with the old and new state, even when
    /// both are equal. Callers refresh the HUD with SetGUIStates themselves.
    /// </summary>
    public void changeGameState(gameState gs)
    {
        gameState oldGs = currentGameState;
        currentGameState = gs;
        Debug.Log("CHANGEGAMESTATE: " + currentGameState.ToString());

        if (OnGameStateChanged != null)
        {
            OnGameStateChanged(oldGs, currentGameState);
        }

    }

    #region coroutines

    /// <summary>
    /// Starts a run in stages after TapToStart: counts the game, waits 0.2 s and spawns the opening
    /// effect, waits 0.8 s more, then snapshots upgrades, saves tutorials, resets player and
    /// chaser, clears every run counter, switches to playing and sets up consumables. Two seconds
    /// after play begins it triggers the first road tutorial.
    /// </summary>
    IEnumerator prepareRun()
    {
        _numGamesPlayed++;

        _isPreparingRun = true;

        missionButton.transform.localPosition = new Vector3(-300, 115, 0);

        // During these waits the state is opening, set by TapToStart, so score and stamina do not
        // change yet.
        yield return new WaitForSeconds(0.2f);
        Instantiate(p_openingEffect, playerController.transform.position, playerController.transform.rotation);

        yield return new WaitForSeconds(0.8f);

        if (OnPrepareRun != null)
        {
            OnPrepareRun();
        }
        UpdateSnapshotPowerups();
        roadTutorialController.SaveTutorialsDone();

        playerController.reset();
        chaserController.reset();
        playerController.playRandomAnimation(playerController.clipsRun, -1f);
        // The multiplier is fixed from saved missions at run start; unlockMission raises it during
        // the run.
        _AchievedMissionCount = currentMultiplier;
        _CurrentCoins = 0;
        // The gem backing field is written directly, so OnGemsChanged is not raised for this
        // reset.
        _currentGems = 0;
        _CurrentScore = 0;
        _CurrentStamina = GlobalSettings.GetInstance().staminaPerGame;

        _CurrentDistanceRun = 0;
        // Clearing the credit fields lets the next updateStats count a new game and credit this
        // run's coins and distance from zero.
        _runCredited = false;
        _creditedCoins = 0;
        _creditedDistance = 0;
        _NormalCoinsCollected = 0;
        _CoinsToNextStarSegment = 0;
        _StarSegmentLevel = 0;
        _starLevel1Count = 0;
        _starLevel2Count = 0;
        _starLevel3Count = 0;
        _ahead1000Visible = 0f;
        _ahead2500Visible = 0f;
        isAheadUsed = false;
        numResurrectUsed = 0;
        numStumbles = 0;
        numPowerupsCollected = 0;
        _NumCoinsUsedInThisRound = 0;

        _isFadingInMusic = false;
        _isFadingOutMusic = false;
        _numOfThemePerGame = 0;

        _numOfRunPerSession++;
        uiLabel_ComboSoreAdd.text = string.Empty;

        // Counters are cleared before the switch to playing, so listeners reacting to the state
        // change see a fresh run.
        changeGameState(gameState.playing);
        SetGUIStates();

        resetMagnet();
        resetInvi();
        resetBoost();
        // The icons are hidden after the reset calls restore their color; a Magnet skill then
        // shows the magnet icon again.
        puBoost.gameObject.SetActive(false);
        puInvis.gameObject.SetActive(false);
        puMagnet.gameObject.SetActive(false);

        for (int i = 0; i < flyOffCoins.Count; i++)
        {
            flyOffCoins[i].transform.localPosition = new Vector3(50f, 750f, 1f);
        }

        setupUtils();
        Debug.Log("ispreparerun false");
        _isPreparingRun = false;

        if (playerController.skill == PlayerSkill.Magnet)
        {
            puMagnet.gameObject.SetActive(true);
        }

        // This wait runs after _isPreparingRun is cleared, so a new TapToStart can begin during
        // it.
        yield return new WaitForSeconds(2f);
        roadTutorialController.TriggerTutorialIfNotShownYet(0, RoadCell.cellDirection.north);
    }
    #endregion

    /// <summary>
    /// Central handler for UI events. It reads currency, energy and character up front, ignores
    /// everything except the not-enough-coins flag while a popup is shown, records the event for
    /// OnGUIEvent listeners, then switches on the type. Several cases call guiEvent again, so each
    /// nested event is also recorded and logged.
    /// </summary>
    public void guiEvent(GuiEvents.GuiEventType guiEventType)
    {
        int currency = gameDataManager.GetCurrency();
        int energy = gameDataManager.GetEnergy();
        string currentChar = gameDataManager.GetCurrentCharacter();

        // Runs before the popup check, so removing a view always clears the not-enough-coins flag.
        if (MenuController.GetInstance().isNotEnoughCoinActive && guiEventType == GuiEvents.GuiEventType.RemoveView)
        {
            MenuController.GetInstance().isNotEnoughCoinActive = false;
        }


        Debug.Log("GAME: GuiEvents Call : " + guiEventType);

        if (MenuController.GetInstance()._isPopUp) return;

        _GUIEvent = guiEventType;

        switch (guiEventType)
        {
            case GuiEvents.GuiEventType.GooglePlusScore:
                break;
            case GuiEvents.GuiEventType.ChangeCamera:
                // Cycles the camera mode between 0 and 1: mode 1 plus one is 2, which
                // Mathf.Repeat(2, 2) wraps to 0.
                CameraController.gameCameraMode = (CameraController.GameCameraMode)Mathf.Repeat((int)(CameraController.gameCameraMode + 1), 2);
                break;
            case GuiEvents.GuiEventType.FreeGift:

                // Uses freeGiftCount as incremented at the last mission report: remainder 1 pays
                // the run's coins again to saved currency and shows double, remainder 3 pays twice
                // the run's coins and shows triple, 0 and 2 pay nothing. With 50 coins at
                // remainder 1 the player gains 50 more and sees 100.
                int possibility = freeGiftCount % 4;

                switch (possibility)
                {
                    case 1:
                        gameDataManager.UpdateCurrency(_CurrentCoins);
                        _CurrentCoins = _CurrentCoins * 2;
                        break;
                    case 3:
                        gameDataManager.UpdateCurrency(_CurrentCoins * 2);
                        _CurrentCoins = _CurrentCoins * 3;
                        break;


                    default:
                        break;


                }

                break;


            case GuiEvents.GuiEventType.WinPrize:

                guiEvent(GuiEvents.GuiEventType.DailyBonus);
                break;
            case GuiEvents.GuiEventType.ConfirmWinPrize:
                break;
            case GuiEvents.GuiEventType.EarnCoins:

                bool isWatching = false;

                break;
            case GuiEvents.GuiEventType.AddEnergy:
                Debug.Log("GAME: currentGameState = " + currentGameState);
                // The add-energy view opens only below 5 energy, with the no-video panel.
                if (energy < 5)
                {
                    NotEnoughEnergySet_hasVideo.SetActive(false);
                    NotEnoughEnergySet_noVideo.SetActive(true);
                    MenuController.GetInstance().AddView(UIViewType.AddEnergy);
                }

                break;

            case GuiEvents.GuiEventType.Restart:
                FlurryController.LogEvent("@ Restart Game");

                // Restart first returns to the main menu, which rebuilds the character, then shows
                // game over.
                guiEvent(GuiEvents.GuiEventType.MainMenu);
                guiEvent(GuiEvents.GuiEventType.GameOver);

                break;
            case GuiEvents.GuiEventType.TapToStart:
                // With checkEnergy, starting needs at least 1 energy: at 0 or less the add-energy
                // view opens and nothing starts; otherwise one energy is consumed before the run
                // begins.
                if (checkEnergy)
                {
                    if (energy <= 0)
                    {
                        MenuController.GetInstance().AddView(UIViewType.AddEnergy);
                        return;
                    }

                    EnergyController.GetInstance().consumeEnergy();
                }

                FlurryController.LogEvent("Run Start");
                FlurryController.LogEvent("Run With Character", "Character", currentChar);
                FlurryController.LogEvent("@ Start Game");

                Debug.Log("tap start");
                // A tap while a run is being prepared still logs analytics, clears the continue
                // count and sets the state to opening, but does not start a second coroutine.
                if (!_isPreparingRun)
                {
                    playerController.stopAnimation();
                    playerController.playAnimation("active_0");
                    chaserController.animation.CrossFade("active_0");

                    if (OnGameStarted != null)
                    {
                        OnGameStarted();
                    }

                    StartCoroutine(prepareRun());
                    Debug.Log("game start");

                }
                _continuousTimes = 0;
                isRestartingGame = false;

                // The state becomes opening at once; prepareRun switches it to playing about one
                // second later.
                changeGameState(gameState.opening);
                SetGUIStates();

                break;
            case GuiEvents.GuiEventType.Continue:
                clickedContinue();
                break;
            case GuiEvents.GuiEventType.MissionReport:
                toMissionReport();
                break;
            case GuiEvents.GuiEventType.CharStoreToStart:
                FlurryController.LogEvent("@ Char Store to Game");
                // Goes through the main menu first so the character is rebuilt before the new run
                // starts.
                guiEvent(GuiEvents.GuiEventType.MainMenu);
                guiEvent(GuiEvents.GuiEventType.TapToStart);
                break;
            case GuiEvents.GuiEventType.MainMenu:
                // Rebuilds the character from the current selection and resets both actors, so a
                // character changed in the store is used from here on; the chaser returns to its
                // standby animation.
                createCharacter();
                playerController.reset();
                chaserController.reset();
                chaserController.animation.Stop();
                chaserController.animation.CrossFade("standby_0");
                FlurryController.LogEvent("@ Title Screen");

                // With saveStatsAtQuit, quitting from pause credits the run's current stats; the
                // credit fields keep amounts already saved from being added again.
                if (GlobalSettings.GetInstance().saveStatsAtQuit)
                {
                    if (currentGameState == gameState.pauseMenu)
                    {
                        updateStats();
                    }
                }

                changeGameState(gameState.startMenu);
                SetGUIStates();
                break;
            case GuiEvents.GuiEventType.Pause:
                FlurryController.LogEvent("@ Pause Game");
                // Pausing is ignored while the player is dying or dead; otherwise the run so far
                // is credited before the pause screen opens.
                if (playerController.currentAction != PlayerController.playerAction.dying && playerController.currentAction != PlayerController.playerAction.dead)
                {
                    updateStats();
                    changeGameState(gameState.pauseMenu);
                    SetGUIStates();
                }
                break;
            case GuiEvents.GuiEventType.Resume:
                FlurryController.LogEvent("@ Resume Game");

                // hasResumeCountdown decides whether play resumes at once or through the
                // resumeCountDown state.
                if (!hasResumeCountdown)
                {
                    changeGameState(gameState.playing);
                }
                else
                {
                    changeGameState(gameState.resumeCountDown);
                }
                SetGUIStates();
                break;
            case GuiEvents.GuiEventType.Unpause:
                changeGameState(gameState.playing);
                SetGUIStates();
                break;
            case GuiEvents.GuiEventType.Options:
                FlurryController.LogEvent("@ To Options Page");
                changeGameState(gameState.options);
                SetGUIStates();
                break;
            case GuiEvents.GuiEventType.Mission:
                FlurryController.LogEvent("@ To Mission Page");

                // The AMAZON platform stays on the current screen; MOBAGE_AMAZON and all other
                // platforms open the missions screen.
                if (AppConfigController.GetCurrentAppConfig().platform == Platform.MOBAGE_AMAZON)
                {
                    changeGameState(gameState.missions);
                    SetGUIStates();
                }
                else if (AppConfigController.GetCurrentAppConfig().platform == Platform.AMAZON)
                {
                    if (AppConfigController.GetCurrentAppConfig().platform == Platform.AMAZON)
                    {
                        //mission will not play in amazon version
                    }
                    else
                    {
                        changeGameState(gameState.missions);
                        SetGUIStates();
                    }
                }
                else
                {
                    changeGameState(gameState.missions);
                    SetGUIStates();
                }

                break;
            case GuiEvents.GuiEventType.Privacy:
                FlurryController.LogEvent("@ Privacy Link");
                Application.OpenURL(AppConfigController.GetCurrentAppConfig().privacyPolicyLink);
                break;
            case GuiEvents.GuiEventType.Store:
                FlurryController.LogEvent("@ To Store");
                changeGameState(gameState.store);
                SetGUIStates();
                break;
            case GuiEvents.GuiEventType.IAP:

                // The screen being left is remembered for ToPreviousState, unless it is already
                // recorded or is a not-enough-coins or not-enough-gems state.
                if (!_previousIAPRoutineState.Contains(currentGameState) && currentGameState != gameState.notEnoughCoins && currentGameState != gameState.notEnoughGems)
                {
                    _previousIAPRoutineState.Add(currentGameState);
                }

                // Opening IAP from the character store also raises
                // OnInPurchaseDialogFromCharStore.
                if (currentGameState == gameState.characterStore)
                {
                    if (OnInPurchaseDialogFromCharStore != null)
                    {
                        OnInPurchaseDialogFromCharStore();
                    }
                }

                FlurryController.LogEvent("@ To In App Purchase");

                changeGameState(gameState.IAP);
                SetGUIStates();
         
                break;

            case GuiEvents.GuiEventType.GameOver:
                FlurryController.LogEvent("@ Game Over Page");
                isRestartingGame = true;
                changeGameState(gameState.gameOver);
                SetGUIStates();
                
                break;

            case GuiEvents.GuiEventType.Stats:
                FlurryController.LogEvent("@ To Stats Page");
                changeGameState(gameState.stats);
                SetGUIStates();
                break;
            case GuiEvents.GuiEventType.PostScoreFB:
                FlurryController.LogEvent("@ Share Score in FaceBook");
                Debug.Log("Share Score in FaceBook");
                break;

            case GuiEvents.GuiEventType.CharacterStore:
                FlurryController.LogEvent("@ To Char Store");
                changeGameState(gameState.characterStore);
                SetGUIStates();
                break;
            case GuiEvents.GuiEventType.LeaderBoard:

                FlurryController.LogEvent("@ To Leaderboard");

                changeGameState(gameState.leaderboard);
                SetGUIStates();
                break;
            case GuiEvents.GuiEventType.Ranking:

                // Ranking opens the Google Play leaderboard when the scene allows it; otherwise
                // scenes with Amazon GameCircle return without acting and scenes with Facebook
                // open the Facebook list.
                if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().canGooglePlayServices)
                {

                    GoogleGameController.GetInstance().clickedBtn(GoogleGameBtnType.LeaderBoard);
                }
                else if (!GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().canGooglePlayServices)
                {
                    if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().hasAmazonGameCircle)
                    {
                        //amazon game circle leaderboard not prepared yet
                        return;
                    }
                    else
                    {

                        //then its facebook scene
                        if (GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().hasFacebook)
                        {

                            FlurryController.LogEvent("@ To Facebook Rank List");
                            changeGameState(gameState.facebookList);
                            SetGUIStates();
                        }
                    }

                }
                break;
            case GuiEvents.GuiEventType.FBRanking:
                changeGameState(gameState.facebookList);
                SetGUIStates();
                break;

            case GuiEvents.GuiEventType.ToPreviousState:

                // Returns to the last recorded screen and removes it; only startMenu, store,
                // characterStore and gameOver are handled, and any other top entry is left in
                // place. The list needs at least one entry when this runs.
                if (_previousIAPRoutineState[_previousIAPRoutineState.Count - 1] == gameState.startMenu)
                {
                    FlurryController.LogEvent("@ IAP Back Title Screen");
                    guiEvent(GuiEvents.GuiEventType.MainMenu);
                    // The entry is removed after the nested event; none of the four target events
                    // touch the list, so the top is still the entry just used.
                    _previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count - 1, 0));
                }

                else if (_previousIAPRoutineState[_previousIAPRoutineState.Count - 1] == gameState.store)
                {
                    FlurryController.LogEvent("@ IAP Back Store");
                    guiEvent(GuiEvents.GuiEventType.Store);
                    _previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count - 1, 0));
                }
                else if (_previousIAPRoutineState[_previousIAPRoutineState.Count - 1] == gameState.characterStore)
                {
                    FlurryController.LogEvent("@ IAP Back Char Store");
                    guiEvent(GuiEvents.GuiEventType.CharacterStore);
                    _previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count - 1, 0));
                }
                else if (_previousIAPRoutineState[_previousIAPRoutineState.Count - 1] == gameState.gameOver)
                {
                    FlurryController.LogEvent("@ IAP Back Game Over");
                    guiEvent(GuiEvents.GuiEventType.GameOver);
                    _previousIAPRoutineState.RemoveAt(Mathf.Max(_previousIAPRoutineState.Count - 1, 0));
                }

                break;
            case GuiEvents.GuiEventType.DailyBonus:
                FlurryController.LogEvent("@ To Daily Bonus Page");
                changeGameState(gameState.dailyBonus);
                SetGUIStates();
                break;
            case GuiEvents.GuiEventType.BackMenuFromCharacterStore:
                // isRestartingGame, set when game over is shown, is cleared before returning to
                // the menu; TapToStart also clears it.
                if (isRestartingGame)
                {
                    isRestartingGame = false;
                }

                guiEvent(GuiEvents.GuiEventType.MainMenu);


                FlurryController.LogEvent("@ Back Title Screen From Char Store");
                break;
            case GuiEvents.GuiEventType.BackMenuFromGameOver:
                if (isRestartingGame)
                {
                    isRestartingGame = false;
                }

                guiEvent(GuiEvents.GuiEventType.MainMenu);
                FlurryController.LogEvent("@ Back Title Screen From Game Over Page");
                break;

            case GuiEvents.GuiEventType.LikeFacebook:

                Application.OpenURL(AppConfigController.GetCurrentAppConfig().facebookPageLink);

                break;

            case GuiEvents.GuiEventType.Referral:

                MenuController.GetInstance().AddView(UIViewType.Referral);

                break;
            case GuiEvents.GuiEventType.RemoveView:
                MenuController.GetInstance().PopView();

                break;


            case GuiEvents.GuiEventType.IAPPopup:

                MenuController.GetInstance().PopView();
                MenuController.GetInstance().AddView(UIViewType.IAP);

                break;
            case GuiEvents.GuiEventType.IAPPop:

                // Closes the IAP view when it is on top; otherwise treats the request as leaving
                // the IAP screen state.
                if (MenuController.GetInstance().GetTopView() == UIViewType.IAP)
                {
                    guiEvent(GuiEvents.GuiEventType.RemoveView);
                }
                else
                {
                    guiEvent(GuiEvents.GuiEventType.ToPreviousState);
                }

                break;
            case GuiEvents.GuiEventType.Poke:

                // Poking plays an idle variant only on the start menu or in the character store.
                if (currentGameState == gameState.startMenu)
                {
                    CageController.GetInstance().playIdleAlternate();
                }
                else if (currentGameState == gameState.characterStore)
                {
                    CharacterShopController.GetInstance().playCharacterRandomIdle();
                }

                break;

        }


    }

    /// <summary>
    /// When login completes while on the game-over screen, calls shareScoreToFB.
    /// </summary>
    private void loginSucceededEvent()
    {
        if (currentGameState == gameState.gameOver)
        {
            shareScoreToFB();
        }
    }

    private void shareScoreToFB()
    {
    }
    /// <summary>
    /// Brings the HUD powerup icons and their color tweens in line with the player's magnet,
    /// invisibility and boost flags, tells listeners whether a resurrect is in stock, and logs the
    /// state to analytics.
    /// </summary>
    void SetGUIStates()
    {
        int utilsResurrect = gameDataManager.GetUtilsResurrect();

        // Uses Unity's object-to-bool conversion, so a destroyed player counts as absent and the
        // icons are left unchanged.
        if ((bool)playerController)
        {
            puMagnet.transform.gameObject.SetActive(playerController.magnetActive);
            puInvis.transform.gameObject.SetActive(playerController.isInvisible);
            puBoost.transform.gameObject.SetActive(playerController.isBoosting);

            tc_Magnet.enabled = playerController.magnetActive;
            tc_Invis.enabled = playerController.isInvisible;
            tc_Boost.enabled = playerController.isBoosting;

            if (OnResurrectVisible != null)
                OnResurrectVisible(utilsResurrect > 0);

        }

        FlurryController.LogEvent("@ " + currentGameState);



    }
    /// <summary>
    /// Writes the run's results to GameDataManager. It can run several times in one run (pause,
    /// focus loss, quitting, mission report), so additive totals are credited as the difference
    /// from what was already credited, while records and last-run values are simply overwritten.
    /// </summary>
    void updateStats()
    {
        Debug.Log("=======================================================[UpdateStats]============================================================================");
        int highestCoins = gameDataManager.GetMostCoins();
        int mostScore = gameDataManager.GetHighestScore();
        int mostLength = gameDataManager.GetLongestRun();
        int highestMultiplier = gameDataManager.getHighestMultiplier();
        int currentCurrency = gameDataManager.GetCurrency();

        Debug.Log("[GameController] highestScore " + mostScore + " currentCurrency " + currentCurrency);
        Debug.Log("[GameController] current coins " + _CurrentCoins + " _CurrentScore " + _CurrentScore);
        Debug.Log("[GameController] _CurrentDistanceRun " + _CurrentDistanceRun + " currentMultiplier " + currentMultiplier);
        // Current-run values are stored on every call, including the multiplier from saved
        // missions.
        gameDataManager.SetCurrentCoins(_CurrentCoins);
        gameDataManager.SetCurrentScore(_CurrentScore);
        gameDataManager.SetCurrentDistanceRun(_CurrentDistanceRun);
        gameDataManager.SetCurrentMultiplier(currentMultiplier);

        // The game count and the one gem are given only on the first call of a run.
        gameDataManager.UpdateTotalGames(_runCredited ? 0 : 1);
        // Example: a pause with 40 coins credits 40; at the run's end with 70 only 30 more are
        // credited, 70 in total.
        gameDataManager.UpdateCurrency(_CurrentCoins - _creditedCoins);
        gameDataManager.UpdateTotalCoins(_CurrentCoins - _creditedCoins);
        gameDataManager.UpdateGem(_runCredited ? 0 : 1);


        if (_CurrentCoins > highestCoins)
        {
            gameDataManager.SetMostCoins(_CurrentCoins);
        }

        // OnNewHighscore fires whenever a call beats the stored best; a later call in the same run
        // fires again only if the score grew past what this run already saved.
        if (_CurrentScore > mostScore)
        {
            gameDataManager.SetHighestScore(_CurrentScore);
            if (OnNewHighscore != null)
            {
                OnNewHighscore(_CurrentScore);
            }
        }
        if (_CurrentDistanceRun > mostLength)
        {
            gameDataManager.SetLongestRun(_CurrentDistanceRun);
        }
        // Distance credit is also a difference: 500 at a pause and 800 at the end add 500 and then
        // 300.
        gameDataManager.UpdateTotalDistance(_CurrentDistanceRun - _creditedDistance);
        gameDataManager.SetLastRun(_CurrentDistanceRun);
        // Marking the run credited here is what makes the next call add only the difference.
        _runCredited = true;
        _creditedCoins = _CurrentCoins;
        _creditedDistance = _CurrentDistanceRun;
        // The highest multiplier is compared with the live count, which includes missions unlocked
        // during this run.
        if (_AchievedMissionCount > highestMultiplier)
        {
            gameDataManager.SetHighestMultiplier(_AchievedMissionCount);
        }

        Debug.Log("=======================================================[UpdateStats]============================================================================");
    }
    /// <summary>
    /// Picks a game-over message key for the player's death reason, choosing one of its variants at
    /// random; reasons without a case get gameover_generic_1.
    /// </summary>
    string getDeathReasonDescriptionKey()
    {

        // Random.Range with int bounds excludes the maximum, so quote_id is 1, 2 or 3.
        int quote_id = UnityEngine.Random.Range(1, 4);
        switch (playerController.deathReason)
        {

            case PlayerController.playerCollisionResult.hitBomb:
                if (quote_id == 1)
                {
                    return "Bang! and the bird is gone.";
                }
                else if (quote_id == 2)
                {
                    return "My legs! I can't feel my legs!";
                }
                else if (quote_id == 3)
                {
                    return "Ouch.";
                }
                else if (quote_id == 4)
                {
                    return "Jump or lean to avoid bombs!";
                }
                break;
            case PlayerController.playerCollisionResult.noDuck:
                if (quote_id == 1)
                {
                    return "gameover_noDuck_1";
                }
                else if (quote_id == 2)
                {
                    return "gameover_noDuck_2";
                }
                else if (quote_id == 3)
                {
                    return "gameover_noDuck_3";
                }
                else if (quote_id == 4)
                {
                    return "gameover_noDuck_4";
                }
                break;
            case PlayerController.playerCollisionResult.noJumpGap:
                if (quote_id == 1)
                {
                    return "gameover_noJumpGap_1";
                }
                else if (quote_id == 2)
                {
                    return "gameover_noJumpGap_2";
                }
                else if (quote_id == 3)
                {
                    return "gameover_noJumpGap_3";
                }
                else if (quote_id == 4)
                {
                    return "gameover_noJumpGap_4";
                }
                break;
            case PlayerController.playerCollisionResult.noJumpGapAlmost:
                if (quote_id == 1)
                {
                    return "gameover_noJumpGapAlmost_1";
                }
                else if (quote_id == 2)
                {
                    return "gameover_noJumpGapAlmost_2";
                }
                else if (quote_id == 3)
                {
                    return "gameover_noJumpGapAlmost_3";
                }
                else if (quote_id == 4)
                {
                    return "gameover_noJumpGapAlmost_4";
                }
                break;
            case PlayerController.playerCollisionResult.noJumpObstacle:
                if (quote_id == 1)
                {
                    return "gameover_noJumpObstacle_1";
                }
                else if (quote_id == 2)
                {
                    return "gameover_noJumpObstacle_2";
                }
                else if (quote_id == 3)
                {
                    return "gameover_noJumpObstacle_3";
                }
                else if (quote_id == 4)
                {
                    return "gameover_noJumpObstacle_4";
                }
                break;
            case PlayerController.playerCollisionResult.noLean:
                if (quote_id == 1)
                {
                    return "gameover_noLean_1";
                }
                else if (quote_id == 2)
                {
                    return "gameover_noLean_2";
                }
                else if (quote_id == 3)
                {
                    return "gameover_noLean_3";
                }
                else if (quote_id == 4)
                {
                    return "gameover_noLean_4";
                }
                break;
            case PlayerController.playerCollisionResult.noTurn:
                if (quote_id == 1)
                {
                    return "gameover_noTurn_1";
                }
                else if (quote_id == 2)
                {
                    return "gameover_noTurn_2";
                }
                else if (quote_id == 3)
                {
                    return "gameover_noTurn_3";
                }
                else if (quote_id == 4)
                {
                    return "gameover_noTurn_4";
                }
                break;
        }
        return "gameover_generic_1";
    }

    /// <summary>
    /// Random.Range(0, 2) gives 0 or 1, choosing one of two game-over pictures with equal chance,
    /// then sizes the sprite to its pixel size.
    /// </summary>
    void getRandomDeathPic()
    {
        int random = UnityEngine.Random.Range(0, 2);

        if (random == 0)
        {
            gameOverDeathPic.spriteName = "UI_gameover_pic_19_color";
            gameOverDeathPic.MakePixelPerfect();
        }
        else if (random == 1)
        {
            gameOverDeathPic.spriteName = "UI_gameover_pic_20_color";
            gameOverDeathPic.MakePixelPerfect();
        }
    }


    #region LISTENER

    /// <summary>
    /// Attaches every external handler; removeListener must detach each one. The player event is
    /// not attached here: initialise attaches it once the road is ready.
    /// </summary>
    void addListener()
    {
        shopManager.OnPurchaseCharacter += OnPurchaseCharacter;
        shopManager.OnPurchaseCharacterUpgrade += OnPurchaseCharacterUpgrade;
        shopManager.OnPurchasePowerUpgrade += OnPurchasePowerUpgrade;
        shopManager.OnPurchaseUtility += OnPurchaseUtility;
        shopManager.OnPurchaseEnergy += OnPurchaseEnergy;
        heyzapController.OnHeyzapAdEvent += OnHeyzapAdEvent;
        if (evsarixManager != null)
        {
            evsarixManager.OnCheckTakeOverAvailabilityComplete += OnCheckTakeOverAvailabilityComplete;
            evsarixManager.OnEvsarixBannerAdStatusChange += OnEvsarixBannerAdStatusChange;
            evsarixManager.OnEvsarixTakeOverAdStatusChange += OnEvsarixTakeOverAdStatusChange;
            evsarixManager.OnSaveAppState += OnSaveAppState;
            evsarixManager.OnLoadAppState += OnLoadAppState;
            evsarixManager.OnUploadAppState += OnUploadAppState;
            evsarixManager.OnGetAppState += OnGetAppState;
            evsarixManager.OnRegisterEvsarixPushNotification += OnRegisterEvsarixPushNotification;
            evsarixManager.OnUnRegisterEvsarixPushNotification += OnUnRegisterEvsarixPushNotification;
            evsarixManager.OnOpenEvsarixPushNotification += OnOpenEvsarixPushNotification;
            evsarixManager.OnPurchaseEvsarixVirtualGood += OnPurchaseEvsarixVirtualGood;
            evsarixManager.OnFindEvsarixVirtualGoods += OnFindEvsarixVirtualGoods;
            evsarixManager.OnRestoreEvsarixVirtualGoods += OnRestoreEvsarixVirtualGoods;
            evsarixManager.OnReceiveEvsarixVirtualItemBundleMessage += OnReceiveEvsarixVirtualItemBundleMessage;
            evsarixManager.OnSendEvsarixVirtualItemBundleAcknowledgment += OnSendEvsarixVirtualItemBundleAcknowledgment;
        }

        MenuController.OnClosePopUp += OnClosePopUp;
        RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;
        DailyBonusController.OnFinishGetBonusGift += onFinishGetBonusGift;
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
        EtceteraAndroidManager.alertCancelledEvent += alertCancelledEvent;
        EtceteraAndroidManager.askForReviewDontAskAgainEvent += askForReviewDontAskAgainEvent;
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent += askForReviewRemindMeLaterEvent;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent += askForReviewWillOpenMarketEvent;
        MissionsController.OnMissionUnlocked += unlockMission;
        CoinController.CoinEvent += coinEvent;
        PowerupsController.PowerupEvent += powerupEvent;
        DialogController.OnDialogClicked += onDialogClicked;
        PurchaseController.OnMoneyReceived += onIAPMoneyReceived;
        PurchaseController.OnGemReceived += onIAPGemReceived;
    }

    /// <summary>
    /// Mirrors addListener and also detaches the player event; removing a handler that was never
    /// added leaves a C# event unchanged.
    /// </summary>
    void removeListener()
    {

        shopManager.OnPurchaseCharacter -= OnPurchaseCharacter;
        shopManager.OnPurchaseCharacterUpgrade -= OnPurchaseCharacterUpgrade;
        shopManager.OnPurchasePowerUpgrade -= OnPurchasePowerUpgrade;
        shopManager.OnPurchaseUtility -= OnPurchaseUtility;
        shopManager.OnPurchaseEnergy -= OnPurchaseEnergy;
        heyzapController.OnHeyzapAdEvent -= OnHeyzapAdEvent;
        MenuController.OnClosePopUp -= OnClosePopUp;

        if (evsarixManager != null)
        {
            evsarixManager.OnCheckTakeOverAvailabilityComplete -= OnCheckTakeOverAvailabilityComplete;
            evsarixManager.OnEvsarixBannerAdStatusChange -= OnEvsarixBannerAdStatusChange;
            evsarixManager.OnEvsarixTakeOverAdStatusChange -= OnEvsarixTakeOverAdStatusChange;
            evsarixManager.OnSaveAppState -= OnSaveAppState;
            evsarixManager.OnLoadAppState -= OnLoadAppState;
            evsarixManager.OnUploadAppState -= OnUploadAppState;
            evsarixManager.OnGetAppState -= OnGetAppState;
            evsarixManager.OnRegisterEvsarixPushNotification -= OnRegisterEvsarixPushNotification;
            evsarixManager.OnUnRegisterEvsarixPushNotification -= OnUnRegisterEvsarixPushNotification;
            evsarixManager.OnOpenEvsarixPushNotification -= OnOpenEvsarixPushNotification;
            evsarixManager.OnPurchaseEvsarixVirtualGood -= OnPurchaseEvsarixVirtualGood;
            evsarixManager.OnFindEvsarixVirtualGoods -= OnFindEvsarixVirtualGoods;
            evsarixManager.OnRestoreEvsarixVirtualGoods -= OnRestoreEvsarixVirtualGoods;
            evsarixManager.OnReceiveEvsarixVirtualItemBundleMessage -= OnReceiveEvsarixVirtualItemBundleMessage;
            evsarixManager.OnSendEvsarixVirtualItemBundleAcknowledgment -= OnSendEvsarixVirtualItemBundleAcknowledgment;
        }

        RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;
        DailyBonusController.OnFinishGetBonusGift -= onFinishGetBonusGift;
        EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
        EtceteraAndroidManager.alertCancelledEvent -= alertCancelledEvent;
        EtceteraAndroidManager.askForReviewDontAskAgainEvent -= askForReviewDontAskAgainEvent;
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= askForReviewRemindMeLaterEvent;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= askForReviewWillOpenMarketEvent;
        MissionsController.OnMissionUnlocked -= unlockMission;
        CoinController.CoinEvent -= coinEvent;
        PowerupsController.PowerupEvent -= powerupEvent;
        PlayerController.PlayerEvent -= playerEvent;
        DialogController.OnDialogClicked -= onDialogClicked;
        PurchaseController.OnMoneyReceived -= onIAPMoneyReceived;
        PurchaseController.OnGemReceived -= onIAPGemReceived;
    }

    /// <summary>
    /// At each theme change: keeps the new theme's name, counts the theme for analytics, and moves
    /// this theme's coin pickup count to numCoinsUsedLastRound before clearing it. The backing
    /// field is written directly, so OnNumCoinsUsedInThisRoundChanged is not raised for the clear.
    /// </summary>
    void onThemeChangeCompleted(RoadTheme rt)
    {
        _nextThemeName = rt.themeName;
        _numOfThemePerGame++;
        numCoinsUsedLastRound = _numCoinsUsedInThisRound;
        _numCoinsUsedInThisRound = 0;
    }

    /// <summary>
    /// After the daily bonus gift is collected, returns to the main menu.
    /// </summary>
    void onFinishGetBonusGift()
    {
        guiEvent(GuiEvents.GuiEventType.MainMenu);
    }

    void onPurchaseCharNotEnoughCoins()
    {
        showNotEnoughCoins();
    }

    void onPurchaseUpgradeNotEnoughCoins()
    {
        showNotEnoughCoins();
    }

    void onPurchaseStoreNotEnoughCoins()
    {
        showNotEnoughCoins();
    }

    void onPurchasePowerUpNotEnoughCoins()
    {
        showNotEnoughCoins();
    }
    void onPurchaseNotEnoughGems()
    {
        showNotEnoughGems();
    }
    /// <summary>
    /// Raises OnInPurchaseDialog with the screen the player is on, then pushes the not-enough-coins
    /// view; showNotEnoughGems does the same with the gems view.
    /// </summary>
    void showNotEnoughCoins()
    {
        if (OnInPurchaseDialog != null)
        {
            OnInPurchaseDialog(currentGameState);
        }
        MenuController.GetInstance().AddView(UIViewType.NotEnoughCoins);
        Debug.Log("GameController showNotEnoughCoins .......");
    }

    void showNotEnoughGems()
    {
        if (OnInPurchaseDialog != null)
        {
            OnInPurchaseDialog(currentGameState);
        }
        MenuController.GetInstance().AddView(UIViewType.NotEnoughGems);
    }



    #endregion

    /// <summary>
    /// Both static accessors rely on _Instance, which Awake sets and OnDestroy does not clear.
    /// </summary>
    public static gameState GetCurrentGameState()
    {
        return _Instance.currentGameState;
    }

    public static GameController GetInstance()
    {
        return _Instance;
    }

    /// <summary>
    /// Turns an icon's color tween on if it is off; resetMagnet and its siblings turn it off and
    /// restore opaque white, and SetGUIStates resyncs all three with the player's flags.
    /// </summary>
    public void countDownMagnet()
    {
        if (!tc_Magnet.enabled)
        {
            tc_Magnet.enabled = true;
        }
    }
    public void countDownInvi()
    {
        if (!tc_Invis.enabled)
        {
            tc_Invis.enabled = true;
        }
    }

    public void countDownBoost()
    {
        if (!tc_Boost.enabled)
        {
            tc_Boost.enabled = true;
        }
    }

    public void resetMagnet()
    {
        puMagnet.color = new Color(1, 1, 1, 1);
        tc_Magnet.enabled = false;
    }
    public void resetInvi()
    {
        puInvis.color = new Color(1, 1, 1, 1);
        tc_Invis.enabled = false;
    }
    public void resetBoost()
    {
        puBoost.color = new Color(1, 1, 1, 1);
        tc_Boost.enabled = false;

    }
    /// <summary>
    /// Buckets the score into a fixed label for analytics; each upper bound is exclusive, so 4999
    /// gives "3000 - 4999" and 5000 gives "5000 - 9999".
    /// </summary>
    string getScoreRate()
    {
        if (_CurrentScore < 1000)
        {
            return "0 - 999";
        }
        else if (_CurrentScore < 3000)
        {
            return "1000 - 2999";
        }
        else if (_CurrentScore < 5000)
        {
            return "3000 - 4999";
        }
        else if (_CurrentScore < 10000)
        {
            return "5000 - 9999";
        }
        else if (_CurrentScore < 20000)
        {
            return "10000 - 19999";
        }
        else if (_CurrentScore < 35000)
        {
            return "20000 - 34999";
        }
        else if (_CurrentScore < 50000)
        {
            return "35000 - 49999";
        }
        else if (_CurrentScore < 75000)
        {
            return "50000 - 74999";
        }
        else if (_CurrentScore < 100000)
        {
            return "75000 - 99999";
        }
        else if (_CurrentScore < 150000)
        {
            return "100000 - 149999";
        }
        else if (_CurrentScore < 200000)
        {
            return "150000 - 199999";
        }
        else if (_CurrentScore < 300000)
        {
            return "200000 - 299999";
        }
        else if (_CurrentScore < 500000)
        {
            return "300000 - 499999";
        }
        else if (_CurrentScore < 650000)
        {
            return "500000 - 649999";
        }
        else if (_CurrentScore < 800000)
        {
            return "650000 - 799999";
        }
        else if (_CurrentScore < 1000000)
        {
            return "800000 - 999999";
        }
        else if (_CurrentScore < 1200000)
        {
            return "1000000 - 1199999";
        }
        else if (_CurrentScore < 1500000)
        {
            return "1200000 - 1499999";
        }
        else if (_CurrentScore < 2000000)
        {
            return "1500000 - 1999999";
        }
        else if (_CurrentScore < 3000000)
        {
            return "2000000 - 2999999";
        }
        else if (_CurrentScore < 5000000)
        {
            return "3000000 - 4999999";
        }
        else if (_CurrentScore < 7500000)
        {
            return "5000000 - 7499999";
        }
        else if (_CurrentScore < 10000000)
        {
            return "7500000 - 9999999";
        }
        else if (_CurrentScore < 15000000)
        {
            return "10000000 - 14999999";
        }
        else if (_CurrentScore < 20000000)
        {
            return "15000000 - 19999999";
        }
        else if (_CurrentScore < 30000000)
        {
            return "20000000 - 29999999";
        }
        else if (_CurrentScore < 50000000)
        {
            return "30000000 - 49999999";
        }
        else if (_CurrentScore < 75000000)
        {
            return "50000000 - 74999999";
        }
        else if (_CurrentScore < 100000000)
        {
            return "75000000 - 99999999";
        }
        else if (_CurrentScore < 250000000)
        {
            return "100000000 - 249999999";
        }
        else if (_CurrentScore < 500000000)
        {
            return "250000000 - 499999999";
        }

        return "500000000+";
    }
    /// <summary>
    /// Coin bucket for analytics: exactly 0 has its own label, 1 to 49 fall in "0 - 49", and 10000
    /// or more gives "10000+".
    /// </summary>
    string getCoinRate()
    {
        if (_CurrentCoins == 0)
        {
            return "0";
        }
        else if (_CurrentCoins < 50)
        {
            return "0 - 49";
        }
        else if (_CurrentCoins < 100)
        {
            return "50 - 99";
        }
        else if (_CurrentCoins < 150)
        {
            return "100 - 149";
        }
        else if (_CurrentCoins < 200)
        {
            return "150 - 199";
        }
        else if (_CurrentCoins < 300)
        {
            return "200 - 299";
        }
        else if (_CurrentCoins < 500)
        {
            return "300 - 499";
        }
        else if (_CurrentCoins < 750)
        {
            return "500 - 749";
        }
        else if (_CurrentCoins < 1000)
        {
            return "750 - 999";
        }
        else if (_CurrentCoins < 1500)
        {
            return "1000 - 1499";
        }
        else if (_CurrentCoins < 2000)
        {
            return "1500 - 1999";
        }
        else if (_CurrentCoins < 2500)
        {
            return "2000 - 2499";
        }
        else if (_CurrentCoins < 3000)
        {
            return "2500 - 2999";
        }
        else if (_CurrentCoins < 3500)
        {
            return "3000 - 3499";
        }
        else if (_CurrentCoins < 4000)
        {
            return "3500 - 3999";
        }
        else if (_CurrentCoins < 4500)
        {
            return "4000 - 4499";
        }
        else if (_CurrentCoins < 5000)
        {
            return "4500 - 4999";
        }
        else if (_CurrentCoins < 5500)
        {
            return "5000 - 5499";
        }
        else if (_CurrentCoins < 6000)
        {
            return "5500 - 5999";
        }
        else if (_CurrentCoins < 6500)
        {
            return "6000 - 6499";
        }
        else if (_CurrentCoins < 7000)
        {
            return "6500 - 6999";
        }
        else if (_CurrentCoins < 7500)
        {
            return "7000 - 7499";
        }
        else if (_CurrentCoins < 8000)
        {
            return "7500 - 7999";
        }
        else if (_CurrentCoins < 8500)
        {
            return "8000 - 8499";
        }
        else if (_CurrentCoins < 9000)
        {
            return "8500 - 8999";
        }
        else if (_CurrentCoins < 9500)
        {
            return "9000 - 9499";
        }
        else if (_CurrentCoins < 10000)
        {
            return "9500 - 9999";
        }
        return "10000+";
    }
    /// <summary>
    /// Distance bucket whose bands widen with distance: 250 wide from 1000 to 3000, 500 to 10000,
    /// 1000 to 20000, 2000 to 30000, 5000 to 100000, then wider; 1250 gives "1250 - 1499" and
    /// anything below 100 gives "0 - 99".
    /// </summary>
    string getDistanceRate()
    {
        if (_CurrentDistanceRun < 100)
        {
            return "0 - 99";
        }
        else if (_CurrentDistanceRun < 200)
        {
            return "100 - 199";
        }
        else if (_CurrentDistanceRun < 350)
        {
            return "200 - 349";
        }
        else if (_CurrentDistanceRun < 500)
        {
            return "350 - 499";
        }
        else if (_CurrentDistanceRun < 750)
        {
            return "500 - 749";
        }
        else if (_CurrentDistanceRun < 1000)
        {
            return "750 - 999";
        }
        else if (_CurrentDistanceRun < 1250)
        {
            return "1000 - 1249";
        }
        else if (_CurrentDistanceRun < 1500)
        {
            return "1250 - 1499";
        }
        else if (_CurrentDistanceRun < 1750)
        {
            return "1500 - 1749";
        }
        else if (_CurrentDistanceRun < 2000)
        {
            return "1750 - 1999";
        }
        else if (_CurrentDistanceRun < 2250)
        {
            return "2000 - 2249";
        }
        else if (_CurrentDistanceRun < 2500)
        {
            return "2250 - 2499";
        }
        else if (_CurrentDistanceRun < 2750)
        {
            return "2500 - 2749";
        }
        else if (_CurrentDistanceRun < 3000)
        {
            return "2750 - 2999";
        }
        else if (_CurrentDistanceRun < 3500)
        {
            return "3000 - 3499";
        }
        else if (_CurrentDistanceRun < 4000)
        {
            return "3500 - 3999";
        }
        else if (_CurrentDistanceRun < 4500)
        {
            return "4000 - 4499";
        }
        else if (_CurrentDistanceRun < 5000)
        {
            return "4500 - 4999";
        }
        else if (_CurrentDistanceRun < 5500)
        {
            return "5000 - 5499";
        }
        else if (_CurrentDistanceRun < 6000)
        {
            return "5500 - 5999";
        }
        else if (_CurrentDistanceRun < 6500)
        {
            return "6000 - 6499";
        }
        else if (_CurrentDistanceRun < 7000)
        {
            return "6500 - 6999";
        }
        else if (_CurrentDistanceRun < 7500)
        {
            return "7000 - 7499";
        }
        else if (_CurrentDistanceRun < 8000)
        {
            return "7500 - 7999";
        }
        else if (_CurrentDistanceRun < 8500)
        {
            return "8000 - 8499";
        }
        else if (_CurrentDistanceRun < 9000)
        {
            return "8500 - 8999";
        }
        else if (_CurrentDistanceRun < 9500)
        {
            return "9000 - 9499";
        }
        else if (_CurrentDistanceRun < 10000)
        {
            return "9500 - 9999";
        }
        else if (_CurrentDistanceRun < 11000)
        {
            return "10000 - 10999";
        }
        else if (_CurrentDistanceRun < 12000)
        {
            return "11000 - 11999";
        }
        else if (_CurrentDistanceRun < 13000)
        {
            return "12000 - 12999";
        }
        else if (_CurrentDistanceRun < 14000)
        {
            return "13000 - 13999";
        }
        else if (_CurrentDistanceRun < 15000)
        {
            return "14000 - 14999";
        }
        else if (_CurrentDistanceRun < 16000)
        {
            return "15000 - 15999";
        }
        else if (_CurrentDistanceRun < 17000)
        {
            return "16000 - 16999";
        }
        else if (_CurrentDistanceRun < 18000)
        {
            return "17000 - 17999";
        }
        else if (_CurrentDistanceRun < 19000)
        {
            return "18000 - 18999";
        }
        else if (_CurrentDistanceRun < 20000)
        {
            return "19000 - 19999";
        }
        else if (_CurrentDistanceRun < 22000)
        {
            return "20000 - 21999";
        }
        else if (_CurrentDistanceRun < 24000)
        {
            return "22000 - 23999";
        }
        else if (_CurrentDistanceRun < 26000)
        {
            return "24000 - 25999";
        }
        else if (_CurrentDistanceRun < 28000)
        {
            return "26000 - 27999";
        }
        else if (_CurrentDistanceRun < 30000)
        {
            return "28000 - 29999";
        }
        else if (_CurrentDistanceRun < 35000)
        {
            return "30000 - 34999";
        }
        else if (_CurrentDistanceRun < 40000)
        {
            return "35000 - 39999";
        }
        else if (_CurrentDistanceRun < 45000)
        {
            return "40000 - 44999";
        }
        else if (_CurrentDistanceRun < 50000)
        {
            return "45000 - 49999";
        }
        else if (_CurrentDistanceRun < 55000)
        {
            return "50000 - 54999";
        }
        else if (_CurrentDistanceRun < 60000)
        {
            return "55000 - 59999";
        }
        else if (_CurrentDistanceRun < 65000)
        {
            return "60000 - 64999";
        }
        else if (_CurrentDistanceRun < 70000)
        {
            return "65000 - 69999";
        }
        else if (_CurrentDistanceRun < 75000)
        {
            return "70000 - 74999";
        }
        else if (_CurrentDistanceRun < 80000)
        {
            return "75000 - 79999";
        }
        else if (_CurrentDistanceRun < 85000)
        {
            return "80000 - 84999";
        }
        else if (_CurrentDistanceRun < 90000)
        {
            return "85000 - 89999";
        }
        else if (_CurrentDistanceRun < 95000)
        {
            return "90000 - 94999";
        }
        else if (_CurrentDistanceRun < 100000)
        {
            return "95000 - 99999";
        }
        else if (_CurrentDistanceRun < 110000)
        {
            return "100000 - 109999";
        }
        else if (_CurrentDistanceRun < 120000)
        {
            return "110000 - 119999";
        }
        else if (_CurrentDistanceRun < 130000)
        {
            return "120000 - 129999";
        }
        else if (_CurrentDistanceRun < 140000)
        {
            return "130000 - 139999";
        }
        else if (_CurrentDistanceRun < 150000)
        {
            return "140000 - 149999";
        }
        else if (_CurrentDistanceRun < 175000)
        {
            return "150000 - 174999";
        }
        else if (_CurrentDistanceRun < 200000)
        {
            return "175000 - 199999";
        }
        else if (_CurrentDistanceRun < 300000)
        {
            return "200000 - 299999";
        }
        else if (_CurrentDistanceRun < 400000)
        {
            return "300000 - 399999";
        }
        else if (_CurrentDistanceRun < 500000)
        {
            return "400000 - 499999";
        }
        else if (_CurrentDistanceRun < 750000)
        {
            return "500000 - 749999";
        }
        else if (_CurrentDistanceRun < 1000000)
        {
            return "750000 - 999999";
        }

        return "1000000+";
    }

    #region IOS
    /// <summary>
    /// Native alert buttons are passed to DialogController.OnDialogClicked, whose subscribers
    /// include onDialogClicked, so the quit alert reaches the same handler as in-game dialogs.
    /// </summary>
    void alertButtonClickedEvent(string buttonText)
    {
        DialogController.OnDialogClicked(buttonText);
    }

    void alertCancelledEvent()
    {
    }

    void askForReviewDontAskAgainEvent()
    {
        neverRemind();
    }

    void askForReviewRemindMeLaterEvent()
    {
        remindLater();
    }

    void askForReviewWillOpenMarketEvent()
    {
        reviewed();
    }
    void neverRemind()
    {
        gameDataManager.SetIsReviewed(true);
    }

    /// <summary>
    /// Marks the app reviewed and thanks the player on iPhone or Android; other platforms only save
    /// the flag.
    /// </summary>
    void reviewed()
    {
        gameDataManager.SetIsReviewed(true);
        Localization localization = Localization.instance;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            MenuController.ShowPopUP(localization.Get("Thank you for your support!"));
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            MenuController.ShowPopUP(localization.Get("Thank you for your support!"));
        }
    }

    /// <summary>
    /// Postpones the next review prompt by passing 28800 to TimeManager.GetTargetDateTime and
    /// storing the result as a string.
    /// </summary>
    void remindLater()
    {
        gameDataManager.SetNextReviewTime(TimeManager.GetTargetDateTime(28800).ToString());
    }
    #endregion
    #region ANDROID

    /// <summary>
    /// Asks for a store review once at least 4 games have been played, the app is not marked
    /// reviewed and the stored next-review time has passed. An empty stored time is first set to
    /// now, so the first eligible call asks at once.
    /// </summary>
    public static void askForRanking()
    {
        string nextReview = gameDataManager.GetNextReviewTime();
        bool isReviewed = gameDataManager.GetIsReviewed();
        int totalGame = gameDataManager.GetTotalGames();

        if (totalGame < 4) return;
       
        // Times are stored with DateTime.ToString and read back with DateTime.Parse, both in the
        // current culture's format.
        if(nextReview == string.Empty)
        {
            gameDataManager.SetNextReviewTime(DateTime.Now.ToString());
        }
        nextReview = gameDataManager.GetNextReviewTime();
        Localization localization = Localization.instance;
        if (!isReviewed && TimeManager.GetRemainingTime(DateTime.Parse(nextReview)) <= 0f)
        {
            Debug.Log("<color=red> review time </color>" + TimeManager.GetRemainingTime(DateTime.Parse(nextReview)));

            EtceteraAndroid.askForReviewNow(localization.Get(AppConfigController.GetCurrentAppConfig().reviewAppTitle), localization.Get(AppConfigController.GetCurrentAppConfig().reviewAppDesc), false);
        }
    }

    #endregion

    /// <summary>
    /// The coin price grows by the base price per continue: with 100 it is 100, 200, 300; the gem
    /// price is 1, 2, then 3 for every later continue; IAP is the flat price; other types cost 0.
    /// </summary>
    public int getContinuePrice()
    {
        switch (continueCurrencyType)
        {
            case CurrencyType.Coin:
                return continuePrice + _continuousTimes * continuePrice;

            case CurrencyType.Gem:
                return Mathf.Clamp(_continuousTimes + 1, 1, 3);

            case CurrencyType.IAP:
                return continuePrice;
        }

        return 0;
    }

    /// <summary>
    /// alwaysContinue lets the click through without a balance check; clickedContinue then checks
    /// the balance itself and opens the matching not-enough view.
    /// </summary>
    public bool canContinue()
    {
        if (alwaysContinue) return true;

        return hasEnoughToContinue();

    }

    /// <summary>
    /// Compares the saved coins or gems with the current continue price; any other currency type
    /// returns false.
    /// </summary>
    public bool hasEnoughToContinue()
    {
        int gem = gameDataManager.GetGem();
        int currency = gameDataManager.GetCurrency();

        switch (continueCurrencyType)
        {
            case CurrencyType.Coin:
                return (currency >= getContinuePrice());

            case CurrencyType.Gem:
                return (gem >= getContinuePrice());
        }

        return false;
    }

    public void setContinueIAPBtn(IAPBtn btn)
    {
    }

    /// <summary>
    /// Ends a run: raises the finished-distance event, credits stats, picks the death message and
    /// picture, notifies the ad controller, counts the report for the free gift, switches to
    /// missionReport and then raises GameOver, asks for a review and logs bucketed run analytics.
    /// </summary>
    public void toMissionReport()
    {
        int currency = gameDataManager.GetCurrency();
        isAlreadyWatchEarnCoinAd = false;
        if (OnGameFinishedDistance != null)
        {
            OnGameFinishedDistance(_CurrentDistanceRun);
        }

        // Stats are credited before anything else changes, so the saved values match the run as it
        // ended.
        updateStats();
     

        _deathMessageKey = getDeathReasonDescriptionKey();
        getRandomDeathPic();
        HardcodeAdController.OnMissionReport();

        freeGiftCount++;
        int possibility = freeGiftCount % 4;

        switch (possibility)
        {
            case 0:
                
                break;
            case 2:
                
                break;
            case 1:
                
                break;
            case 3:
                
                break;
        }

        // The GameOver event moves the state on to gameOver; if a popup is open, guiEvent returns
        // early and the state stays missionReport.
        changeGameState(gameState.missionReport);
        guiEvent(GuiEvents.GuiEventType.GameOver);
        // askForRanking reads the total games from saved data, which updateStats has just
        // incremented.
        askForRanking();
        FlurryController.LogEvent("Each Run - Score", "score", getScoreRate());
        FlurryController.LogEvent("Each Run - Coins Collected", "amount", getCoinRate());
        FlurryController.LogEvent("Each Run - Distance", "distance", getDistanceRate());
        FlurryController.LogEvent("Each Run - Number of Themes Completed", "Finished Themes", _numOfThemePerGame.ToString());
    }

    /// <summary>
    /// Continue button: stops if continuing is not allowed, logs analytics, charges the price in
    /// the chosen currency and revives the player. When alwaysContinue let the click through
    /// without enough balance, the not-enough view opens instead and nothing is charged.
    /// </summary>
    void clickedContinue()
    {
        FlurryController.LogEvent("@ Clicked Continue");
        if (!canContinue()) return;

        FlurryController.LogEvent("Continue Game");
        FlurryController.LogEvent("Continue Count", "Continue Times", _continuousTimes.ToString());

        Debug.Log("[Alex] remove Continue by video");

        if (continueCurrencyType == CurrencyType.Coin)
        {
            if (alwaysContinue && !hasEnoughToContinue())
            {
                MenuController.GetInstance().AddView(UIViewType.NotEnoughCoins);
                return;
            }

            // The price is read before continueGame increments _continuousTimes, so the first
            // continue costs the base price.
            gameDataManager.UpdateCurrency(-getContinuePrice());
        }
        else if (continueCurrencyType == CurrencyType.Gem)
        {
            if (alwaysContinue && !hasEnoughToContinue())
            {
                MenuController.GetInstance().AddView(UIViewType.NotEnoughGems);
                return;
            }

            gameDataManager.UpdateGem(-getContinuePrice());
        }

        continueGame();

    }

    /// <summary>
    /// Revives without charging: raises the continue count and with it the next price, refills
    /// stamina, clears invisibility, resurrects the player and resumes play.
    /// </summary>
    public void continueGame()
    {

        _continuousTimes++;
        _CurrentStamina = GlobalSettings.GetInstance().staminaPerGame;
        playerController.makeInvisible(false);
        playerController.resurrect();
        changeGameState(gameState.playing);
        SetGUIStates();
    }

    public int getContinueTimes()
    {
        return _continuousTimes;
    }

    #region AMAZON_IAP

    #endregion

    /// <summary>
    /// Returns the MD5 of the input's UTF-8 bytes as 32 lowercase hex characters.
    /// </summary>
    public static string GetMd5Hash(string input)
    {
        using (MD5 md5Hash = MD5.Create())
        {
            // Convert the input string to a byte array and compute the hash. 
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes 
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data  
            // and format each one as a hexadecimal string. 
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string. 
            return sBuilder.ToString();
        }
    }

    /// <summary>
    /// Hashes the input and compares it with the given hash ignoring case, so upper-case hex also
    /// matches.
    /// </summary>
    public static bool VerifyMd5Hash(string input, string hash)
    {
        // Hash the input. 
        string hashOfInput = GetMd5Hash(input);

        // Create a StringComparer an comare the hashes.
        StringComparer comparer = StringComparer.OrdinalIgnoreCase;

        if (0 == comparer.Compare(hashOfInput, hash))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #region DebugFunc

    public static void d_OnVenderPointsReceived(int amount)
    {
        onIAPMoneyReceived(amount, "debug");
    }

    public static void d_OnGemReceived(int amount)
    {
        onIAPGemReceived(amount, "debug");
    }

    /// <summary>
    /// Debug switch: mode 1 makes resume instant with no countdown, mode 2 uses a 0.25 s countdown
    /// tween; other values change nothing.
    /// </summary>
    public static void d_setPauseMode(int mode)
    {
        switch (mode)
        {
            case 1:
                _Instance.d_resumeTween.duration = 0.001f;
                _Instance.hasResumeCountdown = false;
                break;
            case 2:
                _Instance.d_resumeTween.duration = 0.25f;
                _Instance.hasResumeCountdown = true;
                break;
        }

    }
    #endregion

    #region Event
    /// <summary>
    /// Emits 40 coin smoke particles per second for one second, then stops.
    /// </summary>
    IEnumerator CoinSmokeRoutine()
    {
        coinSmoke.emissionRate = 40;
        yield return new WaitForSeconds(1f);
        coinSmoke.emissionRate = 0;

    }

    /// <summary>
    /// Each shop purchase callback hands the result to CheckBuyingStatus, which acts only on
    /// failures.
    /// </summary>
    void OnPurchaseCharacter(string charType, CurrencyType currencyType, bool status)
    {
        Debug.Log("GameController OnPurchaseCharacter charType " + charType + " status " + status);

        CheckBuyingStatus(currencyType, status);
    }
    void OnPurchaseCharacterUpgrade(UpgradeBtnController.UtilityType type, CurrencyType currencyType, bool status)
    {
        Debug.Log("GameController OnPurchaseUpgrade charType " + type + " status " + status);
        CheckBuyingStatus(currencyType, status);
    }
    void OnPurchasePowerUpgrade(PowerupsController.PowerupType powerupType, CurrencyType currencyType, bool status)
    {
        Debug.Log("GameController OnPurchaseUpgrade charType " + powerupType + " status " + status);
        CheckBuyingStatus(currencyType, status);
    }
    void OnPurchaseUtility(StoreUtil.UtilityType utilityType, CurrencyType currencyType, bool status)
    {
        CheckBuyingStatus(currencyType, status);
    }

    /// <summary>
    /// Energy purchase: success shows the received-energy popup; failure shows not enough coins
    /// unless an incentivized ad is available and a reward is already active.
    /// </summary>
    void OnPurchaseEnergy(int amount, bool status)
    {
        if (!status)
        {
            if (!heyzapController.IsHZIncentivizedAdAvailable())
            {
                showNotEnoughCoins();
            }
            else if (!heyzapController.hasActiveReward)
            {
                showNotEnoughCoins();
            }
        }
        else
        {
            onEnergyReceived(amount);
        }
    }

    /// <summary>
    /// Failed coin purchases show the not-enough-coins view unless an incentivized ad is available
    /// and a reward is active; failed gem purchases show not enough gems; IAP results and successes
    /// do nothing here.
    /// </summary>
    void CheckBuyingStatus(CurrencyType currencyType, bool status)
    {
        if (!status)
        {
            if (currencyType == CurrencyType.Coin)
            {
                if (!heyzapController.IsHZIncentivizedAdAvailable())
                {
                    showNotEnoughCoins();
                }
                else if (!heyzapController.hasActiveReward)
                {
                    showNotEnoughCoins();
                }
            }
            else if (currencyType == CurrencyType.Gem)
            {
                showNotEnoughGems();
            }
            else if (currencyType == CurrencyType.IAP)
            {

            }
        }
    }

    /// <summary>
    /// Waits the given seconds, then closes the top view, pays 900 coins and clears the
    /// pending-reward flag.
    /// </summary>
    IEnumerator DelayReward(float time)
    {
        yield return new WaitForSeconds(time);
        guiEvent(GuiEvents.GuiEventType.RemoveView);
        onIAPMoneyReceived(900, string.Empty);
        heyzapController.hasPendingReward = false;
    }

    /// <summary>
    /// Closes the top view and pays 900 coins; used for completed incentivized ads, ad clicks and
    /// received item bundles.
    /// </summary>
    void SetReward()
    {
        guiEvent(GuiEvents.GuiEventType.RemoveView);
        onIAPMoneyReceived(900, string.Empty);
    }
    /// <summary>
    /// Ad events: completion and clicks pay the 900 coin reward; error, failure, hide and
    /// audio-finished events clear the active-reward flag; other types are ignored.
    /// </summary>
    void OnHeyzapAdEvent(HeyzapAdEventType heyzapEventType)
    {
        Debug.Log("GameController OnHeyzapAdEvent !!!!!!!!!!!!!!!!!!!!!!!!! show recieved coin here!!!!!!!!!...................  heyzapEventType: " + heyzapEventType);
        if (heyzapEventType == HeyzapAdEventType.HZIncentivizedAdCompleted)
        {
            SetReward();
        }
        else if (heyzapEventType == HeyzapAdEventType.BannerAdClick)
        {
            SetReward();
        }
        else if (heyzapEventType == HeyzapAdEventType.Click)
        {
            SetReward();
        }
        else if (heyzapEventType == HeyzapAdEventType.BannerAdError)
        {
            heyzapController.hasActiveReward = false;
        }
        else if (heyzapEventType == HeyzapAdEventType.Failed)
        {

            heyzapController.hasActiveReward = false;
        }
        else if (heyzapEventType == HeyzapAdEventType.FetchFailed)
        {

            heyzapController.hasActiveReward = false;
        }
        else if (heyzapEventType == HeyzapAdEventType.Hide)
        {

            heyzapController.hasActiveReward = false;

        }
        else if (heyzapEventType == HeyzapAdEventType.HZIncentivizedAdFailed)
        {

            heyzapController.hasActiveReward = false;

        }
        else if (heyzapEventType == HeyzapAdEventType.AudioFinished)
        {

            heyzapController.hasActiveReward = false;

        }

    }

    /// <summary>
    /// Closing a popup ends any active reward offer.
    /// </summary>
    void OnClosePopUp()
    {
        if (heyzapController.hasActiveReward)
        {
            heyzapController.hasActiveReward = false;
        }
    }

    void OnCheckTakeOverAvailabilityComplete(int availableCount, bool isPrecise)
    {
        Debug.Log("[EvsarixManager]: OnCheckTakeOverAvailabilityComplete availableCount " + availableCount + " isPrecise " + isPrecise);
    }

    void OnEvsarixBannerAdStatusChange(BannerAdStatusType bannerAdStatusType)
    {

    }

    void OnEvsarixTakeOverAdStatusChange(TakeOverAdStatusType takeOverAdStatusType)
    {

    }


    /// <summary>
    /// Forwards to the platform manager only when root key, key and data are all non-empty.
    /// </summary>
    public void SaveAppStateData(string rootAppStateKey, string key, string dataToSave)
    {
        if (!rootAppStateKey.Equals(string.Empty) && !key.Equals(string.Empty) && !dataToSave.Equals(string.Empty))
        {
            evsarixManager.SaveAppStateData(rootAppStateKey, key, dataToSave, false);
        }
    }

    public void LoadAppStateData(string rootAppStateKey)
    {
        evsarixManager.LoadAppStateData(rootAppStateKey);
    }

    public void GetAppStateData(string key)
    {
        string data = evsarixManager.GetAppStateData(key, false);
    }

    public void GetPushNotificationRegistrationId()
    {
        string pushNotificationId = evsarixManager.GetPushNotificationRegistrationId();
    }

    public void GetInstallationId()
    {
        string installationId = evsarixManager.GetInstallationId();
        Debug.Log("GameController <color=red> installation id:==========: " + installationId + " </color> ");
    }

    public void ShowCustomerSupport()
    {
        evsarixManager.ShowCustomerSupport("customersupport");
    }

    public void ShowMoreApps()
    {
        evsarixManager.ShowMoreApps("moreapps");
    }

    void OnSaveAppState(AppStateStatusType status)
    {

    }

    void OnLoadAppState(AppStateStatusType status)
    {

    }

    void OnUploadAppState(AppStateStatusType status)
    {

    }

    void OnGetAppState(AppStateStatusType status)
    {

    }

    void OnRegisterEvsarixPushNotification(string registrationId, PushNotificationServiceProvider provider, EvsarixException exception)
    {

    }

    void OnUnRegisterEvsarixPushNotification(string registrationId, PushNotificationServiceProvider provider, EvsarixException exception)
    {

    }

    void OnOpenEvsarixPushNotification(JsonObject data)
    {

    }

    public void OnPurchaseEvsarixVirtualGood(VirtualGood virtualGood, CallbackContext callbackContext, EvsarixException exception)
    {

    }

    public void OnFindEvsarixVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, EvsarixException exception)
    {

    }

    public void OnRestoreEvsarixVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, EvsarixException exception)
    {

    }

    /// <summary>
    /// Logs the bundle and pays the standard 900 coin reward through SetReward, whatever the bundle
    /// holds.
    /// </summary>
    public void OnReceiveEvsarixVirtualItemBundleMessage(VirtualItemBundleMessage message)
    {


        Debug.Log(" message: ===========================================================>>>>>>>>>>>>>>>> " + message);

        Debug.Log(" quantities: " + message.getVirtualItemBundle().getVirtualItemAndQuantities() + " type: " + message.getVirtualItemBundle().GetType());
        SetReward();

    }

    public void OnSendEvsarixVirtualItemBundleAcknowledgment(VirtualItemBundleAcknowledgment acknowledgment, VirtualItemBundleAcknowledgment outboxAcknowledgment, CallbackContext callbackContext, EvsarixException exception)
    {

    }
    #endregion
    #endregion
}
