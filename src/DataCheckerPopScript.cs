/*
 * Rebuilds each level's board from its JSON layout into boardHolder, one level at a time from
 * World1 level 1 to World10 level 40, then checks the key and lock order in each snake's answer
 * path. startButtonClicked clears the problem list and starts a coroutine. For each level, that
 * coroutine sets curWorldType and curLevelNo, runs checkCurWorldLevelData, waits a frame and
 * updates the progress text. When the last level is done, the collected problem strings are logged
 * and written to resultText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.Linq;

public class DataCheckerPopScript : MonoBehaviour {
	public Text titleText;
	public Text progressText;
	public Text resultText;
	public Button startBtn;
	/// <summary>
	/// Parent of every tile and snake built for the current level; its children are destroyed at
	/// the start of each level check.
	/// </summary>
	public RectTransform boardHolder;

	/// <summary>
	/// Level being checked, shared between the loop coroutine that sets it and
	/// checkCurWorldLevelData and the progress text that read it.
	/// </summary>
	WorldType curWorldType;
	int curLevelNo;

	/// <summary>
	/// Problem entries gathered across the whole run; cleared only when a new run is triggered.
	/// </summary>
	List<string> problemsWorldLevelIDs = new List<string>();

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void checkCurWorldLevelData() {
		// Destroy Cur Board
		foreach (RectTransform tRectTrans in boardHolder) {
			// Destroy takes effect at the end of the frame, so the tiles and snakes created later
			// in this call are never caught by this loop. The frame yielded after each check lets
			// the old board go before the next level is built.
			Destroy(tRectTrans.gameObject);
		}

		List<GameTile> tTileList = new List<GameTile>();
		List<GameSnake> tSnakeList = new List<GameSnake>();

		List<List<GameTile>> tAnsTileGroupList = new List<List<GameTile>>();

		int tMaxTileCountX = 0;

		// Each world holds 40 levels. For example, a world whose enum value is 3 and level 5 give
		// index (3 - 1) * 40 + 5 = 85.
		int tLevelIndex = ((int)curWorldType - 1) * 40 + curLevelNo;
		JSONArray tJSONArray = Singleton<LevelManager>.instance.getLvDataArray(tLevelIndex.ToString());    
		if (tJSONArray == null) {
			Debug.Log("Error read lv data");
			return;
		}

		// Remove Empty Edge.
		JSONArray JA_gameBoard = LevelDataHelper.levelDataArrayTrimEmptyEdge(tJSONArray);
		int tMaxColCount = 0;
		int tMaxRowCount = 0;
		if (JA_gameBoard == null) {
			Debug.Log("Error # no map data");
			return;
		}

		// Max, Min Value 確保寬高比
		tMaxRowCount = JA_gameBoard.Count;
		// Column count is taken from the first row only.
		JSONArray tRowJSONArr = JA_gameBoard[0].AsArray;
		if(tRowJSONArr != null){
			tMaxColCount = tRowJSONArr.Count;
		}

		float containerWidth = 1320.0f;
		float containerHeight = 1600.0f;
		float tileSize_Small = 325.0f;

		// Tile size that lets the given number of columns fill the 1320-wide container, with a 325
		// tile at 3 columns. For example, 3 columns give 325, and 7 columns give ((1320 - 975) / 4
		// * 4 + 975) / 7 ≈ 188.6. The height line does the same with 1600, so 7 rows give ≈ 228.6.
		float tWidth_TileSizeIs325 = ((containerWidth - tileSize_Small * 3) / 4 * (tMaxColCount - 3) + tileSize_Small * 3) / tMaxColCount;
		float tHeight_TileSizeIs325 = ((containerHeight - tileSize_Small * 3) / 4 * (tMaxRowCount - 3) + tileSize_Small * 3) / tMaxRowCount;

		float tTileSize = tileSize_Small;
		float tDropHeight = 300.0f;
		// Fitted tile size relative to 325, with a floor of 1320 / 7. For example, 7 columns by 7
		// rows give max(188.6, min(188.6, 228.6)) / 325 ≈ 0.58. This ratio only reaches the
		// snakes; tiles themselves are always laid out at 325.
		float effectScaleRatio = (Mathf.Max (containerWidth / 7.0f, Mathf.Min (tWidth_TileSizeIs325, tHeight_TileSizeIs325))) / tileSize_Small;

		if (JA_gameBoard != null){
			int yLen = JA_gameBoard.Count;
			if (yLen > tMaxTileCountX) tMaxTileCountX = yLen;
			for (int y = 0 ; y < yLen ; y++) {
				JSONArray tJArr_x = JA_gameBoard [y].AsArray;
				if (tJArr_x != null){
					int xLen = tJArr_x.Count;
					if (xLen > tMaxTileCountX) tMaxTileCountX = xLen;
					for (int x = 0 ; x < xLen ; x++) {
						string tDataStr = tJArr_x [x].Value;
						// The cell string is split on '#' into up to five fields: snake ID, snake
						// length, step No., in-mechanism and out-mechanism. Any extra fields are
						// ignored.
						string[] tUnitStrArr = tDataStr.Split ("#" [0]);

						string[] tSnakeIDArr = null;
						string[] tSnakeLengthArr = null;
						string[] tStepNoArr = null;
						string tSnakeIDStr = string.Empty;
						string tSnakeLengthStr = string.Empty;
						string tStepNoStr = string.Empty;
						string tDataInMech = string.Empty;
						string tDataOutMech = string.Empty;
						TileContentType tTileContType = TileContentType.Empty;

						// Only the fields present are filled. A cell with fewer fields leaves the
						// rest as empty strings and their split arrays as null.
						for (int i = 0 ; i < tUnitStrArr.Length ; i++) {
							switch (i) {
							case 0:
								tSnakeIDArr = tUnitStrArr [i].Split ("," [0]);
								tSnakeIDStr = tUnitStrArr[i];
								break;
							case 1:
								tSnakeLengthArr = tUnitStrArr [i].Split ("," [0]);
								tSnakeLengthStr = tUnitStrArr[i];
								break;
							case 2:
								tStepNoArr = tUnitStrArr [i].Split ("," [0]);
								tStepNoStr = tUnitStrArr [i];
								break;
							case 3:
								tDataInMech = tUnitStrArr [i];
								// if is snake, prepare to generate snake later.
								break;
							case 4:
								tDataOutMech = tUnitStrArr [i];
								break;
							default:
								// nothing.
								break;
							}
						}

						// Create new tile
						GameObject tileObjTemplate = Resources.Load ("Prefabs_GameObject/GameTile") as GameObject;
						GameObject tileObj = Instantiate (tileObjTemplate);
						RectTransform tileTrans = tileObj.GetComponent<RectTransform> ();
						// Centres the grid on the origin and puts row 0 at the top. With 4 columns
						// and 4 rows, cell (0, 0) sits at (-487.5, 487.5). The position is set
						// while the tile has no parent, and SetParent with false keeps it as the
						// local position under boardHolder.
						Vector3 tTilePos = new Vector3 (tTileSize * (x - xLen / 2f + 0.5f), tTileSize * (yLen / 2f - y - 0.5f), 0.0f);
						tileTrans.position = tTilePos;
						tileTrans.sizeDelta = new Vector2 (tTileSize, tTileSize);

						tileObj.transform.SetParent (boardHolder, false);
						tileObj.name = "tile_" + x + "_" + y;

						// Setup some component data.
						GameObject tileTextObj = tileObj.transform.Find ("TileLabel").gameObject;
						GameTile tGameTileScript = tileObj.GetComponent<GameTile> ();
						tGameTileScript.worldType = curWorldType;
						tGameTileScript.textLabel = tileTextObj.GetComponent<Text> ();
						tGameTileScript.x = x;
						tGameTileScript.y = y;
						// Starts as Empty; the mechanism switch below overwrites it for known
						// mechanisms.
						tGameTileScript.tileContentType = tTileContType;

						tGameTileScript.dataStr = tDataStr;
						tGameTileScript.hintAnswerInit();

						// On Cross cells each field can hold several comma-separated entries. Only
						// the first entry of each is used for snake creation below.
						if (tDataInMech == "Cross") {
							tSnakeIDStr = tSnakeIDArr [0];
							tSnakeLengthStr = tSnakeLengthArr [0];
							tStepNoStr = tStepNoArr [0];
						}

						// A cell with no snake ID and no mechanism is marked unavailable. A cell
						// with a mechanism stays available even without a snake.
						if (tSnakeIDStr == null || tSnakeIDStr == string.Empty) {
							if (tDataInMech.Length == 0) {
								tGameTileScript.SetAvaliable (false);
							}
						}
								
						// A step No. of "0" marks the cell where a snake starts, so exactly one
						// snake is created per such cell.
						if (tSnakeIDStr != string.Empty && tStepNoStr == "0") {
							// The snake is parented the same way as the tile and receives the
							// tile's position, so it appears on its start cell.
							GameObject newSnakeObj1 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs_GameObject/GameSnake"));
							newSnakeObj1.GetComponent<RectTransform> ().SetParent (boardHolder, false);

							tSnakeList.Add(newSnakeObj1.GetComponent<GameSnake>());

							GameSnake tGameSnake = newSnakeObj1.GetComponent<GameSnake> ();
							tGameSnake.canvasObject = boardHolder.gameObject;
							tGameSnake.refWorld = curWorldType;
							tGameSnake.createSnake (tGameTileScript, tSnakeIDStr, tSnakeLengthStr, tTilePos, effectScaleRatio);
						}

						// different mechanism
						switch (tDataInMech) {
							case "Anchor":
								// The anchor label is snake length minus step No. Both fields must
								// parse as integers or int.Parse throws and the level check stops.
								int tAnswerValueForAnchor = int.Parse (tSnakeLengthStr) - int.Parse (tStepNoStr);

								tGameTileScript.tileContentType = TileContentType.Anchor;
								tGameTileScript.anchorValue = tAnswerValueForAnchor;
								tGameTileScript.changeLabel (tAnswerValueForAnchor.ToString());
								break;
							case "ArrowUp":
								tGameTileScript.tileContentType = TileContentType.Arrow;
								tGameTileScript.arrowDir = Vector2.up;
								tGameTileScript.changeLabel (string.Empty);
								break;

							case "ArrowDown":
								tGameTileScript.tileContentType = TileContentType.Arrow;
								tGameTileScript.arrowDir = Vector2.down;
								tGameTileScript.changeLabel (string.Empty);
								break;

							case "ArrowLeft":
								tGameTileScript.tileContentType = TileContentType.Arrow;
								tGameTileScript.arrowDir = Vector2.left;
								tGameTileScript.changeLabel (string.Empty);
								break;

							case "ArrowRight":
								tGameTileScript.tileContentType = TileContentType.Arrow;
								tGameTileScript.arrowDir = Vector2.right;
								tGameTileScript.changeLabel (string.Empty);
								break;

							case "Key":
								tGameTileScript.tileContentType = TileContentType.Key;
								tGameTileScript.changeLabel (string.Empty);
								break;

							case "Lock":
								tGameTileScript.tileContentType = TileContentType.TileLock;
								tGameTileScript.changeLabel (string.Empty);
								break;
							case "Cross":
								tGameTileScript.tileContentType = TileContentType.TileCross;
								tGameTileScript.changeLabel (string.Empty);
								break;
							case "Box":
								tGameTileScript.tileContentType = TileContentType.TileBox;
								tGameTileScript.changeLabel (string.Empty);
								break;
							default:
								// nothing.
								break;
						}

						// Runs after the content type, arrow direction and label are set, so the
						// visual reflects the final mechanism.
						tGameTileScript.setupTileVisual ();

						tTileList.Add (tGameTileScript);
					}
				}
			}
		}

		for (int i = 0 ; i < tSnakeList.Count ; i++) {
			GameSnake tGameSnake = tSnakeList[i];

			List<GameTile> tSameSnakeAnsTiles = new List<GameTile> ();

			// The outer loop runs over step j from 0 to maxLength inclusive, so each snake's group
			// lists its answer tiles in step order. The key-before-lock check below depends on
			// this order.
			for (int j = 0 ; j < tGameSnake.maxLength + 1 ; j++) {
				foreach (GameTile tGameTile in tTileList) {
					if (tGameTile.checkAnswerForSnake (tGameSnake.snakeID, j)) {
						tSameSnakeAnsTiles.Add (tGameTile);
					}
				}
			}

			tAnsTileGroupList.Add (tSameSnakeAnsTiles);
		}

		// Three sorts by answer length, then groups without a key before those with one, then
		// groups without a lock before those with one. List.Sort is not stable, so only the last
		// comparison is certain in the final order.
		tAnsTileGroupList.Sort((List<GameTile> tileList1, List<GameTile> tileList2) => tileList1[0].ansSnakeLength1.CompareTo(tileList2[0].ansSnakeLength1));
		tAnsTileGroupList.Sort((List<GameTile> tileList1, List<GameTile> tileList2) => {
			bool tileList1HasKey = false;
			bool tileList2HasKey = false;
			foreach (GameTile tTile in tileList1) {
				if (tTile.ansInMech == "Key") tileList1HasKey = true;
			}
			foreach (GameTile tTile in tileList2) {
				if (tTile.ansInMech == "Key") tileList2HasKey = true;
			}
			return tileList1HasKey.CompareTo(tileList2HasKey);
		});

		tAnsTileGroupList.Sort((List<GameTile> tileList1, List<GameTile> tileList2) => {
			bool tileList1HasLock = false;
			bool tileList2HasLock = false;
			foreach (GameTile tTile in tileList1) {
				if (tTile.ansInMech == "Lock") tileList1HasLock = true;
			}
			foreach (GameTile tTile in tileList2) {
				if (tTile.ansInMech == "Lock") tileList2HasLock = true;
			}
			return tileList1HasLock.CompareTo(tileList2HasLock);
		});

		// Check key lock before it.
		foreach (List<GameTile> ansTileGroup in tAnsTileGroupList) {
			bool encounterKey = false;
			bool encounterLock = false;
			for (int i = 0 ; i < ansTileGroup.Count ; i++) {
				GameTile tAnsTile = ansTileGroup [i];
				// Reports a Key tile that comes after a Lock tile in the same snake's step order.
				// For example, a Lock at step 2 and a Key at step 4 add one entry, and each such
				// Key adds its own entry.
				if (tAnsTile.ansInMech == "Lock")  encounterLock = true;
				if (tAnsTile.ansInMech == "Key") {
					if (encounterLock) { 	// Key is in the back of Lock.
						string tStr = curWorldType.ToString () + "#" + curLevelNo + "# LockKey#";
						problemsWorldLevelIDs.Add (tStr);
					}
					encounterKey = true;
				}
			}
		}

		int keyBackLockNum = 0;
		// Counts the snakes whose answer path passes both a Key and a Lock. More than one such
		// snake in a level is reported as a separate problem.
		foreach (List<GameTile> ansTileGroup in tAnsTileGroupList) {
			bool encounterKey = false;
			bool encounterLock = false;
			for (int i = 0 ; i < ansTileGroup.Count ; i++) {
				GameTile tAnsTile = ansTileGroup [i];
				if (tAnsTile.ansInMech == "Lock")  encounterLock = true;
				if (tAnsTile.ansInMech == "Key") encounterKey = true;
			}
			if (encounterKey && encounterLock)
				keyBackLockNum++;
		}

		if (keyBackLockNum > 1) {
			string tStr = curWorldType.ToString () + " - " + curLevelNo + "# 2 SnakeKeyLock#";
			problemsWorldLevelIDs.Add (tStr);
		}
	}

	void triggerCheckWorldLevelDataNow() {
		problemsWorldLevelIDs.Clear ();
		StartCoroutine (loopWorldLevelDataCoroutine ());
	}

	/// <summary>
	/// Visits levels 1 to 40 of each world in turn by incrementing the enum's integer value. It
	/// stops right after World10 level 40 has been checked.
	/// </summary>
	private IEnumerator loopWorldLevelDataCoroutine() {
		bool isDone = false;

		int tWorldNo = (int)WorldType.World1;
		int tLevelNo = 1;

		int willCheckWorldNo = (int)WorldType.World10;
		int willCheckLevelNo = 40;

		while (!isDone) {
			curWorldType = (WorldType)tWorldNo;
			curLevelNo = tLevelNo;

			// Waits for the nested coroutine to finish, so levels are checked strictly one after
			// another with at least one frame between them.
			yield return StartCoroutine( checkCurWorldLevelDataCoroutine() );

			if (tWorldNo == willCheckWorldNo && tLevelNo == willCheckLevelNo) {
				isDone = true;
			} else {
				tLevelNo++;
				if (tLevelNo > 40) {
					tWorldNo++;
					tLevelNo = 1;
				}
			}
		}

		// Waits one more frame after the last level before the results are printed.
		yield return null;
		printProblemWorldLevel ();
	}

	private IEnumerator checkCurWorldLevelDataCoroutine() {
		checkCurWorldLevelData ();

		// The frame yield lets the destroyed board clear before the progress label changes and
		// before the next level is built.
		yield return null;

		progressText.text = curWorldType + " - " + curLevelNo;
	}

	/// <summary>
	/// Logs the problem count, then writes every entry, one per line, into resultText. An empty
	/// list clears the text.
	/// </summary>
	private void printProblemWorldLevel() {
		Debug.Log ("Count:" + problemsWorldLevelIDs.Count);
		string result = string.Empty;
		foreach (string tStr in problemsWorldLevelIDs) {
			Debug.Log ("tStr:" + tStr);
			result += string.Format (tStr + "\n");
		}
		resultText.text = result;
	}

	/// <summary>
	/// Entry point for a run: it resets the problem list and starts the loop over all levels.
	/// </summary>
	public void startButtonClicked() {
		Debug.Log ("startButtonClicked");

		triggerCheckWorldLevelDataNow ();
	}
}
