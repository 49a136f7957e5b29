// Stand-in for the tween library (DG.Tweening): tweens of transforms and images, run on the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening;

public enum RotateMode { Fast, LocalAxisAdd }
public enum LoopType { Restart, Yoyo }

// Linear from the value at its first update to its end value, set exactly when complete.
public class Tween
{
	internal Component target;
	internal float dur, t;
	internal int loops = 1, legs;
	internal bool yoyo, rel, back, paused, begun;
	internal Action<Tween> begin;
	internal Action<float> set;

	public Tween SetRelative() { rel = true; return this; }

	// loops counts the legs, forward and back; -1 runs for ever.
	public Tween SetLoops(int loops, LoopType loopType)
	{
		this.loops = loops;
		yoyo = loopType == LoopType.Yoyo;
		return this;
	}

	// false once complete
	internal bool Step(float dt)
	{
		if (paused) return true;
		if (!begun) {
			begun = true;
			begin(this);
		}
		t += dt;
		while (t >= dur) {
			if (dur <= 0 || loops >= 0 && ++legs >= loops) {
				set(back ? 0 : 1);
				return false;
			}
			t -= dur;
			if (yoyo) back = !back;
		}
		set(back ? 1 - t / dur : t / dur);
		return true;
	}
}

public static class Tweens
{
	static List<Tween> tweens = new List<Tween>();
	static GameObject runner;

	static Tweens() { Engine.reset += () => tweens.Clear(); }

	// The hidden object whose script runs the tweens each frame; it survives scene loads.
	class Runner : MonoBehaviour
	{
		void Update()
		{
			foreach (Tween w in tweens.ToArray())
				if (!w.target || !w.Step(Time.deltaTime)) tweens.Remove(w);
		}
	}

	static Tween Add(Component target, float duration, Action<Tween> begin)
	{
		if (!runner) {
			runner = new GameObject("[DOTween]");
			runner.AddComponent<Runner>();
			UnityEngine.Object.DontDestroyOnLoad(runner);
		}
		Tween w = new Tween { target = target, dur = duration, begin = begin };
		tweens.Add(w);
		return w;
	}

	// Fast: the shortest way to Euler(endValue); LocalAxisAdd: turns by endValue from where it was.
	public static Tween DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Add(t, duration, w => {
		Quaternion s = t.localRotation, e = mode == RotateMode.LocalAxisAdd ? s * Quaternion.Euler(endValue) : Quaternion.Euler(endValue);
		w.set = f => t.localRotation = Quaternion.Slerp(s, e, f);
	});

	public static Tween DOLocalMoveX(this Transform t, float endValue, float duration) => Move(t, 0, endValue, duration);
	public static Tween DOLocalMoveZ(this Transform t, float endValue, float duration) => Move(t, 2, endValue, duration);

	static Tween Move(Transform t, int axis, float endValue, float duration) => Add(t, duration, w => {
		float s = t.localPosition[axis], e = w.rel ? s + endValue : endValue;
		w.set = f => {
			Vector3 p = t.localPosition;
			if (axis == 0) p.x = Mathf.Lerp(s, e, f);
			else p.z = Mathf.Lerp(s, e, f);
			t.localPosition = p;
		};
	});

	public static Tween DOScale(this Transform t, Vector3 endValue, float duration) => Add(t, duration, w => {
		Vector3 s = t.localScale, e = w.rel ? s + endValue : endValue;
		w.set = f => t.localScale = Vector3.Lerp(s, e, f);
	});

	public static Tween DOFade(this Image image, float endValue, float duration) => Add(image, duration, w => {
		float s = image.color.a;
		w.set = f => {
			Color c = image.color;
			c.a = Mathf.Lerp(s, endValue, f);
			image.color = c;
		};
	});

	// Every tween whose target is this component.
	public static void DOPlay(this Component target) { foreach (Tween w in tweens) if (w.target == target) w.paused = false; }
	public static void DOPause(this Component target) { foreach (Tween w in tweens) if (w.target == target) w.paused = true; }
}
