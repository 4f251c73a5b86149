/*
 * Drives one collectible pickup. It listens for player events, and when the player is within 0.5
 * units on a state change it reports the collection to PowerupsController, hides its renderer and
 * plays the collect sound. While its type is active it spins, and in flight mode it eases its
 * height toward the flight height during a boost and back to its first placed height afterwards.
 * init must run on each placement: it shows the renderer again and takes the height baseline once.
 */
using UnityEngine;
using CYNEVEL;

public class PowerupController : MonoBehaviour 
{
	public PowerupsController.PowerupType powerupType;
	public string audioCollectBonus;
	
	private PowerupsController _powerupsController;
	private Vector3 _originalPos;
	
	private bool inited;

	public float value;
	
	private GameDataManager gameDataManager;
	
	
	// Use this for initialization
	void Awake()
	{
		gameDataManager = GameDataManager.GetInstance();
	}
	void Start () 
	{
		// Gives each pickup a random starting yaw between 0 and 360 degrees.
		transform.rotation = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
		
		PlayerController.PlayerEvent += playerEvent;
		
		PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;
		
		// Looked up once; if none exists, Update and playerEvent do nothing for this pickup.
		_powerupsController = (PowerupsController)FindObjectOfType(typeof(PowerupsController));

		audio.volume = gameDataManager.GetSettingSoundVolume();
	}
	void OnDestroy()
	{
		PlayerController.PlayerEvent -= playerEvent;
		PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
	}
	private void onSoundVolumeChanged(float v)
	{
		audio.volume = v;
	}
	
	
	
	// Update is called once per frame
	void Update () 
	{
		// isActive returns true for types it does not track, such as Stamina, so those pickups
		// always pass this check.
		if (_powerupsController != null && _powerupsController.isActive(powerupType))
		{
			transform.RotateAround(Vector3.up, Time.deltaTime * 5f);

			if(GlobalSettings.GetInstance().flightMode && GameController.GetInstance().playerController.isBoosting)
			{  	
				if(transform.localPosition.y != GlobalSettings.GetInstance().flightHeight + 0.33f)
				{
					// Each frame moves a fraction Time.deltaTime * _coinFlightLerp of the
					// remaining gap. Example: 0.02 s times 5 gives 0.1, so ten percent of the way
					// toward 0.33 above the flight height.
					transform.localPosition = new Vector3(transform.localPosition.x,
					                                      Mathf.Lerp (transform.localPosition.y,
					                                                  GlobalSettings.GetInstance().flightHeight + 0.33f,
					                                                  Time.deltaTime * GlobalSettings.GetInstance()._coinFlightLerp),
					                                      transform.localPosition.z);					
				}
			}
			else if(GlobalSettings.GetInstance().flightMode && !GameController.GetInstance().playerController.isBoosting)
			{				
				// Stops easing back once within 0.01 units of the height saved by the first init.
				if(Mathf.Abs(transform.localPosition.y - _originalPos.y) > 0.01f)
				{
					transform.localPosition = new Vector3(transform.localPosition.x,
					                                      Mathf.Lerp (transform.localPosition.y,
					           														_originalPos.y,
					                                                  Time.deltaTime * GlobalSettings.GetInstance()._coinFlightLerp),
					                                      transform.localPosition.z);
				}
			}
		}
	}
	
	public void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		if (_powerupsController == null)
			return;
		
		// A hidden renderer marks a pickup that was already collected, so it cannot be collected
		// twice before init shows it again.
		if (!renderer.enabled)
			return;
		
		// Collection is checked only when the player reports a state change, not every frame.
		if (eventType == PlayerController.playerEventType.stateChange && 
		    _powerupsController.isActive(powerupType))
		{
			Vector3 pos = player.transform.position;
			if (Vector3.Distance(transform.position, pos) < 0.5f)
			{				
				_powerupsController.powerupCollected(powerupType, transform.position, value);
				renderer.enabled = false;
				if (audioCollectBonus != null && audio != null)
				{
					audio.clip = AudioContainer.getAudioClip(audioCollectBonus);
					audio.Play();
				}
			}
		}
	}
	
	public void init()
	{
		renderer.enabled = true;
		if (!inited)
		{
			// Only the first init records the baseline, so later placements at other heights still
			// return to this first local height.
			_originalPos = transform.localPosition;
			inited = true;
		}
		
		if(GlobalSettings.GetInstance().flightMode && GameController.GetInstance().playerController.isBoosting)
		{  
			// When placed during a boost in flight mode, the pickup starts at flight height at
			// once instead of easing up.
			transform.localPosition = new Vector3(transform.localPosition.x, GlobalSettings.GetInstance().flightHeight + 0.33f, transform.localPosition.z);
		}
	}
	/// <summary>
	/// Sets the world position before init, so a first call captures it as the baseline.
	/// </summary>
	public void init(Vector3 position)
	{
		transform.position = position;
		init();
	}
	
}
