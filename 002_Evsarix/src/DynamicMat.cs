/*
 * Pairs a renderer with its normal and invisible material.
 */
using UnityEngine;

[System.Serializable]
public class DynamicMat {
	public Renderer renderer;
	public Material matNormal;
	public Material matInvisible;
}
