/*
 * The tuning of a run, read by PlayerController, GameController, the power-ups and the HUD. It
 * sits on an object of the game scene and Unity's inspector sets its fields; the values below are
 * the defaults of a new component. Speeds are in road cells per second, times in seconds at the
 * start speed (jumps, ducks and stumbles shorten as the player speeds up, so they always cover the
 * same stretch of road).
 */
using UnityEngine;

public class GlobalSettings : MonoBehaviour
{
	public static event System.Action<float> StaminaPerGameChanged;

	private static GlobalSettings _instance;

	// speed
	public float playerSpeedStart = 1.0f;
	public float playerSpeedMax = 2.0f;
	public float playerSpeedIncrement = 0.005f;		// per second, when not lerping
	public bool playerSpeedUseLerp = false;
	public float playerSpeedLerp = 1.0f;			// lerp rate towards the maximum, in thousandths per second
	public float playerBoostingSpeed = 3.0f;
	public float playerStumbleSlowFactor = 2.0f;	// a stumbling player runs at speed / factor

	// moves
	public float playerJumpTime = 0.8f;
	public float playerJumpHeight = 1.5f;
	public bool hasPlayerDefaultJumpCurve = false;
	public AnimationCurve playerDefaultJumpCurve;
	public float playerDuckTime = 0.8f;
	public float playerStumbleTime = 1.0f;
	public float playerCameraWobbleFactor = 1.0f;
	public float playerTiltSensitivity = 5.0f;

	// flight while boosting
	public bool flightMode = false;
	public float flightHeight = 3.0f;
	public float _playerFlightLerp = 5.0f;
	public float _coinFlightLerp = 5.0f;

	// road
	public int roadDistancePerCell = 10;			// metres a cell counts for
	public float powerupAppearChance = 0.1f;

	// stamina
	public float staminaPerGame = 100f;
	public float staminaDrainPerSecond = 2f;
	public float staminaPenaltyOnStumble = 0.1f;	// share of StaminaPerGame lost on a stumble

	// rules
	public bool noChaserDeaths = false;
	public bool saveStatsAtQuit = true;
	public bool unlockMissionsAtFinish = false;
	public bool saveMissionRewardsNonProgressively = false;

	public static GlobalSettings GetInstance()
	{
		if (_instance == null)
		{
			Debug.LogError("GlobalSettings uninitialized");
		}
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	// The stamina of a full bar; setting it tells StaminaPerGameChanged.
	public float StaminaPerGame
	{
		get { return staminaPerGame; }
		set
		{
			staminaPerGame = value;
			if (StaminaPerGameChanged != null)
			{
				StaminaPerGameChanged(value);
			}
		}
	}

	// Debug console "speed N": the run starts at (and never drops below) this speed.
	public void setSpeed(float speed)
	{
		playerSpeedStart = speed;
		playerSpeedMax = Mathf.Max(playerSpeedMax, speed);
	}
}
