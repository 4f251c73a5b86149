/*
 * Tweens the main, specular and emission colours and the shininess of a UITexture material between
 * start and end values. Begin takes the material's current values as the start, so a tween
 * continues from what is shown now.
 */
using UnityEngine;

public class TweenVertexLit : UITweener {
	[HideInInspector]
	public Material material;
	public Color mainColorStart;
	public Color specColorStart;
	public Color emissiveColorStart;
	public float shininessStart;

	public Color mainColorEnd;
	public Color specColorEnd;
	public Color emissiveColorEnd;
	public float shininessEnd;

	void Awake () {
		material = GetComponent<UITexture>().material;
	}

	override protected void OnUpdate (float factor, bool isFinished) {
		material.SetColor("_Color", Color.Lerp(mainColorStart, mainColorEnd, factor));
		material.SetColor("_SpecColor", Color.Lerp(specColorStart, specColorEnd, factor));
		material.SetColor("_Emission", Color.Lerp(emissiveColorStart, emissiveColorEnd, factor));
		// Shininess is clamped to 0.1–1.0 after interpolation; with start 0.05, end 0.5 and factor
		// 0, the result is 0.1.
		material.SetFloat("_Shininess", Mathf.Clamp( Mathf.Lerp(shininessStart, shininessEnd, factor), 0.1f, 1.0f ));
	}

	static public TweenVertexLit Begin (GameObject go, float duration, Color main, Color spec, Color emis, float shini) {
		TweenVertexLit comp = UITweener.Begin<TweenVertexLit>(go, duration);

		comp.mainColorStart = comp.material.GetColor("_Color");
		comp.specColorStart = comp.material.GetColor("_SpecColor");
		comp.emissiveColorStart = comp.material.GetColor("_Emission");
		comp.shininessStart = comp.material.GetFloat("_Shininess");

		comp.mainColorEnd = main;
		comp.specColorEnd = spec;
		comp.emissiveColorEnd = emis;
		comp.shininessEnd = shini;

		// A zero or negative duration applies the end values at once and disables the tweener.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		
		return comp;
	}
}
