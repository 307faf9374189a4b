/*
 * Builds the level-selection grid from every map name LevelManager reports and routes taps on it.
 * createMenuLayout destroys the previous toggles, reloads the level package, records the highest
 * level number, and lays the toggles out three per row inside the scroll content. Each toggle
 * calls levelButtonClicked with its parsed level number, which opens the game view or the editor
 * view according to GameManager's current mode. Text-field callbacks store a new or removable
 * level number, which createNewLevelNow and removeLevelClicked then act on; a removal rebuilds the
 * grid.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class MainMenu : MonoBehaviour {

	public AppController appController;
	public GameObject scrollContentObject;

	private List<string> mapList;
	public GameObject removeTextFieldObject;

	bool isWorldSelection = false;
	private List<Toggle> buttons = new List<Toggle>();
	public string newLevelNo = string.Empty;	//	输入的

	/// <summary>
	/// Highest level number parsed by createMenuLayout. It starts at -1 and is only ever raised, so
	/// createNewLevelNow with no typed number opens level 0 if no layout has run yet.
	/// </summary>
	private int maxLevelValue = -1;

	public List<Toggle> selectedMaps = new List<Toggle>();

	public string removeLevelNo = string.Empty;

	int totalLevelNo = 5;

	void Awake ()
	{
		// Needs a GameObject named AppController in the scene; without one, GetComponent is called
		// on null and Awake throws.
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

	public void createMenuLayout ()
	{
		// Old toggles are destroyed before the rebuild, so repeated calls, such as the one from
		// removeLevelClicked, don't stack duplicate buttons.
		foreach (var button in this.buttons) {
			GameObject.Destroy (button.gameObject);
		}
		if (this.buttons != null) {
			this.buttons.Clear ();
		}

		LevelManager.instance.loadLevelPackage ();

		mapList = LevelManager.instance.getAllMapNames ();


		foreach (string s in mapList) {
			string nameOnly = s.removeString ("map");
			// Each name with "map" removed must parse as an integer; int.Parse throws on anything
			// else and aborts the layout.
			int curValue = int.Parse (nameOnly);
			if (curValue > maxLevelValue) {
				maxLevelValue = curValue;
			}
		}

		totalLevelNo = mapList.Count;
		int levelNoPerRow = 3;

		float height = Screen.width * 0.25f;
		float gap = Screen.width * 0.05f;
		float actualHeight = height + gap / 2;
		RectTransform mContentRectTransform = this.scrollContentObject.GetComponent<RectTransform> ();
		// Rows are totalLevelNo / 3 (integer division) plus one, with half a row of padding. With
		// Screen.width 400: height 100, gap 20, actualHeight 110; 7 maps give 2 + 1 = 3 rows and a
		// content height of 55 + 330 = 385.
		float conentHeight = actualHeight / 2 + actualHeight * (totalLevelNo / levelNoPerRow + 1);
		mContentRectTransform.sizeDelta = new Vector2 (0, conentHeight);

		for (int i = 0; i < totalLevelNo; i++) {
			
			string mapName = mapList [i];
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

			// The row index uses integer division, so map 4 sits in row 1, column 1: dy = 192.5 -
			// 55 - 110 = 27.5 in the example above. The position is set while the button is
			// unparented, and SetParent(..., false) keeps it as a local offset from the content's
			// centre.
			float dy = conentHeight / 2 - actualHeight / 2 - Mathf.Floor (i / levelNoPerRow) * actualHeight;
			btnRect.position = new Vector3 (dx, dy, 0);
			btnRect.SetParent (this.scrollContentObject.transform, false);


			Toggle button = lvBtn.GetComponent<Toggle> ();
			// tLevel is declared inside the loop, so each listener captures its own level number
			// rather than the last one.
			int tLevel = int.Parse (mapName.removeString ("map"));
			button.onValueChanged.AddListener (delegate(bool value) {
				this.levelButtonClicked (button, value, tLevel);
			});
			this.buttons.Add (button);
		}
	}


	void doSomeWorks ()
	{
		
		StartCoroutine (YieldingWork ());
		StartCoroutine (Example ());
	}


	/// <summary>
	/// Logs Time.time, waits five seconds and logs it again.
	/// </summary>
	IEnumerator Example() 
	{
		print(Time.time);
		yield return new WaitForSeconds(5);
		print(Time.time);
	}

	/// <summary>
	/// Waits one frame and logs ten lines; the loop then ends after its first pass because workDone
	/// is set, and the coroutine waits one more frame before logging finish.
	/// </summary>
	IEnumerator YieldingWork() 
	{
		bool workDone = false;
		do 
		{
			yield return null;

			for (int i = 0; i < 10; i++) {
				
				Debug.Log ("show:" + i);
			}
			workDone = true;
		} 
		while (!workDone);

		yield return 0;

		Debug.Log ("finish");
	}



	public void levelButtonClicked (Toggle button, bool selected, int levelNo)
	{
		
		// In world-selection mode a toggle only adds to or drops from selectedMaps; otherwise any
		// value change, on or off, opens the level.
		if (this.isWorldSelection) {
			
			if (selected) {
				selectedMaps.Add (button);
			} else {
				selectedMaps.Remove (button);
			}
			
		} else {
			if (GameManager.instance.currentMode == (int)GameManager.editMode.PLAY) {
				Debug.Log ("play lv:" + levelNo);
				appController.showGameView (levelNo);
			} else {
				Debug.Log ("edit lv:" + levelNo);
				appController.showEditorView (levelNo);
			}
		}



		this.updateWorldSelection ();
	}






	public void inputNewLevelNo (string newLvNo)
	{
		newLevelNo = newLvNo;
	}

	public void createNewLevelNow ()
	{
		// An empty field means no number was typed, so the editor opens one past the highest level
		// found by the last layout. A non-numeric entry makes int.Parse throw.
		if (newLevelNo.Length > 0) {
			if (GameManager.instance.currentMode == (int)GameManager.editMode.EDIT) {
				Debug.Log ("edit lv:" + newLevelNo);
				appController.showEditorView (int.Parse (newLevelNo));
			} else {
				Debug.Log ("edit lv:" + newLevelNo);
				appController.showEditorView (int.Parse (newLevelNo));
			}

		} else {
			//	goto max level+1
			int maxlevel = maxLevelValue + 1;
			appController.showEditorView (maxlevel);
		}
	}

	/// <summary>
	/// Recolours every toggle's Background: green when the toggle is in selectedMaps, white
	/// otherwise.
	/// </summary>
	public void updateWorldSelection ()
	{
		foreach (Toggle button in this.buttons) {
			if (selectedMaps.Contains (button)) {
				button.transform.Find ("Background").GetComponent<Image> ().color = Color.green;
			} else {
				button.transform.Find ("Background").GetComponent<Image> ().color = Color.white;
			}
		}//	End of for
	}

	public void inputRemoveLevelNo (string removeLvNo)
	{
		removeLevelNo = removeLvNo;
	}


	public void removeLevelClicked ()
	{
		// After removal the field is cleared and the grid rebuilt, so the removed level's toggle
		// disappears.
		if (removeLevelNo.Length > 0) {

			int removeLevelNoInt = int.Parse (removeLevelNo);
			LevelManager.instance.removeLvDataWithLvNo (removeLevelNoInt);

			InputField t = this.removeTextFieldObject.GetComponent<InputField> ();
			t.text = string.Empty;

			this.createMenuLayout ();
		}
	}






}
