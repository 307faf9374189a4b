// Stand-in for the LeanTween tween library: the calls the game makes, advanced each frame by a hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeOutQuad, easeInCubic, easeOutCubic, easeInSine, easeOutSine, easeInOutSine, easeOutBack }

public class LTDescr {
	public int id { get; internal set; }
	internal GameObject go;
	internal float time, delay, passed;
	internal bool started, done;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action start, onComplete;
	internal Action<float> apply, updateFloat;
	internal Action<Vector2> updateVector2;

	public LTDescr setOnUpdate(Action<float> onUpdate) { updateFloat = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Vector2> onUpdate) { updateVector2 = onUpdate; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
}

public static class LeanTween {
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static GameObject driver;
	static int lastId;

	class Driver : MonoBehaviour {
		void Update() { update(Time.deltaTime); }
	}

	/// <summary>
	/// The argument is ignored in this stub and the list grows without limit, while real
	/// LeanTween.init sizes a fixed pool of that many tweens.
	/// </summary>
	public static void init(int maxSimultaneousTweens) { ensureDriver(); }

	static void ensureDriver() {
		if (driver != null) return;
		tweens.Clear();
		driver = new GameObject("~LeanTween");
		driver.AddComponent<Driver>();
		UnityEngine.Object.DontDestroyOnLoad(driver);
	}

	static LTDescr add(GameObject go, float time, Action<float> apply = null, Action start = null) {
		ensureDriver();
		// Ids here count up from 1 and are never reused; real LeanTween ids pack a pool slot with
		// a reuse counter.
		LTDescr d = new LTDescr { id = ++lastId, go = go, time = time, apply = apply, start = start };
		tweens.Add(d);
		return d;
	}

	public static LTDescr value(GameObject go, float from, float to, float time) {
		LTDescr d = add(go, time);
		d.apply = r => d.updateFloat?.Invoke(from * (1 - r) + to * r);
		return d;
	}

	public static LTDescr value(GameObject go, Vector2 from, Vector2 to, float time) {
		LTDescr d = add(go, time);
		d.apply = r => d.updateVector2?.Invoke(from * (1 - r) + to * r);
		return d;
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time) {
		Vector3 from = Vector3.zero;
		return add(go, time, r => go.transform.localScale = from * (1 - r) + to * r, () => from = go.transform.localScale);
	}

	public static LTDescr move(GameObject go, Vector3 to, float time) {
		Vector3 from = Vector3.zero;
		return add(go, time, r => go.transform.position = from * (1 - r) + to * r, () => from = go.transform.position);
	}

	public static LTDescr moveLocal(GameObject go, Vector3 to, float time) {
		Vector3 from = Vector3.zero;
		return add(go, time, r => go.transform.localPosition = from * (1 - r) + to * r, () => from = go.transform.localPosition);
	}

	public static LTDescr textAlpha(RectTransform rectTransform, float to, float time) {
		Text text = rectTransform.GetComponent<Text>();
		float from = 0f;
		return add(rectTransform.gameObject, time, r => {
			Color c = text.color;
			c.a = from * (1 - r) + to * r;
			text.color = c;
		}, () => from = text.color.a);
	}

	public static LTDescr delayedCall(float delayTime, Action callback) {
		return add(null, delayTime).setOnComplete(callback);
	}

	public static bool isTweening(GameObject go) {
		return tweens.Exists(t => ReferenceEquals(t.go, go));
	}

	public static void cancel(int id) { cancel(id, false); }

	public static void cancel(int id, bool callOnComplete) {
		LTDescr d = tweens.Find(t => t.id == id);
		if (d != null) stop(d, callOnComplete);
	}

	public static void cancel(GameObject go, bool callOnComplete) {
		foreach (LTDescr d in tweens.FindAll(t => ReferenceEquals(t.go, go))) {
			if (!d.done) stop(d, callOnComplete);
		}
	}

	static void stop(LTDescr d, bool finish) {
		d.done = true;
		tweens.Remove(d);
		if (!finish) return;
		d.apply?.Invoke(1f);
		d.onComplete?.Invoke();
	}

	static void update(float dt) {
		foreach (LTDescr d in tweens.ToArray()) {
			if (d.done) continue;
			if (d.go is not null && d.go == null) { stop(d, false); continue; }
			d.passed += dt;
			if (d.passed < d.delay) continue;
			if (!d.started) { d.started = true; d.start?.Invoke(); }
			float t = d.passed - d.delay;
			if (t >= d.time) stop(d, true);
			else d.apply?.Invoke(ease(d.ease, t / d.time));
		}
	}

	static float ease(LeanTweenType type, float t) {
		const float s = 1.70158f;
		switch (type) {
			case LeanTweenType.easeOutQuad: return 1 - (1 - t) * (1 - t);
			case LeanTweenType.easeInCubic: return t * t * t;
			case LeanTweenType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
			case LeanTweenType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
			case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
			case LeanTweenType.easeInOutSine: return (1 - Mathf.Cos(Mathf.PI * t)) / 2;
			case LeanTweenType.easeOutBack: return 1 + (s + 1) * (t - 1) * (t - 1) * (t - 1) + s * (t - 1) * (t - 1);
			default: return t;
		}
	}
}
