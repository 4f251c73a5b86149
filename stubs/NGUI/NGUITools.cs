// Stands in for NGUI's NGUITools helpers.
using UnityEngine;

static public class NGUITools
{
	static public void SetActive (GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
