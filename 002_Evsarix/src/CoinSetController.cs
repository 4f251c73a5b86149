/*
 * The root of a coin group prefab, with the child sets ONE, TWO and THREE whose children are the
 * coins (CoinController). CoinsController places the group on a cell and calls init, which lays
 * each set's coins evenly along the runner's path over the cell, at coinHeight above the ground
 * (a T cell's coins stay before its fork); CoinsController then shows one set and moves the
 * others away.
 */
using UnityEngine;

public class CoinSetController : MonoBehaviour
{
	public float coinHeight = 0.8f;

	private static string[] _setNames = { "ONE", "TWO", "THREE" };

	public void init(RoadCell cell)
	{
		float length = (cell.type == RoadCell.cellType.T_Tile) ? 0.5f : 1f;

		for (int s = 0; s < _setNames.Length; s++)
		{
			Transform set = transform.FindChild(_setNames[s]);
			if (set == null)
			{
				continue;
			}
			set.position = transform.position;

			int count = 0;
			foreach (Transform coin in set)
			{
				count++;
			}

			int i = 0;
			foreach (Transform coin in set)
			{
				float progress = (i + 0.5f) / count * length;
				coin.position = cell.getCellProgressPosition(progress, cell.direction, cell.exitDirection) + Vector3.up * coinHeight;
				CoinController coinController = coin.GetComponent<CoinController>();
				if (coinController != null)
				{
					coinController.coinValue = (CoinController.CoinValue)s;
				}
				i++;
			}
		}
	}
}
