/*
 * Moves this camera after a target by placing a hidden anchor at the target's pose, offsetting it
 * by follow distances, and aiming it at a point ahead of the target. Each frame Update eases the
 * follow distances toward the preset of the current mode, then updateCamera slerps the camera
 * toward the anchor or snaps to it. Mode changes come from game events subscribed in Awake and
 * removed in OnDestroy: preparing a run, state changes, tunnels and theme changes, which also swap
 * skybox textures and the particle effect on the camera. A boost event can run a field-of-view
 * dolly animation on top.
 */
using UnityEngine;



public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Each mode selects its own follow preset in Update and its own damping in updateCamera.
    /// </summary>
    public enum cameraMode {
		title,
		game,
        tunnel,
        characterStore,
        characterStore_upgrade
	}
	
	private cameraMode _cameraMode;

    /// <summary>
    /// The setter goes through SwitchCamMode so the snap rules apply; writing _cameraMode directly
    /// would skip them.
    /// </summary>
    public cameraMode camMode {
        get {
            return this._cameraMode;
        }
        set {
            SwitchCamMode(value);
        }
    }

	//Camera Target and Anchor
	public GameObject particleOnCam;
	public Transform defaultTargetTransform;
	public Transform targetTransform;
    /// <summary>
    /// When set, the matching mode transition jumps the camera straight to the new preset instead
    /// of easing there.
    /// </summary>
    public bool snap_START_CHAR_STORE;
    public bool snap_CHAR_STORE_START;
    public bool snap_START_RUN;
    public bool snap_CHAR_STORE_CHAR_STORE;
	
	/// <summary>
	/// Picked per mode in updateCamera and multiplied by deltaTime as the slerp factor; with damp
	/// 10 at 60 fps the camera covers about a sixth of the remaining gap each frame.
	/// </summary>
	private float _damp;
	public float damp_RUN = 10.0f;
	public float damp_START = 7.0f;
	public float damp_TUNNEL = 10.0f;
    public float damp_CHAR_STORE = 8.0f;
    public float damp_CHAR_STORE_UPGRADE = 10.0f;
	
	
	//Camera Settings Variables
    public enum GameCameraMode {
        Far,
        Close,


    }

    /// <summary>
    /// Static, so it is shared by every instance; it selects the far or close run preset in game
    /// mode.
    /// </summary>
    public static GameCameraMode gameCameraMode = GameCameraMode.Far;

    public float followDistanceZ_RUN;
	public float followDistanceX_RUN;
	public float followDistanceY_RUN;

    public float followDistanceZ_RUN_CLOSE;
    public float followDistanceX_RUN_CLOSE;
    public float followDistanceY_RUN_CLOSE;

	public float followDistanceZ_RUN_LEFT;
	public float followDistanceX_RUN_LEFT;
	public float followDistanceY_RUN_LEFT;
	
	public float followDistanceZ_RUN_RIGHT;
	public float followDistanceX_RUN_RIGHT;
	public float followDistanceY_RUN_RIGHT;
	
	public float followDistanceZ_START;
	public float followDistanceX_START;
	public float followDistanceY_START;
	
	public float followDistanceZ_TUNNEL;
	public float followDistanceX_TUNNEL;
	public float followDistanceY_TUNNEL;

    public float followDistanceX_CHAR_STORE;
    public float followDistanceY_CHAR_STORE;
    public float followDistanceZ_CHAR_STORE;

    public float followDistanceX_CHAR_STORE_UPGRADE;
    public float followDistanceY_CHAR_STORE_UPGRADE;
    public float followDistanceZ_CHAR_STORE_UPGRADE;

    public float lookAhead;
	/// <summary>
	/// Current values, eased toward the active preset each frame and read by updateCamera.
	/// </summary>
	public float _followDistanceZ;
	public float _followDistanceX;
	public float _followDistanceY;
	public float _lookAhead;
	
	/// <summary>
	/// Hidden object holding the ideal camera pose; created in Start before reset needs it.
	/// </summary>
	private GameObject _anchor;
	
	//Skybox - for switch theme
	private Skybox _skybox;
	/// <summary>
	/// The skybox loops only use the first four entries, so the up and down faces keep their
	/// textures.
	/// </summary>
	public string[] shaderFaceParams = new string []{ "_FrontTex", "_BackTex", "_RightTex", "_LeftTex", "_UpTex", "_DownTex" };
	
	
	//Dolly Mode
	public bool dollyMode;
	private bool enabledDolly;
	public AnimationCurve dollyCurve;
	public float dollyTime;
	private float dollyTimer;
	public float dollyFOV;

    /// <summary>
    /// Any state other than the four listed in-run states puts the field of view back to 60.
    /// </summary>
    private void HandleGameControllerOnGameStateChanged(GameController.gameState oldState, GameController.gameState newState)
    {
        switch(newState)
        {
            case GameController.gameState.playing: break;
            case GameController.gameState.resumeCountDown: break;
            case GameController.gameState.askForContinue: break;
            case GameController.gameState.pauseMenu: break;
            default: camera.fieldOfView = 60.0f; break;
            
        }
    }

    /// <summary>
    /// Restarts the dolly from zero even if one is running; does nothing unless dollyMode is on.
    /// </summary>
    private void HandleOnBoost()
    {
        if (dollyMode)
        {
            enabledDolly = true;
            dollyTimer = 0;
        }
    }
    /// <summary>
    /// _anchor must exist before reset, because reset calls updateCamera, which moves the anchor.
    /// That call uses whatever targetTransform holds at that point; the default target takes over
    /// afterward.
    /// </summary>
    void Start () {
		_skybox = GetComponent<Skybox>();
		
		_anchor = new GameObject();
		reset ();
		targetTransform = defaultTargetTransform;
	}
	
	/// <summary>
	/// Restores the start preset with zero look-ahead, then eases one step toward it rather than
	/// snapping.
	/// </summary>
	public void reset ()
	{
		_followDistanceX = followDistanceX_START;
		_followDistanceY = followDistanceY_START;
		_followDistanceZ = followDistanceZ_START;
		_lookAhead = 0;
		updateCamera(false);
	}
	
	/// <summary>
	/// Subscribing in Awake rather than Start catches events raised before this object's first
	/// frame.
	/// </summary>
	void Awake ()
	{
		addListeners ();
	}
	
	void OnDestroy ()
	{
		removeListeners ();
	}

    void Update ()
    {
		if (targetTransform != null) {
			if(_cameraMode == cameraMode.game ) {

				float targetLookAhead = lookAhead;

			    // A noTurn death moves to a higher, farther framing (Y 2, Z 1.8) than other deaths
			    // (Y 1, Z 1.6), both at rate 10 rather than the running rate of 3.
			    if (GameController.GetInstance().playerController.currentAction == PlayerController.playerAction.dying &&
			        GameController.GetInstance().playerController.deathReason == PlayerController.playerCollisionResult.noTurn)
			    {
                    _followDistanceX = Mathf.Lerp(_followDistanceX, 0, Time.deltaTime * 10.0f);
                    _followDistanceY = Mathf.Lerp(_followDistanceY, 2.0f, Time.deltaTime * 10.0f);
                    _followDistanceZ = Mathf.Lerp(_followDistanceZ, 1.8f, Time.deltaTime * 10.0f);

			    } else if (GameController.GetInstance().playerController.currentAction == PlayerController.playerAction.dying)
			    {
                    _followDistanceX = Mathf.Lerp(_followDistanceX, 0, Time.deltaTime * 10.0f);
                    _followDistanceY = Mathf.Lerp(_followDistanceY, 1f, Time.deltaTime * 10.0f);
                    _followDistanceZ = Mathf.Lerp(_followDistanceZ, 1.6f, Time.deltaTime * 10.0f);
                }
                else
			    {
                    // Mathf.Lerp clamps its factor to 0..1; at 60 fps the factor is about 0.05, so
                    // each frame closes roughly 5 percent of the gap to the run preset.
                    switch (gameCameraMode)
                    {
                        case GameCameraMode.Far:
                            _followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_RUN, Time.deltaTime * 3f);
                            _followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_RUN, Time.deltaTime * 3f);
                            _followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_RUN, Time.deltaTime * 3f);

                            break;
                        case GameCameraMode.Close:
                            _followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_RUN_CLOSE, Time.deltaTime * 3f);
                            _followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_RUN_CLOSE, Time.deltaTime * 3f);
                            _followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_RUN_CLOSE, Time.deltaTime * 3f);

                            break;
                    }
                }

			    // Look-ahead eases in game mode whether or not the player is dying.
			    _lookAhead = Mathf.Lerp(_lookAhead, targetLookAhead, Time.deltaTime * 2);

            }

			if(_cameraMode == cameraMode.tunnel ) {

                // For any other game series speedTemp stays 0, so the Lerp factor is 0 and the
                // tunnel distances stay frozen where they were.
                float speedTemp = 0;

                if(GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.Trucks)
                    speedTemp = 10f;

                if(GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.AstroBoy_Run)
                    speedTemp = 25f;


				_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_TUNNEL, Time.deltaTime * speedTemp);
				_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_TUNNEL, Time.deltaTime * speedTemp);
				_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_TUNNEL, Time.deltaTime * speedTemp);
				_lookAhead = Mathf.Lerp(_lookAhead, lookAhead, Time.deltaTime * speedTemp);

			}

            if (_cameraMode == cameraMode.characterStore)
            {
                _followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_CHAR_STORE, Time.deltaTime * 10f);
                _followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_CHAR_STORE, Time.deltaTime * 10f);
                _followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_CHAR_STORE, Time.deltaTime * 10f);
                _lookAhead = Mathf.Lerp(_lookAhead, 0, Time.deltaTime * 10f);
            }

            if (_cameraMode == cameraMode.characterStore_upgrade)
            {
                _followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_CHAR_STORE_UPGRADE, Time.deltaTime * 10f);
                _followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_CHAR_STORE_UPGRADE, Time.deltaTime * 10f);
                _followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_CHAR_STORE_UPGRADE, Time.deltaTime * 10f);
                _lookAhead = Mathf.Lerp(_lookAhead, 0, Time.deltaTime * 10f);
            }
			// Also runs in title mode, where nothing above eases the distances, so the start
			// preset set by reset stays in place.
			updateCamera (false);
		}	
		
		// Field of view is 60 plus the curve's share of the extra: with dollyFOV 80 and a curve
		// value of 0.5 it is 70. The clamp lets the timer land exactly on dollyTime, so the
		// equality check ends the effect. This runs even when there is no target.
		if(enabledDolly){
			dollyTimer +=  Time.deltaTime;
			dollyTimer = Mathf.Clamp(dollyTimer,0f,dollyTime);
			camera.fieldOfView = 60 + ((dollyFOV - 60.0f) * dollyCurve.Evaluate(dollyTimer/dollyTime));
			if(dollyTimer == dollyTime){
				dollyTimer=0;
				enabledDolly = false;
				camera.fieldOfView = 60;
			}
		}
	}
	
	/// <summary>
	/// Translate works in the anchor's local space after copying the target's rotation, so X is
	/// sideways, Y is up relative to the target, and Z is negated so a positive follow distance
	/// sits behind it.
	/// </summary>
	private void updateCamera (bool snap) {
		
		if (targetTransform != null) {
			//anchor position:
			_anchor.transform.position = targetTransform.position;
			_anchor.transform.rotation = targetTransform.rotation;
			
			//camera follow distance:
			_anchor.transform.Translate (new Vector3 (_followDistanceX, _followDistanceY, -_followDistanceZ));
			
			//set LOOK AHEAD:
			Vector3 lookAhead = targetTransform.position + (targetTransform.forward * _lookAhead);
			_anchor.transform.LookAt(lookAhead);

            // Every mode sets _damp here, then position and rotation both slerp toward the anchor
            // by deltaTime times that damping.
            if ( !snap ) {

				if(_cameraMode == cameraMode.game ) {
					_damp = damp_RUN;
				}
				if(_cameraMode == cameraMode.characterStore ) {
					_damp = damp_CHAR_STORE;
				}
                if (_cameraMode == cameraMode.characterStore_upgrade)
                {
                    _damp = damp_CHAR_STORE_UPGRADE;
                }
                if (_cameraMode == cameraMode.title) {
					_damp = damp_START;
				}
				if(_cameraMode == cameraMode.tunnel ) {
					_damp = damp_TUNNEL;
				}
				
				//camera damping:
				transform.position = Vector3.Slerp ( transform.position, _anchor.transform.position, Time.deltaTime * _damp );
				transform.rotation = Quaternion.Slerp ( transform.rotation, _anchor.transform.rotation, Time.deltaTime * _damp );
			
			}
			
			else {
				
				// Snapping copies the anchor pose outright, with no easing.
				transform.position = _anchor.transform.position;
				transform.rotation = _anchor.transform.rotation;
			}
			
			
		}
	}

    #region EVENT LISTENERS
    /// <summary>
    /// OnThemeChangeCompleted gets two handlers, run in subscription order: onSwitchThemesBegin
    /// first sets the skybox and destroys the old particle, then onThemeChangeCompleted spawns the
    /// new one.
    /// </summary>
    private void addListeners ()
	{
        GameController.OnPrepareRun += onPrepareRun;
		GameController.OnGameStateChanged += onGameStateChanged;
		PlayerController.OnTunnelEntered += onTunnelEntered;
		RoadController.OnThemeChangeCompleted += onSwitchThemesBegin;
		RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;
        GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;
        PlayerController.OnBoostStarted += HandleOnBoost;
    }
	
	/// <summary>
	/// Must mirror addListeners exactly, or the static events keep calling into a destroyed object.
	/// </summary>
	private void removeListeners ()
	{
        GameController.OnPrepareRun -= onPrepareRun;
		GameController.OnGameStateChanged -= onGameStateChanged;
		PlayerController.OnTunnelEntered -= onTunnelEntered;
		RoadController.OnThemeChangeCompleted -= onSwitchThemesBegin;
		RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;
        GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
        PlayerController.OnBoostStarted -= HandleOnBoost;
    }
	
	/// <summary>
	/// Resets to the start preset before retargeting to the player, then switches to game mode; a
	/// title-to-game switch with snap_START_RUN jumps straight to the run preset. The theme
	/// particle is parented to Camera.main, not necessarily this camera.
	/// </summary>
	private void onPrepareRun ()
	{
		reset ();
		resetSkybox();
		targetTransform = GameController.GetInstance().playerController.gameObject.transform;
		SwitchCamMode(cameraMode.game);
		if(RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].particlesOnCam)
		{
		particleOnCam = Instantiate(RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].particlesOnCam,Camera.main.transform.position,Camera.main.transform.rotation) as GameObject;
		particleOnCam.transform.parent = Camera.main.transform;
		}
	}
	
	/// <summary>
	/// Start menu returns to the default target and title mode and removes the camera particle.
	/// Store goes through the camMode property, so store-to-store can snap when
	/// snap_CHAR_STORE_CHAR_STORE is set.
	/// </summary>
	private void onGameStateChanged (GameController.gameState oldState, GameController.gameState newState)
	{




        if ( newState == GameController.gameState.startMenu ) {
			reset ();
			targetTransform = defaultTargetTransform;
			SwitchCamMode(cameraMode.title);
			
			if(particleOnCam){
				Destroy(particleOnCam);
			}
		}
		else if(newState == GameController.gameState.store)
        {
            camMode = cameraMode.characterStore;
        }
	}
	/// <summary>
	/// True enters tunnel mode, false returns to game mode; neither switch has a snap rule, so the
	/// camera eases there.
	/// </summary>
	private void onTunnelEntered (bool b)
	{

        if(b) {
			SwitchCamMode(cameraMode.tunnel);
		} else {
			SwitchCamMode(cameraMode.game);
		}
	}

	
	//Skybox Theme Switch
	private void resetSkybox(){

		// Texture comes from the theme at RoadController's current index, and the faces are set
		// only when that theme has a skybox texture.
		if(_skybox != null){
			if(RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox != null){
	            for(int i=0; i< 4; i=i+1){
	            	_skybox.material.SetTexture( shaderFaceParams[i], RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox);
	            }
			}
		}

	}
	
	/// <summary>
	/// Reads the theme at the current index rather than the rt argument.
	/// </summary>
	private void onSwitchThemesBegin (RoadTheme rt)
	{

		if(_skybox != null){
			for(int i=0; i< 4; i=i+1){
				if(RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox != null){
					_skybox.material.SetTexture( shaderFaceParams[i], RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox);
				}
            }
		}
		
		if(particleOnCam){
			Destroy(particleOnCam);
		}
	}
	
	/// <summary>
	/// Spawns and parents the new theme's particle from rt itself.
	/// </summary>
	private void onThemeChangeCompleted (RoadTheme rt)
	{
		if(rt.particlesOnCam)
		{
		particleOnCam = Instantiate(rt.particlesOnCam,Camera.main.transform.position,Camera.main.transform.rotation) as GameObject;
		particleOnCam.transform.parent = Camera.main.transform;
		}
	}
	
	/// <summary>
	/// The new mode is stored before snapping because UpdateSnap reads _cameraMode to pick the
	/// preset. Only the five listed transitions can snap; character-store-upgrade to title reuses
	/// the snap_CHAR_STORE_START flag, and every other change eases in Update.
	/// </summary>
	private void SwitchCamMode(cameraMode mode){

        cameraMode oldMode = _cameraMode;
        _cameraMode = mode;


        if (oldMode == cameraMode.title && mode == cameraMode.characterStore && snap_START_CHAR_STORE) {
            UpdateSnap();
            updateCamera(true);
        }

        if (oldMode == cameraMode.characterStore && mode == cameraMode.title && snap_CHAR_STORE_START)
        {
            UpdateSnap();
            updateCamera(true);
        }

        if (oldMode == cameraMode.characterStore_upgrade && mode == cameraMode.title && snap_CHAR_STORE_START)
        {
            UpdateSnap();
            updateCamera(true);
        }

        if (oldMode == cameraMode.title && mode == cameraMode.game && snap_START_RUN)
        {
            UpdateSnap();
            updateCamera(true);
        }

        if (oldMode == cameraMode.characterStore && mode == cameraMode.characterStore && snap_CHAR_STORE_CHAR_STORE)
        {
            UpdateSnap();
            updateCamera(true);
        }

    }

    /// <summary>
    /// Sets the follow distances straight to the current mode's preset; title mode has no branch,
    /// so its distances stay as they were.
    /// </summary>
    private void UpdateSnap()
    {
        if (_cameraMode == cameraMode.game)
        {
            _followDistanceX = gameCameraMode == GameCameraMode.Close ? followDistanceX_RUN_CLOSE : followDistanceX_RUN;
            _followDistanceY = gameCameraMode == GameCameraMode.Close ? followDistanceY_RUN_CLOSE : followDistanceY_RUN;
            _followDistanceZ = gameCameraMode == GameCameraMode.Close ? followDistanceZ_RUN_CLOSE : followDistanceZ_RUN;
            _lookAhead = lookAhead;
        }

        if (_cameraMode == cameraMode.tunnel)
        {
            float speedTemp = 0;

            if (GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.Trucks)
                speedTemp = 10f;

            if (GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.AstroBoy_Run)
                speedTemp = 25f;


            _followDistanceX = followDistanceX_TUNNEL;
            _followDistanceY = followDistanceY_TUNNEL;
            _followDistanceZ = followDistanceZ_TUNNEL;
            _lookAhead = lookAhead;

        }

        if (_cameraMode == cameraMode.characterStore)
        {
            _followDistanceX = followDistanceX_CHAR_STORE;
            _followDistanceY = followDistanceY_CHAR_STORE;
            _followDistanceZ = followDistanceZ_CHAR_STORE;
            _lookAhead = 0;
        }

        if (_cameraMode == cameraMode.characterStore_upgrade)
        {
            _followDistanceX = followDistanceX_CHAR_STORE_UPGRADE;
            _followDistanceY = followDistanceY_CHAR_STORE_UPGRADE;
            _followDistanceZ = followDistanceZ_CHAR_STORE_UPGRADE;
            _lookAhead = 0;
        }
    }
    #endregion
}
