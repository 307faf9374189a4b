// Stand-in for the ad SDKs' native side: prints a shown ad and reports its callbacks on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

class AdCallbacks : MonoBehaviour {
	static AdCallbacks driver;
	List<Action> pending = new List<Action>();

	public static void show(string network, string kind, Action watchedAndClosed) {
		Console.WriteLine("[ad] " + network + " " + kind);
		if (driver == null) {
			GameObject go = new GameObject("AdCallbacks");
			DontDestroyOnLoad(go);
			driver = go.AddComponent<AdCallbacks>();
		}
		driver.pending.Add(watchedAndClosed);
	}

	// Handlers left by a destroyed listener (an earlier scene) are skipped.
	public static void raise(Delegate handlers, params object[] args) {
		if (handlers == null) return;
		foreach (Delegate d in handlers.GetInvocationList()) {
			if (!(d.Target is UnityEngine.Object o) || o != null) d.DynamicInvoke(args);
		}
	}

	void Update() {
		List<Action> due = pending;
		pending = new List<Action>();
		foreach (Action a in due) a();
	}
}
