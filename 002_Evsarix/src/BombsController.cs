/*
 * Keeps one object pool of bomb tile models per road cell shape and hands tiles out or takes them
 * back by cell type. Awake registers the single instance that GetInstance returns, and Start
 * builds every pool from its inspector prefab, so fetchTile and releasebombs only work after Start
 * has run. Both of those route through getPool, which maps each cell type to its pool.
 */
using UnityEngine;


public class BombsController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; if more than one instance exists in a scene, the last one to wake overwrites
    /// it.
    /// </summary>
    private static BombsController _instance;
    /// <summary>
    /// Size handed to every pool in createPools; all thirteen pools share this one count.
    /// </summary>
    public int poolInstanceCount;
    /// <summary>
    /// Prefabs assigned in the inspector; each one seeds the matching pool in createPools.
    /// </summary>
    public GameObject bombTile_Switch;

    public GameObject bombTile_I;
    public GameObject bombTile_I_Half;
    public GameObject bombTile_I_Half_Front;
    public GameObject bombTile_I_Half_Rear;
    public GameObject bombTile_I_Half_Both;
    public GameObject bombTile_I_Half_Wide;
    public GameObject bombTile_I_Broken;
    public GameObject bombTile_I_Jump;
    public GameObject bombTile_I_JumpDuck;
    public GameObject bombTile_I_Duck;

    public GameObject bombTile_L;
    public GameObject bombTile_T;

    /// <summary>
    /// Built in createPools, so these stay null until Start has run, and the public getters below
    /// return null before then.
    /// </summary>
    private StaticModel_Pool _bombTiles_Switch;
    private StaticModel_Pool _bombTiles_I;
    private StaticModel_Pool _bombTiles_I_Half;
    private StaticModel_Pool _bombTiles_I_Half_Front;
    private StaticModel_Pool _bombTiles_I_Half_Rear;
    private StaticModel_Pool _bombTiles_I_Half_Both;
    private StaticModel_Pool _bombTiles_I_Half_Wide;
    private StaticModel_Pool _bombTiles_I_Broken;
    private StaticModel_Pool _bombTiles_I_Jump;
    private StaticModel_Pool _bombTiles_I_JumpDuck;
    private StaticModel_Pool _bombTiles_I_Duck;

    private StaticModel_Pool _bombTiles_L;
    private StaticModel_Pool _bombTiles_T;

    public StaticModel_Pool bombTiles_Switch 
	{ get { return _bombTiles_Switch; } }

    public StaticModel_Pool bombTiles_I 
	{ get { return _bombTiles_I; } }
    public StaticModel_Pool bombTiles_I_Half 
	{ get { return _bombTiles_I_Half; } }
    public StaticModel_Pool bombTiles_I_Half_Front 
	{ get { return _bombTiles_I_Half_Front; } }
    public StaticModel_Pool bombTiles_I_Half_Rear 
	{ get { return _bombTiles_I_Half_Rear; } }
    public StaticModel_Pool bombTiles_I_Half_Both 
	{ get { return _bombTiles_I_Half_Both; } }
    public StaticModel_Pool bombTiles_I_Half_Wide 
	{ get { return _bombTiles_I_Half_Wide; } }
    public StaticModel_Pool bombTiles_I_Broken
	{ get { return _bombTiles_I_Broken; } }
    public StaticModel_Pool bombTiles_I_Jump 
	{ get { return _bombTiles_I_Jump; } }
    public StaticModel_Pool bombTiles_I_JumpDuck 
	{ get { return _bombTiles_I_JumpDuck; } }
    public StaticModel_Pool bombTiles_I_Duck 
	{ get { return _bombTiles_I_Duck; } }

    public StaticModel_Pool bombTiles_L 
	{ get { return _bombTiles_L; } }

    public StaticModel_Pool bombTiles_T 
	{ get { return _bombTiles_T; } }

    /// <summary>
    /// Logs an error when no instance has woken yet but still returns the null reference, so
    /// callers must cope with null.
    /// </summary>
    public static BombsController GetInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("BombsController uninitialized");
        }

        return _instance;
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        createPools();
    }	

    private void Update()
    {
	
    }

    public void attachbombsToCell(RoadCell cell)
    {
    }

    /// <summary>
    /// Looks up the pool by the cell's current type, so that type must still match the one used
    /// when the tile was fetched, or the search runs in the wrong pool. Find gives null when no
    /// pooled item wraps cell.bombObject, and then nothing is released.
    /// </summary>
    public void releasebombs(RoadCell cell)
    {
        StaticModel_Pool pool = getPool(cell.type);

        IPoolItem item = pool.items.Find(i => i.prefabInstance == cell.bombObject);

        if (item != null)
        {
            pool.release(item);
        }
    }

    /// <summary>
    /// Each call replaces all thirteen pools with new ones, so items fetched from earlier pools are
    /// no longer reachable through this controller.
    /// </summary>
    public void createPools()
    {
        _bombTiles_Switch = new StaticModel_Pool();
        _bombTiles_Switch.initialise(poolInstanceCount, bombTile_Switch);

        _bombTiles_I = new StaticModel_Pool();
        _bombTiles_I.initialise(poolInstanceCount, bombTile_I);

        _bombTiles_I_Half = new StaticModel_Pool();
        _bombTiles_I_Half.initialise(poolInstanceCount, bombTile_I_Half);

        _bombTiles_I_Half_Front = new StaticModel_Pool();
        _bombTiles_I_Half_Front.initialise(poolInstanceCount, bombTile_I_Half_Front);

        _bombTiles_I_Half_Rear = new StaticModel_Pool();
        _bombTiles_I_Half_Rear.initialise(poolInstanceCount, bombTile_I_Half_Rear);

        _bombTiles_I_Half_Both = new StaticModel_Pool();
        _bombTiles_I_Half_Both.initialise(poolInstanceCount, bombTile_I_Half_Both);

        _bombTiles_I_Half_Wide = new StaticModel_Pool();
        _bombTiles_I_Half_Wide.initialise(poolInstanceCount, bombTile_I_Half_Wide);

        _bombTiles_I_Broken = new StaticModel_Pool();
        _bombTiles_I_Broken.initialise(poolInstanceCount, bombTile_I_Broken);

        _bombTiles_I_Jump = new StaticModel_Pool();
        _bombTiles_I_Jump.initialise(poolInstanceCount, bombTile_I_Jump);

        _bombTiles_I_JumpDuck = new StaticModel_Pool();
        _bombTiles_I_JumpDuck.initialise(poolInstanceCount, bombTile_I_JumpDuck);

        _bombTiles_I_Duck = new StaticModel_Pool();
        _bombTiles_I_Duck.initialise(poolInstanceCount, bombTile_I_Duck);

        _bombTiles_L = new StaticModel_Pool();
        _bombTiles_L.initialise(poolInstanceCount, bombTile_L);

        _bombTiles_T = new StaticModel_Pool();
        _bombTiles_T.initialise(poolInstanceCount, bombTile_T);
    }

    /// <summary>
    /// Casts the pooled item to StaticModel_PoolItem for the caller; the pool is chosen by getPool
    /// from the cell type.
    /// </summary>
    public StaticModel_PoolItem fetchTile(RoadCell.cellType cellType)
    {
        StaticModel_Pool pool = getPool(cellType);
        return (StaticModel_PoolItem)pool.fetch();
    }

    /// <summary>
    /// Left and right variants of each half tile share one pool: I_Tile_Half_L and I_Tile_Half_R
    /// both return bombTiles_I_Half. Any type without a case falls to default and gets null.
    /// </summary>
    private StaticModel_Pool getPool(RoadCell.cellType cellType)
    {
        switch (cellType)
        {
            case RoadCell.cellType.I_Tile_Switch:
                return bombTiles_Switch;
				
            case RoadCell.cellType.I_Tile:
                return bombTiles_I;

            case RoadCell.cellType.I_Tile_Half_L:
                return bombTiles_I_Half;
            case RoadCell.cellType.I_Tile_Half_R:
                return bombTiles_I_Half;
				
            case RoadCell.cellType.I_Tile_Half_Front_L:
                return bombTiles_I_Half_Front;
            case RoadCell.cellType.I_Tile_Half_Front_R:
                return bombTiles_I_Half_Front;

            case RoadCell.cellType.I_Tile_Half_Rear_L:
                return bombTiles_I_Half_Rear;
            case RoadCell.cellType.I_Tile_Half_Rear_R:
                return bombTiles_I_Half_Rear;

            case RoadCell.cellType.I_Tile_Half_Both_L:
                return bombTiles_I_Half_Both;
            case RoadCell.cellType.I_Tile_Half_Both_R:
                return bombTiles_I_Half_Both;

            case RoadCell.cellType.I_Tile_Half_Wide_L:
                return bombTiles_I_Half_Wide;
            case RoadCell.cellType.I_Tile_Half_Wide_R:
                return bombTiles_I_Half_Wide;

            case RoadCell.cellType.I_Tile_Broken:
                return bombTiles_I_Broken;

            case RoadCell.cellType.I_Tile_Jump:
                return bombTiles_I_Jump;

            case RoadCell.cellType.I_Tile_JumpDuck:
                return bombTiles_I_JumpDuck;
				
            case RoadCell.cellType.I_Tile_Duck:
                return bombTiles_I_Duck;

				
            case RoadCell.cellType.L_Tile:
                return bombTiles_L;

            case RoadCell.cellType.T_Tile:
                return bombTiles_T;

            default:
                return null;
        }
    }
}
