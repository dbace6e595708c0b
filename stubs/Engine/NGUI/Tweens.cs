// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenVolume): while enabled,
// a tween moves its value from `from` to `to` over `duration` seconds after `delay` (game time, or
// unscaled time with ignoreTimeScale), applies it each frame, then applies `to`, disables itself and
// runs onFinished once.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float elapsed;

	// 0 at the start, 1 at the end.
	float Factor()
	{
		float t = elapsed - delay;
		if (t <= 0f) return 0f;
		return duration <= 0f ? 1f : Mathf.Clamp01(t / duration);
	}

	protected void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay)
			return;
		float f = Factor();
		OnUpdate(f);
		if (f >= 1f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	// Back to the start: the delay counts again and the `from` value is applied at once.
	public void ResetToBeginning()
	{
		elapsed = 0f;
		OnUpdate(0f);
	}

	protected abstract void OnUpdate(float factor);

	// The tween of that type on go (added if missing), restarted and enabled.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.elapsed = 0f;
		comp.delay = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}

// A tween of one float value (the stand-ins' own base of TweenAlpha and TweenVolume).
public abstract class FloatTweener : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public abstract float value { get; set; }

	protected override void OnUpdate(float factor)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	protected static T Begin<T>(GameObject go, float duration, float target) where T : FloatTweener
	{
		T comp = Begin<T>(go, duration);
		comp.from = comp.value;
		comp.to = target;
		// With no time to run, the end value is applied at once and the tween stays off.
		if (duration <= 0f)
		{
			comp.OnUpdate(1f);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenAlpha : FloatTweener
{
	float mAlpha = 1f;

	// The alpha of the widget or panel on this object (kept here when there is none).
	public override float value
	{
		get
		{
			UIRect r = GetComponents<UIRect>().FirstOrDefault();
			return r != null ? r.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIRect r = GetComponents<UIRect>().FirstOrDefault();
			if (r != null)
				r.alpha = value;
		}
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) => Begin<TweenAlpha>(go, duration, alpha);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenVolume : FloatTweener
{
	public TweenVolume() { from = 0f; }

	// The volume of the AudioSource on this object (0 when there is none).
	public override float value
	{
		get
		{
			AudioSource s = GetComponents<AudioSource>().FirstOrDefault();
			return s != null ? s.volume : 0f;
		}
		set
		{
			AudioSource s = GetComponents<AudioSource>().FirstOrDefault();
			if (s != null)
				s.volume = Mathf.Clamp01(value);
		}
	}

	public static TweenVolume Begin(GameObject go, float duration, float targetVolume) => Begin<TweenVolume>(go, duration, targetVolume);
}
