using UnityEngine;

/// <summary>
/// Helper script that makes it possible to adjust color to a animated color.
/// Attach to the object that has the UILabel or UISprite you want to animate.
/// </summary>

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class AnimatedColor : MonoBehaviour
{
    UIWidget mWidget;
	public Color color = Color.white;

	void Awake () { mWidget = GetComponent<UIWidget>(); }
	void Update () { mWidget.color = color; }
}
