/*
 * Concrete PoolItem that keeps the base instantiate-and-park behaviour unchanged.
 */
using UnityEngine;

public class StaticModel_PoolItem : PoolItem {
	
	public override void initialise(GameObject prefab)
	{
		base.initialise (prefab);
	}
}
