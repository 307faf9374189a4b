// What an animation clip's "active" curves do in Unity: clip events show or hide this object or named children.
using UnityEngine;

public class Parts : MonoBehaviour
{
	void show(string paths) { set(paths, true); }

	void hide(string paths) { set(paths, false); }

	void set(string paths, bool on)
	{
		if (paths == null) gameObject.SetActive(on);
		else foreach (string path in paths.Split(',')) transform.Find(path).gameObject.SetActive(on);
	}
}
