// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenScale, TweenRotation) and EventDelegate.
using System.Reflection;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	float factor, direction = 1f, startAt = -1f;

	public void PlayForward() { Play(1f); }
	public void PlayReverse() { Play(-1f); }

	void Play(float towards)
	{
		direction = towards;
		startAt = -1f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		startAt = -1f;
		factor = direction > 0f ? 0f : 1f;
		OnUpdate(factor);
	}

	// Runs while enabled (as NGUI's): after the delay, moves the factor over duration; a finished Once tween disables itself.
	void Update()
	{
		if (startAt < 0f) startAt = Time.time + delay;
		if (Time.time < startAt - 1e-4f) return;
		factor += direction * (duration > 0f ? Time.deltaTime / duration : 1f);
		bool done = style == Style.Once && (factor >= 1f || factor <= 0f);
		if (style == Style.Loop && (factor > 1f || factor < 0f)) factor -= Mathf.Sign(factor);
		if (style == Style.PingPong && (factor > 1f || factor < 0f))
		{
			factor = factor > 1f ? 2f - factor : -factor;
			direction = -direction;
		}
		factor = Mathf.Clamp01(factor);
		OnUpdate(factor);
		if (done) enabled = false;
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f, value = 1f;
	/// <summary>
	/// Only value changes in this stub; NGUI's TweenAlpha also applies the alpha to the widget or
	/// renderer it is on.
	/// </summary>
	protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float factor) { transform.localEulerAngles = Vector3.Lerp(from, to, factor); }
}

public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	// Calls the method (public or private, no parameters) on the target.
	public void Execute()
	{
		if (target == null) return;
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (m != null) m.Invoke(target, null);
	}
}
