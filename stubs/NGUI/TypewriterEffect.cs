// Stands in for NGUI's TypewriterEffect: reveals its label's text over simulated time, then removes itself.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;

	UILabel mLabel;
	string mText;
	float mElapsed = 0f;

	void Start ()
	{
		mLabel = GetComponent<UILabel>();
		if (mLabel == null)
		{
			Destroy(this);
			return;
		}
		mText = mLabel.text;
		mLabel.text = "";
	}

	void Update ()
	{
		if (mLabel == null) return;

		mElapsed += Time.deltaTime;
		int count = (int)(mElapsed * charsPerSecond);

		if (charsPerSecond <= 0 || count >= mText.Length)
		{
			mLabel.text = mText;
			mLabel = null;
			Destroy(this);
		}
		else mLabel.text = mText.Substring(0, count);
	}
}
