// Stands in for NGUI's UIButtonTween: a click plays the target's tweens; when all of them have ended, callWhenFinished is sent to eventReceiver.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public bool resetOnPlay = false;
	public bool includeChildren = false;
	public GameObject eventReceiver;
	public string callWhenFinished;

	List<UITweener> mPlaying = new List<UITweener>();
	List<UITweener> mHooked = new List<UITweener>();

	void OnClick ()
	{
		if (enabled) Play(true);
	}

	/// <summary>
	/// Plays the tweens of the target (this object when none is set) in its tween group.
	/// With no tween to play, callWhenFinished is sent at once.
	/// </summary>

	public void Play (bool forward)
	{
		GameObject go = (tweenTarget != null) ? tweenTarget : gameObject;
		UITweener[] tweens = includeChildren ? go.transform.GetComponentsInChildren<UITweener>() : go.transform.GetComponents<UITweener>();
		bool dir = (playDirection == AnimationOrTween.Direction.Forward) == forward;
		mPlaying.Clear();

		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;

			if (!mHooked.Contains(tw))
			{
				mHooked.Add(tw);
				tw.onFinished += OnTweenFinished;
			}

			if (playDirection == AnimationOrTween.Direction.Toggle)
			{
				tw.Toggle();
			}
			else
			{
				if (resetOnPlay)
				{
					tw.Play(dir);
					tw.Reset();
				}
				tw.Play(dir);
			}
			mPlaying.Add(tw);
		}
		if (mPlaying.Count == 0) Finished();
	}

	void OnTweenFinished (UITweener tw)
	{
		if (mPlaying.Remove(tw) && mPlaying.Count == 0) Finished();
	}

	void Finished ()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}
}
