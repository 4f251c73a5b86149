/*
 * Logs each change of the attached label's text as an error, comparing every frame against the
 * last text seen since Start.
 */
using UnityEngine;

public class ChangedText : MonoBehaviour
{
	private UILabel label;

	private string currentText = string.Empty;

	private void Start()
	{
		this.label = this.GetComponent<UILabel>();

		this.currentText = this.label.text;
	}

	private void Update()
	{
		if (this.currentText != this.label.text)
		{
			this.currentText = this.label.text;
			Debug.LogError("changed text: " + this.currentText);
		}
	}
}
