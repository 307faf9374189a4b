// The host console: starts the game and runs one command line at a time (wait, click, type, send, press/move/release, swipe, show).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
	// The scene events that have no button in the host: the developer tools' start and the prototype's map choice.
	static readonly string[] SceneEvents = { "AppController showEditorMenuView", "LevelFactory createLevelNow" };

	// A fresh start on a data folder: every object of an earlier run is dropped, then the scene is loaded.
	public static void Start(string dataPath, string scene = "LaunchScn")
	{
		PlayerLoop.Reset();
		Application.persistentDataPath = dataPath;
		Scenes.Register();
		SceneManager.LoadScene(scene);
	}

	public static void Wait(float seconds)
	{
		for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--) PlayerLoop.RunFrame(1f / 60);
	}

	// Returns what the command prints: show's listing, or an error; game output goes to the console as it happens.
	public static string Run(string line)
	{
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return "";
		try
		{
			switch (a[0])
			{
				case "wait": Wait(F(a[1])); break;
				case "click":
					GameObject target = Find(a[1]);
					Selectable selectable = target.GetComponent<Selectable>();
					if (selectable != null && !selectable.IsInteractable()) return a[1] + " is not interactable";
					PointerEventData click = new PointerEventData { position = ScreenPos(target.transform), clickCount = a.Length > 2 ? int.Parse(a[2]) : 1 };
					foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler>()) h.OnPointerClick(click);
					break;
				case "type":
					InputField field = Find(a[1]).GetComponent<InputField>();
					field.text = string.Join(" ", a.Skip(2));
					field.onEndEdit.Invoke(field.text);
					break;
				case "send":
					if (!SceneEvents.Contains(a[1] + " " + a[2])) return "no scene event " + a[1] + " " + a[2];
					Find(a[1]).SendMessage(a[2], a.Length > 3 ? Arg(a[3]) : null);
					break;
				case "press":
				case "move":
				case "release":
					Input.SetMouse(new Vector3(F(a[1]), F(a[2]), 0), a[0] != "release");
					PlayerLoop.RunFrame(1f / 60);
					break;
				case "swipe":
					GameObject page = Find(a[1]);
					Vector2 from = ScreenPos(page.transform), delta = new Vector2(F(a[2]), 0);
					PointerEventData drag = new PointerEventData { position = from, pressPosition = from };
					foreach (IBeginDragHandler h in page.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(drag);
					drag.position = from + delta;
					drag.delta = delta;
					foreach (IDragHandler h in page.GetComponents<IDragHandler>()) h.OnDrag(drag);
					foreach (IEndDragHandler h in page.GetComponents<IEndDragHandler>()) h.OnEndDrag(drag);
					break;
				case "show": return Show(a.Length > 1 ? a[1] : null);
				default: return "unknown command: " + a[0];
			}
		}
		catch (Exception e) { return "error: " + e.Message; }
		return "";
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object " + name);
		return go;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static object Arg(string s)
	{
		if (int.TryParse(s, out int i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		if (bool.TryParse(s, out bool b)) return b;
		return s;
	}

	// A UI object's world position is its screen position; other objects are seen through the main camera.
	static Vector3 ScreenPos(Transform t)
	{
		for (Transform p = t; p != null; p = p.parent)
			if (p.GetComponent<Canvas>() != null) return t.position;
		return Camera.main != null ? Camera.main.WorldToScreenPoint(t.position) : t.position;
	}

	static string Show(string name)
	{
		StringBuilder sb = new StringBuilder();
		if (name != null) Show(Find(name).transform, 0, sb);
		else foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) if (t.parent == null) Show(t, 0, sb);
		return sb.ToString().TrimEnd();
	}

	// One line per active object: name (x, y) "text" #RRGGBBAA on/off interactable.
	static void Show(Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeInHierarchy) return;
		Vector3 p = ScreenPos(t);
		sb.Append(' ', depth * 2).Append(t.name).Append(" (").Append(Mathf.RoundToInt(p.x)).Append(", ").Append(Mathf.RoundToInt(p.y)).Append(')');
		Text text = t.GetComponent<Text>();
		InputField field = t.GetComponent<InputField>();
		if (text != null || field != null) sb.Append(" \"").Append(text != null ? text.text : field.text).Append('"');
		Graphic g = t.GetComponent<Graphic>();
		SpriteRenderer sprite = t.GetComponent<SpriteRenderer>();
		if (g != null || sprite != null)
		{
			Color c = g != null ? g.color : sprite.color;
			sb.Append(" #").Append(string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => Mathf.RoundToInt(Mathf.Clamp01(v) * 255).ToString("X2"))));
		}
		Toggle toggle = t.GetComponent<Toggle>();
		if (toggle != null) sb.Append(toggle.isOn ? " on" : " off");
		Selectable s = t.GetComponent<Selectable>();
		if (s != null) sb.Append(s.IsInteractable() ? " interactable" : " not-interactable");
		sb.AppendLine();
		foreach (Transform c in t) Show(c, depth + 1, sb);
	}
}
