/*
 * Serializable pairing of a tween with a flag for reversed playback.
 */
using UnityEngine;

[System.Serializable]
public class TweenPlayer {
	public UITweener tween;
	public bool reverse;
}
