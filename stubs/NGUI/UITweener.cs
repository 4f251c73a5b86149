// Stands in for NGUI's tweening: the UITweener base that runs over simulated time, and the TweenColor, TweenScale and TweenTransform tweens.
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void OnFinished (UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;

	/// <summary>
	/// When a Once tween ends: callWhenFinished is sent to eventReceiver, and onFinished is raised.
	/// </summary>

	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	float mFactor = 0f;
	int mDir = 1;
	bool mStarted = false;
	float mStartTime = 0f;

	/// <summary>
	/// Position on the timeline, 0 (start) to 1 (end).
	/// </summary>

	public float factor { get { return mFactor; } }

	public AnimationOrTween.Direction direction
	{
		get { return (mDir < 0) ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	void Update ()
	{
		float time = Time.time;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) return;

		float amountPerSecond = (duration > 0f) ? 1f / duration : 1000f;
		mFactor += amountPerSecond * Time.deltaTime * mDir;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mDir = -1;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDir = 1;
			}
		}

		if (style == Style.Once && ((mDir > 0 && mFactor >= 1f) || (mDir < 0 && mFactor <= 0f)))
		{
			mFactor = (mFactor > 1f) ? 1f : (mFactor < 0f ? 0f : mFactor);
			Sample(mFactor, true);
			enabled = false;

			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
		else Sample(mFactor, false);
	}

	/// <summary>
	/// Applies the eased value of the given timeline position.
	/// </summary>

	public void Sample (float factor, bool isFinished)
	{
		float val = (factor < 0f) ? 0f : (factor > 1f ? 1f : factor);

		switch (method)
		{
			case Method.EaseIn: val = val * val; break;
			case Method.EaseOut: val = 1f - (1f - val) * (1f - val); break;
			case Method.EaseInOut: val = val * val * (3f - 2f * val); break;
			case Method.BounceIn: val = 1f - Bounce(1f - val); break;
			case Method.BounceOut: val = Bounce(val); break;
		}
		OnUpdate(val, isFinished);
	}

	// Drops onto 1 with three bounces of falling height.
	static float Bounce (float x)
	{
		if (x < 1f / 2.75f) return 7.5625f * x * x;
		if (x < 2f / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
		if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
		x -= 2.625f / 2.75f;
		return 7.5625f * x * x + 0.984375f;
	}

	/// <summary>
	/// Plays from where the tween stands now, towards the end (forward) or back to the start.
	/// </summary>

	public void Play (bool forward)
	{
		mDir = forward ? 1 : -1;
		enabled = true;
	}

	public void Toggle ()
	{
		mDir = -mDir;
		enabled = true;
	}

	/// <summary>
	/// Back to the start of the current direction; the delay applies again.
	/// </summary>

	public void Reset ()
	{
		mStarted = false;
		mFactor = (mDir < 0) ? 1f : 0f;
	}

	protected abstract void OnUpdate (float factor, bool isFinished);

	/// <summary>
	/// Gets or adds the tween on the object and plays it once forward from the start.
	/// </summary>

	static public T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDir = 1;
		comp.style = Style.Once;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	public Color color
	{
		get { return (mWidget != null) ? mWidget.color : Color.black; }
		set { if (mWidget != null) mWidget.color = value; }
	}

	void Awake () { mWidget = GetComponentInChildren<UIWidget>(); }

	protected override void OnUpdate (float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	bool mCached = false;
	Vector3 mPos;
	Quaternion mRot;
	Vector3 mScale;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		if (to == null) return;
		Transform t = transform;

		if (from != null)
		{
			mPos = from.position;
			mRot = from.rotation;
			mScale = from.localScale;
		}
		else if (!mCached)
		{
			// Without a "from", it starts where the object stood when first sampled.
			mCached = true;
			mPos = t.position;
			mRot = t.rotation;
			mScale = t.localScale;
		}
		t.position = Vector3.Lerp(mPos, to.position, factor);
		t.rotation = Quaternion.Slerp(mRot, to.rotation, factor);
		t.localScale = Vector3.Lerp(mScale, to.localScale, factor);
	}
}
