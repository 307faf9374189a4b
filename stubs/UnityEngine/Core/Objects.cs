// Stand-in for Unity's Object, GameObject, Component, Behaviour and MonoBehaviour: hierarchy, components, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string _name;
		internal bool destroyed;
		public virtual string name { get => _name; set => _name = value; }

		static bool Alive(Object o) => (object)o != null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) { if (obj) PlayerLoop.destroyQueue.Add(obj); }
		public static void DestroyObject(Object obj) => Destroy(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			Transform t = go.transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject prefab = original as GameObject ?? (original as Component)?.gameObject;
			// Only prefabs carrying a factory can be copied in this stub, whereas Unity's
			// Instantiate clones any object or component.
			if (prefab?.factory == null) throw new NotSupportedException("Instantiate needs a prefab made by Resources.Prefab or Resources.RegisterPrefab");
			GameObject made = null;
			PlayerLoop.Build(() => {
				made = prefab.factory();
				made.name = (prefab.name ?? made.name) + "(Clone)";
			});
			return original is GameObject ? made as T : made.GetComponent(original.GetType()) as T;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in GameObject.all)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		[ThreadStatic] internal static GameObject adding;
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, listed = true, keepOnLoad;
		internal Func<GameObject> factory;

		public Transform transform { get; internal set; }
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag in this stub, whereas Unity throws when a tag is set
		/// that is not defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			adding = this;
			transform = new Transform();
			this.components.Add(transform);
			all.Add(this);
			foreach (Type t in components) AddComponent(t);
		}
		internal static GameObject Template(string name, Func<GameObject> factory)
		{
			var go = new GameObject(name) { factory = factory, listed = false, activeSelfValue = false };
			all.Remove(go);
			return go;
		}

		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null ? listed : transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			PlayerLoop.Refresh(this, true);
		}
		public bool CompareTag(string t) => tag == t;

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in all.ToArray())
			{
				if (go.name != parts[0] || !go.activeInHierarchy || (rooted && go.transform.parent != null)) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public Component AddComponent(Type type)
		{
			// Adding a Transform just returns the existing one here, and adding a RectTransform
			// swaps it in place, keeping parent, children and local position, rotation and scale.
			if (typeof(Transform).IsAssignableFrom(type)) return type == typeof(RectTransform) ? MakeRectTransform() : transform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			adding = this;
			var c = (Component)Activator.CreateInstance(type, true);
			components.Add(c);
			if (c is MonoBehaviour mb) PlayerLoop.behaviours.Add(mb);
			PlayerLoop.Refresh(this, false);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		RectTransform MakeRectTransform()
		{
			if (transform is RectTransform done) return done;
			Transform old = transform;
			adding = this;
			var rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
			rt.parentValue = old.parentValue;
			if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
			rt.children.AddRange(old.children);
			foreach (Transform c in rt.children) c.parentValue = rt;
			components[components.IndexOf(old)] = rt;
			old.destroyed = true;
			transform = rt;
			return rt;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => components.Where(c => c is T).Cast<T>().ToArray();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = PlayerLoop.FindMethod(c.GetType(), methodName, value);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				object arg = ps.Length == 0 ? null : value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
				PlayerLoop.Invoke(c, m, ps.Length == 0 ? null : new[] { arg });
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		protected Component() { gameObject = GameObject.adding; }
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			PlayerLoop.coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in PlayerLoop.coroutines) if (c.owner == this) c.done = true; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only one required type per attribute is taken in this stub, unlike Unity's
		/// RequireComponent, which also accepts two or three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class SerializePrivateVariables : Attribute { }
}
