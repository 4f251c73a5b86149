using UnityEngine;

/// <summary>
/// Simple example script of how a label's or sprite's alpha can be animated.
/// Attach to the object that has the UILabel or UISprite you want to animate.
/// </summary>

public class AnimatedAlpha : MonoBehaviour
{
    UIWidget mWidget;
	UIPanel mPanel;

	public float alpha = 1f;

	void Awake ()
	{
        mWidget = GetComponent<UIWidget>();
		mPanel = GetComponent<UIPanel>();
		Update();
	}
	
	void Update ()
    {
		if (mWidget != null) mWidget.alpha = alpha;
		if (mPanel != null) mPanel.alpha = alpha;
	}
}
