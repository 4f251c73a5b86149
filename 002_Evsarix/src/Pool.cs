/*
 * Keeps a fixed set of pooled items built from one prefab and hands them out by their inUse flag.
 * initialise only sizes the list and records the prefab, so a subclass must then add the items
 * itself. releaseAll sets the free count straight to itemsMax, which matches only when exactly
 * itemsMax items were added. itemsUsed is derived as itemsMax minus the free count.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Pool : IPool
{
	
	protected GameObject _prefab;
	protected List<IPoolItem> _items;
	
	protected int _itemsMax;
	private int _itemsFree;
	
	
	public GameObject prefab {
		get {
			return _prefab;
		}
	}	
	
	public List<IPoolItem> items {
		get {
			return _items;
		}
	}
	
	public int itemsMax {
		get {
			return _itemsMax;
		}
	}
	
	public int itemsFree {
		get {
			return _itemsFree;
		}
	}
	
	public int itemsUsed {
		get {
			return _itemsMax - _itemsFree;
		}
	}
	
	public virtual void initialise(int maxItems, GameObject prefab)
	{
		_itemsMax = maxItems;
		_itemsFree = maxItems;

		_items = new List<IPoolItem>(_itemsMax);
		
		_prefab = prefab;
	}
	
	public virtual void destroy()
	{
		foreach (IPoolItem item in _items)
		{
			item.destroy();
		}
		
		// After destroy the list is gone, so any later fetch or release throws.
		_items = null;
	}

	public virtual IPoolItem fetch()
	{
		for (int i = 0; i < _items.Count; i++)
		{
			//Find an unused item
			if (!_items[i].inUse)
			{
				_items[i].inUse = true;
				// Recounts the free items over the whole list instead of decrementing, so items
				// freed elsewhere are counted too. Example: with three items and the first two
				// already in use, the third is taken here, the recount gives 0 and itemsUsed
				// becomes 3.
				_itemsFree = _items.FindAll(new System.Predicate<IPoolItem>(delegate (IPoolItem x) { return (!x.inUse); } )).Count;
				return _items[i];
			}
		}
		// Every item is in use; the pool never grows, so callers get null.
		return null;
	}
	
	public virtual void release(int index)
	{
		_items[index].reset();
		// The recount relies on reset having cleared the item's inUse flag.
		_itemsFree = _items.FindAll(new System.Predicate<IPoolItem>(delegate (IPoolItem x) { return (!x.inUse); } )).Count;
	}
	
	public virtual void release(IPoolItem item)
	{
		if (item != null)
		{
			item.reset();
			_itemsFree = _items.FindAll(new System.Predicate<IPoolItem>(delegate (IPoolItem x) { return (!x.inUse); } )).Count;
		}
		else
		{
			Debug.LogWarning("Item to be released is null");
		}
	}

	public virtual void releaseAll()
	{
		foreach (IPoolItem item in _items)
		{
			item.reset();
		}
		
		_itemsFree = _itemsMax;
	}	
}
