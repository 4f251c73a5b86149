/*
 * Drives the runner along a chain of road cells, advancing a 0-to-1 progress value through the
 * current cell each playing frame. updateProgress checks the cell's collider, commits turns at the
 * cell's midpoint and places the character from the cell's position and rotation, then adds jump
 * height, tilt, slide and stumble effects. Swipes arrive through InputEvent once the road and
 * input controllers are initialized, and they only set pending turn, jump or slide state that
 * updateProgress then consumes. Power-ups are timed in distance travelled, not seconds, and
 * collisions go through killPlayer, where helmet, shield or boots health can absorb a hit before
 * die starts a two-second countdown that Update turns into death or, with wings charged, a
 * resurrection. Every clip change goes through playAnimation so the separate boots Animation
 * components stay in step with the body, and reset must run before play so the current cell, speed
 * and flags are valid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/*
 * Player properties and get/set
 * Control animations of character and uplevel equipments
 * 
 */
public class PlayerController : MonoBehaviour
{
    private const string TAG = "PlayerController";
    /// <summary>
    /// Static, so every subscriber hears from whichever controller raises it; raiseEvent always
    /// passes the raising controller as the second argument.
    /// </summary>
    public static PlayerController.PlayerEventHandler PlayerEvent;
    /// <summary>
    /// Raised by both playAnimation overloads with the clip name, after the cross-fade has started
    /// on the body and the boots.
    /// </summary>
    public static Action<string> OnStartAnimation;
    /// <summary>
    /// Receives true from updateProgress on every frame the current cell is a tunnel tile while a
    /// theme change is in progress, and false from changeCell when the player moves from a tunnel
    /// interior onto a tunnel tile.
    /// </summary>
    public static Action<bool> OnTunnelEntered;
    /// <summary>
    /// Invoked at the end of every startBoost call that is not ignored, including calls that only
    /// extend a boost already running.
    /// </summary>
    public static Action OnBoostStarted;

    public delegate void PlayerEventHandler(playerEventType eventType, PlayerController player);

    public bool debug = false;
    /// <summary>
    /// When true, killPlayer returns at once, cell collisions are not checked, and turns are picked
    /// automatically from each cell's direction and from random branches at T-junctions.
    /// </summary>
    public bool auto = false;
    public GameController gameController;
    
    public string playerCharacter; //character name define in Data csv, bind with the assets path

    private CYNEVEL.GameDataManager gameDataManager;
    private bool alreadyDead;

    //Custom Model Parts
    public Transform rootTransform;

    //Animation Clips
    public List<AnimationClip> clipsRun;
    public List<AnimationClip> clipsJump;
    /// <summary>
    /// Evaluated at one minus the remaining jump value, so its x axis runs from 0 at take-off to 1
    /// at landing and its y value is multiplied by playerJumpHeight; only used when
    /// hasCustomJumpCurve is set.
    /// </summary>
    public AnimationCurve curveJump;
    public bool hasCustomJumpCurve = false;
    public List<AnimationClip> clipsDuck;
    public List<AnimationClip> clipsStumble;
    public List<AnimationClip> clipsIdle;
    /// <summary>
    /// The idle clip last chosen by playRandomIdleAnimation; it is kept out of the remaining pool
    /// while it plays, so the same alternate idle never plays twice in a row.
    /// </summary>
    private AnimationClip _clipsCurrentIdle;
    private List<AnimationClip> _clipsRemainingIdle = new List<AnimationClip>();
    public bool autoRandomPlayIdle = true;
    public List<AnimationClip> clipsActivated;
    public AnimationClip clipDieGap;
    public AnimationClip clipDieWall;
    public AnimationClip clipDieDuck;
    public AnimationClip clipDieJump;
    public AnimationClip clipDieBomb;
    public AnimationClip clipDieMonster;
    public AnimationClip clipStandby;
    public List<AnimationClip> clipsStandbyAlternate;
    public AnimationClip clipActive;
    /// <summary>
    /// Relative chance of each alternate run clip against the main run clip's weight of 1;
    /// playRandomRunAnimation shows the worked odds.
    /// </summary>
    public float alternativeRunAnimationWeight = 0.2f;

    //Audio
    private AudioClip audioSlide;
    private AudioClip audioFall;
    private AudioClip audioJump;
    private AudioClip audioSplat;
    private AudioClip audioStumble;
    private AudioClip audioTurn;
    private AudioClip audioCaughtByBear;
    private AudioClip audioPickPowerup;
    private AudioClip audioShield;
    public string pickUpPowerUpSFXName = "penguin_yeah";

    public GameObject boostingBird;

    //Special effects
    public EffectParticle effect_boost;
    public EffectParticle effect_magnet;
    public EffectParticle effect_invisible;
    public GameObject effect_slide;
    public GameObject effect_crash;
    public GameObject effect_splash;
    public GameObject effect_resurrection;
    public GameObject effect_enableWings;
    public GameObject effect_thruObstacleAtBoost;
    public GameObject effect_pickPowerup;
    public GameObject effect_pickStamina;
    
    //Dynamic materials
    public DynamicMat[] dynamicMats;
    
    //Angel Wings
    public GameObject angelWings;
    
    //Upgrades Collision Effect
    public GameObject p_helmetCollision;
    public GameObject p_shieldCollision;
    public GameObject p_bootsCollision;
    
    //Upgrades
    public Transform parent_helmet;
    public Transform parent_shield;
    public Transform parent_boots;
    public List<Transform> helmetUpgrades;
    public List<Transform> shieldUpgrades;
    public List<Transform> bootsUpgrades;
    
    /// <summary>
    /// Boost companion created by startBoost and destroyed by updateBoost when the boost ends.
    /// </summary>
    private GameObject _bird;
    
    /// <summary>
    /// Helmet and shield instances: enableHelmet and enableShield replace them when equipping and
    /// only deactivate them otherwise.
    /// </summary>
    private GameObject _helmet;
    private GameObject _shield;
    private GameObject _boots;
	private Animation _bootsAnimation;
	/// <summary>
	/// Every loop over this list and over boots starts at index 1, so entry 0 is never driven by
	/// playAnimation, speed changes or enable toggles.
	/// </summary>
	public List<Animation> bootsAnimation;
	/// <summary>
	/// enableBoots shows only the renderer whose index equals the owned boots level.
	/// </summary>
	public List<SkinnedMeshRenderer> boots;
    
    public enum playerAction { running, jumping, sliding, stumble, dying, dead }
    public enum playerCollisionResult { none, noTurn, noJumpObstacle, noJumpGap, noJumpGapAlmost, NoJumpGapOnlyJust, noLean, noLeanStumble, noDuck, hitBomb, caughtByMonster, noStamina }
    public enum playerEventType { playerDied, CellMessage, stateChange, newCell, playerStumbled }
    
    private float _xExtent = 0.4f;		// Maximum extent of camera horizontal movement in tilt input mode.
    private float _maxMobileAccelerationX = 0.15f;    // Maximum acceleration of device to tilt along the X axis for determining player tilt.

    /// <summary>
    /// Heading the character is moving in; pendingDirection is the heading it takes once the cell's
    /// midpoint is passed, and both feed the cell's position and rotation lookups.
    /// </summary>
    private RoadCell.cellDirection _currentDirection;
    public RoadCell.cellDirection currentDirection { get { return _currentDirection; } set { _currentDirection = value; } }

    /// <summary>
    /// A swipe leaves this set only when the current cell accepts the turn; otherwise it is put
    /// back to currentDirection.
    /// </summary>
    private RoadCell.cellDirection _pendingDirection;
    public RoadCell.cellDirection pendingDirection { get { return _pendingDirection; } set { _pendingDirection = value; } }

    private playerAction _currentAction;
    public playerAction currentAction { get { return _currentAction; } set { _currentAction = value; } }

    private playerCollisionResult _deathReason;
    public playerCollisionResult deathReason { get { return _deathReason; } set { _deathReason = value; } }

    /// <summary>
    /// Fraction of the current cell covered; updateProgress subtracts 1 whenever the next cell is
    /// entered, and values above 0.5 mean any turn has been committed.
    /// </summary>
    private float _cellProgress;
    public float cellProgress { get { return _cellProgress; } set { _cellProgress = value; } }

    private float _cellProgressLastFrame;
    public float cellProgressLastFrame { get { return _cellProgressLastFrame; } set { _cellProgressLastFrame = value; } }

    /// <summary>
    /// True only during the frame in which updateProgress moved into a new cell.
    /// </summary>
    private bool _cellProgressAdvancedThisFrame;
    public bool cellProgressAdvancedThisFrame { get { return _cellProgressAdvancedThisFrame; } set { _cellProgressAdvancedThisFrame = value; } }

    private RoadCell _currentCell;
    public RoadCell currentCell { get { return _currentCell; } set { _currentCell = value; } }

    /// <summary>
    /// Jump, slide and stumble countdowns that start at 1 and fall to 0 over each move's duration;
    /// a value above 0 means that move is still running.
    /// </summary>
    private float _playerJump;
    private float _playerDuck;
    private float _playerStumble;
    /// <summary>
    /// Holds the current height factor of the default jump curve, from 0 at take-off to 1 at the
    /// apex.
    /// </summary>
    private float _playerVelocityY;

    private float _playerSpeed;
    public float playerSpeed { get { return _playerSpeed; } }

    private float _tilt;
    public float tilt { get { return _tilt; } }

    private Vector3 _targetPosition;
    private float _targetTilt;

    /// <summary>
    /// Keeps Update from subscribing InputEvent more than once; UnHook removes the subscription.
    /// </summary>
    private bool _eventsHooked = false;

    /// <summary>
    /// Seconds left before a dying player becomes dead or is resurrected; die sets it to 2.
    /// </summary>
    private float _deathTimeOut;

    /// <summary>
    /// Buffered swipes: a jump or slide requested while another one is running starts as soon as
    /// the running one ends.
    /// </summary>
    private bool _pendingJump;
    private bool _pendingDuck;

    private int _cellsTraversed;
    /// <summary>
    /// Whole cells count in full, plus the truncated share of the current cell: with 10 units per
    /// cell, 12 cells traversed and progress 0.45, this gives 120 + 4 = 124.
    /// </summary>
    public int distanceTravelled { get { return (_cellsTraversed * GlobalSettings.GetInstance().roadDistancePerCell) + (int)(_cellProgress * GlobalSettings.GetInstance().roadDistancePerCell); } }

    private bool _isInvisible = false;
    public bool isInvisible { get { return _isInvisible; } }
    /// <summary>
    /// Distance at which invisibility started; updateInvisibility measures its length from here.
    /// </summary>
    private int _invisDistanceStart = 0;

    private bool _isBoosting = false;
    public bool isBoosting { get { return _isBoosting; } }
    /// <summary>
    /// Distance at which the boost started or was last extended.
    /// </summary>
    private int _boostDistanceStart = 0;

    private bool _magnetActive = false;
    public bool magnetActive { get { return _magnetActive; } }
    /// <summary>
    /// Distance at which the magnet started; a new startMagnet call restarts it.
    /// </summary>
    private int _magnetDistanceStart = 0;

    /// <summary>
    /// Wing charge: enableWings sets it to 1 and updateWings drains 0.05 per second, so it lasts 20
    /// seconds, and while it is above 0 a death ends in resurrect.
    /// </summary>
    private float _angelic = 0f;
    /// <summary>
    /// Earliest Time.time at which each gear piece, or the pass-through effect, can react again; a
    /// collision that repeats over several frames inside upgradeInvincibleInterval costs at most
    /// one hit.
    /// </summary>
    private float _nextHelmVincibleTime = 0f;
    private float _nextShieldVincibleTime = 0f;
    private float _nextBootsVincibleTime = 0f;
    private float _nextBoostVincibleTime = 0f;
    public float upgradeInvincibleInterval = 0.2f;
    
    /// <summary>
    /// Particle effects of the active timed power-ups, keyed by type; pickPowerup adds entries and
    /// removePowerupEffect disables and removes them.
    /// </summary>
    private Dictionary<PowerupsController.PowerupType, EffectParticle> _effects = new Dictionary<PowerupsController.PowerupType, EffectParticle>();

    //Shadow projection
    public GameObject shadowProjector = null;
    public GameObject shadowPlane = null;
    public GameObject charPivotPoint = null;
    public float _magicNumForProjection = 6.5f;
    public Vector3 orgShadowSize = new Vector3(1f, 1f, 1f);

    /// <summary>
    /// Position at the end of the previous updateProgress call, used for flight-mode height
    /// smoothing; the zero vector means none has been recorded yet.
    /// </summary>
    private Vector3 _positionLastFrame = Vector3.zero;

    /// <summary>
    /// When set to Magnet, updateMagnet keeps the magnet permanently active and pickPowerup adds no
    /// magnet effect.
    /// </summary>
    public PlayerSkill skill;

    void Awake()
    {
        // Fetched here; InstantiateGameDataManager also fetches it on demand for calls that arrive
        // before Awake.
        gameDataManager = CYNEVEL.GameDataManager.GetInstance();
    }
    void OnEnable()
    {
        animation.enabled = true;
        // Index 0 of bootsAnimation is skipped here and in OnDisable.
        for (int i = 1; i < bootsAnimation.Count; i++)
            bootsAnimation[i].enabled = true;
    }

    void OnDisable()
    { 
        animation.enabled = false;
        for (int i = 1; i < bootsAnimation.Count; i++)
        {
            if (bootsAnimation[i] != null)
                bootsAnimation[i].enabled = false;
        }
    }

    void Start()
    {
        audioSlide = AudioContainer.getAudioClip("game_slide");
        audioFall = AudioContainer.getAudioClip("game_fall_hole");
        audioJump = AudioContainer.getAudioClip("game_jump");
        audioSplat = AudioContainer.getAudioClip("game_hit_obstacle");
        audioStumble = AudioContainer.getAudioClip("game_tripping");
        audioTurn = AudioContainer.getAudioClip("turn");
        audioCaughtByBear = AudioContainer.getAudioClip("game_chew");
        audioPickPowerup = AudioContainer.getAudioClip(pickUpPowerUpSFXName);
        audioShield = AudioContainer.getAudioClip("game_shield");

        // Sets wrap modes and speeds before any clip plays; reset calls it again.
        configureAnimations();
        audio.volume = gameDataManager.GetSettingSoundVolume();

        // Fills the idle pool with every idle clip except index 0, the default idle.
        _clipsRemainingIdle.Clear();
        for (int i = 1; i < clipsIdle.Count; i++)
		    _clipsRemainingIdle.Add(clipsIdle[i]);
    }

    void Update()
    {
        // Input is hooked only once both singletons report initialized, and the flag stops later
        // frames from adding the handler again.
        if ( gameController != null )
        if (RoadController.GetInstance().initialized && InputController.GetInstance().initialized)
        {
            if (!_eventsHooked)
            {
                InputController.InputEvent += InputEvent;
                _eventsHooked = true;
            }

            if (gameController.currentGameState == GameController.gameState.playing)
            {
    	        updateProgress();									// Move the player along the road.
            }
        }

        // The death countdown runs only while the game state is playing, so pausing during the
        // dying animation holds it.
        if ((gameController != null))
        if (currentAction == playerAction.dying && gameController.currentGameState == GameController.gameState.playing)
        {
            _deathTimeOut -= Time.deltaTime;

            if (_deathTimeOut <= 0)
            {
                // With wings charged the player comes back covered: makeInvisible(false) leaves
                // only 50 distance units of invisibility.
                if (_angelic > 0)
                {
                    makeInvisible(false);
                    resurrect();
                }
                else
                {
                    currentAction = playerAction.dead;
                    raiseEvent(playerEventType.playerDied, this);
                }
            }
        }
    }

    /// <summary>
    /// Restarts the run at the start of the next cell. It spends the wing charge, generates one
    /// more cell, releases the cells behind the current one, moves into the cell reached by
    /// pendingDirection, then realigns both headings with that cell's direction at 75% progress.
    /// The chaser's run clip is restarted too.
    /// </summary>
    public void resurrect()
    {
        angelWings.SetActiveRecursively(false);
        createEffect(effect_resurrection);
        _angelic = 0;
        _cellProgress = 0;
        _cellProgressLastFrame = 0;

        RoadController.GetInstance().createRandomCell();
        RoadController.GetInstance().releaseCells(_currentCell);

        changeCell(_currentCell.getNext(pendingDirection));

        currentAction = playerAction.running;

        if (!_isBoosting)
            playAnimation(clipsRun[0].name);
        gameController.chaserController.animation.CrossFade(clipsRun[0].name);

        currentDirection = pendingDirection = _currentCell.getCellProgressDirection(0.75f, currentDirection, pendingDirection);
    }

    /// <summary>
    /// Updates the shadow, then chains clips: finished run, idle, activated and standby clips each
    /// hand over to the next clip, and each group stops at the first clip it finds due.
    /// </summary>
    void LateUpdate()
    {
        if (gameController != null)
        {
            updateShadow();
        }
        //Add alternative run
        for (int i = 0; i < clipsRun.Count; i++)
        {
            // A run clip at full weight that has finished a cycle triggers a new random run
            // choice, so alternates are mixed in at loop boundaries.
            if (animation[clipsRun[i].name] != null)
            {
                if (animation[clipsRun[i].name].weight == 1 && animation[clipsRun[i].name].normalizedTime >= 1.0f)
                {
                    // A looping clip's time goes on past 1: the next cycle is counted from here.
                    animation[clipsRun[i].name].normalizedTime -= 1.0f;
                    playRandomRunAnimation();
                    break;
                }
            }
        }
        //Add alternative idle
        for (int i = 0; i < clipsIdle.Count; i++)
        {
            if (animation[clipsIdle[i].name] != null)
            {
                // Idle clips switch at 90% so the cross-fade starts before the clip ends; with
                // autoRandomPlayIdle off, only an alternate idle (index above 0) returns to the
                // default, which is left to loop.
                if (animation[clipsIdle[i].name].weight == 1 && animation[clipsIdle[i].name].normalizedTime >= 0.9f)
                {
                    if (autoRandomPlayIdle)
                    {
                        playRandomIdleAnimation();
                    }
                    else if (i != 0)
                    {
                        playDefaultIdleAnimation();
                    }
                    break;
                }
            }
        }

        for (int i = 0; i < clipsActivated.Count; i++)
        {
            if (animation[clipsActivated[i].name] != null)
            {

                // An activated clip near its end hands over to idle whatever its weight.
                if (animation[clipsActivated[i].name].normalizedTime >= 0.9f)
                {
                    if (autoRandomPlayIdle)
                    {
                        playRandomIdleAnimation();
                    }
                    else
                    {
                        playDefaultIdleAnimation();
                    }
                    break;
                }
            }
        }

        //Add alternative standby animation
        // when animation is finish, get a random standby animation
        if (clipsStandbyAlternate.Count != 0)
        {
            // i = -1 stands for clipStandby and 0 upward for the alternates, so one loop checks
            // every standby clip.
            for (int i = -1; i < clipsStandbyAlternate.Count; i++ )
            {
                AnimationState ani = null;
                if (i == -1)
                    ani = animation[clipStandby.name];
                else
                    ani = animation[clipsStandbyAlternate[i].name];
                if (ani.normalizedTime >= 0.9f)
                {
                    // Chooses among all standby clips except the one that just finished: with
                    // three alternates and alternate 1 ending, 0 maps to -1 (clipStandby), 1 to 0
                    // and 2 stays 2. When clipStandby itself ended, nothing shifts, so an
                    // alternate is always chosen.
                    int rValue = UnityEngine.Random.Range(0, clipsStandbyAlternate.Count);
                    rValue = rValue <= i ? rValue - 1 : rValue;
                    if (rValue == -1)
                        playAnimation(clipStandby.name);
                    else
                        playAnimation(clipsStandbyAlternate[rValue].name);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// InputController.InputEvent is static, so the handler stays subscribed until this runs.
    /// </summary>
    public void UnHook()
    {
        //remove listeners -> avoid duplicate events calls
        InputController.InputEvent -= InputEvent;
    }

    void OnDestroy()
    {
        UnHook();
    }

    /// <summary>
    /// Always passes this as the player, whatever is given in player.
    /// </summary>
    private void raiseEvent(playerEventType eventType, PlayerController player)
    {
        if (PlayerEvent != null)
        {
            PlayerEvent(eventType, this);      
        }
    }

    /// <summary>
    /// Turns swipes into pending turns, jumps and slides for updateProgress; swipes are dropped
    /// unless the game is playing and no utility button is held.
    /// </summary>
    public void InputEvent(InputController.inputAction action)
    {
        if (gameController.currentGameState != GameController.gameState.playing)return;
        if (gameController.isUtilButtonPressed) return;
        // Inside a tunnel interior every swipe is ignored and the tilt offset is reset to zero.
        if (_currentCell.isTunnelInterior)
        {
            _tilt = 0.0f;
            return;
        }

        switch (action)
        {
            case InputController.inputAction.swipeLeft:
                {
                    if (currentAction != playerAction.dead && currentAction != playerAction.dying)
                    {
                        // A left swipe turns the heading a quarter counter-clockwise; only one of
                        // these tests can match because currentDirection is not changed here.
                        if (currentDirection == RoadCell.cellDirection.north) pendingDirection = RoadCell.cellDirection.west;
                        if (currentDirection == RoadCell.cellDirection.east) pendingDirection = RoadCell.cellDirection.north;
                        if (currentDirection == RoadCell.cellDirection.south) pendingDirection = RoadCell.cellDirection.east;
                        if (currentDirection == RoadCell.cellDirection.west) pendingDirection = RoadCell.cellDirection.south;

                         
                        // The cell to be entered next, found from the current cell's own direction
                        // at 75% progress, not from the requested turn.
                        RoadCell nextCell = _currentCell.getNext(_currentCell.getCellProgressDirection(0.75f, _currentCell.direction, _currentCell.direction));

                        // When the current cell can't take the turn, it is queued for the next
                        // cell if that cell can; otherwise a running player stumbles. Either way
                        // pendingDirection reverts, so only a turn the current cell accepts stays
                        // pending until updateProgress commits it at the midpoint.
                        if (!_currentCell.isValidTurnDirection(pendingDirection))
                        {
                            if (nextCell != null)
                            {
                                if (nextCell.isValidTurnDirection(pendingDirection))
                                {
                                    _isPendingNextDirection = true;
                                    _nextPendingDirection = pendingDirection;
                                }
                                else
                                {
                                    if (currentAction == playerAction.running)
                                    {
                                        stumble();
                                    }
                                }
                            }
                            else
                            {
                                if (currentAction == playerAction.running)
                                {
                                    stumble();
                                }
                            }
                            pendingDirection = currentDirection;

                        }
                    }
                    break;
                }

            case InputController.inputAction.swipeRight:
                {
                    if (currentAction != playerAction.dead && currentAction != playerAction.dying)
                    {
                        // A right swipe is the mirror case, a quarter turn clockwise, with the
                        // same queue-or-stumble handling below.
                        if (currentDirection == RoadCell.cellDirection.north) pendingDirection = RoadCell.cellDirection.east;
                        if (currentDirection == RoadCell.cellDirection.east) pendingDirection = RoadCell.cellDirection.south;
                        if (currentDirection == RoadCell.cellDirection.south) pendingDirection = RoadCell.cellDirection.west;
                        if (currentDirection == RoadCell.cellDirection.west) pendingDirection = RoadCell.cellDirection.north;

                       

                        RoadCell nextCell = _currentCell.getNext(_currentCell.getCellProgressDirection(0.75f, _currentCell.direction, _currentCell.direction));

                        if (!_currentCell.isValidTurnDirection(pendingDirection))
                        {
                            if (nextCell != null)
                            {
                                if (nextCell.isValidTurnDirection(pendingDirection))
                                {
                                    _isPendingNextDirection = true;
                                    _nextPendingDirection = pendingDirection;
                                }
                                else
                                {
                                    if (currentAction == playerAction.running)
                                    {
                                        stumble();
                                    }
                                }
                            }
                            else
                            {
                                if (currentAction == playerAction.running)
                                {
                                    stumble();
                                }
                            }
                            pendingDirection = currentDirection;
                        }
                    }
                    break;
                }

            case InputController.inputAction.swipeUp:
                {
                    if (currentAction != playerAction.dead && currentAction != playerAction.dying)
                    {
                        // jump buffers the swipe itself if a jump is already running.
                        jump();
                    }
                    break;
                }

            case InputController.inputAction.swipeDown:
                {
                    if (currentAction != playerAction.dead && currentAction != playerAction.dying)
                    {
                        // duck buffers the swipe if a jump or slide is already running.
                        duck();
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Turn asked for too early on the current cell: updateProgress applies it right after moving
    /// into the next cell.
    /// </summary>
    private bool _isPendingNextDirection = false;
    private RoadCell.cellDirection _nextPendingDirection;

    /// <summary>
    /// Puts the runner back at the first road cell facing north at start speed, with power-ups,
    /// invisibility materials and wing state cleared. It needs RoadController to have built
    /// roadCells already; gear health and equipment are left untouched.
    /// </summary>
    public void reset()
    {
        transform.position = new Vector3(0f, 0.8f, -3f);
        _playerSpeed = (GlobalSettings.GetInstance().playerSpeedStart);

        configureAnimations();

        _currentCell = RoadController.GetInstance().roadCells[0];
        _cellProgress = 0f;
        _cellProgressLastFrame = 0f;
        _tilt = 0f;
        currentDirection = RoadCell.cellDirection.north;
        pendingDirection = RoadCell.cellDirection.north;
        transform.rotation = Quaternion.identity;
        currentAction = playerAction.running;

        // Floor visibility follows the active road theme; changeCell repeats this so the floor
        // follows each new cell.
        if (RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].needShowFloor)
        {
            gameController.floor.SetActive(true);
            gameController.floor.transform.position = _currentCell.position;
        }
        else
        {
            gameController.floor.SetActive(false);
        }
        _deathTimeOut = 0;

        _cellsTraversed = 0;

        _isInvisible = false;
        for (int i = 0; i < dynamicMats.Length; i++)
        {
            dynamicMats[i].renderer.material = dynamicMats[i].matNormal;
        }
        _magnetActive = false;

        _isBoosting = false;
        _angelic = 0;
        enableWings(false);		// Disable the wings object from any prior use of boost.
        if (_bird)
        {
            Destroy(_bird);
        }
    }

    /// <summary>
    /// Moves the player onto newCell. The old cell is flagged visited and no longer current, the
    /// floor follows the new cell, and listeners get newCell, plus CellMessage when the new cell
    /// carries a non-empty message. _cellsTraversed grows by one, which feeds distanceTravelled.
    /// </summary>
    public void changeCell(RoadCell newCell)
    {
        if (_currentCell != null)
        {
            _currentCell.visited = true;
            _currentCell.current = false;
        }

        // Moving from a tunnel interior onto a tunnel tile reports the tunnel exit.
        if (_currentCell.isTunnelInterior && newCell.type == RoadCell.cellType.I_Tile_Tunnel)
        {
            if (OnTunnelEntered != null)
                OnTunnelEntered(false);
        }

        _currentCell = newCell;
        _currentCell.visited = true;
        _currentCell.current = true;

        if (RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].needShowFloor)
        {
            gameController.floor.SetActive(true);
            gameController.floor.transform.position = _currentCell.position;
        }
        else
        {
            gameController.floor.SetActive(false);
        }

        raiseEvent(playerEventType.newCell, this);

        _cellsTraversed++;

        if (_currentCell.cellMessage != string.Empty)
        {
            raiseEvent(playerEventType.CellMessage, this);
        }
    }

    /// <summary>
    /// Either lets a gear piece absorb the collision and returns, or logs the death and calls die.
    /// Helmet takes failed slides, shield takes failed jumps over obstacles and bombs, and boots
    /// take gaps, failed leans and bombs once the shield is spent. A monster catch, stamina loss or
    /// any unlisted reason is never absorbed.
    /// </summary>
    public void killPlayer(playerCollisionResult dR)
    {
        if (auto) return;

        //Report to Flurry.
        switch (dR)
        {
            case playerCollisionResult.caughtByMonster:
                break;
            case playerCollisionResult.noDuck:
                // Health is tested against -0.9, so a value of 0 still absorbs. From 1, one hit
                // leaves 0, shows the effect and hides the helmet; the next hit leaves -1
                // silently; only the hit after that falls through to death.
                if (gameController.HealthHelm > -0.9f)
                {
                    // Inside upgradeInvincibleInterval after a counted hit, the collision is still
                    // absorbed but costs nothing.
                    if (Time.time >= _nextHelmVincibleTime)
                    {
                        gameController.HealthHelm -= 1.0f;
                        _nextHelmVincibleTime = Time.time + upgradeInvincibleInterval;
                        if (gameController.HealthHelm > -0.1f)
                        {
                            createEffect(p_helmetCollision);
                            audio.PlayOneShot(audioShield);
                        }
                    }
                    if (gameController.HealthHelm <= 0.1f)
                    {
                        enableHelmet(false);
                    }
                    return;
                }
                break;
            case playerCollisionResult.noJumpObstacle:
                if (gameController.HealthShield > -0.9f)
                {
                    if (Time.time >= _nextShieldVincibleTime)
                    {
                        gameController.HealthShield -= 1.0f;
                        _nextShieldVincibleTime = Time.time + upgradeInvincibleInterval;
                        if (gameController.HealthShield > -0.1f)
                        {
                            createEffect(p_shieldCollision);
                            audio.PlayOneShot(audioShield);
                        }
                    }
                    if (gameController.HealthShield <= 0.1f)
                    {
                        enableShield(false);
                    }
                    return;
                }
                break;
            // Bombs use the shield first and fall back to the boots only once shield health is at
            // or below -0.9.
            case playerCollisionResult.hitBomb:
                if (gameController.HealthShield > -0.9f)
                {
                    if (Time.time >= _nextShieldVincibleTime)
                    {
                        gameController.HealthShield -= 1.0f;
                        _nextShieldVincibleTime = Time.time + upgradeInvincibleInterval;
                        if (gameController.HealthShield > -0.1f)
                        {
                            createEffect(p_shieldCollision);
                            audio.PlayOneShot(audioShield);
                        }
                    }
                    if (gameController.HealthShield <= 0.1f)
                    {
                        enableShield(false);
                    }
                    return;
                }
                else if (gameController.HealthBoots > -0.9f)
                {
                    if (Time.time >= _nextBootsVincibleTime)
                    {
                        gameController.HealthBoots -= 1.0f;
                        _nextBootsVincibleTime = Time.time + upgradeInvincibleInterval;
                        if (gameController.HealthBoots > -0.1f)
                        {
                            createEffect(p_bootsCollision);
                            audio.PlayOneShot(audioShield);
                        }
                    }
                    if (gameController.HealthBoots <= 0.1f)
                    {
                        enableBoots(false);
                    }
                    return;
                }
                break;
            case playerCollisionResult.noJumpGapAlmost:
                if (gameController.HealthBoots > -0.9f)
                {
                    if (Time.time >= _nextBootsVincibleTime)
                    {
                        gameController.HealthBoots -= 1.0f;
                        _nextBootsVincibleTime = Time.time + upgradeInvincibleInterval;
                        if (gameController.HealthBoots > -0.1f)
                        {
                            createEffect(p_bootsCollision);
                            audio.PlayOneShot(audioShield);
                        }
                    }
                    if (gameController.HealthBoots <= 0.1f)
                    {
                        enableBoots(false);
                    }
                    return;
                }
                break;
            // A full gap miss and a failed lean share the boots rule.
            case playerCollisionResult.noJumpGap:
            case playerCollisionResult.noLean:
                if (gameController.HealthBoots > -0.9f)
                {
                    if (Time.time >= _nextBootsVincibleTime)
                    {
                        gameController.HealthBoots -= 1.0f;
                        _nextBootsVincibleTime = Time.time + upgradeInvincibleInterval;
                        if (gameController.HealthBoots > -0.1f)
                        {
                            createEffect(p_bootsCollision);
                            audio.PlayOneShot(audioShield);
                        }
                    }
                    if (gameController.HealthBoots <= 0.1f)
                    {
                        enableBoots(false);
                    }
                    return;
                }
                break;
        }
        // Reached only when no gear absorbed the collision; the reason is stored first because die
        // picks its animation and sound from deathReason.
        FlurryController.LogEvent("Game Over", "Death Reason", dR.ToString());
        deathReason = dR;
        die();
    }

    /// <summary>
    /// The effect is parented to the player so it travels with the character.
    /// </summary>
    private GameObject createEffect(GameObject prefab)
    {
        GameObject effect = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
        effect.transform.parent = transform;
        return effect;
    }

    /// <summary>
    /// With normalTime the full invisibility distance applies. Otherwise the start is set back so
    /// that only 50 units remain: an invisibility distance of 500 at distance 2000 gives a start of
    /// 1550, ending at 2050.
    /// </summary>
    public void makeInvisible(bool normalTime)
    {
        _isInvisible = true;
        _invisDistanceStart = normalTime ? distanceTravelled : distanceTravelled - StorePowerup.GetInvisibilityDistance() + 50;
        for (int i = 0; i < dynamicMats.Length; i++)
        {
            dynamicMats[i].renderer.material = dynamicMats[i].matInvisible;
        }
    }

    /// <summary>
    /// While an ahead boost is active, further boosts are ignored so its fixed length is not
    /// replaced; otherwise the start distance is reset, which extends a boost already running. The
    /// boosting bird is created only when no boost is running, so a running boost keeps its one
    /// bird.
    /// </summary>
    public void startBoost()
    {
        if (_isBoosting)
        {
            if (gameController.ahead1000Active || gameController.ahead2500Active)
            {
                return;
            }
        }

        if (!_isBoosting)
        {
            _bird = Instantiate(boostingBird) as GameObject;
            _bird.transform.position = transform.position;
            _bird.transform.rotation = transform.rotation;
            _bird.transform.parent = transform;
        }
        _isBoosting = true;
        _boostDistanceStart = distanceTravelled;
        playAnimation("boost");
        if (OnBoostStarted != null)
            OnBoostStarted();
    }

    /// <summary>
    /// Calling again while active restarts the distance count.
    /// </summary>
    public void startMagnet()
    {
        _magnetActive = true;
        _magnetDistanceStart = distanceTravelled;
    }

    //Enable all of the upgrades.
    public void checkAndEnableUpgrades()
    {
        int utilsHelmet = gameDataManager.GetUtilsHelmet();
        bool isUtilsHelmetEquiped = gameDataManager.GetIsUtilsHelmetEquiped();
        int utilsShield = gameDataManager.GetUtilsShield();
        bool isUtilsShieldEquiped = gameDataManager.GetIsUtilsShieldEquiped();
        int utilsBoots = gameDataManager.GetUtilsBoots();
        bool isUtilsBootsEquiped = gameDataManager.GetIsUtilsBootsEquiped();

        Debug.Log("PlayerController===========================[ Begin - checkAndEnableUpgrades ]=========================================");
        Debug.Log(" utilsHelmet " + utilsHelmet);
        Debug.Log(" isUtilsHelmetEquiped " + isUtilsHelmetEquiped);
        Debug.Log(" utilsShield " + utilsShield);
        Debug.Log(" isUtilsSheildEquiped " + isUtilsShieldEquiped);
        Debug.Log(" utilsBoots " + utilsBoots);
        Debug.Log(" isUtilsBootsEquiped " + isUtilsBootsEquiped);
        Debug.Log("PlayerController===========================[ END - checkAndEnableUpgrades ]=========================================");

        if (utilsHelmet > 0 && isUtilsHelmetEquiped)     enableHelmet(true);
        else                                            enableHelmet(false);

        if (utilsShield > 0 && isUtilsShieldEquiped)    enableShield(true);
        else                                            enableShield(false);

        if (utilsBoots > 0 && isUtilsBootsEquiped)       enableBoots(true);
        else                                            enableBoots(false);
    }

    //Control whether the helmet is enabled or not.
    public void enableHelmet(bool state)
    {
        // The owned helmet level is the index into helmetUpgrades, so the list needs an entry for
        // every level that can be owned. Equipping destroys any earlier instance and creates the
        // current level's prefab under parent_helmet with zero local offset and rotation;
        // disabling only deactivates the existing instance.
        int utilsHelmet = 0;

        Debug.Log("PlayerController enableHelmet state: " + state);

        InstantiateGameDataManager();
        utilsHelmet = gameDataManager.GetUtilsHelmet();

        if (state)
        {
            if (_helmet)        Destroy(_helmet);

            if (helmetUpgrades.Count > 0 && helmetUpgrades[utilsHelmet] != null)
            {
                if (helmetUpgrades[utilsHelmet])
                {
                    Transform helmet = Instantiate(helmetUpgrades[utilsHelmet]) as Transform;
                    helmet.parent = parent_helmet;
                    helmet.localPosition = Vector3.zero;
                    helmet.localEulerAngles = Vector3.zero;
                    _helmet = helmet.gameObject;
                }
            }
        }

        if (_helmet)        _helmet.SetActiveRecursively(state);
    }

    /// <summary>
    /// Lets the enable methods work when they run before Awake has fetched the manager.
    /// </summary>
    private void InstantiateGameDataManager()
    {
        if (gameDataManager == null)
        {
            gameDataManager = CYNEVEL.GameDataManager.GetInstance();
        }
    }

    //Control whether the shield is enabled or not.
    public void enableShield(bool state)
    {
        Debug.Log("PlayerController enableShield state: " + state);

        int utilsShield = 0;

        InstantiateGameDataManager();
        utilsShield = gameDataManager.GetUtilsShield();

        if (state)
        {
            if (_shield)     Destroy(_shield);

            if (shieldUpgrades.Count > 0 && shieldUpgrades[utilsShield] != null)
            {
                if (shieldUpgrades[utilsShield])
                {
                    Transform shield = Instantiate(shieldUpgrades[utilsShield]) as Transform;
                    shield.parent = parent_shield;
                    shield.localPosition = Vector3.zero;
                    shield.localEulerAngles = Vector3.zero;
                    _shield = shield.gameObject;
                }
            }
        }

        if (_shield)    _shield.SetActiveRecursively(state);
    }

    //Control whether the boots is enabled or not.
    public void enableBoots(bool state)
    {
        Debug.Log("PlayerController enableBoots state: " + state);

        int utilsBoots = 0;

        InstantiateGameDataManager();
        utilsBoots = gameDataManager.GetUtilsBoots();

        if (state)
        {
            if (bootsUpgrades.Count == 0)
            {
                return;
            }
            
            if (bootsUpgrades[utilsBoots] == null)
            {
                return;
            }
            
            if (bootsUpgrades[utilsBoots])
            {
                for (int i = 1; i < boots.Count; i++)
                {
                    boots[i].enabled = (i == utilsBoots);
                }
            }
        }
        else
        {
            // if disable, make all boots mesh disable
            for (int i = 1; i < boots.Count; i++)
            {
                boots[i].enabled = false;
            }
        }
    }

    //Control whether the boost wings are enabled or not.
    public void enableWings(bool state)
    {
        Debug.Log("PlayerController enableWings state: " + state);
        if (state)
        {
            _angelic = 1.0f;
          createEffect(effect_enableWings);
        }
        if(angelWings != null)
            angelWings.SetActiveRecursively(state);
    }

    /// <summary>
    /// Per-frame movement, for a living player only: power-up timers, cell collision, the turn
    /// check, speed, progress and cell changes, then position from the cell with flight, jump,
    /// tilt, slide and stumble effects added, and a return to running once every move has ended.
    /// </summary>
    private void updateProgress()
    {   
        if (gameController.currentGameState != GameController.gameState.playing)
        {
            return;
        }

        // Raised on every frame spent on such a tile, not once.
        if (_currentCell.type == RoadCell.cellType.I_Tile_Tunnel && RoadController.GetInstance().themeChangeState != RoadController.ThemeChangeState.nothing)
        {
            if (OnTunnelEntered != null)
                OnTunnelEntered(true);
        }

        if (_currentCell == null) return;

        if (currentAction != playerAction.dead && currentAction != playerAction.dying)
        {

            // Timers are updated before the collision check, so a power-up that runs out this
            // frame no longer protects in the same frame.
            raiseEvent(playerEventType.stateChange, this);
            updateInvisibility();
            updateBoost();
            updateMagnet();
            updateWings();

            if (_currentCell.cellCollider != null && auto == false)
            {
                playerCollisionResult cR = _currentCell.cellCollider.getCollisionResult(this);
                if (cR != playerCollisionResult.none)
                {
                    // Near misses, such as just clearing a gap or a partial lean, only cause a
                    // stumble.
                    if (cR == playerCollisionResult.NoJumpGapOnlyJust || cR == playerCollisionResult.noLeanStumble)
                    {
                        stumble();

                    }
                    else if (!_isInvisible && !_isBoosting)
                    {
                        killPlayer(cR);
                    }
                    else
                    {
                        if (Time.time > _nextBoostVincibleTime)
                        {
                            if(!(_isBoosting && GlobalSettings.GetInstance().flightMode))
                            {
                                createEffect(effect_thruObstacleAtBoost);
                                audio.PlayOneShot(audioShield);
                                _nextBoostVincibleTime = Time.time + upgradeInvincibleInterval;
                            }
                        }
                    }
                }
            }

            // End Game TEST
            if (_cellProgress > 0.5f && !_currentCell.isValidTurnDirection(pendingDirection))
            {
                deathReason = playerCollisionResult.noTurn;
                die();
                return;
            }
            // End Game TEST

            if (GlobalSettings.GetInstance().playerSpeedUseLerp)
            {
                _playerSpeed = Mathf.Lerp(_playerSpeed, GlobalSettings.GetInstance().playerSpeedMax, GlobalSettings.GetInstance().playerSpeedLerp * Time.deltaTime * 0.001f);
            }
            else
            {
                _playerSpeed += (Time.deltaTime * GlobalSettings.GetInstance().playerSpeedIncrement);
            }
            _playerSpeed = Mathf.Clamp(_playerSpeed, GlobalSettings.GetInstance().playerSpeedStart, GlobalSettings.GetInstance().playerSpeedMax);

            _cellProgressLastFrame = _cellProgress;
            // Progress is in cells per second: a stumbling player moves at speed divided by
            // playerStumbleSlowFactor, a boosting one at the fixed playerBoostingSpeed, and
            // stumbling takes priority when both apply.
            _cellProgress += Time.deltaTime * (_playerStumble > 0 ? _playerSpeed / GlobalSettings.GetInstance().playerStumbleSlowFactor : _isBoosting ? GlobalSettings.GetInstance().playerBoostingSpeed : _playerSpeed);
            _cellProgressAdvancedThisFrame = false;
            
            // Go to next Cell.
            if (_cellProgress >= 1.0f)
            {
                // A new cell is generated and the ones behind released before the switch.
                // Subtracting 1 from both progress values keeps their difference: 0.98 last frame
                // and 1.03 now become -0.02 and 0.03, the same 0.05 step inside the new cell.
                RoadController.GetInstance().createRandomCell();
                RoadController.GetInstance().releaseCells(_currentCell);
                
                _cellProgress -= 1.0f;
                _cellProgressLastFrame -= 1.0f;
                changeCell(_currentCell.getNext(pendingDirection));

                // A turn that InputEvent queued for this cell replaces the pending heading only
                // now that the cell has been entered.
                if (_isPendingNextDirection)
                {
                    _isPendingNextDirection = false;
                    pendingDirection = _nextPendingDirection;
                }
                
                // In auto or boost mode, T-junctions get a random branch as soon as they are
                // entered.
                if (auto || _isBoosting)
                {
                    if(_currentCell.type == RoadCell.cellType.T_Tile)
                    {
                        pendingDirection = RoadController.GetInstance().getDirectionAfterT_Random(_currentCell);
                    }
                }

                _cellProgressAdvancedThisFrame = true;
            }

            // The pending heading becomes current only after the midpoint; on a T-junction the
            // branch taken is reported to RoadController.
            if (_cellProgress > 0.5f)
            {
                currentDirection = pendingDirection;

                if (_currentCell.type == RoadCell.cellType.T_Tile && RoadController.GetInstance().hasTCell)
                {
                    RoadController.GetInstance().markBranchVisited(_currentCell, currentDirection);
                }
            }


            // Position and rotation are rebuilt from the cell every frame, so the lift, flight,
            // jump and tilt offsets below are applied fresh each frame and never add up; the 0.8
            // lift equals reset's starting height.
            transform.position = _currentCell.getCellProgressPosition(_cellProgress, currentDirection, pendingDirection);

            transform.rotation = _currentCell.getCellProgressRotation(_cellProgress, currentDirection, pendingDirection);
            transform.Translate(Vector3.up * 0.8f);
                
            if(_isBoosting && GlobalSettings.GetInstance().flightMode)
            {
                // Flight height is not applied on tunnel or tunnel interior tiles.
                if(currentCell.type != RoadCell.cellType.I_Tile_TunnelInterior && currentCell.type != RoadCell.cellType.I_Tile_Tunnel)
                {
                    transform.Translate(Vector3.up * GlobalSettings.GetInstance().flightHeight);
                }
            }
            else if (_playerJump > 0)
            {
                // Jump duration is playerJumpTime scaled by start speed over current speed, so
                // jumps shorten as the run speeds up; boosting scales the decrement by 0.7, which
                // makes the jump about 1.43 times longer.
                _playerJump -= (Time.deltaTime / ( GlobalSettings.GetInstance().playerJumpTime * GlobalSettings.GetInstance().playerSpeedStart / _playerSpeed))  * (_isBoosting ? 0.7f : 1.0f);
                _playerJump = Mathf.Clamp01(_playerJump);

                if (hasCustomJumpCurve)
                {
                    // Evaluated at the elapsed fraction of the jump.
                    transform.Translate(Vector3.up * curveJump.Evaluate(1 - _playerJump) * GlobalSettings.GetInstance().playerJumpHeight);
                }
                else if(GlobalSettings.GetInstance().hasPlayerDefaultJumpCurve)
                {
                    transform.Translate(Vector3.up * GlobalSettings.GetInstance().playerDefaultJumpCurve.Evaluate(1 - _playerJump) * GlobalSettings.GetInstance().playerJumpHeight);
                }
                else
                {
                    //Default Jump Curve.
                    //A simple quadratic easing function is used to emulate first order physics.
                    float eased = (_playerJump - 0.5f) * 2;
                    
                    // Both branches give 1 - eased², which rises from 0 at take-off to 1 at the
                    // apex and falls back: at _playerJump 0.75, eased is 0.5 and the height is
                    // 0.75 of playerJumpHeight.
                    if (eased > 0 )
                    {
                        _playerVelocityY = 1 - eased * eased;
                    }
                    else
                    {
                        _playerVelocityY = 1 - Mathf.Abs(eased) * Mathf.Abs(eased);
                    }
                    
                    // Apply movements.
                    transform.Translate(Vector3.up * _playerVelocityY * GlobalSettings.GetInstance().playerJumpHeight);
                }
            }
            else if (_pendingJump)
            {
                // The buffered jump starts on the first frame with no jump running.
                _pendingJump = false;
                jump();
            }

            // Check if we flight mode HeightLock is valid.
            if(GlobalSettings.GetInstance().flightMode)
            {
                // In flight mode, when not jumping or while boosting, vertical changes larger than
                // 0.01 are lerped from last frame's height, so moving to or from flight height
                // glides rather than snaps.
                if(_playerJump <= 0.0f || _isBoosting)
                {
                    if(_positionLastFrame != Vector3.zero)
                    {
                        if(Mathf.Abs(_positionLastFrame.y - transform.position.y) > 0.01f)
                        {
                            transform.position = new Vector3(transform.position.x, Mathf.Lerp(_positionLastFrame.y, transform.position.y, Time.deltaTime * GlobalSettings.GetInstance()._playerFlightLerp), transform.position.z );
                        }
                    }
                }
            }

            // Device tilt sets a sideways offset: an acceleration.x of 0.075 scales to 0.5, which
            // times 0.4 gives 0.2 units. The offset eases toward that target at
            // playerTiltSensitivity and is applied along the character's local right.
            _targetTilt = Mathf.Clamp(Input.acceleration.x / _maxMobileAccelerationX, -1, 1) * _xExtent;
            _tilt = Mathf.Lerp(_tilt, _targetTilt, Time.deltaTime * GlobalSettings.GetInstance().playerTiltSensitivity);

            transform.Translate(Vector3.right * _tilt);

            if (_playerDuck > 0)
            {
                // The slide clock shortens with speed just like the jump clock.
                _playerDuck -= (Time.deltaTime / (GlobalSettings.GetInstance().playerDuckTime * GlobalSettings.GetInstance().playerSpeedStart / _playerSpeed));
                _playerDuck = Mathf.Clamp01(_playerDuck);

                // brute force camera bob
                Vector3 trans = Camera.main.transform.position;
                trans.y = Mathf.Lerp(trans.y, transform.position.y, Time.deltaTime * 5);
                Camera.main.transform.position = trans;
            }
            else if (_pendingDuck)
            {
                _pendingDuck = false;
                duck();
            }

            if (_playerStumble > 0)
            {
                // Stumble decays on the same speed-scaled clock, and the camera yaws by a random
                // angle up to playerCameraWobbleFactor times the remaining stumble, so the wobble
                // fades to nothing.
                _playerStumble -= (Time.deltaTime / (GlobalSettings.GetInstance().playerStumbleTime * GlobalSettings.GetInstance().playerSpeedStart / _playerSpeed));
                _playerStumble = Mathf.Clamp01(_playerStumble);
                
                Camera.mainCamera.transform.Rotate(Vector3.up, UnityEngine.Random.Range(_playerStumble * -GlobalSettings.GetInstance().playerCameraWobbleFactor, _playerStumble * GlobalSettings.GetInstance().playerCameraWobbleFactor));
            }

            // Once jump, slide and stumble have all ended, the state returns to running; the run
            // clip is skipped while boosting so the boost clip keeps playing.
            if (_playerJump <= 0 && _playerDuck <= 0 && _playerStumble <= 0)
            {
                if (currentAction != playerAction.running && currentAction != playerAction.dead && currentAction != playerAction.dying)
                {
                    currentAction = playerAction.running;
                    if(!_isBoosting)
                        playAnimation(clipsRun[0].name);
                }
            }

            // Auto and boost steering follows the cell's own direction, except on T-junctions,
            // where the branch was chosen on entry.
            if (auto || _isBoosting)
            {
                if(_currentCell.type != RoadCell.cellType.T_Tile)
                {
                    pendingDirection = _currentCell.getCellProgressDirection(0.75f, currentDirection, pendingDirection);
                }
            }
        }
        
        // Recorded even while dying or dead.
        _positionLastFrame = transform.position;
    }

    /// <summary>
    /// Invisibility lasts StorePowerup.GetInvisibilityDistance() units from _invisDistanceStart.
    /// From playerSpeed × 30 units before the end, countDownInvi is called on every frame: with 500
    /// units started at 1000 and speed 2, calls begin at 1440 and the effect ends at 1500,
    /// restoring normal materials and hiding the power-up object.
    /// </summary>
    private void updateInvisibility()
    {
        if (_isInvisible)
        {
            int currentInvisTime = StorePowerup.GetInvisibilityDistance();
            float endInvisTime = _invisDistanceStart + currentInvisTime;
            if (distanceTravelled >= endInvisTime - playerSpeed * 30 )
            {
                gameController.countDownInvi();
            }
            if (distanceTravelled - _invisDistanceStart >= currentInvisTime)
            {
                _isInvisible = false;
                for (int i = 0; i < dynamicMats.Length; i++)
                {
                    dynamicMats[i].renderer.material = dynamicMats[i].matNormal;
                }
                gameController.puInvis.gameObject.SetActiveRecursively(false);

                removePowerupEffect(PowerupsController.PowerupType.Invisible);
            }
        }
    }

    /// <summary>
    /// Boost length is a fixed 800 or 400 distance units while an ahead boost is active, otherwise
    /// the store value, and the countdown window follows the invisibility rule. The boost never
    /// ends inside a tunnel interior, so it runs on until the player leaves it.
    /// </summary>
    private void updateBoost()
    {
        if (_isBoosting)
        {
            int currentBoostTime = 0;

            if (gameController.ahead2500Active)
            {
                currentBoostTime = 800;
            }
            else if (gameController.ahead1000Active)
            {
                currentBoostTime = 400;
            }
            else 
            {
                currentBoostTime = StorePowerup.GetBoostDistance();
            }
            
            float endBoostTime = _boostDistanceStart + currentBoostTime;
            if (distanceTravelled >= endBoostTime - playerSpeed*30)
            {

                gameController.countDownBoost();
            }
            if (distanceTravelled - _boostDistanceStart >= currentBoostTime && currentCell.type != RoadCell.cellType.I_Tile_TunnelInterior)
            {
                _isBoosting = false;
                              
                // Ending a boost triggers a ShortInvisible power-up through the game controller
                // and clears both ahead flags.
                gameController.powerupEvent(PowerupsController.PowerupType.ShortInvisible, Vector3.zero, 0);
                gameController.puBoost.gameObject.SetActiveRecursively(false);

                gameController.ahead1000Active = false;
                gameController.ahead2500Active = false;

                if (_bird)
                {
                    Destroy(_bird);
                }

                removePowerupEffect(PowerupsController.PowerupType.Boost);
                playAnimation(clipsRun[0].name);
            }
        }
    }

    /// <summary>
    /// Same distance-based scheme as invisibility, using StorePowerup.GetMagnetDuration() as the
    /// length and resetting the magnet through the game controller at the end.
    /// </summary>
    private void updateMagnet()
    {
        if (skill == PlayerSkill.Magnet)
        {
            _magnetActive = true;
            return;
        }
        if (_magnetActive)
        {
            int currentMagnetTime = StorePowerup.GetMagnetDuration();
            float endMagnetTime = _magnetDistanceStart + currentMagnetTime;
            if (distanceTravelled >= endMagnetTime - playerSpeed * 30)
            {

                gameController.countDownMagnet();
            }
            if (distanceTravelled - _magnetDistanceStart >= currentMagnetTime)
            {
                _magnetActive = false;
                gameController.puMagnet.gameObject.SetActiveRecursively(false);
                gameController.resetMagnet();

                removePowerupEffect(PowerupsController.PowerupType.Magnet);
            }
        }
    }

    private void updateWings()
    {
        // Drains the charge that enableWings set and hides the wings when it runs out.
        if (_angelic > 0)
        {
            _angelic -= Time.deltaTime * 0.05f;
            if (_angelic <= 0)
            {
                angelWings.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Starts a jump unless one is already running, in which case it is buffered; it does nothing
    /// while boosting in flight mode. The clip speed is set so the clip lasts exactly as long as
    /// the jump.
    /// </summary>
    private void jump()
    {
        if (GlobalSettings.GetInstance().flightMode 
            && _isBoosting)
            return;

        if (_playerJump <= 0)
        {
            _playerJump = 1.0f;
            _playerVelocityY = 0.0f;

            // Interrupt sliding if you jump while sliding.
            _playerDuck = 0;

            currentAction = playerAction.jumping;
            if(!_isBoosting)
                playRandomAnimation(clipsJump, GlobalSettings.GetInstance().playerJumpTime * GlobalSettings.GetInstance().playerSpeedStart / _playerSpeed);
            
            transform.audio.clip = audioJump;
            audio.Play();
        }
        else
        {
            _pendingJump = true;
        }
    }

    /// <summary>
    /// Starts a slide only when neither a jump nor a slide is running, otherwise it buffers it;
    /// since jump clears _playerDuck, a jump always overrides a running slide.
    /// </summary>
    private void duck()
    {
        if (_playerJump <= 0 && _playerDuck <= 0)
        {
            _playerDuck = 1.0f;

            currentAction = playerAction.sliding;
            if(!_isBoosting)
                playRandomAnimation(clipsDuck, GlobalSettings.GetInstance().playerDuckTime * GlobalSettings.GetInstance().playerSpeedStart / _playerSpeed);

            createEffect(effect_slide);
            
            audio.clip = audioSlide;
            audio.Play();
        }
        else
        {
            _pendingDuck = true;
        }
    }

    /// <summary>
    /// Does nothing while boosting or invisible. Boots absorb the stumble on the same time-gated
    /// rule as killPlayer, but only while their health is above 0 and noChaserDeaths is off, so
    /// boots at 0 no longer absorb stumbles.
    /// </summary>
    private void stumble()
    {
        if (_isBoosting || _isInvisible) return;

        if (gameController.HealthBoots > 0 &&
            GlobalSettings.GetInstance().noChaserDeaths == false)
        {
            if (Time.time >= _nextBootsVincibleTime)
            {
                gameController.HealthBoots -= 1.0f;
                _nextBootsVincibleTime = Time.time + upgradeInvincibleInterval;
                if (gameController.HealthBoots > -0.1f)
                {
                    createEffect(p_bootsCollision);
                    audio.PlayOneShot(audioShield);
                }
            }
            if (gameController.HealthBoots <= 0.1f)
            {
                enableBoots(false);
            }
            return;
        }

        // A stumble already running is not restarted or extended.
        if (_playerStumble <= 0)
        {
            _playerStumble = 1.0f;

            currentAction = playerAction.stumble;
            playRandomAnimation(clipsStumble, -1f);
           
            audio.clip = audioStumble;
            audio.Play();
            
            raiseEvent(playerEventType.playerStumbled, this);
        }
    }

    /// <summary>
    /// Clears power-up effects, enters dying with a two-second timeout, and plays the animation,
    /// effect and sound chosen by deathReason, which the caller must set first.
    /// </summary>
    private void die()
    {
        removeAllPowerupEffects();
        currentAction = playerAction.dying;
        _deathTimeOut = 2.0f;

        // Rotation is taken at 0.49, just before the midpoint where the pending heading is
        // committed.
        transform.rotation = _currentCell.getCellProgressRotation(0.49f, currentDirection, pendingDirection);

        switch (deathReason)
        {
            case playerCollisionResult.caughtByMonster:
            case playerCollisionResult.noStamina:
                playAnimation(clipDieMonster.name);
                
                audio.clip = audioCaughtByBear;
                audio.Play();
                break;
            case playerCollisionResult.noDuck:
                playAnimation(clipDieDuck.name);
                
                createEffect(effect_crash);
                
                // The cell collider's own splat sound wins when it is non-empty.
                if (_currentCell.cellCollider.splatSound != string.Empty)
                {
                    audio.clip = AudioContainer.getAudioClip(_currentCell.cellCollider.splatSound);
                }
                else
                {
                    audio.clip = audioSplat;
                }
                
                audio.Play();
                break;
            case playerCollisionResult.noJumpGap:
                playAnimation(clipDieGap.name);
                
                createEffect(effect_splash);
                
                audio.clip = audioFall;
                audio.Play();
                break;
            case playerCollisionResult.noJumpGapAlmost:
                playAnimation(clipDieJump.name);
                
                createEffect(effect_crash);
                // The character is pushed slightly forward and down.
                transform.Translate(Vector3.forward * 0.25f);
                transform.Translate(Vector3.down * 0.25f);
                
                if (_currentCell.cellCollider.splatSound != string.Empty)
                {
                    audio.clip = AudioContainer.getAudioClip(_currentCell.cellCollider.splatSound);
                }
                else
                {
                    audio.clip = audioSplat;
                }
                
                audio.Play();
                break;
            case playerCollisionResult.noJumpObstacle:
                playAnimation(clipDieJump.name);
                
                createEffect(effect_crash);
                
                if (_currentCell.cellCollider.splatSound != string.Empty)
                {
                    audio.clip = AudioContainer.getAudioClip(_currentCell.cellCollider.splatSound);
                }
                else
                {
                    audio.clip = audioSplat;
                }
                
                audio.Play();
                break;
            case playerCollisionResult.hitBomb:
                // A bomb death plays only the clip, with no effect or sound here.
                playAnimation(clipDieBomb.name);
                break;
            case playerCollisionResult.noLean:
                playAnimation(clipDieGap.name);
                
                createEffect(effect_splash);
                
                audio.clip = audioFall;
                audio.Play();
                break;
            case playerCollisionResult.noTurn:
                playAnimation(clipDieWall.name);
                
                createEffect(effect_crash);
                transform.Translate(Vector3.forward * 0.5f);
                
                audio.clip = audioTurn;
                audio.Play();
                break;
        }
    }

    /// <summary>
    /// Uniform pick; the list must not be empty, since Random.Range(0, 0) returns 0 and index 0
    /// would not exist.
    /// </summary>
    private string getRandomAnimation(List<AnimationClip> anims)
    {
        return anims[UnityEngine.Random.Range(0, anims.Count)].name;
    }

    private void setAnimationSpeed(List<AnimationClip> anims, float speed)
    {
        foreach (AnimationClip animClip in clipsRun)
        {
            animation[animClip.name].speed = speed;
        }
    }

    /// <summary>
    /// Run clips loop, while jump, slide and stumble clips play once; each clip's speed is copied
    /// to the boots animations, and a missing clip is only logged.
    /// </summary>
    private void configureAnimations()
    {
        foreach (AnimationClip animClip in clipsRun)
        {
            if (animation[animClip.name] != null)
            {
                animation[animClip.name].wrapMode = WrapMode.Loop;
                updateBootsAnimation(animClip.name, 1f,  WrapMode.Loop);
            }
        }
		
        foreach (AnimationClip animClip in clipsJump)
        {
            float sp = GlobalSettings.GetInstance().playerJumpTime;
            WrapMode wm = WrapMode.Once;
            if (animation[animClip.name] != null)
            {
                animation[animClip.name].wrapMode = wm;
                animation[animClip.name].speed = sp;
                updateBootsAnimation(animClip.name, sp, wm);
            }
            else
            {
                UnityEngine.Debug.Log("clip jump is null");
            }
        }

        foreach (AnimationClip animClip in clipsDuck)
        {
            float sp = GlobalSettings.GetInstance().playerDuckTime;
            WrapMode wm = WrapMode.Once;
            if (animation[animClip.name] != null)
            {
                animation[animClip.name].wrapMode = wm;
                animation[animClip.name].speed = sp;
                updateBootsAnimation(animClip.name, sp,  wm);
            }
            else
            {
                UnityEngine.Debug.Log("clip clip duck is null");
            }
        }

        foreach (AnimationClip animClip in clipsStumble)
        {
            float sp = 1f;
            WrapMode wm = WrapMode.Once;
            if (animation[animClip.name] != null)
            {
                animation[animClip.name].wrapMode = wm;
                animation[animClip.name].speed = sp;
                updateBootsAnimation(animClip.name, sp,  wm);
            }
            else
            {
                UnityEngine.Debug.Log("clip stumble is null");
            }
        }
    }
    
    /// <summary>
    /// Each boots Animation from index 1 must contain a clip with this name.
    /// </summary>
    private void updateBootsAnimation(string name, float speed, WrapMode wm)
    {
        for (int j = 1; j < bootsAnimation.Count; j++)
        {
            bootsAnimation[j][name].speed = speed;
            bootsAnimation[j][name].wrapMode = wm;
        }
    }

    /// <summary>
    /// Returns the last idle clip to the pool, then draws and removes a new one, so the pool must
    /// hold at least one clip.
    /// </summary>
    public void playRandomIdleAnimation()
    {
        if (_clipsCurrentIdle != null)
            _clipsRemainingIdle.Add(_clipsCurrentIdle);
        _clipsCurrentIdle = animation.GetClip(getRandomAnimation(_clipsRemainingIdle));
        _clipsRemainingIdle.Remove(_clipsCurrentIdle);
        playAnimation(_clipsCurrentIdle.name);
    }

	public void playDefaultIdleAnimation()
    {
        playAnimation(clipsIdle[0].name);
    }

    /// <summary>
    /// Only the alternates are checked; the default idle at index 0 may be playing.
    /// </summary>
    public bool isNotPlayingAlternateIdleAnimations()
    {
		for (int i = 1; i < clipsIdle.Count; ++i)
        {
			if (animation[clipsIdle[i].name].weight > 0)
            {
				return false;
			}
		}
        return true;
    }

    /// <summary>
    /// With a positive time the chosen clip is stretched to fit it: a 0.8-second clip for a
    /// 0.5-second jump plays at speed 1.6. Otherwise a separate random draw plays at its configured
    /// speed.
    /// </summary>
    public void playRandomAnimation(List<AnimationClip> anims, float time = -1)
    {
        AnimationClip ac = animation.GetClip(getRandomAnimation(anims));

        float clipSpeed = 1.0f;
        
        if (time > 0)
        {
            clipSpeed = ac.length / time;
            playAnimation(ac.name, clipSpeed);
        }
        else
        {
            playAnimation(getRandomAnimation(anims));
        }
    }

    //Random run
    public void playRandomRunAnimation()
    {
        float ranY = UnityEngine.Random.Range(0f, 1f + (clipsRun.Count - 1) * alternativeRunAnimationWeight);
        if (ranY < 1)
        {
            playAnimation(clipsRun[0].name);
        }
        else
        {
            for (int i = 1; i < clipsRun.Count; i++)
            {
                float ran = 1f + alternativeRunAnimationWeight * i;
                if (ranY < ran)
                {
                    playAnimation(clipsRun[i].name);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sets the speed on the body and on each boots Animation before the 0.1-second cross-fade.
    /// </summary>
    public void playAnimation(string clip, float speed)
    {
        animation[clip].speed = speed;
        animation.CrossFade(clip, 0.1f);
        for (int i = 1; i < bootsAnimation.Count; i++)
        {
            bootsAnimation[i][clip].speed = speed;
            bootsAnimation[i].CrossFade(clip, 0.1f);
        }

        if (OnStartAnimation != null)
        {
            OnStartAnimation(clip);
        }
    }

    /// <summary>
    /// Keeps each clip's current speed.
    /// </summary>
    public void playAnimation(string clip)
    {
        animation.CrossFade(clip, 0.1f);
        for (int i = 1; i < bootsAnimation.Count; i++)
        {
            bootsAnimation[i].CrossFade(clip, 0.1f);
        }
        if (OnStartAnimation != null)
        {
            OnStartAnimation(clip);
        }
    }

    public void stopAnimation()
    {
        animation.Stop();
    }

    public void playRandomAnimationQueued(List<AnimationClip> anims)
    {
        playAnimationQueued(getRandomAnimation(anims));
    }

    /// <summary>
    /// Queued cross-fades do not raise OnStartAnimation.
    /// </summary>
    public void playAnimationQueued(string clip)
    {
        animation.CrossFadeQueued(clip);
        for (int i = 1; i < bootsAnimation.Count; i++)
        {
            bootsAnimation[i].CrossFadeQueued(clip);
        }
    }

    /// <summary>
    /// Picking a timed power-up already in _effects first removes its old effect, so the new one
    /// replaces it. Boost, magnet and invisibility effects are stored and parented to the player,
    /// while the stamina effect is a one-off that is not tracked.
    /// </summary>
    public void pickPowerup(PowerupsController.PowerupType powerupType)
    {
        if (_effects.ContainsKey(powerupType))
        {
            removePowerupEffect(powerupType);
        }

        audio.PlayOneShot(audioPickPowerup);
        GameObject effect = Instantiate(effect_pickPowerup, transform.position, transform.rotation) as GameObject;
        effect.transform.parent = transform;

        switch (powerupType)
        {
            case PowerupsController.PowerupType.Boost:
                _effects[powerupType] = Instantiate(effect_boost, transform.position, transform.rotation) as EffectParticle;
                break;
            case PowerupsController.PowerupType.Magnet:
                if (skill != PlayerSkill.Magnet)
                    _effects[powerupType] = Instantiate(effect_magnet, transform.position, transform.rotation) as EffectParticle;
                break;
            case PowerupsController.PowerupType.Invisible:
                _effects[powerupType] = Instantiate(effect_invisible, transform.position, transform.rotation) as EffectParticle;
                break;
            case PowerupsController.PowerupType.Stamina:
                GameObject effect_Stamina = Instantiate(effect_pickStamina, transform.position, transform.rotation) as GameObject;
                effect_Stamina.transform.parent = transform;
                break;
        }
        if (_effects.ContainsKey(powerupType))
        {
            _effects[powerupType].transform.parent = transform;
        }
    }

    /// <summary>
    /// Does nothing when the type has no stored effect.
    /// </summary>
    private void removePowerupEffect(PowerupsController.PowerupType powerupType)
    {
        if (_effects.ContainsKey(powerupType))
        {
            _effects[powerupType].enable(false);
            _effects.Remove(powerupType);
        }
    }

    /// <summary>
    /// Stamina never has a stored effect, so only the three timed types are cleared.
    /// </summary>
    private void removeAllPowerupEffects()
    {
		removePowerupEffect(PowerupsController.PowerupType.Invisible);
		removePowerupEffect(PowerupsController.PowerupType.Magnet);
		removePowerupEffect(PowerupsController.PowerupType.Boost);
    }

    /// <summary>
    /// Keeps the shadow plane on the ground at the follower's x and z. Above a projector height of
    /// 2.8 it shrinks linearly: at 4.2 the factor is (1 - 1.4 / 2.8) × 6.5 = 3.25 times the
    /// original size, falling to 0 at 5.6 and beyond.
    /// </summary>
    private void updateShadow()
    {
        float height = shadowProjector.transform.position.y;
        GameObject follower;
        if (charPivotPoint == null)
        {
            follower = shadowPlane;
        }
        else
        {
            follower = charPivotPoint;
        }
        
        if (height > 2.8f)
        {

            float scaleFactor = Mathf.Clamp(1f-(height-2.8f)/2.8f, 0, 1)*_magicNumForProjection;
            shadowPlane.transform.localScale = new Vector3(orgShadowSize.x * scaleFactor, 1f, orgShadowSize.z*scaleFactor);
            shadowPlane.transform.position = new Vector3(follower.transform.position.x, 0.85f, follower.transform.position.z);
        }
        else
        {
            shadowPlane.transform.localScale = orgShadowSize;
            shadowPlane.transform.position = new Vector3(follower.transform.position.x, 0.85f, follower.transform.position.z);
            
        }
    }
}
