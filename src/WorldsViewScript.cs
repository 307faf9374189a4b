/*
 * Browses the maps listed in one world, starting at world 1, as a three-column grid of toggles.
 * The prev and next buttons or a typed number change the world and rebuild the grid through
 * refreshWorlds. Tapping any map opens it in the game view via AppController.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class WorldsViewScript : MonoBehaviour
{

	public GameObject scrollContentObject;

	public AppController appController;
	List<Toggle> buttons = new List<Toggle> ();

	/// <summary>
	/// prevWorldChecked never takes this below 1.
	/// </summary>
	int currentWorldNo = 1;



	public GameObject prevWorldToggle;
	public GameObject nextWorldToggle;


	public GameObject worldInputTextObject;

	int toggleMode = (int)WORLD_MODE.REMOVE;

	void Awake ()
	{
		// Needs a GameObject named AppController in the scene.
		appController = GameObject.Find ("AppController").GetComponent<AppController> ();
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}





	public void prevWorldChecked ()
	{
		if (currentWorldNo > 1) {
			currentWorldNo--;
			Debug.Log ("currentWorldNo:" + currentWorldNo);
			this.refreshWorlds ();
		}
	}

	public void nextWorldChecked ()
	{
		currentWorldNo++;
		Debug.Log ("currentWorldNo:" + currentWorldNo);
		this.refreshWorlds ();
	}

	public void inputNewWorldNo (string newWorldNo)
	{
		if (newWorldNo.Length > 0) {
			currentWorldNo = int.Parse (newWorldNo);
			this.refreshWorlds ();
		}
	}


	public void refreshWorlds ()
	{
		// Old toggles are destroyed first, so each world change replaces the grid rather than
		// adding to it.
		foreach (var button in this.buttons) {
			GameObject.Destroy (button.gameObject);
		}
		this.buttons.Clear ();

		List<string> mapNames = LevelManager.instance.getListedMapWithWorld (currentWorldNo);

		Debug.Log ("mapNames count:" + mapNames.Count);

		if (mapNames == null) {
			return;
		}


		// Keeps the input field showing the world actually displayed, including after prev or
		// next.
		this.worldInputTextObject.GetComponent<InputField> ().text = currentWorldNo.ToString ();

	

		int levelNoPerRow = 3;
		int totalLevelNo = mapNames.Count;
		float height = Screen.width * 0.25f;
		float gap = Screen.width * 0.05f;
		float actualHeight = height + gap / 2;
		RectTransform mContentRectTransform = this.scrollContentObject.GetComponent<RectTransform> ();
		// With Screen.width 400: height 100 and actualHeight 110; 4 maps give 4 / 3 + 1 = 2 rows
		// and a content height of 55 + 220 = 275.
		float conentHeight = actualHeight / 2 + actualHeight * (totalLevelNo / levelNoPerRow + 1);
		mContentRectTransform.sizeDelta = new Vector2 (0, conentHeight);

		for (int i = 0; i < mapNames.Count; i++) {

			string mapName = mapNames [i];
			GameObject lvBtn = (GameObject)Instantiate (Resources.Load ("Prefabs_Menu/LevelButton"));
			RectTransform btnRect = lvBtn.GetComponent<RectTransform> ();

			var tb = btnRect.Find ("Text").GetComponent<Text> ();
			tb.text = mapName.removeString ("map");
			lvBtn.name = "Btn_" + mapName;

			btnRect.sizeDelta = new Vector2 (height + gap, height);

			float dx = 0;
			switch (i % levelNoPerRow) {
			case 0:
				dx = -Screen.width * 0.33f;
				break;
			case 1:
				dx = 0;
				break;
			case 2:
				dx = Screen.width * 0.33f;
				break;
			default:
				Debug.Log ("err");
				break;
			}

			float dy = conentHeight / 2 - actualHeight / 2 - Mathf.Floor (i / levelNoPerRow) * actualHeight;
			btnRect.position = new Vector3 (dx, dy, 0);
			btnRect.SetParent (this.scrollContentObject.transform, false);


			Toggle button = lvBtn.GetComponent<Toggle> ();
			// tLevel is declared per iteration, so each toggle opens its own level.
			int tLevel = int.Parse (mapName.removeString ("map"));
			button.onValueChanged.AddListener (delegate(bool value) {
				this.levelButtonClicked (button, value, tLevel);
			});
			this.buttons.Add (button);
		}
	}




	/// <summary>
	/// Runs on every value change of a toggle, so switching it off also opens the level; button and
	/// selected are not read.
	/// </summary>
	public void levelButtonClicked (Toggle button, bool selected, int levelNo)
	{

		Debug.Log ("play lv:" + levelNo);
		appController.showGameView (levelNo);





	}
}
