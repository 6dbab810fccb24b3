// Stand-in for NGUI 2's UITweener: the base of the tweens, moving a 0..1 factor over time while enabled.
// The factor covers duration seconds of Time.deltaTime (after delay), is shaped by method and handed to the subclass.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	// Shape of the curve from start to end.
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	// Once stops at the end; Loop starts over; PingPong turns around at each end.
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;

	// When a Once tween ends, callWhenFinished is sent to eventReceiver with the tween as argument.
	public GameObject eventReceiver;
	public string callWhenFinished;

	// Position on the way from 'from' (0) to 'to' (1).
	[System.NonSerialized] float mFactor = 0f;

	// +1 plays forward, -1 plays in reverse.
	[System.NonSerialized] float mSign = 1f;

	// Seconds of delay waited so far.
	[System.NonSerialized] float mWaited = 0f;

	public float factor
	{
		get { return mFactor; }
	}

	public AnimationOrTween.Direction direction
	{
		get { return (mSign < 0f) ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (mWaited < delay)
		{
			mWaited += dt;
			if (mWaited < delay)
			{
				return;
			}
			// Only the part of the frame after the delay counts.
			dt = mWaited - delay;
		}
		float step = (duration > 0f) ? dt / duration : 1f;
		mFactor += mSign * step;

		if (style == Style.Loop)
		{
			mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mSign = -mSign;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mSign = -mSign;
			}
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if ((mSign > 0f && mFactor >= 1f) || (mSign < 0f && mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		Sample(mFactor, false);
	}

	// Plays forward (towards 'to') or in reverse (towards 'from') from where the tween is now.
	public void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		if (!enabled)
		{
			mWaited = 0f;
		}
		enabled = true;
	}

	// Back to the start of the current direction, showing that state.
	public void Reset()
	{
		mFactor = (mSign < 0f) ? 1f : 0f;
		mWaited = 0f;
		Sample(mFactor, false);
	}

	// Shows the tween at factor f (0..1).
	public void Sample(float f, bool isFinished)
	{
		OnUpdate(Shape(Mathf.Clamp01(f)), isFinished);
	}

	float Shape(float f)
	{
		switch (method)
		{
			case Method.EaseIn:
				return 1f - Mathf.Cos(f * Mathf.PI * 0.5f);
			case Method.EaseOut:
				return Mathf.Sin(f * Mathf.PI * 0.5f);
			case Method.EaseInOut:
				return 0.5f - 0.5f * Mathf.Cos(f * Mathf.PI);
			case Method.BounceIn:
				return 1f - Bounce(1f - f);
			case Method.BounceOut:
				return Bounce(f);
		}
		return f;
	}

	// A ball dropped onto the end value: three bounces of shrinking height.
	static float Bounce(float f)
	{
		const float k = 7.5625f;
		if (f < 1f / 2.75f)
		{
			return k * f * f;
		}
		if (f < 2f / 2.75f)
		{
			f -= 1.5f / 2.75f;
			return k * f * f + 0.75f;
		}
		if (f < 2.5f / 2.75f)
		{
			f -= 2.25f / 2.75f;
			return k * f * f + 0.9375f;
		}
		f -= 2.625f / 2.75f;
		return k * f * f + 0.984375f;
	}

	// Applies the shaped factor (0 = from, 1 = to).
	protected abstract void OnUpdate(float factor, bool isFinished);

	// The tween of type T on go (added if missing), restarted forward from 0 over duration, playing once.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.duration = duration;
		comp.style = Style.Once;
		comp.mFactor = 0f;
		comp.mSign = 1f;
		comp.mWaited = 0f;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}
}
