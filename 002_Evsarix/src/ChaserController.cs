/*
 * The monster that chases the runner. It runs along the same cells the runner took, followGap
 * cells behind; a stumble brings it to closeGap for closeTime seconds, and a second stumble in
 * that time is a catch (unless GlobalSettings.noChaserDeaths): it kills the runner with
 * caughtByMonster. It also closes in on a runner who falls for any other reason, and drops back
 * when the runner is resurrected. On its own cells it jumps or slides as their obstacles ask,
 * through CellCollider.getCollisionResult. The game calls reset at the start of a run and on the
 * title screen, and plays "active_0" and "standby_0" on its Animation itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChaserController : MonoBehaviour
{
	public enum chaserAction { running, jumping, sliding, catching }

	public float followGap = 1f;
	public float closeGap = 0.3f;
	public float closeTime = 4f;
	public float gapLerp = 2f;
	public float actionTime = 0.6f;
	public float jumpHeight = 1f;

	public AnimationClip clipRun;
	public AnimationClip clipJump;
	public AnimationClip clipSlide;
	public AnimationClip clipCatch;

	private RoadCell _currentCell;
	public RoadCell currentCell { get { return _currentCell; } }

	private float _cellProgress;
	public float cellProgress { get { return _cellProgress; } }

	private chaserAction _currentAction;
	public chaserAction currentAction { get { return _currentAction; } }

	/// <summary>
	/// The cells the runner has entered since reset (the first at index _pathStart) and the
	/// heading it left each with; the last one is the runner's own cell.
	/// </summary>
	private List<RoadCell> _pathCells = new List<RoadCell>();
	private List<RoadCell.cellDirection> _pathExits = new List<RoadCell.cellDirection>();
	private int _pathStart;
	private int _playerCells;

	private float _gap;
	private float _closeTimer;
	private float _actionTimer;
	private bool _runPlaying;

	void Awake()
	{
		PlayerController.PlayerEvent += playerEvent;
	}

	void OnDestroy()
	{
		PlayerController.PlayerEvent -= playerEvent;
	}

	/// <summary>
	/// Puts the chaser followGap behind the start of the road's first cell, where the runner's
	/// reset puts the runner.
	/// </summary>
	public void reset()
	{
		_currentCell = RoadController.GetInstance().roadCells[0];
		_pathCells.Clear();
		_pathExits.Clear();
		_pathCells.Add(_currentCell);
		_pathExits.Add(_currentCell.exitDirection);
		_pathStart = 0;
		_playerCells = 0;

		_gap = followGap;
		_closeTimer = 0f;
		_actionTimer = 0f;
		_cellProgress = -_gap;
		_currentAction = chaserAction.running;
		_runPlaying = false;

		transform.position = _currentCell.getCellProgressPosition(_cellProgress, _currentCell.direction, _currentCell.exitDirection) + Vector3.up * 0.8f;
		transform.rotation = _currentCell.getCellProgressRotation(_cellProgress, _currentCell.direction, _currentCell.exitDirection);
	}

	void Update()
	{
		GameController gameController = GameController.GetInstance();
		if (_currentCell == null || gameController == null || gameController.currentGameState != GameController.gameState.playing)
		{
			return;
		}
		PlayerController player = gameController.playerController;
		if (player == null || player.currentCell == null)
		{
			return;
		}

		bool playerDown = (player.currentAction == PlayerController.playerAction.dying || player.currentAction == PlayerController.playerAction.dead);

		if (_currentAction == chaserAction.catching && !playerDown)
		{
			// The runner was resurrected.
			_currentAction = chaserAction.running;
			_runPlaying = false;
		}

		float target = followGap;
		if (_closeTimer > 0f)
		{
			_closeTimer -= Time.deltaTime;
			target = closeGap;
		}
		if (playerDown)
		{
			target = closeGap * 0.5f;
		}
		_gap = Mathf.Lerp(_gap, target, Time.deltaTime * gapLerp);

		if (_currentAction != chaserAction.catching)
		{
			if (!_runPlaying)
			{
				playClip(clipRun);
				_runPlaying = true;
			}
			updateAction();
		}

		updatePosition(player);
	}

	/// <summary>
	/// Ends a jump or slide after actionTime, or starts one when its cell's obstacle would stop it.
	/// </summary>
	private void updateAction()
	{
		if (_actionTimer > 0f)
		{
			_actionTimer -= Time.deltaTime;
			if (_actionTimer <= 0f)
			{
				_currentAction = chaserAction.running;
				playClip(clipRun);
			}
			return;
		}

		if (_currentCell.cellCollider == null)
		{
			return;
		}
		PlayerController.playerCollisionResult result = _currentCell.cellCollider.getCollisionResult(this);
		if (result == PlayerController.playerCollisionResult.noDuck)
		{
			_currentAction = chaserAction.sliding;
			_actionTimer = actionTime;
			playClip(clipSlide);
		}
		else if (result != PlayerController.playerCollisionResult.none)
		{
			_currentAction = chaserAction.jumping;
			_actionTimer = actionTime;
			playClip(clipJump);
		}
	}

	private void updatePosition(PlayerController player)
	{
		float along = _playerCells + player.cellProgress - _gap;
		int cellIndex = (int)System.Math.Floor(along);

		while (_pathStart < cellIndex - 1 && _pathCells.Count > 1)
		{
			_pathCells.RemoveAt(0);
			_pathExits.RemoveAt(0);
			_pathStart++;
		}

		int index = Mathf.Clamp(cellIndex - _pathStart, 0, _pathCells.Count - 1);
		_currentCell = _pathCells[index];
		_cellProgress = along - (_pathStart + index);
		RoadCell.cellDirection exit = (index == _pathCells.Count - 1) ? player.pendingDirection : _pathExits[index];

		float lift = 0.8f;
		if (_currentAction == chaserAction.jumping)
		{
			lift += Mathf.Sin((1f - _actionTimer / actionTime) * 3.14159f) * jumpHeight;
		}
		transform.position = _currentCell.getCellProgressPosition(_cellProgress, _currentCell.direction, exit) + Vector3.up * lift;
		transform.rotation = _currentCell.getCellProgressRotation(_cellProgress, _currentCell.direction, exit);
	}

	private void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		if (_currentCell == null)
		{
			return;
		}

		if (eventType == PlayerController.playerEventType.newCell)
		{
			_pathExits[_pathExits.Count - 1] = player.currentDirection;
			_pathCells.Add(player.currentCell);
			_pathExits.Add(player.currentCell.exitDirection);
			_playerCells++;
		}

		if (eventType == PlayerController.playerEventType.playerStumbled && _currentAction != chaserAction.catching)
		{
			if (_closeTimer > 0f && !GlobalSettings.GetInstance().noChaserDeaths)
			{
				_currentAction = chaserAction.catching;
				_closeTimer = 0f;
				playClip(clipCatch);
				player.killPlayer(PlayerController.playerCollisionResult.caughtByMonster);
			}
			else
			{
				_closeTimer = closeTime;
			}
		}
	}

	private void playClip(AnimationClip clip)
	{
		if (clip != null && animation[clip.name] != null)
		{
			animation.CrossFade(clip.name);
		}
	}
}
