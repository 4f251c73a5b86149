/*
 * Works like TweenVertexLit but tweens only the main and specular colours and shininess, leaving
 * the material's emission alone; Begin starts from the material's current values.
 */
using UnityEngine;

public class TweenVertexLitColor : UITweener {
	[HideInInspector]
	public Material material;
	public Color mainColorStart;
	public Color specColorStart;
	public float shininessStart;

	public Color mainColorEnd;
	public Color specColorEnd;
	public float shininessEnd;

	void Awake () {
		material = GetComponent<UITexture>().material;
	}

	override protected void OnUpdate (float factor, bool isFinished) {
		material.SetColor("_Color", Color.Lerp(mainColorStart, mainColorEnd, factor));
		material.SetColor("_SpecColor", Color.Lerp(specColorStart, specColorEnd, factor));
		// Interpolated shininess is clamped to 0.1–1.0, so an end value of 2 stops at 1.
		material.SetFloat("_Shininess", Mathf.Clamp(Mathf.Lerp(shininessStart, shininessEnd, factor), 0.1f, 1.0f));
	}

	static public TweenVertexLitColor Begin (GameObject go, float duration, Color main, Color spec, float shini) {
		TweenVertexLitColor comp = UITweener.Begin<TweenVertexLitColor>(go, duration);

		comp.mainColorStart = comp.material.GetColor("_Color");
		comp.specColorStart = comp.material.GetColor("_SpecColor");
		comp.shininessStart = comp.material.GetFloat("_Shininess");

		comp.mainColorEnd = main;
		comp.specColorEnd = spec;
		comp.shininessEnd = shini;

		// A zero or negative duration jumps straight to the end values and disables the component.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		
		return comp;
	}
}
