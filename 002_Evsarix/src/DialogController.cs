/*
 * Persists across scenes and forwards dialog click messages to any OnDialogClicked subscribers.
 */
using UnityEngine;

public class DialogController : MonoBehaviour {

	public static System.Action<string> OnDialogClicked;

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	void OnDialogClick(string message)
	{
		if(OnDialogClicked != null)
		{
			OnDialogClicked(message);
		}
	}

}
