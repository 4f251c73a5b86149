/*
 * A console suggestion button: a click puts its stored message in the input, or reloads the
 * defaults when isDefault is set.
 */
using UnityEngine;

public class LogSuggestionButton : MonoBehaviour {
	public bool isDefault;
	public UILabel label;
	private string message;

	public void SetMessage (string msg,string displayMsg)
	{
		message = msg;
		label.text = displayMsg;
	}

	void OnClick()
	{
		if(!isDefault)
		{
			LogController.Suggest(message);
		}
		else
		{
			LogController.loadDefaultSuggestions();
		}
	}
}
