/*
 * Wraps one instantiated copy of a prefab and tracks whether it is checked out. Freeing an item,
 * through reset or by setting inUse to false, parks its instance at (0, 1000, 0) rather than
 * deactivating it. SetRenderers shows or hides every renderer in an instance's hierarchy.
 */
using UnityEngine;

public abstract class PoolItem : IPoolItem 
{
	private GameObject _prefabInstance;
	private bool _inUse;
	
	public GameObject prefabInstance {
		get {
			return _prefabInstance;
		}
	}
	
	public bool inUse 
	{
		get {
			return _inUse;
		}
		set {
			_inUse = value;
			if (!_inUse) 
				reset();
		}
	}

	public virtual void initialise(GameObject prefab)
	{
		_prefabInstance = (GameObject)GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		
		wakeMaterials(_prefabInstance);
	}
	
	public virtual void destroy()
	{
		GameObject.Destroy(_prefabInstance);
	}
	
	public virtual void reset()
	{
		// Writes the field, not the property, so the property setter, which calls reset, is not
		// entered again.
		_inUse = false;

		_prefabInstance.transform.position = new Vector3(0f, 1000f, 0f);
	}

	public void SetRenderers (GameObject obj, bool state)
	{
		if (obj.renderer != null)
		{
			obj.renderer.enabled = state;
		}
		foreach (Transform trans in obj.transform)
		{
			SetRenderers (trans.gameObject, state);
		}
	}	
	
	/// <summary>
	/// Walks the object and its children recursively, reading the main texture and its name from
	/// each renderer's shared materials; nothing is assigned.
	/// </summary>
	void wakeMaterials (GameObject obj)
	{
		if (obj.renderer != null)
		{
			foreach (Material mat in obj.renderer.sharedMaterials)
			{
				if (mat.mainTexture != null)
				{
					Texture tex = mat.mainTexture;
					if (tex.name == string.Empty)
						continue;
				}
			}
		}
		foreach (Transform trans in obj.transform)
		{
			wakeMaterials (trans.gameObject);
		}
	}
}
