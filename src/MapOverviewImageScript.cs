/*
 * Adds a square preview picture to a level button. layoutMapWithLevelNo creates a child Image
 * sized to 95% of the host rect's shorter side and styles the host's Text. It also starts
 * GetCacheSprite, which loads map<levelNo>.png from the MapImage folder under persistentDataPath
 * into that Image.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;

public class MapOverviewImageScript : MonoBehaviour
{

	Image tImage;
	string imgName = string.Empty;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}


	public void layoutMapWithLevelNo (int levelNo)
	{
		Vector2 viewSize = gameObject.GetComponent<RectTransform> ().sizeDelta;
		// Example: a 300×200 host gives a 200 side, a 190×190 image and an x offset of (300 - 200)
		// * 0.5 = 50.
		float lenToUseFloat = viewSize.x < viewSize.y ? viewSize.x : viewSize.y;
		GameObject imgObj = new GameObject ();
		tImage = imgObj.AddComponent<Image> ();
		tImage.name = "image";

		imgName = "map" + levelNo + ".png";
		// tImage must be assigned before this starts, because the coroutine writes the sprite into
		// it.
		StartCoroutine (GetCacheSprite (imgName));
		tImage.rectTransform.sizeDelta = new Vector2 (lenToUseFloat * 0.95f, lenToUseFloat * 0.95f);
		tImage.rectTransform.position = new Vector3 ((viewSize.x - lenToUseFloat) * 0.5f, 0, 0);


		imgObj.transform.SetParent (gameObject.transform, false);

		var tb = gameObject.transform.Find ("Text").GetComponent<Text> ();
		tb.alignment = TextAnchor.LowerLeft;
		tb.fontSize = 30;


	}



	IEnumerator GetCacheSprite (string fileName)
	{
		if (string.IsNullOrEmpty (fileName)) {

			yield return null;
		}

		string path = Path.Combine (Application.persistentDataPath + "/MapImage", fileName);



		if (File.Exists (path)) {
			byte[] bytes = File.ReadAllBytes (path);
			// The 4×4 size is a placeholder; LoadImage resizes the texture to match the decoded
			// image.
			Texture2D mtex = new Texture2D (4, 4, TextureFormat.RGBA32, false);

			mtex.LoadImage (bytes);

			Sprite mSprite = Sprite.Create (mtex, new Rect (0, 0, mtex.width, mtex.height), new Vector2 (0.5f, 0.5f), 1.0f);

			// Yielding the sprite waits one frame before it is shown. When the file is absent, the
			// Image keeps no sprite.
			yield return mSprite;

			tImage.sprite = mSprite;
		}
		yield return null;

	}


}
