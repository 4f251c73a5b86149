/*
 * Holds a cell's obstacle zones (jump, duck and two lean zones), each measured in cell progress,
 * and turns a player's or chaser's progress, tilt and current action into a
 * PlayerController.playerCollisionResult. The checks run in a fixed order, and a later match
 * overwrites an earlier result. The player check also catches frames that skip past a zone's end,
 * while the chaser check tests only ranges. The two stumble flags stay on the component, so each
 * lean zone reports a stumble only once. OnDrawGizmos draws the zones in the editor.
 */
using UnityEngine;
using CYNEVEL;

public class CellCollider : MonoBehaviour {
	/// <summary>
	/// Half the player's lateral width. Lean tests subtract it from and add it to player.tilt, so
	/// the whole body, not just its centre, is tested against a zone.
	/// </summary>
	private static float _playerRadiusX = 0.05f;
	private static float _playerRadiusZ = 0.1f;
	
	/// <summary>
	/// Jump markers are expected in the order jumpStart &lt;= jumpSplat &lt;= jumpStumble &lt;=
	/// jumpEnd. On broken and switch tiles they split the zone into three windows, each with a
	/// different failure result.
	/// </summary>
	public bool jumpActive;
	public float jumpStart;
	public float jumpSplat;	// point where a gap's visual hit indicator (a splat) should appear
	public float jumpStumble; // point where a gap's visual miss indicator (a stumble) should appear
	public float jumpEnd;
	
	public bool duckActive;
	public float duckStart;
	public float duckEnd;
	
	/// <summary>
	/// Each lean zone covers lean1Start..lean1End in progress and lean1Left..lean1Right in tilt.
	/// lean1EdgeWidth is a strip inside each side boundary where contact gives a stumble rather
	/// than a failure.
	/// </summary>
	public bool lean1Active;
	public float lean1Start;
	public float lean1End;
	public float lean1Left;
	public float lean1Right;
	public float lean1EdgeWidth;
	
	public bool lean2Active;
	public float lean2Start;
	public float lean2End;
	public float lean2Left;
	public float lean2Right;
	public float lean2EdgeWidth;
	
	/// <summary>
	/// When true, jumping clears the duck zone as well as sliding; when false, only sliding clears
	/// it.
	/// </summary>
	public bool canJumpOverDuck = false;
	
	public string splatSound = string.Empty;
	
	/// <summary>
	/// Set the first time a lean1 edge stumble is reported and never cleared in this class, so
	/// later frames in the same edge give no stumble until the property is reset.
	/// </summary>
	private bool _hasStumbled1;
	public bool hasStumbled1
	{
		get { return _hasStumbled1; }
		set { _hasStumbled1 = value; }
	}
	
	private bool _hasStumbled2;
	public bool hasStumbled2
	{
		get { return _hasStumbled2; }
		set { _hasStumbled2 = value; }
	}
	
	// returns the result of a collision with this cell
	public PlayerController.playerCollisionResult getCollisionResult(PlayerController player)
	{
		// The checks run jump, duck, lean1, lean2 in that order, and each match overwrites result,
		// so when zones overlap the last matching check decides.
		PlayerController.playerCollisionResult result = PlayerController.playerCollisionResult.none;
		
		if (jumpActive)
		{
			if (player.currentCell.type == RoadCell.cellType.I_Tile_Broken || player.currentCell.type == RoadCell.cellType.I_Tile_Switch)
			{
				// Bounds are inclusive, so at exactly jumpSplat this test and the next both match
				// and the later one wins: progress equal to jumpSplat gives noJumpGapAlmost.
				if (player.cellProgress >= jumpStart && player.cellProgress <= jumpSplat && player.currentAction != PlayerController.playerAction.jumping)
				{
					result = PlayerController.playerCollisionResult.noJumpGap;
				}
				
				if (player.cellProgress >= jumpSplat && player.cellProgress <= jumpStumble && player.currentAction != PlayerController.playerAction.jumping)
				{
					result = PlayerController.playerCollisionResult.noJumpGapAlmost;
				}
				
				if (player.cellProgress >= jumpStumble && player.cellProgress <= jumpEnd && player.currentAction != PlayerController.playerAction.jumping)
				{
					result = PlayerController.playerCollisionResult.NoJumpGapOnlyJust;
				}
				
				// Catches a frame that passes jumpEnd without being tested inside the zone. With
				// jumpEnd 0.7, last frame 0.65 and this frame 0.75, a player who is not jumping
				// gets noJumpGap. The test is also enabled when cellProgressAdvancedThisFrame is
				// set.
				if (player.cellProgressLastFrame <= jumpEnd || player.cellProgressAdvancedThisFrame)
				{
					if (player.cellProgress > jumpEnd && player.currentAction != PlayerController.playerAction.jumping)
					{
						result = PlayerController.playerCollisionResult.noJumpGap;
					}
				}
			}
			
			// Jump-obstacle tiles use one window plus the same overshoot test, and fail with
			// noJumpObstacle unless the player is jumping.
			if (player.currentCell.type == RoadCell.cellType.I_Tile_Jump)
			{
				if ((player.cellProgress >= jumpStart && player.cellProgress <= jumpEnd) ||
					((player.cellProgressLastFrame <= jumpEnd || player.cellProgressAdvancedThisFrame) && player.cellProgress > jumpEnd))
				{
					if (player.currentAction != PlayerController.playerAction.jumping)
					{
						result = PlayerController.playerCollisionResult.noJumpObstacle;
					}
				}
			}
		}
		
		if (duckActive)
		{
			// Uses the same window-or-overshoot rule as the jump zone, applied to
			// duckStart..duckEnd.
			if ((player.cellProgress >= duckStart && player.cellProgress <= duckEnd) ||
				((player.cellProgressLastFrame <= duckEnd || player.cellProgressAdvancedThisFrame) && player.cellProgress > duckEnd))
			{
				if (canJumpOverDuck)
				{
					if (player.currentAction != PlayerController.playerAction.jumping && player.currentAction != PlayerController.playerAction.sliding)
					{
						result = PlayerController.playerCollisionResult.noDuck;
					}
				}
				else
				{
					if (player.currentAction != PlayerController.playerAction.sliding)
					{
						result = PlayerController.playerCollisionResult.noDuck;
					}
				}
			}
		}
		
		float lean1LeftFinal;
		float lean1RightFinal;
		float lean1StartFinal;
		float lean1EndFinal;
		
		if (lean1Active)
		{
			lean1LeftFinal = lean1Left;
			lean1RightFinal = lean1Right;
			lean1StartFinal = lean1Start;
			lean1EndFinal = lean1End;
			
			// Right-hand half tiles use the zone mirrored: left and right swap sides and change
			// sign, and each progress value becomes 1 minus itself. Left -0.5, right 0.1, start
			// 0.2, end 0.6 become left -0.1, right 0.5, start 0.8, end 0.4, which the swap below
			// turns into 0.4..0.8.
			if (player.currentCell.type == RoadCell.cellType.I_Tile_Half_R || 
				player.currentCell.type == RoadCell.cellType.I_Tile_Half_Front_R || 
				player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R || 
				player.currentCell.type == RoadCell.cellType.I_Tile_Half_Wide_R)
			{
				lean1LeftFinal = lean1Right * -1.0f;
				lean1RightFinal = lean1Left * -1.0f;
				lean1StartFinal = 1.0f - lean1Start;
				lean1EndFinal = 1.0f - lean1End;
				
				// reverse start and end X positions
				if (lean1StartFinal > lean1EndFinal)
				{
					lean1StartFinal = 1.0f - lean1End;
					lean1EndFinal = 1.0f - lean1Start;
				}
			}
			
			
			// Lean1 is ignored while jumping, except on rear-half tiles, where it is also tested
			// in the air.
			if (player.currentAction != PlayerController.playerAction.jumping || player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R ||
				player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_L)
			{
				// A hit needs progress within the (possibly mirrored) start and end, and the
				// player's whole width (tilt plus or minus 0.05) inside the lateral bounds.
				if ((player.cellProgress >= lean1StartFinal && player.cellProgress <= lean1EndFinal) && 
					(player.tilt - _playerRadiusX >= lean1LeftFinal && player.tilt + _playerRadiusX <= lean1RightFinal))
				{
					// This is edge contact: the body lies within lean1EdgeWidth of a boundary. The
					// body is 0.1 wide, so a narrower edge can never match. With left -0.5 and
					// edge 0.15, a tilt of -0.42 spans -0.47..-0.37 and stumbles.
					if (player.tilt + _playerRadiusX <= lean1LeftFinal + lean1EdgeWidth || player.tilt - _playerRadiusX >= lean1RightFinal - lean1EdgeWidth)
					{
						// A stumble is reported once per flag. On rear-half tiles, edge contact
						// leaves the result unchanged.
						if (!_hasStumbled1 && player.currentCell.type != RoadCell.cellType.I_Tile_Half_Rear_R &&
							player.currentCell.type != RoadCell.cellType.I_Tile_Half_Rear_L)
						{
							_hasStumbled1 = true;
							result = PlayerController.playerCollisionResult.noLeanStumble;
						}
					}
					else
					{
						// Contact away from the edges is a full failure: an obstacle on rear-half
						// tiles and a gap elsewhere.
						if (player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R||
							player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_L)
						{
							
							result = PlayerController.playerCollisionResult.noJumpObstacle;
						}
						else
						{
							result = PlayerController.playerCollisionResult.noJumpGap;
						}
					}
				}
			}
		}
		
		float lean2LeftFinal;
		float lean2RightFinal;
		float lean2StartFinal;
		float lean2EndFinal;
		
		if (lean2Active)
		{
			lean2LeftFinal = lean2Left;
			lean2RightFinal = lean2Right;
			lean2StartFinal = lean2Start;
			lean2EndFinal = lean2End;
			
			if (player.currentCell.type == RoadCell.cellType.I_Tile_Half_R || 
				player.currentCell.type == RoadCell.cellType.I_Tile_Half_Front_R || 
				player.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R || 
				player.currentCell.type == RoadCell.cellType.I_Tile_Half_Wide_R)
			{
				lean2LeftFinal = lean2Right * -1.0f;
				lean2RightFinal = lean2Left * -1.0f;
				lean2StartFinal = 1.0f - lean2Start;
				lean2EndFinal = 1.0f - lean2End;
				
				// reverse start and end X positions
				if (lean2StartFinal > lean2EndFinal)
				{
					lean2StartFinal = 1.0f - lean2End;
					lean2EndFinal = 1.0f - lean2Start;
				}
			}
			
			// Lean2 uses the same mirroring and edge rules as lean1, but it is always skipped
			// while jumping, and a central hit gives noLean.
			if (player.currentAction != PlayerController.playerAction.jumping)
			{
				if ((player.cellProgress >= lean2StartFinal && player.cellProgress <= lean2EndFinal) && 
					(player.tilt - _playerRadiusX >= lean2LeftFinal && player.tilt + _playerRadiusX <= lean2RightFinal))
				{
					if (player.tilt + _playerRadiusX <= lean2LeftFinal + lean2EdgeWidth || player.tilt - _playerRadiusX >= lean2RightFinal - lean2EdgeWidth)
					{
						if (!_hasStumbled2)
						{
							_hasStumbled2 = true;
							result = PlayerController.playerCollisionResult.noLeanStumble;
						}
					}
					else
					{
						result = PlayerController.playerCollisionResult.noLean;
					}
				}
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// The chaser version has no overshoot tests and no lean zones, and on broken or switch tiles
	/// only the jumpStart..jumpSplat window fails.
	/// </summary>
	public PlayerController.playerCollisionResult getCollisionResult(ChaserController chaser)
	{
		PlayerController.playerCollisionResult result = PlayerController.playerCollisionResult.none;
		
		if (jumpActive)
		{
			if (chaser.currentCell.type == RoadCell.cellType.I_Tile_Broken || chaser.currentCell.type == RoadCell.cellType.I_Tile_Switch)
			{
				if (chaser.cellProgress >= jumpStart && chaser.cellProgress <= jumpSplat && chaser.currentAction != ChaserController.chaserAction.jumping)
				{
					result = PlayerController.playerCollisionResult.noJumpGap;
				}
			}
			
			if (chaser.currentCell.type == RoadCell.cellType.I_Tile_Jump)
			{
				if (chaser.cellProgress >= jumpStart && chaser.cellProgress <= jumpEnd && chaser.currentAction != ChaserController.chaserAction.jumping)
				{
					result = PlayerController.playerCollisionResult.noJumpObstacle;
				}
			}
		}
		
		if (duckActive)
		{
			if (chaser.cellProgress >= duckStart && chaser.cellProgress <= duckEnd)
			{
				if (canJumpOverDuck)
				{
					if (chaser.currentAction != ChaserController.chaserAction.jumping && chaser.currentAction != ChaserController.chaserAction.sliding)
					{
						result = PlayerController.playerCollisionResult.noDuck;
					}
				}
				else
				{
					if (chaser.currentAction != ChaserController.chaserAction.sliding)
					{
						result = PlayerController.playerCollisionResult.noDuck;
					}
				}
			}
		}
		
		return result;
	}
	
	// draw this model's collision triggers
	void OnDrawGizmos()
	{
		// A temporary north-facing RoadCell converts progress values to offsets. The offsets are
		// added to transform.position without the object's rotation or the right-tile mirroring
		// used in the collision tests.
		RoadCell cell = new RoadCell();
		cell.direction = RoadCell.cellDirection.north;
		
		if (jumpActive)
		{
			Vector3 o = transform.position + cell.getCellProgressPosition(jumpStart, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			// Each marker is raised by 0.8 and drawn as a 2-unit line running from one unit left
			// of the point to one unit right, with an icon at the point.
			o.y += 0.8f;
			Gizmos.DrawRay(o + Vector3.left, Vector3.right * 2.0f);
			Gizmos.DrawIcon(o, "ico_js.png");
			
			Vector3 m = transform.position + cell.getCellProgressPosition(jumpSplat, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			m.y += 0.8f;
			Gizmos.DrawRay(m + Vector3.left, Vector3.right * 2.0f);
			Gizmos.DrawIcon(m, "ico_jh.png");
			
			Vector3 n = transform.position + cell.getCellProgressPosition(jumpStumble, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			n.y += 0.8f;
			Gizmos.DrawRay(n + Vector3.left, Vector3.right * 2.0f);
			Gizmos.DrawIcon(n, "ico_jt.png");
			
			Vector3 e = transform.position + cell.getCellProgressPosition(jumpEnd, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			e.y += 0.8f;
			Gizmos.DrawRay(e + Vector3.left, Vector3.right * 2.0f);
			Gizmos.DrawIcon(e, "ico_je.png");
		}
		
		if (duckActive)
		{
			Vector3 s = transform.position + cell.getCellProgressPosition(duckStart, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			s.y += 0.8f;
			Gizmos.DrawRay(s + Vector3.left, Vector3.right * 2.0f);
			Gizmos.DrawIcon(s, "ico_ds.png");
			
			Vector3 e = transform.position + cell.getCellProgressPosition(duckEnd, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			e.y += 0.8f;
			Gizmos.DrawRay(e + Vector3.left, Vector3.right * 2.0f);
			Gizmos.DrawIcon(e, "ico_de.png");
		}
		
		if (lean1Active)
		{
			Vector3 s = transform.position + cell.getCellProgressPosition(lean1Start, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			Vector3 e = transform.position + cell.getCellProgressPosition(lean1End, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			
			s.y += 0.8f;
			e.y += 0.8f;
			
			// The t corners sit at the start progress and the b corners at the end, each shifted
			// on x by the left or right bound, forming the zone's rectangle.
			Vector3 tl = s;
			tl.x += lean1Left;
			Vector3 tr = s;
			tr.x += lean1Right;
			Vector3 bl = e;
			bl.x += lean1Left;
			Vector3 br = e;
			br.x += lean1Right;
			
			// draw outermost lean boundaries
			Gizmos.DrawLine(tl, tr);
			Gizmos.DrawLine(bl, br);
			Gizmos.DrawLine(tl, bl);
			Gizmos.DrawLine(tr, br);
			
			// draw lean edges
			Vector3 tle = tl;
			// These inner lines sit lean1EdgeWidth inside each side and mark the stumble strips.
			tle.x += lean1EdgeWidth;
			Vector3 ble = bl;
			ble.x += lean1EdgeWidth;
			Gizmos.DrawLine(tle, ble);
			
			Vector3 tre = tr;
			tre.x -= lean1EdgeWidth;
			Vector3 bre = br;
			bre.x -= lean1EdgeWidth;
			Gizmos.DrawLine(tre, bre);
		}
		
		if (lean2Active)
		{
			// Draws the same rectangle and edge lines as lean1, for lean2.
			Vector3 s = transform.position + cell.getCellProgressPosition(lean2Start, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			Vector3 e = transform.position + cell.getCellProgressPosition(lean2End, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
			
			s.y += 0.8f;
			e.y += 0.8f;
			
			Vector3 tl = s;
			tl.x += lean2Left;
			Vector3 tr = s;
			tr.x += lean2Right;
			Vector3 bl = e;
			bl.x += lean2Left;
			Vector3 br = e;
			br.x += lean2Right;
			
			// draw outermost lean boundaries
			Gizmos.DrawLine(tl, tr);
			Gizmos.DrawLine(bl, br);
			Gizmos.DrawLine(tl, bl);
			Gizmos.DrawLine(tr, br);
			
			// draw lean edges
			Vector3 tle = tl;
			tle.x += lean2EdgeWidth;
			Vector3 ble = bl;
			ble.x += lean2EdgeWidth;
			Gizmos.DrawLine(tle, ble);
			
			Vector3 tre = tr;
			tre.x -= lean2EdgeWidth;
			Vector3 bre = br;
			bre.x -= lean2EdgeWidth;
			Gizmos.DrawLine(tre, bre);
		}
	}
}
