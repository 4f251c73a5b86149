/*
 * Tweens transparency. Awake binds a UIPanel on this object, or else the first UIWidget on it or
 * its children. The alpha property reads and writes whichever one was bound. OnUpdate lerps from
 * the from value to the to value by the tween factor, and Begin starts a tween from the current
 * alpha.
 */
using UnityEngine;

/// <summary>
/// Tween the object's alpha.
/// </summary>

[AddComponentMenu("NGUI/Tween/Alpha")]
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	Transform mTrans;
	UIWidget mWidget;
	UIPanel mPanel;

    public float alpha
	{
		get
		{
			if (mWidget != null) return mWidget.alpha;
			if (mPanel != null) return mPanel.alpha;
			// With nothing bound, alpha reads 0 and writes are ignored.
			return 0f;
		}
		set
		{
			if (mWidget != null) mWidget.alpha = value;
			else if (mPanel != null) mPanel.alpha = value;
		}
	}

	void Awake ()
	{
		mPanel = GetComponent<UIPanel>();
		if (mPanel == null) mWidget = GetComponentInChildren<UIWidget>();
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenAlpha Begin (GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;

		// A zero or negative duration applies the final value at once and disables the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
        return comp;
    }
}
