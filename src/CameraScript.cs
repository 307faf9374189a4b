using System.IO;
using UnityEngine;

public class CameraScript : MonoBehaviour {
	/// <summary>
	/// Saves the screen area rect as persistentDataPath/MapImage/map<levelNo>.png, the thumbnail
	/// MapOverviewImageScript loads.
	/// </summary>
	public void grabMiddleScreen(int levelNo, Rect rect) {
		Texture2D tex = new Texture2D ((int)rect.width, (int)rect.height, TextureFormat.RGBA32, false);
		tex.ReadPixels (rect, 0, 0);
		tex.Apply ();

		string folder = Application.persistentDataPath + "/MapImage";
		Directory.CreateDirectory (folder);
		File.WriteAllBytes (Path.Combine (folder, "map" + levelNo + ".png"), tex.EncodeToPNG ());
		Destroy (tex);
	}
}
