/*
 * Builds the road the runner moves along, a cell at a time. The first cells are a safe straight
 * stretch heading north; after that each createRandomCell call (one for every cell the runner
 * enters) adds a cell picked by weights that move from their start values toward harder ones as
 * the run goes on, and releaseCells gives the cells behind the runner back to their pools with
 * their coins, stamina and power-ups. Turns only head the road north, east or west, so it never
 * runs back over itself. While a T cell waits for the runner, both of its branches are built; the
 * branch not taken is released by markBranchVisited. Every themeChangeCells cells, with more than
 * one theme, a tunnel is built and the theme changes inside it. On a first run the road carries
 * the road tutorials: jump, duck, the fork, and with stamina on, the stamina and camera tips.
 * The road is built once the other controllers have made their pools, and again for each run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RoadController : MonoBehaviour
{
	public enum ThemeChangeState { nothing, tunnelAhead, inTunnel }

	/// <summary>
	/// Raised inside the tunnel once roadThemesIndex has moved to the new theme.
	/// </summary>
	public static event Action<RoadTheme> OnThemeChangeCompleted;

	private static RoadController _instance;

	/// <summary>
	/// Set once the first cells exist; the game and the runner wait for it.
	/// </summary>
	public bool initialized = false;
	/// <summary>
	/// The road from one cell behind the runner to the last cell built (on a waiting T cell, the
	/// cells after it are those of its current branch). After a new build, roadCells[0] is the
	/// start cell.
	/// </summary>
	public List<RoadCell> roadCells = new List<RoadCell>();
	public RoadTheme[] roadThemes;
	public int roadThemesIndex = 0;
	public ThemeChangeState themeChangeState = ThemeChangeState.nothing;
	/// <summary>
	/// True while a T cell waits for the runner to choose a branch.
	/// </summary>
	public bool hasTCell = false;
	/// <summary>
	/// When set, an obstacle or turn is always followed by a plain straight cell.
	/// </summary>
	public bool alwaysITilesBetweenObstacles = true;

	public int cellsAhead = 10;
	public int startCells = 5;
	public int themeChangeCells = 60;
	public int tunnelInteriorCells = 3;
	/// <summary>
	/// Cells between stamina pick-ups, and the share of staminaPerGame each one gives back.
	/// </summary>
	public int staminaCells = 25;
	public float staminaRefill = 0.3f;
	/// <summary>
	/// Tiles pooled per prefab; when a pool runs dry a tile is made and destroyed on release.
	/// </summary>
	public int tilePoolCount = 12;

	//tile prefabs: the right-hand half tiles use the left-hand prefab turned round
	public GameObject tile_I;
	public GameObject tile_I_Switch;
	public GameObject tile_I_Broken;
	public GameObject tile_I_Jump;
	public GameObject tile_I_JumpDuck;
	public GameObject tile_I_Duck;
	public GameObject tile_I_Half;
	public GameObject tile_I_Half_Front;
	public GameObject tile_I_Half_Rear;
	public GameObject tile_I_Half_Both;
	public GameObject tile_I_Half_Wide;
	public GameObject tile_I_Tunnel;
	public GameObject tile_I_TunnelInterior;
	public GameObject tile_L;
	public GameObject tile_T;

	/// <summary>
	/// A cell the road must build next, before any random one.
	/// </summary>
	private class ScriptedCell
	{
		public RoadCell.cellType type;
		public int tutorialIndex = -1;
		public bool stamina;
		public int theme = -1;
	}

	private Queue<ScriptedCell> _script = new Queue<ScriptedCell>();
	private Dictionary<RoadCell.cellType, StaticModel_Pool> _tilePools = new Dictionary<RoadCell.cellType, StaticModel_Pool>();
	private Dictionary<RoadCell.cellType, GameObject> _tilePrefabs = new Dictionary<RoadCell.cellType, GameObject>();
	/// <summary>
	/// The cell each placed power-up sits on, so that releasing that cell takes it back.
	/// </summary>
	private Dictionary<PowerupsController.PowerupType, RoadCell> _powerupCells = new Dictionary<PowerupsController.PowerupType, RoadCell>();

	private RoadCell _tCell;
	private List<RoadCell> _altCells = new List<RoadCell>();

	private CoinsController _coins;
	private BombsController _bombs;
	private PowerupsController _powerups;

	private bool _building;
	private int _cellsMade;
	private int _cellsSinceTheme;
	private int _cellsSinceStamina;
	private int _buildThemeIndex;
	private int _pendingThemeIndex;

	/// <summary>
	/// Difficulty: each cell type's weight goes from its start to its end value as
	/// _cellsMade * _diffLerp / 1000 goes from 0 to 1.
	/// </summary>
	private float[] _startWeights;
	private float[] _endWeights;
	private float _diffLerp = 2.5f;
	private RoadCell.cellType _diffType = RoadCell.cellType.I_Tile;

	public static RoadController GetInstance()
	{
		if (_instance == null)
		{
			_instance = (RoadController)FindObjectOfType(typeof(RoadController));
		}
		return _instance;
	}

	void Awake()
	{
		_instance = this;
		initWeights();

		GameController.OnPrepareRun += onPrepareRun;
		PlayerController.PlayerEvent += playerEvent;
	}

	void OnDestroy()
	{
		GameController.OnPrepareRun -= onPrepareRun;
		PlayerController.PlayerEvent -= playerEvent;
	}

	IEnumerator Start()
	{
		createPools();

		// The coin, bomb and power-up controllers make their pools in their own Start.
		yield return null;

		buildRoad();
		initialized = true;
	}

	private void onPrepareRun()
	{
		if (initialized)
		{
			buildRoad();
		}
	}

	public void c_setDiffLerp(float val)
	{
		_diffLerp = val;
	}

	public void c_setDiffType(RoadCell.cellType type)
	{
		_diffType = type;
	}

	public void c_setDiffStartVal(int val)
	{
		_startWeights[(int)_diffType] = val;
	}

	private void initWeights()
	{
		int count = Enum.GetValues(typeof(RoadCell.cellType)).Length;
		_startWeights = new float[count];
		_endWeights = new float[count];

		setWeight(RoadCell.cellType.I_Tile, 9f, 3f);
		setWeight(RoadCell.cellType.I_Tile_Jump, 1f, 2f);
		setWeight(RoadCell.cellType.I_Tile_Duck, 1f, 2f);
		setWeight(RoadCell.cellType.I_Tile_JumpDuck, 0.5f, 1.5f);
		setWeight(RoadCell.cellType.I_Tile_Broken, 0.5f, 1.5f);
		setWeight(RoadCell.cellType.I_Tile_Switch, 0.5f, 1.5f);
		setWeight(RoadCell.cellType.I_Tile_Half_L, 0.2f, 0.6f);
		setWeight(RoadCell.cellType.I_Tile_Half_R, 0.2f, 0.6f);
		setWeight(RoadCell.cellType.I_Tile_Half_Front_L, 0.2f, 0.6f);
		setWeight(RoadCell.cellType.I_Tile_Half_Front_R, 0.2f, 0.6f);
		setWeight(RoadCell.cellType.I_Tile_Half_Rear_L, 0.2f, 0.6f);
		setWeight(RoadCell.cellType.I_Tile_Half_Rear_R, 0.2f, 0.6f);
		setWeight(RoadCell.cellType.I_Tile_Half_Both_L, 0.2f, 0.6f);
		setWeight(RoadCell.cellType.I_Tile_Half_Both_R, 0.2f, 0.6f);
		setWeight(RoadCell.cellType.I_Tile_Half_Wide_L, 0.2f, 0.6f);
		setWeight(RoadCell.cellType.I_Tile_Half_Wide_R, 0.2f, 0.6f);
		setWeight(RoadCell.cellType.L_Tile, 1.5f, 1.5f);
		setWeight(RoadCell.cellType.T_Tile, 1.5f, 1.5f);
	}

	private void setWeight(RoadCell.cellType type, float start, float end)
	{
		_startWeights[(int)type] = start;
		_endWeights[(int)type] = end;
	}

	private void createPools()
	{
		addPool(tile_I, RoadCell.cellType.I_Tile);
		addPool(tile_I_Switch, RoadCell.cellType.I_Tile_Switch);
		addPool(tile_I_Broken, RoadCell.cellType.I_Tile_Broken);
		addPool(tile_I_Jump, RoadCell.cellType.I_Tile_Jump);
		addPool(tile_I_JumpDuck, RoadCell.cellType.I_Tile_JumpDuck);
		addPool(tile_I_Duck, RoadCell.cellType.I_Tile_Duck);
		addPool(tile_I_Half, RoadCell.cellType.I_Tile_Half_L, RoadCell.cellType.I_Tile_Half_R);
		addPool(tile_I_Half_Front, RoadCell.cellType.I_Tile_Half_Front_L, RoadCell.cellType.I_Tile_Half_Front_R);
		addPool(tile_I_Half_Rear, RoadCell.cellType.I_Tile_Half_Rear_L, RoadCell.cellType.I_Tile_Half_Rear_R);
		addPool(tile_I_Half_Both, RoadCell.cellType.I_Tile_Half_Both_L, RoadCell.cellType.I_Tile_Half_Both_R);
		addPool(tile_I_Half_Wide, RoadCell.cellType.I_Tile_Half_Wide_L, RoadCell.cellType.I_Tile_Half_Wide_R);
		addPool(tile_I_Tunnel, RoadCell.cellType.I_Tile_Tunnel);
		addPool(tile_I_TunnelInterior, RoadCell.cellType.I_Tile_TunnelInterior);
		addPool(tile_L, RoadCell.cellType.L_Tile);
		addPool(tile_T, RoadCell.cellType.T_Tile);
	}

	private void addPool(GameObject prefab, params RoadCell.cellType[] types)
	{
		if (prefab == null)
		{
			return;
		}
		StaticModel_Pool pool = new StaticModel_Pool();
		pool.initialise(tilePoolCount, prefab);
		foreach (RoadCell.cellType type in types)
		{
			_tilePools[type] = pool;
			_tilePrefabs[type] = prefab;
		}
	}

	/// <summary>
	/// Releases the whole road and builds it anew from the origin: the start stretch, the road
	/// tutorials not yet shown, then random cells up to cellsAhead. Power-ups are left off these
	/// cells, since the power-up controller clears its own at the start of a run.
	/// </summary>
	private void buildRoad()
	{
		_coins = CoinsController.GetInstance();
		_bombs = BombsController.GetInstance();
		_powerups = PowerupsController.GetInstance();

		releaseAll();

		roadThemesIndex = 0;
		_buildThemeIndex = 0;
		themeChangeState = ThemeChangeState.nothing;
		_cellsMade = 0;
		_cellsSinceTheme = 0;
		_cellsSinceStamina = 0;
		_script.Clear();
		_building = true;

		roadCells.Add(addCell(null, RoadCell.cellDirection.north, RoadCell.cellType.I_Tile, null, false));
		for (int i = 1; i < startCells; i++)
		{
			addScript(RoadCell.cellType.I_Tile, -1, false);
		}
		addTutorials();

		while (roadCells.Count < cellsAhead)
		{
			createRandomCell();
		}
		_building = false;
	}

	/// <summary>
	/// Tutorial cells for each road tutorial after the last one shown: a cell that raises the
	/// tutorial, then a cell before the jump, the duck obstacle or the fork it explains.
	/// </summary>
	private void addTutorials()
	{
		GameController gameController = GameController.GetInstance();
		int lastTutorial = (gameController != null && gameController.checkStamina) ? 5 : 3;

		for (int i = Mathf.Max(1, RoadTutorialController.GetInstance().LatestTutorialTriggered + 1); i <= lastTutorial; i++)
		{
			addScript(RoadCell.cellType.I_Tile, i, false);
			switch (i)
			{
				case 1:
					addScript(RoadCell.cellType.I_Tile, -1, false);
					addScript(RoadCell.cellType.I_Tile_Jump, -1, false);
					break;
				case 2:
					addScript(RoadCell.cellType.I_Tile, -1, false);
					addScript(RoadCell.cellType.I_Tile_Duck, -1, false);
					break;
				case 3:
					addScript(RoadCell.cellType.I_Tile, -1, false);
					addScript(RoadCell.cellType.T_Tile, -1, false);
					break;
				case 4:
					addScript(RoadCell.cellType.I_Tile, -1, true);
					break;
			}
			addScript(RoadCell.cellType.I_Tile, -1, false);
			addScript(RoadCell.cellType.I_Tile, -1, false);
		}
	}

	private ScriptedCell addScript(RoadCell.cellType type, int tutorialIndex, bool stamina)
	{
		ScriptedCell s = new ScriptedCell();
		s.type = type;
		s.tutorialIndex = tutorialIndex;
		s.stamina = stamina;
		_script.Enqueue(s);
		return s;
	}

	/// <summary>
	/// Adds one cell at the end of the road, and one at the end of the other branch while a T cell
	/// waits; cells the road must build (tutorials, a tunnel) come before random ones.
	/// </summary>
	public void createRandomCell()
	{
		if (_script.Count == 0)
		{
			checkThemeChange();
		}
		ScriptedCell s = (_script.Count > 0) ? _script.Dequeue() : null;
		if (s != null && s.theme >= 0)
		{
			_buildThemeIndex = s.theme;
		}

		bool branching = hasTCell;

		RoadCell last = roadCells[roadCells.Count - 1];
		RoadCell cell = addCell(last, nextHeading(last, false), (s != null) ? s.type : pickType(last, false), s, true);
		roadCells.Add(cell);

		if (branching)
		{
			RoadCell altLast = (_altCells.Count > 0) ? _altCells[_altCells.Count - 1] : _tCell;
			_altCells.Add(addCell(altLast, nextHeading(altLast, true), (s != null) ? s.type : pickType(altLast, true), s, true));
		}

		if (cell.type == RoadCell.cellType.T_Tile)
		{
			_tCell = cell;
			hasTCell = true;
		}

		_cellsMade++;
		_cellsSinceTheme++;
	}

	/// <summary>
	/// Puts a tunnel in the road's script, with the next theme from its far end on.
	/// </summary>
	private void checkThemeChange()
	{
		if (roadThemes == null || roadThemes.Length < 2 || hasTCell || themeChangeState != ThemeChangeState.nothing)
		{
			return;
		}
		if (_cellsSinceTheme < themeChangeCells)
		{
			return;
		}

		_cellsSinceTheme = 0;
		_pendingThemeIndex = (_buildThemeIndex + 1) % roadThemes.Length;
		themeChangeState = ThemeChangeState.tunnelAhead;

		addScript(RoadCell.cellType.I_Tile_Tunnel, -1, false);
		for (int i = 0; i < Mathf.Max(1, tunnelInteriorCells); i++)
		{
			addScript(RoadCell.cellType.I_Tile_TunnelInterior, -1, false);
		}
		addScript(RoadCell.cellType.I_Tile_Tunnel, -1, false).theme = _pendingThemeIndex;
	}

	private RoadCell.cellDirection nextHeading(RoadCell last, bool alt)
	{
		if (alt && last == _tCell)
		{
			if (_tCell.exitDirection == RoadCell.TurnLeft(_tCell.direction))
			{
				return RoadCell.TurnRight(_tCell.direction);
			}
			return RoadCell.TurnLeft(_tCell.direction);
		}
		return last.exitDirection;
	}

	/// <summary>
	/// Picks a cell type by weight. T cells come only on the main branch with no other T waiting
	/// and heading north; tunnels come only with a theme change.
	/// </summary>
	private RoadCell.cellType pickType(RoadCell last, bool alt)
	{
		if (alwaysITilesBetweenObstacles && last.type != RoadCell.cellType.I_Tile)
		{
			return RoadCell.cellType.I_Tile;
		}

		float difficulty = Mathf.Clamp01(_cellsMade * _diffLerp * 0.001f);
		float[] weights = new float[_startWeights.Length];
		float total = 0f;
		for (int i = 0; i < weights.Length; i++)
		{
			RoadCell.cellType type = (RoadCell.cellType)i;
			if (type == RoadCell.cellType.I_Tile_Tunnel || type == RoadCell.cellType.I_Tile_TunnelInterior)
			{
				continue;
			}
			if (type == RoadCell.cellType.T_Tile && (alt || hasTCell || last.exitDirection != RoadCell.cellDirection.north))
			{
				continue;
			}
			weights[i] = Mathf.Max(0f, Mathf.Lerp(_startWeights[i], _endWeights[i], difficulty));
			total += weights[i];
		}

		float r = UnityEngine.Random.Range(0f, total);
		for (int i = 0; i < weights.Length; i++)
		{
			if (r < weights[i])
			{
				return (RoadCell.cellType)i;
			}
			r -= weights[i];
		}
		return RoadCell.cellType.I_Tile;
	}

	/// <summary>
	/// Makes a cell after last (or the start cell at the origin), places its tile and, with
	/// attach, its coins, bombs, power-up and stamina.
	/// </summary>
	private RoadCell addCell(RoadCell last, RoadCell.cellDirection heading, RoadCell.cellType type, ScriptedCell s, bool attach)
	{
		RoadCell cell = new RoadCell();
		Vector3 pos = Vector3.zero;
		if (last != null)
		{
			pos = last.position + RoadCell.DirectionVector(heading) * RoadCell.cellLength;
		}

		RoadCell.cellDirection exit = heading;
		if (type == RoadCell.cellType.L_Tile)
		{
			// Heading north the road may turn either way; heading east or west it turns back north.
			if (heading == RoadCell.cellDirection.east)
			{
				exit = RoadCell.TurnLeft(heading);
			}
			else if (heading == RoadCell.cellDirection.west)
			{
				exit = RoadCell.TurnRight(heading);
			}
			else
			{
				exit = (UnityEngine.Random.value < 0.5f) ? RoadCell.TurnLeft(heading) : RoadCell.TurnRight(heading);
			}
		}
		if (type == RoadCell.cellType.T_Tile)
		{
			exit = (UnityEngine.Random.value < 0.5f) ? RoadCell.TurnLeft(heading) : RoadCell.TurnRight(heading);
		}

		cell.setup(type, pos, heading, exit);
		cell.roadThemeSubSet = _buildThemeIndex;
		if (s != null)
		{
			cell.tutorialIndex = s.tutorialIndex;
		}
		if (last != null)
		{
			last.link(heading, cell);
		}

		placeTile(cell);

		if (attach && type != RoadCell.cellType.I_Tile_Tunnel && type != RoadCell.cellType.I_Tile_TunnelInterior)
		{
			attachObjects(cell, s != null && s.stamina);
		}
		return cell;
	}

	private void placeTile(RoadCell cell)
	{
		StaticModel_Pool pool;
		StaticModel_PoolItem item = null;
		if (_tilePools.TryGetValue(cell.type, out pool))
		{
			item = (StaticModel_PoolItem)pool.fetch();
		}

		if (item != null)
		{
			cell.mesh = item.prefabInstance;
		}
		else
		{
			GameObject prefab;
			if (_tilePrefabs.TryGetValue(cell.type, out prefab))
			{
				cell.mesh = (GameObject)Instantiate(prefab);
			}
			else
			{
				cell.mesh = new GameObject();
			}
			cell.mesh.name = cell.type.ToString();
		}

		cell.mesh.transform.position = cell.position;
		cell.mesh.transform.rotation = RoadCell.GetMeshOrientation(cell.direction, cell.type, cell.roadThemeSubSet);

		cell.cellCollider = cell.mesh.GetComponent<CellCollider>();
		if (cell.cellCollider != null)
		{
			cell.cellCollider.hasStumbled1 = false;
			cell.cellCollider.hasStumbled2 = false;
		}
	}

	private void attachObjects(RoadCell cell, bool stamina)
	{
		if (_coins != null)
		{
			_coins.attachCoinsToCell(cell);
		}
		if (_bombs != null)
		{
			_bombs.attachbombsToCell(cell);
		}
		if (_powerups == null)
		{
			return;
		}

		if (!_building)
		{
			_powerups.attachPowerupToCell(cell);
			if (cell.powerupType != PowerupsController.PowerupType.NONE)
			{
				_powerupCells[cell.powerupType] = cell;
			}
		}

		GameController gameController = GameController.GetInstance();
		_cellsSinceStamina++;
		if (gameController != null && gameController.checkStamina)
		{
			if (stamina || (_cellsSinceStamina >= staminaCells && cell.type == RoadCell.cellType.I_Tile &&
				cell.coinObject == null && cell.powerupType == PowerupsController.PowerupType.NONE))
			{
				_powerups.attachStaminaToCell(cell, GlobalSettings.GetInstance().staminaPerGame * staminaRefill);
				_cellsSinceStamina = 0;
			}
		}
	}

	/// <summary>
	/// Releases the cells before cell (the one the runner is leaving), so one cell stays behind
	/// the runner. A waiting T cell released this way keeps its current branch.
	/// </summary>
	public void releaseCells(RoadCell cell)
	{
		int index = roadCells.IndexOf(cell);
		for (int i = 0; i < index; i++)
		{
			if (hasTCell && roadCells[i] == _tCell)
			{
				chooseBranch(_tCell.exitDirection);
			}
			releaseCell(roadCells[i]);
		}
		if (index > 0)
		{
			roadCells.RemoveRange(0, index);
		}
	}

	/// <summary>
	/// Called while the runner is past the middle of a T cell: the branch taken stays as the road
	/// and the other one is released.
	/// </summary>
	public void markBranchVisited(RoadCell cell, RoadCell.cellDirection direction)
	{
		if (!hasTCell || cell != _tCell || !cell.isValidTurnDirection(direction))
		{
			return;
		}
		chooseBranch(direction);
	}

	private void chooseBranch(RoadCell.cellDirection direction)
	{
		List<RoadCell> dropped;
		if (direction != _tCell.exitDirection)
		{
			int t = roadCells.IndexOf(_tCell);
			dropped = roadCells.GetRange(t + 1, roadCells.Count - t - 1);
			roadCells.RemoveRange(t + 1, roadCells.Count - t - 1);
			roadCells.AddRange(_altCells);
			_tCell.exitDirection = direction;
		}
		else
		{
			dropped = new List<RoadCell>(_altCells);
		}

		foreach (RoadCell c in dropped)
		{
			releaseCell(c);
		}
		_altCells.Clear();
		_tCell = null;
		hasTCell = false;
	}

	public RoadCell.cellDirection getDirectionAfterT_Random(RoadCell cell)
	{
		if (UnityEngine.Random.value < 0.5f)
		{
			return RoadCell.TurnLeft(cell.direction);
		}
		return RoadCell.TurnRight(cell.direction);
	}

	private void releaseAll()
	{
		foreach (RoadCell cell in roadCells)
		{
			releaseCell(cell);
		}
		foreach (RoadCell cell in _altCells)
		{
			releaseCell(cell);
		}
		roadCells.Clear();
		_altCells.Clear();
		_tCell = null;
		hasTCell = false;
	}

	private void releaseCell(RoadCell cell)
	{
		if (cell.coinObject != null && _coins != null)
		{
			_coins.releaseCoins(cell);
		}
		cell.coinObject = null;

		if (cell.bombObject != null && _bombs != null)
		{
			_bombs.releasebombs(cell);
		}
		cell.bombObject = null;

		if (cell.staminaObject != null && _powerups != null)
		{
			_powerups.releaseStamina(cell);
		}
		cell.staminaObject = null;

		RoadCell owner;
		if (cell.powerupType != PowerupsController.PowerupType.NONE &&
			_powerupCells.TryGetValue(cell.powerupType, out owner) && owner == cell)
		{
			if (_powerups != null)
			{
				_powerups.resetPowerup(cell.powerupType);
			}
			_powerupCells.Remove(cell.powerupType);
		}

		if (cell.mesh != null)
		{
			StaticModel_Pool pool;
			IPoolItem item = null;
			if (_tilePools.TryGetValue(cell.type, out pool))
			{
				item = pool.items.Find(i => i.prefabInstance == cell.mesh);
			}
			if (item != null)
			{
				pool.release(item);
			}
			else
			{
				Destroy(cell.mesh);
			}
		}
	}

	/// <summary>
	/// Raises the road tutorial of a tutorial cell, and completes a theme change once the runner
	/// is inside the tunnel.
	/// </summary>
	private void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		if (eventType != PlayerController.playerEventType.newCell || player.currentCell == null)
		{
			return;
		}
		RoadCell cell = player.currentCell;

		if (cell.tutorialIndex >= 0)
		{
			RoadCell.cellDirection direction = cell.direction;
			if (cell.tutorialIndex == 3)
			{
				// The fork tutorial shows the swipe toward the branch the road is built on.
				direction = RoadCell.cellDirection.north_west;
				if (_tCell != null && _tCell.exitDirection == RoadCell.TurnRight(_tCell.direction))
				{
					direction = RoadCell.cellDirection.north_east;
				}
			}
			RoadTutorialController.GetInstance().TriggerTutorialIfNotShownYet(cell.tutorialIndex, direction);
		}

		if (themeChangeState == ThemeChangeState.tunnelAhead && cell.type == RoadCell.cellType.I_Tile_Tunnel)
		{
			themeChangeState = ThemeChangeState.inTunnel;
		}
		else if (themeChangeState == ThemeChangeState.inTunnel && cell.isTunnelInterior)
		{
			roadThemesIndex = _pendingThemeIndex;
			themeChangeState = ThemeChangeState.nothing;
			if (OnThemeChangeCompleted != null)
			{
				OnThemeChangeCompleted(roadThemes[roadThemesIndex]);
			}
		}
	}
}
