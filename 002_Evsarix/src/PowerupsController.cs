/*
 * Places and tracks the collectible powerups and stamina tiles on the road. When its prefab is
 * assigned, each of Boost, CoinValue, Invisible, Magnet and MegaCoin gets a single instance in
 * Start, with a flag saying whether it is placed. Placing moves the instance onto a cell, while
 * collecting or resetting clears the flag and parks it at (0, 1000, 0). Stamina tiles come from
 * StaticModel_Pool pools keyed by road cell type, built in Start with poolInstanceCount items
 * each. PowerupController reports pickups through powerupCollected, which parks the powerup and
 * raises PowerupEvent, and GameController.OnPrepareRun resets all five before each run.
 */
using UnityEngine;
using CYNEVEL;

public class PowerupsController : MonoBehaviour 
{
	public delegate void PowerupEventHandler(PowerupType powerupType, Vector3 worldPos, float value);
	/// <summary>
	/// Raised after a collection with the type, the pickup's world position and its value; it stays
	/// null until something subscribes, which powerupCollected checks.
	/// </summary>
	public static PowerupEventHandler PowerupEvent;
	
	/// <summary>
	/// Only the first five values have instances here. NONE, ShortInvisible and Stamina count as
	/// active in isActive and are ignored by resetPowerup and placePowerup. attachPowerupToCell
	/// depends on the numeric order of the first four.
	/// </summary>
	public enum PowerupType 
	{
		Boost,
		Invisible,
		Magnet,
		MegaCoin,
		CoinValue,
		NONE,
		ShortInvisible,
		Stamina
	}
	
	public GameObject prefabBoost;
	public GameObject prefabCoinValue;
	public GameObject prefabInvisibilty;
	public GameObject prefabMagnet;
	public GameObject prefabMegaCoin;
	
	private GameObject _instanceBoost;
	private GameObject _instanceCoinValue;
	private GameObject _instanceInvisibilty;
	private GameObject _instanceMagnet;
	private GameObject _instanceMegaCoin;
	
	
	/// <summary>
	/// True while the matching instance is placed; with one instance per type, at most one of each
	/// is out at a time.
	/// </summary>
	private bool _inUse_Boost;
	private bool _inUse_CoinValue;
	private bool _inUse_Invisibility;
	private bool _inUse_Magnet;
	private bool _inUse_MegaCoin;
	
	public bool initialized = false;
	/// <summary>
	/// Number of instances built in each of the thirteen stamina tile pools.
	/// </summary>
	public int poolInstanceCount;
	
	public GameObject staminaTile_Switch;
	public GameObject staminaTile_I;
	public GameObject staminaTile_I_Half;
	public GameObject staminaTile_I_Half_Front;
	public GameObject staminaTile_I_Half_Rear;
	public GameObject staminaTile_I_Half_Both;
	public GameObject staminaTile_I_Half_Wide;
	public GameObject staminaTile_I_Broken;
	public GameObject staminaTile_I_Jump;
	public GameObject staminaTile_I_JumpDuck;
	public GameObject staminaTile_I_Duck;
	public GameObject staminaTile_L;
	public GameObject staminaTile_T;
	
	private StaticModel_Pool _staminaTiles_Switch;
	private StaticModel_Pool _staminaTiles_I;
	private StaticModel_Pool _staminaTiles_I_Half;
	private StaticModel_Pool _staminaTiles_I_Half_Front;
	private StaticModel_Pool _staminaTiles_I_Half_Rear;
	private StaticModel_Pool _staminaTiles_I_Half_Both;
	private StaticModel_Pool _staminaTiles_I_Half_Wide;
	private StaticModel_Pool _staminaTiles_I_Broken;
	private StaticModel_Pool _staminaTiles_I_Jump;
	private StaticModel_Pool _staminaTiles_I_JumpDuck;
	private StaticModel_Pool _staminaTiles_I_Duck;
	private StaticModel_Pool _staminaTiles_L;
	private StaticModel_Pool _staminaTiles_T;

	public StaticModel_Pool staminaTiles_Switch { get { return _staminaTiles_Switch; } }
	public StaticModel_Pool staminaTiles_I { get { return _staminaTiles_I; } }
	public StaticModel_Pool staminaTiles_I_Half { get { return _staminaTiles_I_Half; } }
	public StaticModel_Pool staminaTiles_I_Half_Front { get { return _staminaTiles_I_Half_Front; } }
	public StaticModel_Pool staminaTiles_I_Half_Rear { get { return _staminaTiles_I_Half_Rear; } }
	public StaticModel_Pool staminaTiles_I_Half_Both { get { return _staminaTiles_I_Half_Both; } }
	public StaticModel_Pool staminaTiles_I_Half_Wide { get { return _staminaTiles_I_Half_Wide; } }
	public StaticModel_Pool staminaTiles_I_Broken { get { return _staminaTiles_I_Broken; } }
	public StaticModel_Pool staminaTiles_I_Jump { get { return _staminaTiles_I_Jump; } }
	public StaticModel_Pool staminaTiles_I_JumpDuck { get { return _staminaTiles_I_JumpDuck; } }
	public StaticModel_Pool staminaTiles_I_Duck { get { return _staminaTiles_I_Duck; } }
	public StaticModel_Pool staminaTiles_L { get { return _staminaTiles_L; } }
	public StaticModel_Pool staminaTiles_T { get { return _staminaTiles_T; } }
	
	
	private static PowerupsController _instance;
	/// <summary>
	/// Returns the component that last ran Awake; logs an error and returns null if none has.
	/// </summary>
	public static PowerupsController GetInstance()
	{
		if(_instance == null)
		{
			Debug.LogError("PowerupsController uninitialized");
		}
		
		return _instance;
	}
	
	private GameDataManager gameDataManager;
	
	// Use this for initialization
	void Awake() 
	{
		gameDataManager = GameDataManager.GetInstance();
		
		_instance = this;
		
		addListeners();
	}
	void OnDestroy()
	{
		removeListeners();
	}
	private void addListeners()
	{
		// Resets every powerup before each run, so none placed in the previous run stays out.
		GameController.OnPrepareRun += onPrepareRun;
	}
	private void removeListeners()
	{
		GameController.OnPrepareRun -= onPrepareRun;
	}
	private void onPrepareRun()
	{
		reset();
	}
	// Use this for initialization
	void Start () 
	{
		if (!initialized) 
		{
			// Runs before the instances below exist, so resetPowerup skips each type; the flags
			// are already false by default.
			reset();
			initialized = true;
		}
		
		if(prefabBoost != null)
		{
			// Instantiated at the prefab's own transform, where it stays until placed or reset.
			_instanceBoost = (GameObject)GameObject.Instantiate(prefabBoost);
			
			wakeMaterials(_instanceBoost);
		}
		if(prefabCoinValue != null)
		{		
			_instanceCoinValue = (GameObject)GameObject.Instantiate(prefabCoinValue);
			
			wakeMaterials(_instanceCoinValue);
		}
		if(prefabInvisibilty != null)
		{
			_instanceInvisibilty = (GameObject)GameObject.Instantiate(prefabInvisibilty);
			
			wakeMaterials(_instanceInvisibilty);
		}
		if(prefabMagnet != null)
		{
			_instanceMagnet = (GameObject)GameObject.Instantiate(prefabMagnet);
			
			wakeMaterials(_instanceMagnet);
		}
		if(prefabMegaCoin != null)
		{
			_instanceMegaCoin = (GameObject)GameObject.Instantiate(prefabMegaCoin);
		
			wakeMaterials(_instanceMegaCoin);
		}
		
		// Pools are built last; until then getPool returns null and fetchTile only logs a warning.
		createPools();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void attachPowerupToCell(RoadCell cell)
	{
		//get a random powerup type
		PowerupType pT = (PowerupType)Random.Range(0, 4);

		// Places only a type that is not already out, only on a plain I_Tile, and only if the
		// player has unlocked it.
		if(!isActive(pT) && cell.type == RoadCell.cellType.I_Tile && isUnlocked(pT))
		{	
			// Example: with powerupAppearChance 0.1, a roll of 0.07 places the powerup and a roll
			// of 0.4 does not.
			if(Random.Range (0f,1f) <= GlobalSettings.GetInstance().powerupAppearChance && pT != PowerupType.CoinValue)
			{
				// Keeps a powerup off cells that already hold a coin or a bomb.
				if (cell.coinObject == null && cell.bombObject == null)
				{
					// Raised above the cell mesh by 1 plus the jump height; a jump height of 2
					// puts it 3 units up.
					placePowerup(pT, cell.mesh.transform.position + Vector3.up * (1f + GlobalSettings.GetInstance().playerJumpHeight));
					cell.powerupType = pT;
				}
			}
		}
	}
	
	public void powerupCollected(PowerupType pT, Vector3 worldPos, float value)
	{
		FlurryController.LogEvent ("Power Up Collected", "Type", pT.ToString());
		
		// Parks the instance and clears its flag first, so later cells can place this type again.
		resetPowerup(pT);
		if (PowerupEvent != null)
			PowerupEvent(pT, worldPos, value);
	}
	
	public bool isActive(PowerupType pT)
	{
		//use internal var - possible performance boost
		switch (pT)
		{
		case PowerupType.Boost:
			return _inUse_Boost;

		case PowerupType.CoinValue:
			return _inUse_CoinValue;
		
		case PowerupType.Invisible:
			return _inUse_Invisibility;
		
		case PowerupType.Magnet:
			return _inUse_Magnet;
		
		case PowerupType.MegaCoin:
			return _inUse_MegaCoin;
		}		
		// Untracked types such as Stamina count as active, so their PowerupController pickups
		// always spin and can be collected.
		return true;
	}
	
	public void reset()
	{
		resetPowerup(PowerupType.Boost);
		resetPowerup(PowerupType.CoinValue);
		resetPowerup(PowerupType.Invisible);
		resetPowerup(PowerupType.Magnet);
		resetPowerup(PowerupType.MegaCoin);


	}
	
	public void resetPowerup(PowerupType pT)
	{
		switch (pT)
		{
		case PowerupType.Boost:
			// Does nothing if the prefab was not assigned or Start has not yet created the
			// instance.
			if (_instanceBoost != null)
			{
				_inUse_Boost = false;
				_instanceBoost.transform.position = new Vector3(0f, 1000f, 0f);
			}
			break;
		case PowerupType.CoinValue:
			if (_instanceCoinValue != null)
			{
				_inUse_CoinValue = false;
				_instanceCoinValue.transform.position = new Vector3(0f, 1000f, 0f);
			}
			break;
		case PowerupType.Invisible:
			if (_instanceInvisibilty != null)
			{
				_inUse_Invisibility = false;
				_instanceInvisibilty.transform.position = new Vector3(0f, 1000f, 0f);
			}
			break;
		case PowerupType.Magnet:
			if (_instanceMagnet != null)
			{
				_inUse_Magnet = false;
				_instanceMagnet.transform.position = new Vector3(0f, 1000f, 0f);
			}
			break;
		case PowerupType.MegaCoin:
			if (_instanceMegaCoin != null)
			{
				_inUse_MegaCoin = false;
				_instanceMegaCoin.transform.position = new Vector3(0f, 1000f, 0f);
			}
			break;
		}
	}
	
	public void placePowerup(PowerupType pT, Vector3 pos)
	{
		switch (pT)
		{
		case PowerupType.Boost:
			// Same guard as resetPowerup: with no instance, the placement is dropped silently.
			if (_instanceBoost != null)
			{
				_inUse_Boost = true;
				_instanceBoost.transform.position = pos;
				// init shows the renderer hidden at the last collection and records the height
				// baseline on first placement.
				_instanceBoost.GetComponent<PowerupController>().init();

			}
			break;
		case PowerupType.CoinValue:
			if (_instanceCoinValue != null)
			{
				_inUse_CoinValue = true;
				_instanceCoinValue.transform.position = pos;
				_instanceCoinValue.GetComponent<PowerupController>().init();
			}
			break;
		case PowerupType.Invisible:
			if (_instanceInvisibilty != null)
			{
				_inUse_Invisibility = true;
				_instanceInvisibilty.transform.position = pos;
				_instanceInvisibilty.GetComponent<PowerupController>().init();
			}
			break;
		case PowerupType.Magnet:
			if (_instanceMagnet != null)
			{
				_inUse_Magnet = true;
				_instanceMagnet.transform.position = pos;
				_instanceMagnet.GetComponent<PowerupController>().init();
			}
			break;
		case PowerupType.MegaCoin:
			if (_instanceMegaCoin != null)
			{
				_inUse_MegaCoin = true;
				_instanceMegaCoin.transform.position = pos;
				_instanceMegaCoin.GetComponent<PowerupController>().init();
			}
			break;
		}
	}
	/// <summary>
	/// Same recursive walk as PoolItem's: reads each shared material's main texture and name down
	/// the hierarchy and assigns nothing.
	/// </summary>
	void wakeMaterials (GameObject obj)
	{
		if (obj.renderer != null)
		{
			foreach (Material mat in obj.renderer.sharedMaterials)
			{
				if (mat.mainTexture != null)
				{
					Texture tex = mat.mainTexture;
					if (tex.name == string.Empty)
						continue;
				}
			}
		}
		foreach (Transform trans in obj.transform)
		{
			wakeMaterials (trans.gameObject);
		}
	}
	private bool isUnlocked(PowerupType pT)
	{
		int powerUpBoostLvl = gameDataManager.GetPowerupBoost();
		int powerUpCoinValuesLvl = gameDataManager.GetPowerupCoinValues();
		int powerUpInvisibilityLvl = gameDataManager.GetPowerupInvisibility();
		int powerUpMagnetLvl = gameDataManager.GetPowerupMagnet();
		int powerUpMegaCoinLvl = gameDataManager.GetPowerupMegaCoin();

		// A level above 0 unlocks the type; NONE, ShortInvisible and Stamina are never unlocked.
		if(pT == PowerupType.Boost && powerUpBoostLvl > 0)
		{
			return true;
		}
		else if( pT == PowerupType.CoinValue && powerUpCoinValuesLvl > 0)
		{
			return true;
		}
		else if( pT == PowerupType.Invisible && powerUpInvisibilityLvl > 0)
		{
			return true;
		}
		else if( pT == PowerupType.Magnet && powerUpMagnetLvl > 0)
		{
			return true;
		}
		else if( pT == PowerupType.MegaCoin && powerUpMegaCoinLvl > 0)
		{
			return true;
		}
		
		return false;
	}
	
	public void attachStaminaToCell(RoadCell cell, float val)
	{
		// Null when the cell type has no pool, Start has not run yet, or every tile in the pool is
		// in use; in that case the cell gets no stamina tile.
		StaticModel_PoolItem newTile = fetchTile(cell.type);
		if (newTile != null)
		{
			// Turns renderers back on through the whole hierarchy, since collecting hides the
			// PowerupController's renderer.
			newTile.SetRenderers(newTile.prefabInstance, true);
			cell.staminaObject = newTile.prefabInstance;
			newTile.prefabInstance.transform.position = cell.mesh.transform.position;
			// Matches the tile's rotation to the road mesh for the cell's direction, type and
			// theme subset.
			newTile.prefabInstance.transform.rotation = RoadCell.GetMeshOrientation(cell.direction, cell.type, cell.roadThemeSubSet);
			// The tile prefab must carry a PowerupController on itself or a child, or the next
			// line throws.
			PowerupController pu = newTile.prefabInstance.GetComponentInChildren<PowerupController>();
			pu.init();
			// value is set after init and is what powerupCollected passes on when the player picks
			// the tile up.
			pu.value = val;
		}
	}
	
	public void releaseStamina(RoadCell cell)
	{
		// getPool returns null for unmapped cell types, which makes the next line throw, so only
		// cells whose type has a pool may be passed here.
		StaticModel_Pool pool = getPool(cell.type);
		// Matches the instance against cell.staminaObject; the cell keeps that reference after the
		// release.
		IPoolItem item = pool.items.Find(delegate (IPoolItem x) {return x.prefabInstance == cell.staminaObject; } );
		if (item != null)
			pool.release(item);
	}


	
	
	/// <summary>
	/// The L and R variants of the Half, Front, Rear, Both and Wide tiles share one pool each, so
	/// both variants draw on the same poolInstanceCount instances.
	/// </summary>
	public void createPools()
	{
		_staminaTiles_Switch = new StaticModel_Pool();
		_staminaTiles_Switch.initialise(poolInstanceCount, staminaTile_Switch);
		
		_staminaTiles_I = new StaticModel_Pool();
		_staminaTiles_I.initialise(poolInstanceCount, staminaTile_I);
		
		_staminaTiles_I_Half = new StaticModel_Pool();
		_staminaTiles_I_Half.initialise(poolInstanceCount, staminaTile_I_Half);
		
		_staminaTiles_I_Half_Front = new StaticModel_Pool();
		_staminaTiles_I_Half_Front.initialise(poolInstanceCount, staminaTile_I_Half_Front);
		
		_staminaTiles_I_Half_Rear = new StaticModel_Pool();
		_staminaTiles_I_Half_Rear.initialise(poolInstanceCount, staminaTile_I_Half_Rear);
		
		_staminaTiles_I_Half_Both = new StaticModel_Pool();
		_staminaTiles_I_Half_Both.initialise(poolInstanceCount, staminaTile_I_Half_Both);
		
		_staminaTiles_I_Half_Wide = new StaticModel_Pool();
		_staminaTiles_I_Half_Wide.initialise(poolInstanceCount, staminaTile_I_Half_Wide);
		
		_staminaTiles_I_Broken = new StaticModel_Pool();
		_staminaTiles_I_Broken.initialise(poolInstanceCount, staminaTile_I_Broken);
		
		_staminaTiles_I_Jump = new StaticModel_Pool();
		_staminaTiles_I_Jump.initialise(poolInstanceCount, staminaTile_I_Jump);
		
		_staminaTiles_I_JumpDuck = new StaticModel_Pool();
		_staminaTiles_I_JumpDuck.initialise(poolInstanceCount, staminaTile_I_JumpDuck);
		
		_staminaTiles_I_Duck = new StaticModel_Pool();
		_staminaTiles_I_Duck.initialise(poolInstanceCount, staminaTile_I_Duck);
		
		_staminaTiles_L = new StaticModel_Pool();
		_staminaTiles_L.initialise(poolInstanceCount, staminaTile_L);

		_staminaTiles_T = new StaticModel_Pool();
		_staminaTiles_T.initialise(poolInstanceCount, staminaTile_T);

	}

	public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
	{
		StaticModel_Pool pool = getPool(cellType);
		if (pool == null)
		{
			Debug.LogWarning("CANNOT FETCH POOL: " + cellType.ToString());
			return null;
		}
		// The cast holds because StaticModel_Pool.initialise adds only StaticModel_PoolItem
		// objects.
		return (StaticModel_PoolItem)pool.fetch ();
	}


	private StaticModel_Pool getPool(RoadCell.cellType cellType)
	{
		// Left and right variants map to the same pool; any other cell type gets null.
		switch (cellType)
		{
			case RoadCell.cellType.I_Tile_Switch:
				return staminaTiles_Switch;
			case RoadCell.cellType.I_Tile:
				return staminaTiles_I;
			case RoadCell.cellType.I_Tile_Half_L:
				return staminaTiles_I_Half;
			case RoadCell.cellType.I_Tile_Half_R:
				return staminaTiles_I_Half;
			case RoadCell.cellType.I_Tile_Half_Front_L:
				return staminaTiles_I_Half_Front;
			case RoadCell.cellType.I_Tile_Half_Front_R:
				return staminaTiles_I_Half_Front;
			case RoadCell.cellType.I_Tile_Half_Rear_L:
				return staminaTiles_I_Half_Rear;
			case RoadCell.cellType.I_Tile_Half_Rear_R:
				return staminaTiles_I_Half_Rear;
			case RoadCell.cellType.I_Tile_Half_Both_L:
				return staminaTiles_I_Half_Both;
			case RoadCell.cellType.I_Tile_Half_Both_R:
				return staminaTiles_I_Half_Both;
			case RoadCell.cellType.I_Tile_Half_Wide_L:
				return staminaTiles_I_Half_Wide;
			case RoadCell.cellType.I_Tile_Half_Wide_R:
				return staminaTiles_I_Half_Wide;
			case RoadCell.cellType.I_Tile_Broken:
				return staminaTiles_I_Broken;
			case RoadCell.cellType.I_Tile_Jump:
				return staminaTiles_I_Jump;
			case RoadCell.cellType.I_Tile_JumpDuck:
				return staminaTiles_I_JumpDuck;
			case RoadCell.cellType.I_Tile_Duck:
				return staminaTiles_I_Duck;
			case RoadCell.cellType.L_Tile:
				return staminaTiles_L;
			case RoadCell.cellType.T_Tile:
				return staminaTiles_T;
		}
		return null;
	}
}
