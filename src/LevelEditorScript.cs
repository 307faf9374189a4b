/*
 * Runs an in-game level editor on a grid of tiles and six coloured snakes, and saves each map into
 * LevelManager. showEditorWithLevelNo rebuilds the board from a level's JSON rows under one
 * BoardHolder, or calls createBoard for a blank grid sized from stored row and column values.
 * Update turns mouse and first-touch input into world points and tile hits. With a snake selected,
 * presses and drags extend or cut that snake under the adjacency, arrow, wall and content rules in
 * isSnakeValidMove; with a mechanic selected, the release sets the touched tile's content.
 * createDataString writes the board back row by row, and the capture coroutines save, rebuild,
 * wait for the frame to render and grab the board's screen rectangle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelEditorScript : MonoBehaviour {

	/// <summary>
	/// Level number used both as the save key in createDataString and as the image id passed to
	/// grabMiddleScreen.
	/// </summary>
	int editLevelNo;
	/// <summary>
	/// Outer list is rows (index j, the tile's y), inner list is columns (index k, the tile's x),
	/// in the order the tiles were built.
	/// </summary>
	List<List<Tile>> boardTiles;
	/// <summary>
	/// Always six snakes once a board exists; index 0 to 5 matches IDs A to F in
	/// showEditorWithLevelNo and selectSnakeWithString.
	/// </summary>
	public List<Snake> snakes;
	/// <summary>
	/// Tile under the pointer at the last input event, or null when the pointer is off the board;
	/// touchEnded applies mechanics to it.
	/// </summary>
	Tile currentTile;
	/// <summary>
	/// Selecting a snake clears currentMechanic and selecting a mechanic sets this to null, so only
	/// one editing mode is active at a time.
	/// </summary>
	Snake currentSnake;
	string currentEditingSnake = string.Empty;
	public InputField colField;
	public InputField rowField;
	public Button backBtn;
	public Button saveBtn;
	public GameObject editingMapLblObject;
	public GameObject selectionLblObject;
	/// <summary>
	/// Running total from mechanicButtonClicked, never below zero.
	/// </summary>
	int mechValue;
	string currentMechanic = string.Empty;
	public int col;
	public int row;
	/// <summary>
	/// Set only once a board has been built; Update ignores all input until then.
	/// </summary>
	bool canTouch;
	Transform boardHolder;
	/// <summary>
	/// Screen-space outer corners of the top-left and bottom-right tiles, recorded while tiles are
	/// placed and combined into mapCaptureRect.
	/// </summary>
	Vector3 capOnScreenPosLT = Vector3.zero;
	Vector3 capOnScreenPosRB = Vector3.zero;
	Rect mapCaptureRect;

	static Dictionary<string, int> lookupTable;
	void Awake(){
	}

	// Use this for initialization
	void Start () {
		// Saving goes through a coroutine because the capture must wait until the rebuilt board
		// has been rendered.
		saveBtn.onClick.AddListener(()=>{
			StartCoroutine(resetLevelAndcaptureMapAndQuit());
		});
		backBtn.onClick.AddListener(()=>{
			GameObject.Find("AppController").GetComponent<AppController>().backButtonClicked();
			quitEditorView();
		});
		
	}

	/// <summary>
	/// The board is saved first, so the reload shows exactly what was saved. The end-of-frame wait
	/// lets the new tiles render before grabMiddleScreen reads the screen, and the second wait lets
	/// the grab finish before the board is torn down.
	/// </summary>
	IEnumerator resetLevelAndcaptureMapAndQuit(){
		//be sure to save first
		createDataString();
		//recreate the level
		showEditorWithLevelNo(editLevelNo);
		yield return new WaitForEndOfFrame();
		Camera.main.GetComponent<CameraScript>().grabMiddleScreen(editLevelNo,mapCaptureRect);
		yield return new WaitForEndOfFrame();
		GameObject.Find("AppController").GetComponent<AppController>().showEditorMenuView();
		quitEditorView();
	}

	public void captureAllMapImages(){
		StartCoroutine(captureAllMapAndQuit());
	}

	/// <summary>
	/// Captures each stored map in turn; yielding on the nested coroutine makes each map finish
	/// rendering and capturing before the next is loaded.
	/// </summary>
	IEnumerator captureAllMapAndQuit(){
		foreach(string mapName in LevelManager.instance.getAllMapNames()){
			// The level number is what int.Parse gets from the name after removeString("map"); a
			// remainder that is not an integer makes int.Parse throw and stops the loop.
			yield return StartCoroutine(captureCurrentMap(int.Parse(mapName.removeString("map"))));
		}

		GameObject.Find("AppController").GetComponent<AppController>().showEditorMenuView();
		quitEditorView();
	}

	/// <summary>
	/// Saves the board currently shown under the old editLevelNo before loading levelNo, which also
	/// moves editLevelNo to levelNo for the grab.
	/// </summary>
	IEnumerator captureCurrentMap(int levelNo){
		createDataString();
		yield return new WaitForEndOfFrame();
		showEditorWithLevelNo(levelNo);
		yield return new WaitForEndOfFrame();
		Camera.main.GetComponent<CameraScript>().grabMiddleScreen(editLevelNo,mapCaptureRect);
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Resets the labels, destroys any previous board, then builds either the stored level or, when
	/// getLvDataArray returns null, a blank board through createBoard.
	/// </summary>
	public void showEditorWithLevelNo(int levelNo){
		editLevelNo = levelNo;
		Text textLabel = editingMapLblObject.GetComponent<Text>();
		textLabel.text = "map " + editLevelNo;
		Text selectionLabel = selectionLblObject.GetComponent<Text>();
		selectionLabel.text = "-";

		JSONArray jsonData = LevelManager.instance.getLvDataArray(levelNo.ToString());
		clearBoard();
		if(jsonData != null){
			boardHolder = new GameObject("BoardHolder").transform;
			boardHolder.position = Vector3.zero;
			boardTiles = new List<List<Tile>>();
			snakes = new List<Snake>();

			int longestSide = 0;
			//recreate the snakes
			for(int i = 0 ; i < 6 ; i ++){
				// Snakes are created before the tiles so that each tile can be attached to its
				// snake as soon as its data string is applied.
				GameObject newSnakeObject  = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/Snake"));
				newSnakeObject.transform.parent = boardHolder;
				Snake snake = newSnakeObject.GetComponent<Snake>();
				snakes.Add(snake);
				newSnakeObject.name = "snakeName_" + i;
				switch (i) {
				case 0:
					snake.snakeID = "A";
					snake.color = Color.red;
					break;
				case 1:
					snake.snakeID = "B";
					snake.color = Color.green;
					break;
				case 2:
					snake.snakeID = "C";
					snake.color = Color.blue;
					break;
				case 3:
					snake.snakeID = "D";
					snake.color = Color.yellow;
					break;
				case 4:
					snake.snakeID = "E";
					snake.color = Color.cyan;
					break;
				case 5:
					snake.snakeID = "F";
					snake.color = Color.magenta;
					break;
					
				default:
					break;
				}

			}
			canTouch = true;
			if(jsonData != null){
				// row becomes the number of JSON rows; col ends up as the length of the last
				// non-null row.
				int newRow = jsonData.Count;
				if(newRow > longestSide){
					longestSide = newRow;
				}
				row = newRow;
				for(int j = 0 ; j < newRow ; j++){
					List<Tile> newRowList = new List<Tile>();
					JSONArray colArray = jsonData[j].AsArray;
					if(colArray != null){
						int newCol = colArray.Count;
						if(newCol > longestSide){
							longestSide = newCol;
						}
						col = newCol;

						for(int k = 0 ; k < newCol ; k ++){
							string dataString = colArray[k].Value;

							float totalLength = Camera.main.orthographicSize * 2.0f * Camera.main.aspect * 0.9f;
							// longestSide is the largest row or column count seen so far, so tiles
							// are sized to fit the longer side. For example, orthographicSize 5
							// and aspect 0.5625 give totalLength 5 * 2 * 0.5625 * 0.9 = 5.0625,
							// and 5 columns give eachLength 1.0125.
							float eachLength = totalLength/longestSide;
							
							GameObject newTileObject = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/Tile"));
							
							Bounds thisSpriteBound = newTileObject.GetComponent<SpriteRenderer>().sprite.bounds;
							
							// Centres the grid on the origin with row 0 at the top. With 5 columns
							// and 5 rows, k = 0 gives 0 - 2.5 + 0.5 = -2 and j = 0 gives 2.5 - 0 -
							// 0.5 = 2, so the first tile sits two tile lengths left of and above
							// the centre.
							newTileObject.transform.position = new Vector3(eachLength * (k - newCol/2.0f + 0.5f),eachLength * (newRow/2.0f - j - 0.5f) , 0.0f);
							// extents.x is half the sprite's width, so this scale makes the tile
							// 0.9 * eachLength wide, leaving a 10% gap between tiles; both axes
							// use the x extent.
							newTileObject.transform.localScale = new Vector3(0.9f * eachLength/2.0f/thisSpriteBound.extents.x, 0.9f * eachLength/2.0f/thisSpriteBound.extents.x, 1.0f);
							newTileObject.transform.SetParent(boardHolder);
							newTileObject.name = "tile_" + k + "_" + j;
							GameObject tileCanvasObj = newTileObject.transform.Find ("TileCanvas").gameObject;
							tileCanvasObj.name = "tileLbl_" + k + "_" + j;
							GameObject textObj = tileCanvasObj.transform.Find("TileLabel").gameObject;
							Tile newTile = newTileObject.GetComponent<Tile>();
							newTile.textLabel = textObj.GetComponent<Text>();
							newTile.x = k;
							newTile.y = j;
							
							// Fills content, edge and the snakeID and stepNo slots from the stored
							// string; the snake matching below depends on those values.
							TileHelper.setupTileWithDataString(newTile,dataString);

							if(k == 0 & j == 0){
								// Outer top-left corner of tile (0,0): half a tile left and up
								// from its centre.
								Vector3 tileLT = new Vector3(newTileObject.transform.position.x - eachLength/2.0f, newTileObject.transform.position.y + eachLength/2.0f, newTileObject.transform.position.z);
								capOnScreenPosLT = Camera.main.WorldToScreenPoint(tileLT);
								Debug.Log("tileLTPos:" + capOnScreenPosLT);	
							}
							// The single & evaluates both sides; the result matches &&, since both
							// operands are plain comparisons.
							if(k == newCol - 1 & j == newRow - 1){
								Vector3 tileRB = new Vector3(newTileObject.transform.position.x + eachLength/2.0f, newTileObject.transform.position.y - eachLength/2.0f, newTileObject.transform.position.z);
								capOnScreenPosRB = Camera.main.WorldToScreenPoint(tileRB);
								Debug.Log("tileRBPos:" + capOnScreenPosRB);	
							}

							Snake sp = null;
							// A tile joins the snake named in snakeID1, or otherwise the one in
							// snakeID2; step number 0 in the matching slot makes it that snake's
							// head.
							foreach (var snake in snakes) {
								if(newTile.snakeID1 == snake.snakeID){
									sp = snake;
									if(sp != null){
										if(sp.tiles.Contains(newTile) == false){	
											sp.tiles.Add(newTile);	
										}				
										if(newTile.stepNo1 == 0){
											sp.headTile = newTile;
											
										}
									}
									
								}
								else if(newTile.snakeID2 == snake.snakeID){
									sp = snake;
									if(sp != null){
										if(sp.tiles.Contains(newTile) == false){	
											sp.tiles.Add(newTile);	
										}
										if(newTile.stepNo2 == 0){
											sp.headTile = newTile;							
										}
									}
									
								}
							}

							newRowList.Add(newTile);
						}
						boardTiles.Add(newRowList);

					}
				}
			}
			
			// WorldToScreenPoint measures y upward from the bottom of the screen, so the
			// bottom-right corner gives the rect's y. For example, LT (100, 900) and RB (980, 20)
			// give Rect(100, 20, 880, 880).
			float x  = capOnScreenPosLT.x;
			float y  = capOnScreenPosRB.y;
			float width = Math.Abs(capOnScreenPosRB.x - capOnScreenPosLT.x);
			float height = Mathf.Abs(capOnScreenPosLT.y - capOnScreenPosRB.y);
			mapCaptureRect = new Rect(x,y,width,height);

			//sort the tiles so that draw can be correct
			foreach (var snake in snakes) {
				//sort with the stepNb
				snake.tiles.Sort(delegate(Tile tile1, Tile tile2) {
					
					// Each tile is ordered by the step number in the slot that belongs to this
					// snake: stepNo1 when snakeID1 matches, otherwise stepNo2. This puts a shared
					// crossing tile at the right place in both snakes.
					int snake1No = 0;
					int snake2No = 0;
					if(tile1.snakeID1 == snake.snakeID){
						snake1No = 0;
					}else{
						snake1No = 1;
					}
					if(tile2.snakeID1 == snake.snakeID){
						snake2No = 0;
					}else{
						snake2No = 1;
					}
					
					int thisStepNo = 0;
					int nextStepNo = 0 ;
					
					if(snake1No == 0){
						thisStepNo = tile1.stepNo1;
					}else{
						thisStepNo = tile1.stepNo2;
					}
					
					if(snake2No == 0){
						nextStepNo = tile2.stepNo1;
					}else{
						nextStepNo = tile2.stepNo2;
					}
					
					
					if(thisStepNo > nextStepNo){
						return 1;
					}else if(thisStepNo < nextStepNo){
						return -1;
					}else{
						return 0;
					}
					
				});
				// Drawing is done only after sorting, because the body is drawn in tile order from
				// the head.
				snake.editModeDrawSnakeBody();

			}

		}else{
			createBoard();

		}

	}
	public void quitEditorView(){
		clearBoard();

	}

	/// <summary>
	/// Destroys everything the board owns and empties the lists, but keeps the list objects; Unity
	/// carries out Destroy calls at the end of the frame.
	/// </summary>
	void clearBoard(){
		if(boardHolder != null){
			foreach (Transform child in boardHolder.transform) {
				GameObject.Destroy(child.gameObject);
			}
			GameObject.Destroy(boardHolder.gameObject);
		}

		//remove old tilesObj
		if (boardTiles != null) {
			foreach(List<Tile> tileRows in boardTiles){
				foreach(Tile tileObj in tileRows){
					GameObject.Destroy(tileObj.gameObject);
				}
				
			}
			boardTiles.Clear();
		}
		if (snakes != null) {
			foreach(Snake snakeObj in snakes){
				GameObject.Destroy(snakeObj.gameObject);
				
			}
			snakes.Clear();
		}
	}

	/// <summary>
	/// Builds a blank board of white tiles; unlike a loaded level, its snakes get no ID or colour
	/// until selectSnakeWithString is called.
	/// </summary>
	void createBoard(){
		boardHolder = new GameObject("BoardHolder").transform;
		boardHolder.position = Vector3.zero;
		boardHolder.transform.parent = gameObject.transform;
		boardTiles = new List<List<Tile>>();
		snakes = new List<Snake>();

		int longestSide = 0;
		//reset the snakes
		for(int i = 0 ; i < 6 ; i ++){
			GameObject newSnakeObject  = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/Snake"));
			Snake snake = newSnakeObject.GetComponent<Snake>();
			snakes.Add(snake);
			newSnakeObject.name = "snakeName_" + i;
			newSnakeObject.transform.parent = boardHolder;
		}

		//recreate the new board
		row = StorageHelper.getIntForKey("kEditRowKey");
		col = StorageHelper.getIntForKey("kEditColKey");
		// Either side zero or negative falls back to a 5 by 5 grid, for example after a negative
		// number is typed into a size field.
		if(row <= 0 || col <= 0){
			row = 5;
			col = 5;
		}
		if(row > col){
			longestSide = row;
		}else{
			longestSide = col;
		}
		canTouch = true;

		for(int j = 0 ; j < row ; j++){
			List<Tile> newRowList = new List<Tile>();
			for(int k = 0 ; k < col ; k ++){
				
				
				// Same sizing and centring as in showEditorWithLevelNo; longestSide is fixed
				// before the loop here, so every tile has the same size.
				float totalLength = Camera.main.orthographicSize * 2.0f * Camera.main.aspect * 0.9f;
				float eachLength = totalLength/longestSide;
				
				GameObject newTileObject = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/Tile"));
				
				Bounds thisSpriteBound = newTileObject.GetComponent<SpriteRenderer>().sprite.bounds;
				
				newTileObject.transform.position = new Vector3(eachLength * (k - col/2.0f + 0.5f),eachLength * (row/2.0f - j - 0.5f) , 0.0f);
				newTileObject.transform.localScale = new Vector3(0.9f * eachLength/2.0f/thisSpriteBound.extents.x, 0.9f * eachLength/2.0f/thisSpriteBound.extents.x, 1.0f);
				newTileObject.transform.SetParent(boardHolder);
				newTileObject.name = "tile_" + k + "_" + j;

				if(k == 0 & j == 0){
					Vector3 tileLT = new Vector3(newTileObject.transform.position.x - eachLength/2.0f, newTileObject.transform.position.y + eachLength/2.0f, newTileObject.transform.position.z);
					capOnScreenPosLT = Camera.main.WorldToScreenPoint(tileLT);
					Debug.Log("tileLTPos:" + capOnScreenPosLT);	
				}
				if(k == col - 1 & j == row - 1){
					Vector3 tileRB = new Vector3(newTileObject.transform.position.x + eachLength/2.0f, newTileObject.transform.position.y - eachLength/2.0f, newTileObject.transform.position.z);
					capOnScreenPosRB = Camera.main.WorldToScreenPoint(tileRB);
					Debug.Log("tileRBPos:" + capOnScreenPosRB);	
				}
				
				GameObject tileCanvasObj = newTileObject.transform.Find ("TileCanvas").gameObject;
				tileCanvasObj.name = "tileLbl_" + k + "_" + j;
				GameObject textObj = tileCanvasObj.transform.Find("TileLabel").gameObject;
				Tile newTile = newTileObject.GetComponent<Tile>();
				newTile.textLabel = textObj.GetComponent<Text>();
				newTile.x = k;
				newTile.y = j;
				newTile.changeTileColor(Color.white);
				newRowList.Add(newTile);
			}
			boardTiles.Add(newRowList);
		}

		float x  = capOnScreenPosLT.x;
		float y  = capOnScreenPosRB.y;
		float width = Math.Abs(capOnScreenPosRB.x - capOnScreenPosLT.x);
		float height = Mathf.Abs(capOnScreenPosLT.y - capOnScreenPosRB.y);
		mapCaptureRect = new Rect(x,y,width,height);

	}

	/// <summary>
	/// Empty input, or text that is not a number, is ignored.
	/// </summary>
	public void rowValueChanged(string arg0){
		int value;
		if(arg0.Length<= 0 || !int.TryParse(arg0, out value)){
			return;
		}
		this.row = value;
		StorageHelper.setIntForKey(this.row, "kEditRowKey");
		clearBoard();
		createBoard();
	}	
	
	/// <summary>
	/// Same as rowValueChanged but for the column count; a value of zero or less is stored, and
	/// createBoard then falls back to 5 by 5.
	/// </summary>
	public void colValueChanged(string arg0){
		int value;
		if(arg0.Length<= 0 || !int.TryParse(arg0, out value)){
			return;
		}
		this.col = value;
		StorageHelper.setIntForKey(this.col,"kEditColKey");
		clearBoard();
		createBoard();
	}

	/// <summary>
	/// Also reapplies the fixed colour for each letter, because snakes built by createBoard start
	/// without one.
	/// </summary>
	public void selectSnakeWithString(string snakeID){
		currentMechanic = string.Empty;
		currentEditingSnake = snakeID;

		Text selectionLabel = selectionLblObject.GetComponent<Text>();
		selectionLabel.text = snakeID;

		switch (currentEditingSnake ) {
		case "A":
			currentSnake = snakes[0];
			//setup snake with right color
			currentSnake.color = Color.red;
			break;
		case "B":
			currentSnake = snakes[1];
			//setup snake with right color
			currentSnake.color = Color.green;
			break;
		case "C":
			currentSnake = snakes[2];
			//setup snake with right color
			currentSnake.color = Color.blue;
			break;
		case "D":
			currentSnake = snakes[3];
			//setup snake with right color
			currentSnake.color = Color.yellow;
			break;
		case "E":
			currentSnake = snakes[4];
			//setup snake with right color
			currentSnake.color = Color.cyan;
			break;
		case "F":
			currentSnake = snakes[5];
			//setup snake with right color
			currentSnake.color = Color.magenta;
			break;
			
		// An ID outside A to F leaves currentSnake as it was, and the check below then writes that
		// string into its snakeID.
		default:
			break;
		}

		if(currentSnake != null){
			currentSnake.snakeID = currentEditingSnake;
		}
	}

	public void selectMechanicWithString(string mechID){
		currentSnake = null;
		currentMechanic = mechID;
		//update the label
		Text selectionLabel = selectionLblObject.GetComponent<Text>();
		selectionLabel.text = mechID;
		Debug.Log ("selected mech: " + mechID);
	}

	/// <summary>
	/// Adds the step value to the total and clamps it; for example a total of 0 and a value of -1
	/// stays 0.
	/// </summary>
	public void mechanicButtonClicked(int value){
		mechValue += value;
		if(mechValue < 0){
			mechValue = 0;
		}

		switch (currentMechanic) {
		case "Anchor" :
			Text selectionLabel = selectionLblObject.GetComponent<Text>();
			selectionLabel.text = "Anchor";
			break;
			
		default:
			break;
		}
	}

	// Update is called once per frame
	void Update () {
		// Mouse and touch are both polled. GetMouseButton is true on every held frame, so
		// touchMoved runs each frame even when the pointer is still.
		if(canTouch){
			
			
			if (Input.GetMouseButtonDown(0)) {
				
				// ScreenToWorldPoint on an orthographic camera gives the board-plane x and y; the
				// z part is dropped when passed as a Vector2.
				touchBegan(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			}
			if (Input.GetMouseButton(0)) {
				
				touchMoved(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			}
			
			if (Input.GetMouseButtonUp(0)) {
				
				touchEnded(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			}
			
			if (Input.touchCount > 0) {
				if(Input.GetTouch(0).phase == TouchPhase.Began){
					touchBegan(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
				}
				if(Input.GetTouch(0).phase == TouchPhase.Moved){
					touchMoved(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
				}
				if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled){
					touchEnded(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
				}
			}
			
		}

	}

	/// <summary>
	/// A press on a valid tile starts or extends the selected snake. A press on that snake's own
	/// body, except a crossing tile, cuts it at that tile.
	/// </summary>
	void touchBegan(Vector2 touchPos){
		currentTile = tileWithinPosition(touchPos);

		if(currentTile == null){
			return;
		}

		//snake create
		if(currentSnake != null){

			if(isSnakeValidMove(currentSnake,currentTile)){
				// A crossing tile can belong to two snakes: the first snake through fills slot 1
				// and the second fills slot 2. Its step number is the snake's tile count minus
				// one.
				if(currentTile.tileContentType == TileContentType.TileCross){
					currentSnake.editModeAddTileToSnake(currentTile);	
					if(currentTile.snakeID1 == string.Empty){
						currentTile.snakeID1 = currentSnake.snakeID;
						currentTile.stepNo1 = currentSnake.tiles.Count - 1;
						currentTile.changeLabel(currentTile.stepNo1.ToString());
					}else{
						currentTile.snakeID2 = currentSnake.snakeID;
						currentTile.stepNo2 = currentSnake.tiles.Count - 1;
						currentTile.changeLabel(currentTile.stepNo2.ToString());
					}

				}
				// For a normal tile this records the tile, colours it, and writes the next step
				// number into slot 1, so the head, the first tile added, gets 0.
				if(currentSnake.tiles.Contains(currentTile) == false){	
					currentSnake.tiles.Add(currentTile);						
					currentTile.changeTileColor(currentSnake.color);
					//mark the first snakeID which is true.
					currentTile.snakeID1 = currentSnake.snakeID;
					currentTile.stepNo1 = currentSnake.tiles.Count - 1;
					currentTile.changeLabel(currentTile.stepNo1.ToString());

				}
			}
			else if(isClickOnSnakeBody(currentSnake,currentTile)){
				Debug.Log("tap on snake");
				currentSnake.snakeEditBreakAtTile(currentTile);
			}
		}
	}

	/// <summary>
	/// Called on each held frame. Dragging back over the snake's own body cuts it there, except on
	/// portal tiles; dragging onto a valid tile extends the snake.
	/// </summary>
	void touchMoved(Vector2 touchPos){

		bool isCalculatedTouch = false;
		Tile previousTile = currentTile;
		currentTile = tileWithinPosition(touchPos);
		if(previousTile != currentTile){
			isCalculatedTouch = true;
		}
		if(currentTile == null){
			return;
		}

		//snake create

		if(currentSnake != null){
			//tilt back to break snake
			if(isClickOnSnakeBody(currentSnake,currentTile)){
				if(currentTile.tileEdgeType != TileEdgeType.Portal){
					currentSnake.snakeEditBreakAtTile(currentTile);
				}
			}else if(isSnakeValidMove(currentSnake,currentTile)){
				// A crossing tile is added only when the pointer has just entered it, since this
				// runs every frame while the button is held.
				if(isCalculatedTouch && currentTile.tileContentType == TileContentType.TileCross){
					currentSnake.editModeAddTileToSnake(currentTile);
					if(currentTile.snakeID1 == string.Empty){
						currentTile.snakeID1 = currentSnake.snakeID;
						currentTile.stepNo1 = currentSnake.tiles.Count - 1;
						currentTile.changeLabel(currentTile.stepNo1.ToString());
					}else{
						currentTile.snakeID2 = currentSnake.snakeID;
						currentTile.stepNo2 = currentSnake.tiles.Count - 1;
						currentTile.changeLabel(currentTile.stepNo2.ToString());
					}

				}
				if(currentSnake.tiles.Contains(currentTile) == false){	
					
					currentSnake.tiles.Add(currentTile);
					currentTile.changeTileColor(currentSnake.color);
					currentTile.snakeID1 = currentSnake.snakeID;
					currentTile.stepNo1 = currentSnake.tiles.Count - 1;
					currentTile.changeLabel(currentTile.stepNo1.ToString());


				}
				//step on portal
				if(currentTile.tileEdgeType == TileEdgeType.Portal){
					Debug.Log("Step on portal");
					Tile endPortalExitTile = null;
					// Searches the whole board for another portal tile; when there are several,
					// the last one found in row order becomes the exit.
					foreach (var tileRow in boardTiles) {
						foreach (var tile in tileRow) {
							if(tile.tileEdgeType == TileEdgeType.Portal && tile != currentTile){
								endPortalExitTile = tile;
								Debug.Log("Portal exit found: " + endPortalExitTile.name);
								
							}
						}
					}
					if(endPortalExitTile != null){
						endPortalExitTile.changeTileColor(currentSnake.color);
						currentSnake.editModeAddTileToSnake(endPortalExitTile);
					}
				}

			}
		}

	}

	/// <summary>
	/// A selected mechanic is applied to the tile under the pointer at release; releasing off the
	/// board leaves currentTile null and changes nothing.
	/// </summary>
	void touchEnded(Vector2 touchPos){
		if(currentMechanic.Length > 0 && currentTile != null){
			Debug.Log ("touch ended mech " + currentMechanic + " on tile: " + currentTile);
			switch (currentMechanic) {
			case "Empty":
				currentTile.tileContentType = TileContentType.Empty;
				currentTile.emptyTileColorAndLabel();
				break;
			case "Anchor":
				currentTile.tileContentType =TileContentType.Anchor;
				currentTile.changeLabel(string.Empty);
				break;
			case "ArrowUp":
				currentTile.tileContentType = TileContentType.Arrow;
				currentTile.arrowDir = Vector2.up;
				currentTile.changeLabel(string.Empty);
				break;
			case "ArrowDown":
				currentTile.tileContentType = TileContentType.Arrow;
				currentTile.arrowDir = Vector2.down;
				currentTile.changeLabel(string.Empty);
				break;
			case "ArrowLeft":
				currentTile.tileContentType = TileContentType.Arrow;
				currentTile.arrowDir = Vector2.left;
				currentTile.changeLabel(string.Empty);
				break;
			case "ArrowRight":
				currentTile.tileContentType = TileContentType.Arrow;
				currentTile.arrowDir = Vector2.right;
				currentTile.changeLabel(string.Empty);
				break;
			case "Key":
				currentTile.tileContentType =TileContentType.Key;
				currentTile.changeLabel(string.Empty);
				break;
			case "Lock":
				currentTile.tileContentType =TileContentType.TileLock;
				currentTile.changeLabel(string.Empty);
				break;
			case "Cross":
				currentTile.tileContentType =TileContentType.TileCross;
				currentTile.changeTileColor(Color.white);
				currentTile.changeLabel(string.Empty);
				break;
			case "Box":
				currentTile.tileContentType =TileContentType.TileBox;
				currentTile.changeTileColor(Color.white);
				currentTile.changeLabel(string.Empty);
				break;
			default:
				break;
			}
		}

		// A snake holding a single tile after the gesture is undone: the tile goes back to white
		// and unlabelled, and the snake has no head.
		if(currentSnake != null && currentSnake.tiles.Count == 1){
			foreach (var tile in currentSnake.tiles) {
				tile.changeTileColor(Color.white);
				tile.changeLabel(string.Empty);
				tile.stepNo1 = - 1;
				tile.snakeID1 = string.Empty;
			}
			currentSnake.tiles.Clear();
			currentSnake.headTile = null;
		}

	}

	/// <summary>
	/// Any available tile is valid for a snake with no head. Otherwise the tile must be an
	/// orthogonal neighbour of the head and must pass the arrow, wall and content checks.
	/// </summary>
	bool isSnakeValidMove(Snake snake, Tile tile){
		bool allowMove = false;
		if(tile != null && snake != null && tile.available){
			//init the snake
			if(snake.headTile == null){
				return true;
			}


			Vector2[] moveMentArray = {Vector2.up,Vector2.left,Vector2.right,Vector2.down};
			Vector2 headMove = Vector2.zero;
			foreach (var move in moveMentArray) {
				if((tile.x == (snake.headTile.x + move.x)) && (tile.y == (snake.headTile.y + move.y))){
					allowMove = true;
					headMove = move;

					// The grid's y index grows downward, so the direction is flipped into screen
					// terms. With the head at (2,2), the tile (2,3), one row lower on screen,
					// matches Vector2.up and becomes Vector2.down.
					Vector2 headDirFixed = headMove;
					if(headDirFixed == Vector2.up){
						headDirFixed = Vector2.down;
					}else if(headDirFixed == Vector2.down){
						headDirFixed = Vector2.up;
					}
					headMove = headDirFixed;

					//arrow section
					if(snake.headTile.tileContentType == TileContentType.Arrow){
						// A head on an arrow tile may only be left in the arrow's direction.
						if(!snake.headTile.arrowDir.Equals(headDirFixed)){
							allowMove = false;
						}

					}
					//wall section
					if(snake.headTile.tileEdgeType == TileEdgeType.Wall){
						//match the edge in the same direction !
						if(snake.headTile.edgeDir.Equals(headDirFixed)){
							allowMove = false;
						}
					}
				}
			}
			// Rejects a tile already held by any snake; this checks currentTile, which both
			// callers pass as tile.
			if(!isEmptyTile(currentTile)){
				allowMove = false;
			}


			//wall section
			if(tile.tileEdgeType == TileEdgeType.Wall){
				//opposte direction

				if(tile.edgeDir.Equals( new Vector2(headMove.x * -1 , headMove.y * -1))){
					allowMove = false;
				}
			}
			if(tile.tileContentType == TileContentType.Empty){
			}else if(tile.tileContentType == TileContentType.Anchor){
			}else if(tile.tileContentType == TileContentType.Arrow){
				// An arrow on the target that points back toward the head blocks entry.
				Vector2 dir = new Vector2(headMove.x * -1 , headMove.y * -1);
				if(tile.arrowDir.Equals(dir)){
					allowMove = false;
				}
			}else if(tile.tileContentType == TileContentType.Key){
			}else if(tile.tileContentType == TileContentType.TileLock){
			}else if(tile.tileContentType == TileContentType.TileCross){
				// A crossing tile is accepted whatever the checks above decided; a box tile is
				// always refused.
				allowMove = true;
			}else if(tile.tileContentType == TileContentType.TileBox){
				allowMove = false;
			}

		}

		return allowMove;
	}

	Tile tileWithinPosition(Vector2 pos){
		Tile tile = null;
		// A zero-direction Physics2D raycast works as a point test at pos, so only tiles whose
		// collider contains the point can be found. A hit on any other collider returns null.
		RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero);
		
		if(hit)
		{
			GameObject clickedObject = hit.transform.gameObject;
			
			foreach(var tileRow in boardTiles){
				foreach (var thisTile in tileRow) {
					if(thisTile.gameObject == clickedObject){
						tile = thisTile;
					}
				}
			}
			
		}
		return tile;
	}

	/// <summary>
	/// When several snakes hold the tile, the last one in the snakes list is returned.
	/// </summary>
	Snake snakeWithTile(Tile tile){
		Snake snake = null;
		foreach(var thisSnake in snakes){
			if(thisSnake.tiles.Contains(tile)){
				snake = thisSnake;
			}
		}
		return snake;
	}

	bool isClickOnSnakeHead(Snake snake,Tile tile){

		bool allowSnakeHeadMove = false;
		if(tile != null && snake != null && snake.headTile == tile){
			allowSnakeHeadMove = true;
		}
		return allowSnakeHeadMove;
	}

	/// <summary>
	/// Crossing tiles never count as body, so touching a crossing point does not cut either snake.
	/// </summary>
	bool isClickOnSnakeBody(Snake snake,Tile tile){
		bool allowBreakSnake = false;
		if(tile != null && snake != null){
			foreach (var snakeTile in snake.tiles) {
				if(snakeTile == tile && tile.tileContentType != TileContentType.TileCross){
					allowBreakSnake = true;
				}
			}
		}
		return allowBreakSnake;
	}

	bool isEmptyTile(Tile tile){
		bool isTheEmptyTile = true;
		foreach (var snake in snakes) {
			if(snake.tiles.Contains(tile)){
				isTheEmptyTile = false;
			}
		}
		return isTheEmptyTile;
	}

	/// <summary>
	/// Builds one JSON array per row of tile strings; in SimpleJSON, assigning to index -1 appends.
	/// Crossing tiles are written with both of their snakes, and all other tiles with the snake in
	/// slot 1 only.
	/// </summary>
	public void createDataString(){
		JSONArray allTilesDataArray = new JSONArray ();
		foreach (var tileRow in boardTiles) {
			JSONArray rowTileDataArray = new JSONArray ();
			foreach (var tile in tileRow) {
				Snake snake1 = null;
				Snake snake2 = null;
				foreach (var snake in snakes) {
					if(tile.snakeID1 == snake.snakeID){
						snake1 = snake;
					}
					if(tile.tileContentType == TileContentType.TileCross && tile.snakeID2 == snake.snakeID){
						snake2 = snake;
					}
				}
				string tileDataStr = string.Empty;
				if(tile.tileContentType == TileContentType.TileCross){
					tileDataStr = tile.getTileDataString(snake1,snake2);
				}else{
					tileDataStr = tile.getTileDataString(snake1);
				}
				rowTileDataArray[-1] = tileDataStr;
				Debug.Log("saved dataStr:" + tileDataStr);
			}
			allTilesDataArray[-1] = rowTileDataArray;
		} 
		//new save section
		int row = 0;		
		int col = 0;
		if(allTilesDataArray != null){
			row = allTilesDataArray.Count;
			for(int i = 0; i < row ; i ++){
				JSONArray rowArr = allTilesDataArray[i].AsArray;
				if(rowArr != null){					
					col = rowArr.Count;
				}
			}
		}
		JSONArray saveData =LevelDataHelper.levelDataArrayTrimEmptyEdge(allTilesDataArray);
		// The size is taken before trimming, so it records the full edited grid rather than the
		// trimmed one.
		LevelManager.instance.saveLevelToDataBase(editLevelNo.ToString(), saveData,new Vector2(col,row));
	}


}
