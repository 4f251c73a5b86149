/*
 * Concrete pool whose items are instantiated up front and toggled with SetActive. initialise
 * builds itemsMax deactivated instances, and fetch activates the one it hands out. release and
 * releaseAll deactivate instances before the base reset parks and frees them.
 */
using UnityEngine;

public class StaticModel_Pool : Pool
{
	public override void initialise (int maxItems, GameObject prefab)
	{
		// Must run first: it sets _itemsMax and allocates _items, which the loop fills.
		base.initialise (maxItems, prefab);
		
		for (int i = 0; i < _itemsMax; i++)
		{
			StaticModel_PoolItem item = new StaticModel_PoolItem();
			item.initialise(prefab);
			// Looked up by tag for each item; if no object has the tag, the instances stay at the
			// scene root.
			GameObject poolItemContainer = GameObject.FindGameObjectWithTag("PoolItemParent");
			if(poolItemContainer != null)
				item.prefabInstance.transform.parent = poolItemContainer.transform;
			item.prefabInstance.SetActive(false);
			_items.Add(item);
		}
		
		// Parks every new instance and sets the free count to itemsMax.
		releaseAll();
	}	
	public override IPoolItem fetch()
	{
		IPoolItem item = base.fetch ();
		if(item != null)
		{
			item.prefabInstance.SetActive(true);
		}
		return item;
	}
	public override void release(IPoolItem item)
	{
		if(item != null)
			item.prefabInstance.SetActive(false);
		base.release (item);
	}
	
	public override void release(int index)
	{
		if (_items[index] != null)
		{
			_items[index].prefabInstance.SetActive(false);
		}
		
		base.release (index);
	}	

	public override void releaseAll()
	{
		foreach (IPoolItem item in _items)
		{
			if(item != null)
				item.prefabInstance.SetActive(false);
		}
		base.releaseAll ();
	}
}
