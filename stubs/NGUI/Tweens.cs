// Stand-in for the UI library's tweens and callbacks (NGUI): EventDelegate, UITweener and its
// position, scale and transform tweens, which run in real time so they finish while time is stopped.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly MonoBehaviour target;
	readonly string methodName;
	readonly Callback callback;
	bool oneShot;

	public EventDelegate(Callback callback) { this.callback = callback; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (callback != null) callback();
		else if (target) Engine.Call(target, methodName);
	}

	public static void Add(List<EventDelegate> list, Callback callback) { Add(list, callback, false); }

	/// <summary>A callback already in the list is not added again.</summary>
	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (var d in list)
			if (d.callback != null && d.callback.Equals(callback)) return;
		list.Add(new EventDelegate(callback) { oneShot = oneShot });
	}

	/// <summary>Runs every delegate; one-shot ones are removed after they run.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		foreach (var d in list.ToArray())
		{
			d.Execute();
			if (d.oneShot) list.Remove(d);
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 0.25f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;
	bool forward = true;

	protected abstract void OnUpdate(float factor);

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
		// As the library does, the first step runs at once, so a tween already at its end finishes here.
		if (gameObject.activeInHierarchy) Update();
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void ResetToBeginning()
	{
		factor = forward ? 0f : 1f;
		OnUpdate(factor);
	}

	void Update()
	{
		factor = Mathf.Clamp01(factor + (forward ? 1 : -1) * Time.unscaledDeltaTime / duration);
		OnUpdate(factor);
		if (factor == (forward ? 1f : 0f))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);
	protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenTransform : UITweener
{
	public Transform from, to;
	protected override void OnUpdate(float f)
	{
		if (from && to) transform.position = Vector3.Lerp(from.position, to.position, f);
	}
}
