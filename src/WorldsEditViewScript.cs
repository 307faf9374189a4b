/*
 * Edits which maps belong to a numbered world. toggleMode selects ADD, which lists maps not yet in
 * the world, or REMOVE, which lists maps already in it. refreshWorlds rebuilds a three-column grid
 * of map toggles, each with a preview image and a hidden "+" insert button. Selected toggles
 * gather in selectedMaps, which actionButtonEvent turns into map names for LevelManager;
 * insertLevelToIndex instead moves one map to a chosen position. Every change of world, mode or
 * contents ends in refreshWorlds, which drops the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class WorldsEditViewScript : MonoBehaviour
{

	public GameObject scrollContentObject;

	/// <summary>
	/// Starts at 0; actionButtonEvent sends nothing to LevelManager until a world number above 0 is
	/// set by input or by nextWorldChecked.
	/// </summary>
	int currentWorldNo;
	public GameObject addModeToggle;
	public GameObject removeModeToggle;
	public GameObject actionButton;

	public GameObject worldInputObject;


	bool isInsertMode = false;



	// Use this for initialization
	void Awake ()
	{
		
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}


	private List<Toggle> buttons = new List<Toggle> ();
	private List<GameObject> insertOrderBtns = new List<GameObject> ();

	public List<Toggle> selectedMaps = new List<Toggle> ();


	/// <summary>
	/// Kept between calls: insertLevelToIndex only overwrites it when exactly one map is selected,
	/// so a later insert with no selection reuses the last name.
	/// </summary>
	string insertMapName = string.Empty;


	int toggleMode = (int)WORLD_MODE.REMOVE;

	public void addModeChecked (bool isSelected)
	{
		// isSelected is not read, so unchecking the toggle also sets ADD.
		toggleMode = (int)WORLD_MODE.ADD;
		updateToggleStatus ();
	}

	public void removeModeChecked (bool isSelected)
	{
		toggleMode = (int)WORLD_MODE.REMOVE;
		updateToggleStatus ();
	}

	public void updateToggleStatus ()
	{
		// Highlights the active mode's toggle in yellow and names the action, then rebuilds the
		// list because the mode decides which maps are shown.
		switch (toggleMode) {
		case (int)WORLD_MODE.ADD:
			addModeToggle.transform.Find ("Background").GetComponent<Image> ().color = Color.yellow;
			removeModeToggle.transform.Find ("Background").GetComponent<Image> ().color = Color.white;
			actionButton.transform.Find ("Text").GetComponent<Text> ().text = "Add Maps";
			break;
		case (int)WORLD_MODE.REMOVE:
			addModeToggle.transform.Find ("Background").GetComponent<Image> ().color = Color.white;
			removeModeToggle.transform.Find ("Background").GetComponent<Image> ().color = Color.yellow;
			actionButton.transform.Find ("Text").GetComponent<Text> ().text = "Remove Maps";
			break;
		default:

			addModeToggle.transform.Find ("Background").GetComponent<Image> ().color = Color.white;
			removeModeToggle.transform.Find ("Background").GetComponent<Image> ().color = Color.white;
			actionButton.transform.Find ("Text").GetComponent<Text> ().text = "No action";
			break;

		}

		refreshWorlds ();
	}


	/// <summary>
	/// Destroys and rebuilds every map button and its insert button; the selection goes with the
	/// destroyed toggles.
	/// </summary>
	public void refreshWorlds ()
	{
		foreach (var button in this.buttons) {
			GameObject.Destroy (button.gameObject);
		}
		this.buttons.Clear ();
		selectedMaps.Clear ();


		foreach (var btn in this.insertOrderBtns) {
			GameObject.Destroy (btn.gameObject);
		}
		this.insertOrderBtns.Clear ();


		List<string> mapNames = null;


		switch (toggleMode) {
		case (int)WORLD_MODE.ADD:
			mapNames = LevelManager.instance.getUnlistedMapWithWorld (currentWorldNo);
			break;
		case (int)WORLD_MODE.REMOVE:
			mapNames = LevelManager.instance.getListedMapWithWorld (currentWorldNo);
			break;
		default:
			break;
		}

		// Any other mode leaves mapNames null and the grid empty, since the old buttons were
		// already destroyed.
		if (mapNames == null) {
			return;
		}


		this.worldInputObject.GetComponent<InputField> ().text = currentWorldNo.ToString ();

	

		int levelNoPerRow = 3;
		int totalLevelNo = mapNames.Count;
		float height = Screen.width * 0.22f;
		float gap = Screen.width * 0.05f;
		float actualHeight = height + gap / 2;
		RectTransform mContentRectTransform = this.scrollContentObject.GetComponent<RectTransform> ();
		// Same layout as the main menu with narrower cells: Screen.width 400 gives height 88, gap
		// 20, actualHeight 98, and columns at -120, 0 and 120.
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
				dx = -Screen.width * 0.3f;
				break;
			case 1:
				dx = 0;
				break;
			case 2:
				dx = Screen.width * 0.3f;
				break;
			default:
				Debug.Log ("err");
				break;
			}

			float dy = conentHeight / 2 - actualHeight / 2 - Mathf.Floor (i / levelNoPerRow) * actualHeight;
			btnRect.position = new Vector3 (dx, dy, 0);
			btnRect.SetParent (this.scrollContentObject.transform, false);


			Toggle button = lvBtn.GetComponent<Toggle> ();
			int tLevel = int.Parse (mapName.removeString ("map"));
			button.onValueChanged.AddListener (delegate(bool value) {
				this.levelButtonClicked (button, value, tLevel);
			});

			// Adds the preview image using the level number parsed from the name; a non-numeric
			// name makes int.Parse throw just above.
			lvBtn.AddComponent<MapOverviewImageScript> ().layoutMapWithLevelNo (tLevel);

			this.buttons.Add (button);


			//	 ============================  insert button ===============================
			GameObject insertBtn = (GameObject)Instantiate (Resources.Load ("Prefabs_Menu/CommonButton"));
			RectTransform insertBtnTf = insertBtn.GetComponent<RectTransform> ();
			insertBtnTf.sizeDelta = new Vector2 (height * 0.2f, height);
			Text insertBtnTxt = insertBtnTf.Find ("Text").GetComponent<Text> ();
			insertBtnTxt.fontSize = 14;
			insertBtnTxt.text = "+";
			insertBtn.name = "Btn_" + insertBtnTxt.text;
			// Placed to the left of its map button in the button's local space: for height 88,
			// width is 17.6 and x = -44 - 10.56 = -54.56.
			insertBtnTf.position = new Vector3 (-height / 2 - height * 0.12f, 0, 0);
			insertBtnTf.SetParent (lvBtn.transform, false);

			Button insertButton = insertBtn.GetComponent<Button> ();

			// Copying i gives each listener its own index; capturing the for-loop variable
			// directly would hand every button the final value of i.
			int btnIndex = i;
			insertButton.onClick.AddListener (delegate {
				this.insertLevelToIndex (btnIndex);
			});


			this.insertOrderBtns.Add (insertBtn);
			// New insert buttons follow the current insert mode, so a rebuild keeps them shown or
			// hidden as before.
			insertBtn.SetActive (this.isInsertMode);
			//	 ============================  insert button ===============================

		}



	}


	public void actionButtonEvent ()
	{
		if (currentWorldNo > 0) {
			List<string> mapNames = new List<string> ();
			foreach (Toggle button in selectedMaps) {
				// Button names are "Btn_" plus the map name, so removing the prefix recovers the
				// name; duplicates are skipped.
				string curMap = button.name.removeString ("Btn_");
				if (!mapNames.Contains (curMap)) {
					mapNames.Add (curMap);
				}

			}


			switch (toggleMode) {
			case (int)WORLD_MODE.ADD:
				LevelManager.instance.worldAddMaps (currentWorldNo, mapNames, -1);
				break;
			case (int)WORLD_MODE.REMOVE:
				LevelManager.instance.worldRemoveMaps (currentWorldNo, mapNames);
				break;
			default:
				break;
			}

		}

		// The selection is cleared even when no world is set, and the grid is then rebuilt from
		// LevelManager's updated lists.
		selectedMaps.Clear ();

		this.updateWorldSelection ();
		this.refreshWorlds ();
	}



	public void levelButtonClicked (Toggle button, bool selected, int levelNo)
	{
		if (selected) {
			selectedMaps.Add (button);
		} else {
			selectedMaps.Remove (button);
		}

		this.updateWorldSelection ();
	}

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





	public void prevWorldChecked ()
	{
		// World numbers stop at 1 going down; nextWorldChecked has no upper limit.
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
			// Empty input is ignored; non-numeric input makes int.Parse throw.
			currentWorldNo = int.Parse (newWorldNo);
			this.refreshWorlds ();
		}
	}


	public void insertLevelToIndex (int insertNo)
	{
		if (this.selectedMaps.Count == 1) {
			this.insertMapName = this.selectedMaps [0].name.removeString ("Btn_");
		}

		if (insertMapName.Length > 0) {

			Debug.Log ("map to insert" + this.insertMapName + "at pos:" + insertNo);

			List<string> mapNames = new List<string> ();
			mapNames.Add (insertMapName);

			// The map is first removed from the world and then inserted at insertNo, which is the
			// grid index of the clicked "+" button in the list shown before the removal.
			LevelManager.instance.worldRemoveMaps (currentWorldNo, mapNames);

			LevelManager.instance.worldInsertMap (currentWorldNo, this.insertMapName, insertNo);

			selectedMaps.Clear ();
			this.refreshWorlds ();
		}
	}

	public void insertButtonClicked ()
	{
		// Only changes visibility; refreshWorlds also reads this flag for newly built buttons.
		this.isInsertMode = !this.isInsertMode;

		foreach (GameObject btn in this.insertOrderBtns) {
			btn.SetActive (isInsertMode);
		}
	}
}
