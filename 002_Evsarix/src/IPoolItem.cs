/*
 * One pooled object: PoolItem implements it. inUse marks an item handed out by Pool.fetch,
 * reset takes it back to its unused state and destroy removes its instance.
 */
using UnityEngine;

public interface IPoolItem
{
	GameObject prefabInstance { get; }
	bool inUse { get; set; }
	void reset();
	void destroy();
}
