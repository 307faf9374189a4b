// Stand-in for Unity's player loop, Time and coroutines: the host calls PlayerLoop.RunFrame once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static Action<float> animationStep;
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static bool inFrame;
		static int building;
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Only Update and LateUpdate go out each frame; FixedUpdate is never sent in this stub,
		/// unlike Unity.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			inFrame = true;
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.NextFrame();
			while (pendingStart.Count > 0)
			{
				var starting = pendingStart.OrderBy(behaviours.IndexOf).ToList();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in starting)
					if (!mb.started && mb.live && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
			}
			CallAll("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.stepFrame == Time.frameCount || co.wait is WaitForEndOfFrame || co.wait is Coroutine) continue;
				if (co.wait is WaitForSeconds && Time.time + 1e-4f < co.resumeAt) continue;
				co.Step();
			}
			animationStep?.Invoke(deltaTime);
			CallAll("LateUpdate");
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.wait is WaitForEndOfFrame) co.Step();
			while (destroyQueue.Count > 0)
			{
				var dying = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in dying) DestroyNow(o);
			}
			coroutines.RemoveAll(c => c.done);
			behaviours.RemoveAll(b => b.destroyed);
			inFrame = false;
			SceneManagement.SceneManager.LoadPending();
		}

		// Host/test side: destroys every object at once, kept ones too, and drops pending work, for a clean start.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			behaviours.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.live && !mb.destroyed) Send(mb, message);
		}

		// Runs code that makes objects (a scene builder, a prefab factory) the way Unity loads them:
		// Awake and OnEnable come after everything is built and its fields are set.
		internal static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0)
				foreach (GameObject go in GameObject.all.ToArray()) Refresh(go, false);
		}

		// Brings each behaviour's state in line with its object's activity: Awake once, OnEnable/OnDisable on change.
		internal static void Refresh(GameObject go, bool deep)
		{
			if (building > 0 || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (go.activeInHierarchy && !mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
				bool active = go.activeInHierarchy;
				bool live = active && !mb.destroyed;
				if (live && !mb.live)
				{
					mb.live = true;
					if (!mb.started) pendingStart.Add(mb);
					Send(mb, "OnEnable");
				}
				else if (!live && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
				if (!active) mb.StopAllCoroutines();
			}
			if (deep)
				foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject, true);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				Kill(go);
				go.transform.parentValue?.children.Remove(go.transform);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb) End(mb);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}
		static void Kill(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) End(mb);
			foreach (Transform t in go.transform.children.ToArray()) Kill(t.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			GameObject.all.Remove(go);
		}
		static void End(MonoBehaviour mb)
		{
			if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
			mb.StopAllCoroutines();
			if (mb.awoken) Send(mb, "OnDestroy");
		}

		internal static void SendAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.live && !mb.destroyed) Send(mb, message);
		}

		static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, null);
			if (m != null) Invoke(mb, m, null);
		}

		// The most derived method of that name, public or private, taking no argument or one that fits value.
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			if (value == null && messages.TryGetValue((type, name), out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(Flags).Where(m => m.Name == name).ToArray();
				found = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
					?? ms.FirstOrDefault(m => m.GetParameters().Length == 0)
					?? ms.FirstOrDefault(m => m.GetParameters().Length == 1 && value == null);
			}
			if (value == null) messages[(type, name)] = found;
			return found;
		}

		internal static void Invoke(object target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal object wait;
		internal float resumeAt;
		internal int stepFrame;
		Coroutine waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal void Step()
		{
			stepFrame = Time.frameCount;
			try
			{
				if (!routine.MoveNext()) { Finish(); return; }
			}
			catch (Exception e) { Debug.LogException(e); Finish(); return; }
			// Only a yielded Coroutine is waited on; a yielded IEnumerator, like any other
			// unhandled value, just resumes next frame, unlike Unity, which runs it as a nested
			// coroutine.
			wait = routine.Current;
			if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
			if (wait is Coroutine inner)
			{
				if (inner.done) wait = null;
				else inner.waiter = this;
			}
		}

		void Finish()
		{
			done = true;
			if (waiter != null && !waiter.done) waiter.Step();
		}
	}
}
