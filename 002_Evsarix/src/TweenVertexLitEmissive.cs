/*
 * Tweens only the emission colour of a UITexture material, starting from its current emission; a
 * zero or negative duration sets the end colour at once.
 */
using UnityEngine;

public class TweenVertexLitEmissive : UITweener {
	[HideInInspector]
	public Material material;
	public Color emissiveColorStart;
	public Color emissiveColorEnd;

	void Awake () {
		material = GetComponent<UITexture>().material;
	}

	/// <summary>
	/// Unlike the other vertex-lit tweens, nothing here is clamped.
	/// </summary>
	override protected void OnUpdate (float factor, bool isFinished) {
		material.SetColor("_Emission", Color.Lerp(emissiveColorStart, emissiveColorEnd, factor));
	}

	static public TweenVertexLitEmissive Begin (GameObject go, float duration, Color emis) {
		TweenVertexLitEmissive comp = UITweener.Begin<TweenVertexLitEmissive>(go, duration);

		comp.emissiveColorStart = comp.material.GetColor("_Emission");

		comp.emissiveColorEnd = emis;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		
		return comp;
	}
}
