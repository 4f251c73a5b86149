/*
 * Places pooled coin groups on track cells and returns them to their pools when the cells are
 * released, playing a pickup sound for each collected coin. Awake registers the single instance
 * that other code reaches through GetInstance, and Start must then build every pool before
 * attachCoinsToCell or releaseCoins can work. Each cell type maps to a regular pool and, when an
 * alternate prefab was assigned, a second pool; both lookups are kept in step by getPool and
 * getPoolAlternate. A placed group shows one of three child coin sets, chosen from the coin
 * power-up level and the distance run. Every pickup raises the sound's pitch, and Update drops the
 * pitch back to normal after a short pause between pickups.
 */
using UnityEngine;
using CYNEVEL;

public class CoinsController : MonoBehaviour
{
	/// <summary>
	/// Raised once for every coin group placed on a cell, after the group has been positioned and
	/// set up; it is null-checked first, so having no listeners is fine.
	/// </summary>
	public static CoinControllerEventHandler CoinControllerEvent;
	
	
	/// <summary>
	/// Needed by SetupCoinPrefab, which reads playerController.distanceTravelled from it to pick
	/// which coin set to show.
	/// </summary>
	public GameController gameController;
	//expose as static for pooling
	private static CoinsController _instance;
	public GameObject effect_coin;
	

	//----------------
	public AudioClip audioCoin;
	//----------------
	
	public int poolInstanceCount;
	
	//regular prefabs
	public GameObject coinTile_Switch;
	public GameObject coinTile_I;
	public GameObject coinTile_I_Half;
	public GameObject coinTile_I_Half_Front;
	public GameObject coinTile_I_Half_Rear;
	public GameObject coinTile_I_Half_Both;
	public GameObject coinTile_I_Half_Wide;
	public GameObject coinTile_I_Broken;
	public GameObject coinTile_I_Jump;
	public GameObject coinTile_I_JumpDuck;
	public GameObject coinTile_I_Duck;
	public GameObject coinTile_L;
	public GameObject coinTile_T;
	
	//alternate prefabs
	public GameObject coinTile_Switch_2;
	public GameObject coinTile_I_2;
	public GameObject coinTile_I_Half_2;
	public GameObject coinTile_I_Half_Front_2;
	public GameObject coinTile_I_Half_Rear_2;
	public GameObject coinTile_I_Half_Both_2;
	public GameObject coinTile_I_Half_Wide_2;
	public GameObject coinTile_I_Broken_2;
	public GameObject coinTile_I_Jump_2;
	public GameObject coinTile_I_JumpDuck_2;
	public GameObject coinTile_I_Duck_2;
	public GameObject coinTile_L_2;
	public GameObject coinTile_T_2;
	
	/// <summary>
	/// Regular pools: one per coin layout, all created in createPools whether or not an alternate
	/// exists.
	/// </summary>
	private StaticModel_Pool _coinTiles_Switch;
	private StaticModel_Pool _coinTiles_I;
	private StaticModel_Pool _coinTiles_I_Half;
	private StaticModel_Pool _coinTiles_I_Half_Front;
	private StaticModel_Pool _coinTiles_I_Half_Rear;
	private StaticModel_Pool _coinTiles_I_Half_Both;
	private StaticModel_Pool _coinTiles_I_Half_Wide;
	private StaticModel_Pool _coinTiles_I_Broken;
	private StaticModel_Pool _coinTiles_I_Jump;
	private StaticModel_Pool _coinTiles_I_JumpDuck;
	private StaticModel_Pool _coinTiles_I_Duck;
	private StaticModel_Pool _coinTiles_L;
	private StaticModel_Pool _coinTiles_T;
	
	/// <summary>
	/// Alternate pools stay null unless their prefab was assigned, and that null is how the rest of
	/// the class knows a cell type has no alternate layout.
	/// </summary>
	private StaticModel_Pool _coinTiles_Switch_2;
	private StaticModel_Pool _coinTiles_I_2;
	private StaticModel_Pool _coinTiles_I_Half_2;
	private StaticModel_Pool _coinTiles_I_Half_Front_2;
	private StaticModel_Pool _coinTiles_I_Half_Rear_2;
	private StaticModel_Pool _coinTiles_I_Half_Both_2;
	private StaticModel_Pool _coinTiles_I_Half_Wide_2;
	private StaticModel_Pool _coinTiles_I_Broken_2;
	private StaticModel_Pool _coinTiles_I_Jump_2;
	private StaticModel_Pool _coinTiles_I_JumpDuck_2;
	private StaticModel_Pool _coinTiles_I_Duck_2;
	private StaticModel_Pool _coinTiles_L_2;
	private StaticModel_Pool _coinTiles_T_2;
	
	/// <summary>
	/// Seconds left before the pickup pitch resets to 1; zero or below means no reset is pending.
	/// </summary>
	private float _coinPitchReset = 0;
	
	private GameDataManager gameDataManager;
	
	//expose pools as properties for fetching
	public StaticModel_Pool coinTiles_Switch
	{
		get { return _coinTiles_Switch; }
	}
	public StaticModel_Pool coinTiles_I
	{
		get { return _coinTiles_I; }
	}
	public StaticModel_Pool coinTiles_I_Half
	{
		get { return _coinTiles_I_Half; }
	}
	public StaticModel_Pool coinTiles_I_Half_Front
	{
		get { return _coinTiles_I_Half_Front; }
	}
	public StaticModel_Pool coinTiles_I_Half_Rear
	{
		get { return _coinTiles_I_Half_Rear; }
	}
	public StaticModel_Pool coinTiles_I_Half_Both
	{
		get { return _coinTiles_I_Half_Both; }
	}
	public StaticModel_Pool coinTiles_I_Half_Wide
	{
		get { return _coinTiles_I_Half_Wide; }
	}
	public StaticModel_Pool coinTiles_I_Broken
	{
		get { return _coinTiles_I_Broken; }
	}
	public StaticModel_Pool coinTiles_I_Jump
	{
		get { return _coinTiles_I_Jump; }
	}
	public StaticModel_Pool coinTiles_I_JumpDuck
	{
		get { return _coinTiles_I_JumpDuck; }
	}
	public StaticModel_Pool coinTiles_I_Duck
	{
		get { return _coinTiles_I_Duck; }
	}
	public StaticModel_Pool coinTiles_L
	{
		get { return _coinTiles_L; }
	}
	public StaticModel_Pool coinTiles_T
	{
		get { return _coinTiles_T; }
	}
	
	
	/// <summary>
	/// Like the other alternate getters, this returns null when no alternate prefab was assigned.
	/// </summary>
	public StaticModel_Pool coinTiles_Switch_2
	{
		get { return _coinTiles_Switch_2; }
	}
	public StaticModel_Pool coinTiles_I_2
	{
		get { return _coinTiles_I_2; }
	}
	public StaticModel_Pool coinTiles_I_Half_2
	{
		get { return _coinTiles_I_Half_2; }
	}
	public StaticModel_Pool coinTiles_I_Half_Front_2
	{
		get { return _coinTiles_I_Half_Front_2; }
	}
	public StaticModel_Pool coinTiles_I_Half_Rear_2
	{
		get { return _coinTiles_I_Half_Rear_2; }
	}
	public StaticModel_Pool coinTiles_I_Half_Both_2
	{
		get { return _coinTiles_I_Half_Both_2; }
	}
	public StaticModel_Pool coinTiles_I_Half_Wide_2
	{
		get { return _coinTiles_I_Half_Wide_2; }
	}
	public StaticModel_Pool coinTiles_I_Broken_2
	{
		get { return _coinTiles_I_Broken_2; }
	}
	public StaticModel_Pool coinTiles_I_Jump_2
	{
		get { return _coinTiles_I_Jump_2; }
	}
	public StaticModel_Pool coinTiles_I_JumpDuck_2
	{
		get { return _coinTiles_I_JumpDuck_2; }
	}
	public StaticModel_Pool coinTiles_I_Duck_2
	{
		get { return _coinTiles_I_Duck_2; }
	}
	public StaticModel_Pool coinTiles_L_2
	{
		get { return _coinTiles_L_2; }
	}
	public StaticModel_Pool coinTiles_T_2
	{
		get { return _coinTiles_T_2; }
	}
	
	
	public static CoinsController GetInstance() 
	{
        // The error is only logged: null is still returned, so callers made before Awake get null.
        if (_instance == null) {
            Debug.LogError("CoinsController uninitialized");
        }
 
        return _instance;
    }
	
	void Awake()
	{
		// The instance is published in Awake so that other objects can call GetInstance from their
		// own Start.
		gameDataManager = GameDataManager.GetInstance();
		
		_instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Replaces any clip assigned in the inspector with the one from AudioContainer.
		audioCoin = AudioContainer.getAudioClip("game_get_coin");
		
		// Pools must exist before any cell asks for coins, because fetchTile and releaseCoins read
		// them straight away.
		createPools();
		
		//coin controller events
		CoinController.CoinEvent += coinEvent;
		PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;
		
		// Takes the saved volume once at start; later changes arrive through onSoundVolumeChanged.
		audio.volume = gameDataManager.GetSettingSoundVolume();
	}

	void OnDestroy()
	{
		CoinController.CoinEvent -= coinEvent;
		PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
	}
	
	void onSoundVolumeChanged(float v)
	{
		audio.volume = v;
	}
	
	void Update()
	{
		// Counts down only while a reset is pending, so the pitch is left alone once it is back at
		// 1.
		if (_coinPitchReset > 0)
		{
			_coinPitchReset -= Time.deltaTime;
			if (_coinPitchReset <= 0)
			{
				audio.pitch = 1f;
			}
		}
	}
	
	public void attachCoinsToCell(RoadCell cell)
	{
		// About 55% of cells get coins; the rest keep whatever coinObject they already had.
		if (UnityEngine.Random.Range(0f, 1f) > 0.45f)
		{
			bool usingAlternate = false;
			
			StaticModel_PoolItem coinTile = null;
			
			// This warning is logged on every call for a cell type that has no alternate pool, not
			// just once.
			if (getPoolAlternate(cell.type) == null)
			{
				Debug.LogWarning("alternate null, " + cell.type);
			}
			
			// With an alternate pool the layout is a coin flip; without one the regular pool is
			// always used.
			if (getPoolAlternate(cell.type) != null)
			{
				//50/50 different coin variants
				if (Random.value < 0.5f)
				{
					coinTile = this.fetchTile(cell.type);
				}
				else
				{
					coinTile = this.fetchTileAlternate(cell.type);
					usingAlternate = true;
				}
			}
			else
			{
				coinTile = this.fetchTile(cell.type);
			}
			
			// coinTile is null when the cell type has no pool mapping, and then nothing is placed
			// and no event fires.
			if (coinTile != null)
			{
				// Pooled instances may have been hidden on release, so their renderers are
				// switched back on before reuse.
				coinTile.SetRenderers(coinTile.prefabInstance, true);
				cell.coinObject = coinTile.prefabInstance;
				// The position must be set before SetupCoinPrefab, which places the chosen coin
				// set at the group's current position.
				coinTile.prefabInstance.transform.position = cell.mesh.transform.position;
				coinTile.prefabInstance.transform.rotation = RoadCell.GetMeshOrientation(cell.direction,
						cell.type, cell.roadThemeSubSet);
				
				
				CoinSetController cont = coinTile.prefabInstance.GetComponent<CoinSetController>();
				// The group's CoinSetController is bound to the cell it now sits on.
				cont.init(cell);
				
				SetupCoinPrefab(coinTile.prefabInstance);
				
				//dispatch event
				if (CoinControllerEvent != null)
					CoinControllerEvent();
				
				if (cell.type == RoadCell.cellType.I_Tile && !usingAlternate)
				{
					// Half of those groups are shifted 0.35 units to one side, chosen at random.
					// Translate defaults to the object's own axes, so the shift follows the tile's
					// rotation, and the child coin sets move with the group.
					if (Random.Range(0f, 1f) > 0.5f)
					{
						//randomly offset below halfsies
						if (Random.Range(0f, 1f) > 0.5f)
						{
							coinTile.prefabInstance.transform.Translate(Vector3.left * 0.35f);
						}
						else
						{
							coinTile.prefabInstance.transform.Translate(Vector3.right * 0.35f);
						}
					}
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Returns a cell's coin group to the pool it came from, working from the cell type and the
	/// instance stored in cell.coinObject.
	/// </summary>
	public void releaseCoins(RoadCell cell)
	{
		StaticModel_Pool pool = getPool(cell.type);
		
		// Looks for the pool item holding this exact instance; the group may have come from either
		// pool, so the regular one is tried first.
		IPoolItem pItem = pool.items.Find(i => i.prefabInstance == cell.coinObject);
		
		if (pItem == null)
		{
			// pool is reassigned here so that a match found in the alternate pool goes back to
			// that pool.
			pool = getPoolAlternate(cell.type);
			if (pool != null)
				pItem = pool.items.Find(i => i.prefabInstance == cell.coinObject);
		}
		
		// If neither pool holds the instance, for example because the cell never got coins,
		// nothing is released.
		if (pItem != null)
		{
			pool.release(pItem);
		}
	}
	
	/// <summary>
	/// create all static all-in-one pools, and associated prefabs in editor
	/// </summary>
	public void createPools()
	{
		_coinTiles_Switch = new StaticModel_Pool();
		_coinTiles_Switch.initialise(poolInstanceCount, coinTile_Switch);
		
		_coinTiles_I = new StaticModel_Pool();
		_coinTiles_I.initialise(poolInstanceCount, coinTile_I);
		
		_coinTiles_I_Half = new StaticModel_Pool();
		_coinTiles_I_Half.initialise(poolInstanceCount, coinTile_I_Half);
		
		_coinTiles_I_Half_Front = new StaticModel_Pool();
		_coinTiles_I_Half_Front.initialise(poolInstanceCount, coinTile_I_Half_Front);
		
		_coinTiles_I_Half_Rear = new StaticModel_Pool();
		_coinTiles_I_Half_Rear.initialise(poolInstanceCount, coinTile_I_Half_Rear);
		
		_coinTiles_I_Half_Both = new StaticModel_Pool();
		_coinTiles_I_Half_Both.initialise(poolInstanceCount, coinTile_I_Half_Both);
		
		_coinTiles_I_Half_Wide = new StaticModel_Pool();
		_coinTiles_I_Half_Wide.initialise(poolInstanceCount, coinTile_I_Half_Wide);
		
		_coinTiles_I_Broken = new StaticModel_Pool();
		_coinTiles_I_Broken.initialise(poolInstanceCount, coinTile_I_Broken);
		
		_coinTiles_I_Jump = new StaticModel_Pool();
		_coinTiles_I_Jump.initialise(poolInstanceCount, coinTile_I_Jump);
		
		_coinTiles_I_JumpDuck = new StaticModel_Pool();
		_coinTiles_I_JumpDuck.initialise(poolInstanceCount, coinTile_I_JumpDuck);
		
		_coinTiles_I_Duck = new StaticModel_Pool();
		_coinTiles_I_Duck.initialise(poolInstanceCount, coinTile_I_Duck);
		
		_coinTiles_L = new StaticModel_Pool();
		_coinTiles_L.initialise(poolInstanceCount, coinTile_L);
		
		_coinTiles_T = new StaticModel_Pool();
		_coinTiles_T.initialise(poolInstanceCount, coinTile_T);
		
		
		//**---ALT POOLS---**//
		
		if (coinTile_Switch_2 != null)
		{
			_coinTiles_Switch_2 = new StaticModel_Pool();
			_coinTiles_Switch_2.initialise(poolInstanceCount, coinTile_Switch_2);
		}
		
		if (coinTile_I_2 != null)
		{
		Debug.LogWarning("I_2");
			_coinTiles_I_2 = new StaticModel_Pool();
			_coinTiles_I_2.initialise(poolInstanceCount, coinTile_I_2);
		}
		if (coinTile_I_Half_2 != null)
		{
			_coinTiles_I_Half_2 = new StaticModel_Pool();
			_coinTiles_I_Half_2.initialise(poolInstanceCount, coinTile_I_Half_2);
		}
		if (coinTile_I_Half_Front_2 != null)
		{
			_coinTiles_I_Half_Front_2 = new StaticModel_Pool();
			_coinTiles_I_Half_Front_2.initialise(poolInstanceCount, coinTile_I_Half_Front_2);
		}
		if (coinTile_I_Half_Rear_2 != null)
		{
			_coinTiles_I_Half_Rear_2 = new StaticModel_Pool();
			_coinTiles_I_Half_Rear_2.initialise(poolInstanceCount, coinTile_I_Half_Rear_2);
		}
		if (coinTile_I_Half_Both_2 != null)
		{
			_coinTiles_I_Half_Both_2 = new StaticModel_Pool();
			_coinTiles_I_Half_Both_2.initialise(poolInstanceCount, coinTile_I_Half_Both_2);
		}
		if (coinTile_I_Half_Wide_2 != null)
		{
			_coinTiles_I_Half_Wide_2 = new StaticModel_Pool();
			_coinTiles_I_Half_Wide_2.initialise(poolInstanceCount, coinTile_I_Half_Wide_2);
		}
		if (coinTile_I_Broken_2 != null)
		{
			_coinTiles_I_Broken_2 = new StaticModel_Pool();
			_coinTiles_I_Broken_2.initialise(poolInstanceCount, coinTile_I_Broken_2);
		}
		if (coinTile_I_Jump_2 != null)
		{
			_coinTiles_I_Jump_2 = new StaticModel_Pool();
			_coinTiles_I_Jump_2.initialise(poolInstanceCount, coinTile_I_Jump_2);
		}
		if (coinTile_I_JumpDuck_2 != null)
		{
			_coinTiles_I_JumpDuck_2 = new StaticModel_Pool();
			_coinTiles_I_JumpDuck_2.initialise(poolInstanceCount, coinTile_I_JumpDuck_2);
		}
		if (coinTile_I_Duck_2 != null)
		{
			_coinTiles_I_Duck_2 = new StaticModel_Pool();
			_coinTiles_I_Duck_2.initialise(poolInstanceCount, coinTile_I_Duck_2);
		}
		if (coinTile_L_2 != null)
		{
			_coinTiles_L_2 = new StaticModel_Pool();
			_coinTiles_L_2.initialise(poolInstanceCount, coinTile_L_2);
		}
		if (coinTile_T_2 != null)
		{
			_coinTiles_T_2 = new StaticModel_Pool();
			_coinTiles_T_2.initialise(poolInstanceCount, coinTile_T_2);
		}
	}
	
	/// <summary>
	/// Takes an item from the regular pool for a cell type, or logs a warning and returns null when
	/// the type has no mapping.
	/// </summary>
	public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
	{
		StaticModel_Pool pool = getPool(cellType);
		
		if (pool == null)
		{
			Debug.LogWarning("CANNOT FETCH POOL: " + cellType.ToString());
			return null;
		}
			
		return (StaticModel_PoolItem)pool.fetch();
	}
	
	/// <summary>
	/// Same as fetchTile but for the alternate pool, and it returns null without a warning when no
	/// alternate exists.
	/// </summary>
	public StaticModel_PoolItem fetchTileAlternate(RoadCell.cellType cellType)
	{
		StaticModel_Pool pool = getPoolAlternate(cellType);
		
		if (pool == null)
			return null;
			
		return (StaticModel_PoolItem)pool.fetch();
	}
	
	/// <summary>
	/// Left and right variants of a half tile share one pool, so one coin layout serves both mirror
	/// images. Types not listed here give null.
	/// </summary>
	private StaticModel_Pool getPool(RoadCell.cellType cellType)
	{
		switch (cellType)
		{
			case RoadCell.cellType.I_Tile_Switch:
				return coinTiles_Switch;
			case RoadCell.cellType.I_Tile:
				return coinTiles_I;
			case RoadCell.cellType.I_Tile_Half_L:
				return coinTiles_I_Half;
			case RoadCell.cellType.I_Tile_Half_R:
				return coinTiles_I_Half;
			case RoadCell.cellType.I_Tile_Half_Front_L:
				return coinTiles_I_Half_Front;
			case RoadCell.cellType.I_Tile_Half_Front_R:
				return coinTiles_I_Half_Front;
			case RoadCell.cellType.I_Tile_Half_Rear_L:
				return coinTiles_I_Half_Rear;
			case RoadCell.cellType.I_Tile_Half_Rear_R:
				return coinTiles_I_Half_Rear;
			case RoadCell.cellType.I_Tile_Half_Both_L:
				return coinTiles_I_Half_Both;
			case RoadCell.cellType.I_Tile_Half_Both_R:
				return coinTiles_I_Half_Both;
			case RoadCell.cellType.I_Tile_Half_Wide_L:
				return coinTiles_I_Half_Wide;
			case RoadCell.cellType.I_Tile_Half_Wide_R:
				return coinTiles_I_Half_Wide;
			case RoadCell.cellType.I_Tile_Broken:
				return coinTiles_I_Broken;
			case RoadCell.cellType.I_Tile_Jump:
				return coinTiles_I_Jump;
			case RoadCell.cellType.I_Tile_JumpDuck:
				return coinTiles_I_JumpDuck;
			case RoadCell.cellType.I_Tile_Duck:
				return coinTiles_I_Duck;
			case RoadCell.cellType.L_Tile:
				return coinTiles_L;
			case RoadCell.cellType.T_Tile:
				return coinTiles_T;
			default:
				return null;
		}
	}
	
	/// <summary>
	/// Must list the same cell types as getPool: releaseCoins falls back to this lookup, and
	/// attachCoinsToCell uses it to decide whether an alternate layout may be used.
	/// </summary>
	private StaticModel_Pool getPoolAlternate(RoadCell.cellType cellType)
	{
		switch (cellType)
		{
			case RoadCell.cellType.I_Tile_Switch:
				return coinTiles_Switch_2;
			case RoadCell.cellType.I_Tile:
				return coinTiles_I_2;
			case RoadCell.cellType.I_Tile_Half_L:
				return coinTiles_I_Half_2;
			case RoadCell.cellType.I_Tile_Half_R:
				return coinTiles_I_Half_2;
			case RoadCell.cellType.I_Tile_Half_Front_L:
				return coinTiles_I_Half_Front_2;
			case RoadCell.cellType.I_Tile_Half_Front_R:
				return coinTiles_I_Half_Front_2;
			case RoadCell.cellType.I_Tile_Half_Rear_L:
				return coinTiles_I_Half_Rear_2;
			case RoadCell.cellType.I_Tile_Half_Rear_R:
				return coinTiles_I_Half_Rear_2;
			case RoadCell.cellType.I_Tile_Half_Both_L:
				return coinTiles_I_Half_Both_2;
			case RoadCell.cellType.I_Tile_Half_Both_R:
				return coinTiles_I_Half_Both_2;
			case RoadCell.cellType.I_Tile_Half_Wide_L:
				return coinTiles_I_Half_Wide_2;
			case RoadCell.cellType.I_Tile_Half_Wide_R:
				return coinTiles_I_Half_Wide_2;
			case RoadCell.cellType.I_Tile_Broken:
				return coinTiles_I_Broken_2;
			case RoadCell.cellType.I_Tile_Jump:
				return coinTiles_I_Jump_2;
			case RoadCell.cellType.I_Tile_JumpDuck:
				return coinTiles_I_JumpDuck_2;
			case RoadCell.cellType.I_Tile_Duck:
				return coinTiles_I_Duck_2;
			case RoadCell.cellType.L_Tile:
				return coinTiles_L_2;
			case RoadCell.cellType.T_Tile:
				return coinTiles_T_2;
			default:
				return null;
		}
	}
	
	/// <summary>
	/// Shows exactly one of the child sets ONE, TWO and THREE by placing it at the group's position
	/// and moving the other two 100 units below it.
	/// </summary>
	private void SetupCoinPrefab(GameObject coinObject)
	{
		GameObject one = coinObject.transform.FindChild("ONE").gameObject;
		GameObject two = coinObject.transform.FindChild("TWO").gameObject;
		GameObject three = coinObject.transform.FindChild("THREE").gameObject;

		// The power-up level sets how far into the run higher-value sets appear. Level 1 switches
		// to TWO at 1500; level 2 at 1000; levels 3 to 5 switch to TWO at 1000 and to THREE at
		// 3000, 2500 and 2000. For example, level 4 at distance 1800 shows TWO. Any other level
		// leaves the children where their last use put them.
		switch(GameController.PowerupCoinsValue)
		{
		// With no power-up only ONE is shown, whatever the distance.
		case 0:
			one.transform.position = coinObject.transform.position;
			two.transform.position = coinObject.transform.position + (Vector3.down * 100);
			three.transform.position = coinObject.transform.position + (Vector3.down * 100);
			break;
		case 1:
			// Level 1 never reaches THREE, however far the run goes.
			if(gameController.playerController.distanceTravelled >= 1500)
			{
				one.transform.position = coinObject.transform.position + (Vector3.down * 100);
				two.transform.position = coinObject.transform.position;
				three.transform.position = coinObject.transform.position + (Vector3.down * 100);
			} else {
				one.transform.position = coinObject.transform.position;
				two.transform.position = coinObject.transform.position + (Vector3.down * 100);
				three.transform.position = coinObject.transform.position + (Vector3.down * 100);
			}
			break;
		case 2:
			if(gameController.playerController.distanceTravelled >= 1000)
			{
				one.transform.position = coinObject.transform.position + (Vector3.down * 100);
				two.transform.position = coinObject.transform.position;
				three.transform.position = coinObject.transform.position + (Vector3.down * 100);
			} else {
				one.transform.position = coinObject.transform.position;
				two.transform.position = coinObject.transform.position + (Vector3.down * 100);
				three.transform.position = coinObject.transform.position + (Vector3.down * 100);
			}
			break;
		case 3:
			// The larger threshold is tested first, so a distance of 3000 or more shows THREE and
			// does not also match the 1000 branch.
			if(gameController.playerController.distanceTravelled >= 3000)
			{
				one.transform.position = coinObject.transform.position + (Vector3.down * 100);
				two.transform.position = coinObject.transform.position + (Vector3.down * 100);
				three.transform.position = coinObject.transform.position;
			} else if(gameController.playerController.distanceTravelled >= 1000) 
			{
				one.transform.position = coinObject.transform.position + (Vector3.down * 100);
				two.transform.position = coinObject.transform.position;
				three.transform.position = coinObject.transform.position + (Vector3.down * 100);
			} else {
				one.transform.position = coinObject.transform.position;
				two.transform.position = coinObject.transform.position + (Vector3.down * 100);
				three.transform.position = coinObject.transform.position + (Vector3.down * 100);
			}
			break;
		case 4:
			if(gameController.playerController.distanceTravelled >= 2500)
			{
				one.transform.position = coinObject.transform.position + (Vector3.down * 100);
				two.transform.position = coinObject.transform.position + (Vector3.down * 100);
				three.transform.position = coinObject.transform.position;
			} else if(gameController.playerController.distanceTravelled >= 1000) {
				one.transform.position = coinObject.transform.position + (Vector3.down * 100);
				two.transform.position = coinObject.transform.position;
				three.transform.position = coinObject.transform.position + (Vector3.down * 100);
			} else {
				one.transform.position = coinObject.transform.position;
				two.transform.position = coinObject.transform.position + (Vector3.down * 100);
				three.transform.position = coinObject.transform.position + (Vector3.down * 100);
			}
			break;
		case 5:
			if(gameController.playerController.distanceTravelled >= 2000)
			{
				one.transform.position = coinObject.transform.position + (Vector3.down * 100);
				two.transform.position = coinObject.transform.position + (Vector3.down * 100);
				three.transform.position = coinObject.transform.position;
			} else if(gameController.playerController.distanceTravelled >= 1000) {
				one.transform.position = coinObject.transform.position + (Vector3.down * 100);
				two.transform.position = coinObject.transform.position;
				three.transform.position = coinObject.transform.position + (Vector3.down * 100);
			} else {
				one.transform.position = coinObject.transform.position;
				two.transform.position = coinObject.transform.position + (Vector3.down * 100);
				three.transform.position = coinObject.transform.position + (Vector3.down * 100);
			}
			break;
		}
	}
	
	/// <summary>
	/// Called for each coin collected; the coin's value and position are not used here.
	/// </summary>
	public void coinEvent(CoinController.CoinValue coinValue, Vector3 worldPos)
	{
		// Each pickup restarts the 0.7 second window, so pickups less than 0.7 seconds apart keep
		// the pitch rising, and a longer gap lets Update put it back to 1.
		_coinPitchReset = 0.7f;

		audio.clip = audioCoin;
		
		// Adds 0.05 per pickup while the pitch is below 3. From 1 that takes about 40 quick
		// pickups, after which it stops climbing.
		if (audio.pitch < 3)
			audio.pitch += 0.05f;
		

		// PlayOneShot lets quick pickups overlap instead of cutting each other off, and each is
		// played at the pitch just set.
		audio.PlayOneShot(audioCoin);
	}
	
	/// <summary>
	/// No-argument signature used by CoinControllerEvent, since listeners only learn that a coin
	/// group was placed.
	/// </summary>
	public delegate void CoinControllerEventHandler();
}
