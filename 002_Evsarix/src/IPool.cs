/*
 * A fixed-size pool of IPoolItem: Pool implements it and StaticModel_Pool is the one in use.
 * initialise makes maxItems items of the prefab, fetch hands out a free one (null when none is
 * left), and release gives one back.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IPool
{
	GameObject prefab { get; }
	List<IPoolItem> items { get; }
	int itemsMax { get; }
	int itemsFree { get; }
	int itemsUsed { get; }
	void initialise(int maxItems, GameObject prefab);
	void destroy();
	IPoolItem fetch();
	void release(int index);
	void release(IPoolItem item);
	void releaseAll();
}
