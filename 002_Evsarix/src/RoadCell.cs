/*
 * One tile of the road. A cell lies on the ground at its position (the centre of the tile, where
 * its mesh is placed) and is cellLength long; the runner crosses it with a progress from 0 to 1.
 * Straight (I) cells run along their direction; an L cell turns at its middle into its one exit;
 * a T cell ends in two branches, left and right, and the runner leaves by the one it turned to.
 * RoadController makes the cells, links each one to the cell that follows it and places the
 * pooled mesh, coins, power-ups and stamina on it.
 */
using UnityEngine;

public class RoadCell
{
	public enum cellType
	{
		I_Tile,
		I_Tile_Switch,
		I_Tile_Broken,
		I_Tile_Jump,
		I_Tile_JumpDuck,
		I_Tile_Duck,
		I_Tile_Half_L,
		I_Tile_Half_R,
		I_Tile_Half_Front_L,
		I_Tile_Half_Front_R,
		I_Tile_Half_Rear_L,
		I_Tile_Half_Rear_R,
		I_Tile_Half_Both_L,
		I_Tile_Half_Both_R,
		I_Tile_Half_Wide_L,
		I_Tile_Half_Wide_R,
		I_Tile_Tunnel,
		I_Tile_TunnelInterior,
		L_Tile,
		T_Tile
	}

	/// <summary>
	/// The four headings on the ground (north is +z, east is +x). north_east and north_west are
	/// no cell's heading: the road tutorial names the right and the left branch of a fork with them.
	/// </summary>
	public enum cellDirection { north, east, south, west, north_east, north_west }

	/// <summary>
	/// World length of a cell along its path. Progress 0 lies half a length behind the position,
	/// so the runner's start at z -3 (PlayerController.reset) is progress 0 of a first cell at the
	/// origin.
	/// </summary>
	public const float cellLength = 6f;

	public cellType type = cellType.I_Tile;
	/// <summary>
	/// The heading of a straight or T cell. An L cell's mesh is a right turn, and a left turn is
	/// that mesh turned a quarter clockwise, so an L cell holds the heading whose right turn its
	/// mesh shows; GetMeshOrientation needs only this.
	/// </summary>
	public cellDirection direction = cellDirection.north;
	public Vector3 position;
	public GameObject mesh;
	public CellCollider cellCollider;
	public GameObject coinObject;
	public GameObject bombObject;
	public GameObject staminaObject;
	public PowerupsController.PowerupType powerupType = PowerupsController.PowerupType.NONE;
	public bool visited;
	public bool current;
	public bool isTunnelInterior;
	/// <summary>
	/// Index of the road theme the cell was built in.
	/// </summary>
	public int roadThemeSubSet;
	public string cellMessage = string.Empty;
	/// <summary>
	/// Road tutorial raised when the runner enters this cell, or -1.
	/// </summary>
	public int tutorialIndex = -1;

	private cellDirection _entry = cellDirection.north;
	private cellDirection _exit = cellDirection.north;
	private RoadCell _next;
	private RoadCell _nextLeft;
	private RoadCell _nextRight;

	/// <summary>
	/// Gives the cell its shape: the heading it is entered with and the one it is left with; for a
	/// T cell the exit is the branch the road is built on until the runner picks one.
	/// </summary>
	public void setup(cellType cType, Vector3 pos, cellDirection entry, cellDirection exit)
	{
		type = cType;
		position = pos;
		_entry = entry;
		_exit = exit;
		isTunnelInterior = (cType == cellType.I_Tile_TunnelInterior);
		direction = entry;
		if (cType == cellType.L_Tile && exit == TurnLeft(entry))
		{
			direction = TurnRight(entry);
		}
	}

	/// <summary>
	/// The heading the runner leaves with: a T cell's is its current branch, which
	/// RoadController sets when the runner chooses one.
	/// </summary>
	public cellDirection exitDirection
	{
		get { return (type == cellType.L_Tile || type == cellType.T_Tile) ? _exit : direction; }
		set { _exit = value; }
	}

	/// <summary>
	/// Joins the cell that follows when leaving with the heading dir (a T cell has one per branch).
	/// </summary>
	public void link(cellDirection dir, RoadCell next)
	{
		if (type == cellType.T_Tile && dir == TurnLeft(_entry))
		{
			_nextLeft = next;
		}
		else if (type == cellType.T_Tile && dir == TurnRight(_entry))
		{
			_nextRight = next;
		}
		else
		{
			_next = next;
		}
	}

	/// <summary>
	/// The next cell when leaving with heading dir. A T cell gives the branch turned to, or its
	/// current branch for any other heading.
	/// </summary>
	public RoadCell getNext(cellDirection dir)
	{
		if (type != cellType.T_Tile)
		{
			return _next;
		}
		if (dir == TurnLeft(_entry))
		{
			return _nextLeft;
		}
		if (dir == TurnRight(_entry))
		{
			return _nextRight;
		}
		return (_exit == TurnLeft(_entry)) ? _nextLeft : _nextRight;
	}

	/// <summary>
	/// Whether the runner may leave this cell with heading dir: straight on for I cells, the one
	/// exit of an L cell, either branch of a T cell.
	/// </summary>
	public bool isValidTurnDirection(cellDirection dir)
	{
		switch (type)
		{
			case cellType.L_Tile:
				return dir == _exit;
			case cellType.T_Tile:
				return dir == TurnLeft(_entry) || dir == TurnRight(_entry);
			default:
				return dir == direction;
		}
	}

	/// <summary>
	/// The runner's heading at progress; turning cells change it at the middle, a T cell into
	/// toDir when that is one of its branches, else into its current branch.
	/// </summary>
	public cellDirection getCellProgressDirection(float progress, cellDirection fromDir, cellDirection toDir)
	{
		switch (type)
		{
			case cellType.L_Tile:
				return progress < 0.5f ? _entry : _exit;
			case cellType.T_Tile:
				if (progress < 0.5f)
				{
					return _entry;
				}
				return isValidTurnDirection(toDir) ? toDir : _exit;
			default:
				return direction;
		}
	}

	/// <summary>
	/// The runner's world position on the ground at progress: the path runs in through the
	/// centre and out along the heading of getCellProgressDirection.
	/// </summary>
	public Vector3 getCellProgressPosition(float progress, cellDirection fromDir, cellDirection toDir)
	{
		return position + DirectionVector(getCellProgressDirection(progress, fromDir, toDir)) * ((progress - 0.5f) * cellLength);
	}

	public Quaternion getCellProgressRotation(float progress, cellDirection fromDir, cellDirection toDir)
	{
		return Quaternion.Euler(0f, Yaw(getCellProgressDirection(progress, fromDir, toDir)), 0f);
	}

	/// <summary>
	/// Rotation of a cell's mesh and of the coin and stamina groups placed on it. The right-hand
	/// half tiles share the left-hand meshes turned round, as CellCollider mirrors their lean
	/// windows and reverses their progress; every theme subset is oriented alike.
	/// </summary>
	public static Quaternion GetMeshOrientation(cellDirection dir, cellType type, int roadThemeSubSet)
	{
		float yaw = Yaw(dir);
		switch (type)
		{
			case cellType.I_Tile_Half_R:
			case cellType.I_Tile_Half_Front_R:
			case cellType.I_Tile_Half_Rear_R:
			case cellType.I_Tile_Half_Both_R:
			case cellType.I_Tile_Half_Wide_R:
				yaw += 180f;
				break;
		}
		return Quaternion.Euler(0f, yaw, 0f);
	}

	public static cellDirection TurnLeft(cellDirection dir)
	{
		switch (dir)
		{
			case cellDirection.north: return cellDirection.west;
			case cellDirection.west: return cellDirection.south;
			case cellDirection.south: return cellDirection.east;
			case cellDirection.east: return cellDirection.north;
		}
		return dir;
	}

	public static cellDirection TurnRight(cellDirection dir)
	{
		switch (dir)
		{
			case cellDirection.north: return cellDirection.east;
			case cellDirection.east: return cellDirection.south;
			case cellDirection.south: return cellDirection.west;
			case cellDirection.west: return cellDirection.north;
		}
		return dir;
	}

	public static Vector3 DirectionVector(cellDirection dir)
	{
		switch (dir)
		{
			case cellDirection.east: return new Vector3(1f, 0f, 0f);
			case cellDirection.south: return new Vector3(0f, 0f, -1f);
			case cellDirection.west: return new Vector3(-1f, 0f, 0f);
		}
		return new Vector3(0f, 0f, 1f);
	}

	public static float Yaw(cellDirection dir)
	{
		switch (dir)
		{
			case cellDirection.east: return 90f;
			case cellDirection.south: return 180f;
			case cellDirection.west: return 270f;
			case cellDirection.north_east: return 45f;
			case cellDirection.north_west: return 315f;
		}
		return 0f;
	}
}
