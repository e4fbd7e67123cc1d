// Small working replacements for the LeanTween and iTween plug-ins, not their code: written from
// their callers in src/, they tween and shake transforms on the stand-in engine's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear }

public class LTDescr
{
	internal GameObject target;
	internal Func<Vector3> get;
	internal Action<Vector3> set;
	internal Vector3? from;
	internal Vector3 to;
	internal float time, delay, passed;
	internal Action done;

	public LTDescr setOnComplete(Action action) { done = action; return this; }
	public LTDescr setDelay(float seconds) { delay = seconds; return this; }
	// Every tween here is linear and runs on game time.
	public LTDescr setEase(LeanTweenType type) => this;
	public LTDescr setUseEstimatedTime(bool useEstimatedTime) => this;
}

public static class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr add(LTDescr t) { tweens.Add(t); return t; }
	public static LTDescr move(GameObject target, Vector3 to, float time) =>
		add(new LTDescr { target = target, get = () => target.transform.position, set = v => target.transform.position = v, to = to, time = time });
	public static LTDescr scale(RectTransform target, Vector3 to, float time) =>
		add(new LTDescr { target = target.gameObject, get = () => target.localScale, set = v => target.localScale = v, to = to, time = time });
	public static void cancel(GameObject target) => tweens.RemoveAll(t => t.target == target);

	// Each tween starts from the value it finds once its delay is over.
	internal static void update()
	{
		tweens.RemoveAll(t => !Engine.objects.Contains(t.target));
		foreach (var t in tweens.ToArray())
		{
			float p = (t.passed += Engine.step) - t.delay;
			if (!tweens.Contains(t) || p < -0.0001f)
				continue;
			t.from ??= t.get();
			float f = p >= t.time - 0.0001f ? 1 : p / t.time;
			t.set(t.from.Value * (1 - f) + t.to * f);
			if (f == 1 && tweens.Remove(t))
				t.done?.Invoke();
		}
	}
}

public class iTween
{
	class Shaking { public Vector3 rest, amount; public float end; }
	static Dictionary<GameObject, Shaking> shaking = new Dictionary<GameObject, Shaking>();

	// A call while the target shakes extends the shake and keeps its resting place.
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		if (!shaking.TryGetValue(target, out var s))
			shaking[target] = s = new Shaking { rest = target.transform.position };
		s.amount = amount;
		s.end = Time.time + time;
	}

	internal static void update()
	{
		foreach (var (o, s) in shaking.ToArray())
		{
			bool over = Time.time >= s.end - 0.0001f;
			o.transform.position = over ? s.rest : s.rest + new Vector3(around(s.amount.x), around(s.amount.y), around(s.amount.z));
			if (over || !Engine.objects.Contains(o))
				shaking.Remove(o);
		}
	}

	static float around(float amount) => (float)(UnityEngine.Random.source.NextDouble() * 2 - 1) * amount;
}
