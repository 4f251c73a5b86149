/*
 * Context-menu helper that activates each listed object and, recursively, every descendant,
 * parents before children, so nested objects left inactive are switched on too.
 */
using UnityEngine;

public class tempsetactive : MonoBehaviour {

	public GameObject[] objs;
	
	[ContextMenu("set active")]
	private void active()
	{
		foreach (GameObject each in objs)
		{
			setActiveRecursively(each);
		}
	}

	private void setActiveRecursively(GameObject root)
	{
		root.SetActive(true);
		
		foreach(Transform child in root.transform)
		{
			setActiveRecursively(child.gameObject);
		}
	}	
}
