// Stand-in for Unity's Resources, TextAsset and SceneManager: prefabs and scenes are builders the host registers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		// Host side: Resources.Load(path) gives a prefab whose Instantiate builds a fresh copy through factory.
		public static void RegisterPrefab(string path, Func<GameObject> factory) =>
			prefabs[path] = GameObject.Template(path.Split('/').Last(), factory);
		// Host side: a prefab for an Inspector field (an inactive, unlisted template; Instantiate calls factory).
		public static GameObject Prefab(Func<GameObject> factory) => GameObject.Template(null, factory);

		public static Object Load(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			foreach (string ext in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string pending;

		// Host side: the code that builds a scene's objects, run by LoadScene(name).
		public static void RegisterScene(string name, Action build) { builders[name] = build; }

		// Inside a frame the load happens once the frame has ended, as in Unity; outside one, at once.
		public static void LoadScene(string sceneName)
		{
			if (!builders.ContainsKey(sceneName)) { Debug.LogError("Scene '" + sceneName + "' is not registered"); return; }
			pending = sceneName;
			if (!PlayerLoop.inFrame) LoadPending();
		}

		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			foreach (GameObject go in GameObject.all.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad) PlayerLoop.DestroyNow(go);
			PlayerLoop.Build(builders[name]);
		}
	}
}
