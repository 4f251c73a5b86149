/*
 * On-screen test harness for StaticModel_Pool: Start builds a ten-item pool from the prefab, and
 * OnGUI shows the pool's counts with fetch and release buttons.
 */
using UnityEngine;

public class Test_Pool : MonoBehaviour {
	
	private StaticModel_Pool _pool;
	public GameObject prefab;



	// Use this for initialization
	void Start () {
		_pool = new StaticModel_Pool ();
		_pool.initialise (10, prefab);
	}
	
	void OnGUI() {
		GUI.Label (new Rect (10, 10, 400, 20), "MAX:" + _pool.itemsMax);
		GUI.Label (new Rect (10, 30, 400, 20), "USE:" + _pool.itemsUsed);
		GUI.Label (new Rect (10, 50, 400, 20), "FRE:" + _pool.itemsFree);
		
		if (GUI.Button (new Rect(10, 100, 100, 20), "GET")) {
			StaticModel_PoolItem item = (StaticModel_PoolItem) _pool.fetch ();
			// A null fetch is skipped; otherwise the item moves to a random X and Z between -5 and
			// 5.
			if (item != null) {
				item.prefabInstance.transform.position = new Vector3 (UnityEngine.Random.Range (-5f, 5f), 0, UnityEngine.Random.Range (-5f, 5f));
			}
		}
		
		if (GUI.Button (new Rect(10, 130, 100, 20), "REL")) {
			foreach (StaticModel_PoolItem item in _pool.items) {
				if (item.inUse){
					_pool.release (item);
					// Releases only the first in-use item found on each click.
					break;
				}
			}
		}
	}
}
