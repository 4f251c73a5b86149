/*
 * One coin of a coin group. While its group is active it listens to the runner's per-frame
 * stateChange: a magnet pulls it toward the runner, and once the runner is within
 * pickupDistance it hides its renderer (the coin pool shows the renderers again when the group
 * is reused) and raises CoinEvent with its value and position.
 */
using UnityEngine;

public class CoinController : MonoBehaviour
{
	public enum CoinValue { One, Two, Three }

	public delegate void CoinEventHandler(CoinValue coinValue, Vector3 worldPos);
	public static event CoinEventHandler CoinEvent;

	/// <summary>
	/// Set by CoinSetController.init from the child set the coin is in (ONE, TWO or THREE).
	/// </summary>
	public CoinValue coinValue = CoinValue.One;
	public float pickupDistance = 0.5f;
	public float magnetDistance = 4f;
	public float magnetSpeed = 10f;

	/// <summary>
	/// Where the runner was at the last stateChange, so that a fast runner cannot pass the coin
	/// between two frames.
	/// </summary>
	private Vector3 _lastPlayerPos;
	private bool _hasLastPlayerPos;

	void OnEnable()
	{
		_hasLastPlayerPos = false;
		PlayerController.PlayerEvent += playerEvent;
	}

	void OnDisable()
	{
		PlayerController.PlayerEvent -= playerEvent;
	}

	private void playerEvent(PlayerController.playerEventType eventType, PlayerController player)
	{
		if (eventType != PlayerController.playerEventType.stateChange || !renderer.enabled)
		{
			return;
		}

		Vector3 pos = player.transform.position;
		if (player.magnetActive && Vector3.Distance(transform.position, pos) < magnetDistance)
		{
			transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * magnetSpeed);
		}

		// A longer step is a jump to another place (a resurrection), not a run past the coin.
		Vector3 from = (_hasLastPlayerPos && Vector3.Distance(_lastPlayerPos, pos) < 2f) ? _lastPlayerPos : pos;
		_lastPlayerPos = pos;
		_hasLastPlayerPos = true;

		if (distanceToPath(transform.position, from, pos) < pickupDistance)
		{
			renderer.enabled = false;
			if (CoinEvent != null)
			{
				CoinEvent(coinValue, transform.position);
			}
		}
	}

	/// <summary>
	/// Distance from point p to the runner's path from a to b.
	/// </summary>
	private static float distanceToPath(Vector3 p, Vector3 a, Vector3 b)
	{
		float dx = b.x - a.x;
		float dy = b.y - a.y;
		float dz = b.z - a.z;
		float lengthSq = dx * dx + dy * dy + dz * dz;
		float t = 0f;
		if (lengthSq > 0f)
		{
			t = Mathf.Clamp01(((p.x - a.x) * dx + (p.y - a.y) * dy + (p.z - a.z) * dz) / lengthSq);
		}
		return Vector3.Distance(p, new Vector3(a.x + dx * t, a.y + dy * t, a.z + dz * t));
	}
}
