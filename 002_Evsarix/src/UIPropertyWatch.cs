/*
 * A serializable pair of name and value strings, editable in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class UIPropertyWatch {
	public string name;
	public string value;

}
