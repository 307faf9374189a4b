/*
 * Builds a grid puzzle board from level data and turns pointer input into snake and box moves.
 * createLevelNow clears the previous board, parses each cell string into a Tile prefab and spawns
 * a Snake for each cell that starts a path. Update then routes mouse and first-touch events to
 * touchBegan, touchMoved and touchEnded. These handlers share currentTile, currentSnake and
 * blockTile: touchBegan picks what is dragged, touchMoved extends or cuts the snake or slides the
 * box through isSnakeValidMove and isBoxValidMove, and touchEnded clears the snake selection.
 * After each snake step checkAllSnakes tests for completion, and a clear leads AnimateLevelClear
 * to build the next level number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelFactory : MonoBehaviour
{
	public GameObject mapDescObject;
	public GameObject canvasObject;
	/// <summary>
	/// Every tile of the current board in build order, row by row. Tile lookup and the portal
	/// search scan this list.
	/// </summary>
	public List<Tile> boardTiles;

	/// <summary>
	/// Level number last built. Restart rebuilds it, and a clear builds the one after it.
	/// </summary>
	private int currentLevel;

	/// <summary>
	/// Snakes spawned for the current board: one per cell whose step field is "0" and whose snake
	/// field is one of A to F.
	/// </summary>
	public List<Snake> snakes;

	/// <summary>
	/// Tile under the pointer on the latest input event. It is null when the pointer is off the
	/// board.
	/// </summary>
	private Tile currentTile;
	/// <summary>
	/// Snake chosen at touch start that drags extend. It is null when the touch began on neither a
	/// snake's head nor its body, and then isSnakeValidMove rejects every step.
	/// </summary>
	private Snake currentSnake;
	/// <summary>
	/// Tile holding the box being dragged. It moves with the box after each slide, and only
	/// touchBegan and createLevelNow reset it.
	/// </summary>
	private Tile blockTile;

	/// <summary>
	/// Gates all input in Update. It is false from a level clear until createLevelNow runs again.
	/// </summary>
	private bool canTouch;

	/// <summary>
	/// Parent transform for the tiles and snakes built by createLevelNow.
	/// </summary>
	private Transform boardHolder;

	public LevelFactory ()
	{}

	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		// Level 1 is built on start. Later levels follow through AnimateLevelClear.
		createLevelNow (1);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Mouse and first-touch events are both polled and feed the same three handlers. Screen
		// positions become world points for the raycast in tileWithinPosition.
		if (canTouch == true) {
			if (Input.GetMouseButtonDown (0)) {
				touchBegan (Camera.main.ScreenToWorldPoint (Input.mousePosition));
			}
			if (Input.GetMouseButton (0)) {
				touchMoved (Camera.main.ScreenToWorldPoint (Input.mousePosition));
			}
			if (Input.GetMouseButtonUp (0)) {
				touchEnded (Camera.main.ScreenToWorldPoint (Input.mousePosition));
			}

			if (Input.touchCount > 0) {
				if (Input.GetTouch(0).phase == TouchPhase.Began) {
					touchBegan(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
				}
				if (Input.GetTouch(0).phase == TouchPhase.Moved) {
					touchMoved(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
				}
				// A cancelled touch ends the drag the same way as a lifted finger.
				if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
					touchEnded(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
				}
			}
		}
	}
	
	/// <summary>
	/// Chooses what the drag acts on. Touching a snake's head selects it for extension, and
	/// touching its body cuts it back to that tile. Touching anything else leaves no snake
	/// selected. Separately, a touch on a box tile makes that box the one to drag.
	/// </summary>
	private void touchBegan(Vector2 touchPos) {
		currentTile = tileWithinPosition (touchPos);
		currentSnake = snakeWithTile (currentTile);
		if (currentTile == null) {
			return;
		}
		if (isClickOnSnakeHead (currentSnake, currentTile)) { //snake-head clicked
			//update tile color (snake head)
			currentTile.changeTileColor (currentSnake.color);
		} else if (isClickOnSnakeBody (currentSnake, currentTile)) { //snake-body clicked
			//remove all tiles after touched tile (break the snake)
			currentSnake.snakeBreakAtTile (currentTile);
		} else {
			// A tile that belongs to a snake but is neither its head nor a body tile is a
			// crossing, which isClickOnSnakeBody excludes. Such a touch leaves no snake selected,
			// so the drag cannot extend one from there.
			currentSnake = null;
		}

		// The box choice does not depend on the snake choice. A drag that starts anywhere other
		// than a box clears any earlier box.
		if (currentTile.tileContentType == TileContentType.TileBox) {
			blockTile = currentTile;
		} else {
			blockTile = null;
		}
	}

	/// <summary>
	/// Dragging back onto a body tile cuts the snake there, which is how a path is undone. An
	/// adjacent tile that passes isSnakeValidMove is painted and appended instead, and a box drag
	/// is handled afterwards on the same tile.
	/// </summary>
	private void touchMoved(Vector2 touchPos) {
		currentTile = tileWithinPosition (touchPos);
		if (currentTile == null) {
			return;
		}

		if (isClickOnSnakeBody (currentSnake, currentTile)) { //snake-body clicked
			// Portal tiles are never cut points, so a snake that has passed through a portal pair
			// is not broken when the pointer crosses one of them.
			if (currentTile.tileEdgeType != TileEdgeType.Portal) {
				currentSnake.snakeBreakAtTile (currentTile);
			}
		} else if (isSnakeValidMove(currentSnake, currentTile)) {
			//update tile color to snake color
			currentTile.changeTileColor(currentSnake.color);
			//add this tile into snake
			currentSnake.addTileToSnake(currentTile);
			//add another portal if this portal tile and connected with other portal
			if (currentTile.tileEdgeType == TileEdgeType.Portal) {
				Debug.Log("Step on portal");
				Tile exitTile = null;
				// The exit is the last Portal tile in boardTiles other than the entered one. With
				// more than two portals the earlier ones are passed over, and with a single portal
				// no jump happens.
				foreach (var t in boardTiles) {
					if (t.tileEdgeType == TileEdgeType.Portal &&
					    t != currentTile) {
						exitTile = t;
						Debug.Log ("Portal exit found: " + exitTile.name);
					}
				}
				// Both portal tiles join the snake in one move, entry first and exit second.
				if (exitTile != null) {
					exitTile.changeTileColor(currentSnake.color);
					currentSnake.addTileToSnake(exitTile);
				}
			}
			//final: check if all snake has done
			checkAllSnakes ();
		}

		// The box slides one tile per accepted step. The two tiles swap content types and are both
		// repainted white. blockTile then follows the box so the next step is checked from its new
		// place.
		if (blockTile != null) {
			if (isBoxValidMove(blockTile, currentTile)) {
				currentTile.tileContentType = TileContentType.TileBox;
				blockTile.tileContentType = TileContentType.Empty;
				currentTile.changeTileColor (Color.white);
				blockTile.changeTileColor (Color.white);
				blockTile = currentTile;
			}
		}
	}
	
	/// <summary>
	/// Only the tile and snake selection end here. blockTile stays set until the next touch start
	/// replaces it.
	/// </summary>
	private void touchEnded(Vector2 touchPos) {
		currentTile = null;
		currentSnake = null;
	}

	/// <summary>
	/// A zero-length 2D raycast returns the collider at the point. The hit object is then matched
	/// against boardTiles, so a collider that is not a board tile gives null.
	/// </summary>
	Tile tileWithinPosition(Vector2 pos) {
		Tile foundTile = null;
		RaycastHit2D hit = Physics2D.Raycast (pos, Vector2.zero);
		if (hit) {
			GameObject go = hit.transform.gameObject;
			foreach (var t in boardTiles) {
				if (t.gameObject == go) {
					foundTile = t;
				}
			}
		}
		return foundTile;
	}

	/// <summary>
	/// Returns the last snake in the list whose tiles contain the tile, or null when none do. At a
	/// crossing held by two snakes, the later snake wins.
	/// </summary>
	Snake snakeWithTile(Tile tile) {
		Snake foundSnake = null;
		foreach (var s in snakes) {
			if (s.tiles.Contains (tile)) {
				foundSnake = s;
			}
		}
		return foundSnake;
	}

	/// <summary>
	/// True only when both arguments are non-null and the tile is the snake's headTile.
	/// </summary>
	bool isClickOnSnakeHead(Snake snake, Tile tile) {
		bool snakeHeadClicked = false;
		if (tile != null && snake != null) {
			if (snake.headTile == tile) {
				snakeHeadClicked = true;
			}
		}
		return snakeHeadClicked;
	}

	/// <summary>
	/// True when the tile is one of the snake's tiles and is not a crossing, so crossings never act
	/// as cut points.
	/// </summary>
	bool isClickOnSnakeBody(Snake snake, Tile tile) {
		bool snakeBodyClicked = false;
		if (tile != null && snake != null) {
			foreach (var t in snake.tiles) {
				if (t == tile && tile.tileContentType != TileContentType.TileCross) {
					snakeBodyClicked = true;
				}
			}
		}
		return snakeBodyClicked;
	}

	/// <summary>
	/// validMove becomes true only when the tile is one of the four neighbours of the snake's head,
	/// and every later check can only set it false. As a result, any tile further away is always
	/// rejected. A snake whose currentLength is zero or below cannot grow.
	/// </summary>
	bool isSnakeValidMove(Snake snake, Tile tile) {
		bool validMove = false;

		if (tile == null || snake == null || !tile.available || snake.currentLength <= 0) {
			return validMove;
		}

		Vector2[] dirs = new Vector2[]{Vector2.up, Vector2.left, Vector2.right, Vector2.down};
		Vector2 travelDir = Vector2.zero;
		foreach (Vector2 dir in dirs) {
			if (tile.x == snake.headTile.x + dir.x && tile.y == snake.headTile.y + dir.y) { //this tile is within 1 step of current snake head
				validMove = true;
				travelDir = dir; //travelDir is this forward step direction
				// Grid y grows downward, because createLevelNow places row j lower on screen as j
				// rises. Up and down are therefore swapped to turn the grid step into the
				// on-screen direction that arrowDir and edgeDir use. Example: a head at (2,3) and
				// a tile at (2,4) match Vector2.up in grid terms, which gives travelDir
				// Vector2.down.
				if (travelDir.Equals(Vector2.up)) {
					travelDir = Vector2.down;
				} else if (travelDir.Equals(Vector2.down)) {
					travelDir = Vector2.up;
				}

				//check edge blocks	
				if (snake.headTile.tileContentType == TileContentType.Arrow) {
					// An arrow under the head lets the snake leave only in the arrow's direction.
					if (snake.headTile.arrowDir.Equals(travelDir) == false) {
						validMove = false;
					}
				}
				//exit snakeHead blocked by wall
				if (snake.headTile.tileEdgeType == TileEdgeType.Wall) {
					// A wall on the head's tile blocks leaving through that edge.
					if (snake.headTile.edgeDir.Equals(travelDir)) {
						validMove = false;
					}
				}
			}
		}

		//not if entering any walls; a crossing may already hold another snake
		if (tile.tileContentType != TileContentType.TileCross && isEmptyTile(currentTile) == false) {
			validMove = false;
		}
		//not if this tile is blocked by wall
		if (tile.tileEdgeType == TileEdgeType.Wall) {
			// A wall on the target blocks entry through the edge facing the head, which is the
			// reverse of travelDir.
			if (tile.edgeDir.Equals(new Vector2(travelDir.x * -1, travelDir.y * -1))) {
				validMove = false;
			}
		}

		//check game tile
		if (tile.tileContentType == TileContentType.Empty) { //Empty
			
		} else if (tile.tileContentType == TileContentType.Anchor) { //Anchor
			// An anchor can be entered only when currentLength minus one equals its value. For
			// example, an anchor of 3 needs a currentLength of 4.
			if (snake.currentLength - 1 != tile.anchorValue) {
				validMove = false;
			}
		} else if (tile.tileContentType == TileContentType.Arrow) { //Arrow
			Vector2 revertDir = new Vector2(travelDir.x * -1, travelDir.y * -1);
			// An arrow cannot be entered against its own direction.
			if (tile.arrowDir.Equals(revertDir)) {
				validMove = false;
			}
		} else if (tile.tileContentType == TileContentType.Key) { //Key
		} else if (tile.tileContentType == TileContentType.TileLock) { //Lock
			//if snake have key -> unlocked
			if (isPlayerHasKey() == false) {
				// A lock opens once any snake holds a key, not only the moving snake.
				validMove = false;
			}
		} else if (tile.tileContentType == TileContentType.TileCross) { //cross
			// A crossing takes at most two snakes, and only by a step the checks above allow.
			if (snakes.FindAll(s => s.tiles.Contains(tile)).Count >= 2) {
				validMove = false;
			}
		} else if (tile.tileContentType == TileContentType.TileBox) { //box
			// Snakes never enter a box tile. Boxes move only by being dragged.
			validMove = false;
		}

		return validMove;
	}

	/// <summary>
	/// Applies the snake step rules to a box moving from prevTile to nextTile, with the same
	/// adjacency test and the same up/down swap. Anchors and crossings place no limit on a box. A
	/// box still cannot enter another box, an arrow facing against it, or a lock while no snake
	/// holds a key.
	/// </summary>
	bool isBoxValidMove(Tile prevTile, Tile nextTile) {
		bool validMove = false;

		if (prevTile == null || nextTile == null || !nextTile.available) {
			return validMove;
		}
		
		Vector2[] dirs = new Vector2[]{Vector2.up, Vector2.left, Vector2.right, Vector2.down};
		Vector2 travelDir = Vector2.zero;
		foreach (Vector2 dir in dirs) {
			if (nextTile.x == prevTile.x + dir.x && nextTile.y == prevTile.y + dir.y) { //this tile is within 1 step of current snake head
				validMove = true;
				travelDir = dir; //travelDir is this forward step direction
				if (travelDir.Equals(Vector2.up)) {
					travelDir = Vector2.down;
				} else if (travelDir.Equals(Vector2.down)) {
					travelDir = Vector2.up;
				}
				
				//check edge blocks	
				if (prevTile.tileContentType == TileContentType.Arrow) {
					if (prevTile.arrowDir.Equals(travelDir) == false) {
						validMove = false;
					}
				}
				//exit snakeHead blocked by wall
				if (prevTile.tileEdgeType == TileEdgeType.Wall) {
					if (prevTile.edgeDir.Equals(travelDir)) {
						validMove = false;
					}
				}
			}
		}
		
		//not if entering any walls
		if (isEmptyTile(currentTile) == false) {
			validMove = false;
		}
		//not if this tile is blocked by wall
		if (nextTile.tileEdgeType == TileEdgeType.Wall) {
			if (nextTile.edgeDir.Equals(new Vector2(travelDir.x * -1, travelDir.y * -1))) {
				validMove = false;
			}
		}
		
		//check game tile
		if (nextTile.tileContentType == TileContentType.Empty) { //Empty
			
		} else if (nextTile.tileContentType == TileContentType.Anchor) { //Anchor
		} else if (nextTile.tileContentType == TileContentType.Arrow) { //Arrow
			Vector2 revertDir = new Vector2(travelDir.x * -1, travelDir.y * -1);
			if (nextTile.arrowDir.Equals(revertDir)) {
				validMove = false;
			}
		} else if (nextTile.tileContentType == TileContentType.Key) { //Key
		} else if (nextTile.tileContentType == TileContentType.TileLock) { //Lock
			//if snake have key -> unlocked
			if (isPlayerHasKey() == false) {
				validMove = false;
			}
		} else if (nextTile.tileContentType == TileContentType.TileCross) { //cross
			// As for snakes, a crossing takes a box only by a step the checks above allow.
		} else if (nextTile.tileContentType == TileContentType.TileBox) { //box
			validMove = false;
		}
		
		return validMove;
	}

	/// <summary>
	/// True when no snake's tile list holds the tile, which includes the case of an empty snakes
	/// list.
	/// </summary>
	bool isEmptyTile (Tile tile) {
		bool isEmpty = true;
		foreach (var s in snakes) {
			if (s.tiles.Contains(tile)) {
				isEmpty = false;
			}
		}
		return isEmpty;
	}

	/// <summary>
	/// True if any snake has hasKey set. The lock check shares one key across all snakes.
	/// </summary>
	bool isPlayerHasKey() {
		bool hasKey = false;
		foreach (var s in snakes) {
			if (s.hasKey) {
				hasKey = true;
			}
		}
		return hasKey;
	}

	/// <summary>
	/// The level counts as cleared when every snake's currentLength has reached zero or below.
	/// </summary>
	void checkAllSnakes() {
		bool allSnakesDone = true;
		foreach (var s in snakes) {
			if (s.currentLength > 0) {
				allSnakesDone = false;
			}
		}
		if (allSnakesDone) {
			//trigger done -> create a UI overlay as prefab + put in this script as public
			GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/GameEndCanvas"));
			go.transform.position = this.gameObject.transform.position;
			// The overlay gets this exact name so that AnimateLevelClear can find and destroy it
			// by name.
			go.name = "GameEndCanvas";
			GameObject textObject = go.transform.Find("GameEndText").gameObject;
			Text text = textObject.GetComponent<Text>();
			text.text = "Clear!!";
			text.color = Color.HSVToRGB(0,0,1);
			// Input stays off until the next level is built, so no moves land during the delay.
			canTouch = false;

			StartCoroutine(AnimateLevelClear(1.0f));
		}
	}

	/// <summary>
	/// After the delay the overlay is removed and the next level number is built. createLevelNow
	/// turns input back on.
	/// </summary>
	IEnumerator AnimateLevelClear(float time) {
		yield return new WaitForSeconds(time);
		GameObject removeObj = GameObject.Find("GameEndCanvas").gameObject;
		Destroy (removeObj);

		//load next level
		currentLevel += 1;
		createLevelNow (currentLevel);
	}

	/// <summary>
	/// Destroys every tile and snake object and empties both lists. It then removes any scene
	/// object whose name starts with tileLbl_, the prefix createLevelNow gives each tile's label
	/// canvas. Unity's Destroy takes effect at the end of the frame, so the old objects remain
	/// present until then.
	/// </summary>
	public void clearLevel () {

		foreach(Tile t in boardTiles) {
			Destroy (t.gameObject);
		}
		boardTiles.Clear ();
		
		foreach (var s in snakes) {
			Destroy(s.gameObject);
		}
		snakes.Clear ();

		//remove all UI items (that are made from this factory)
		foreach(GameObject go in FindObjectsOfType(typeof(GameObject)) as GameObject[]) {
			if (go.name.StartsWith("tileLbl_")) {
				Destroy(go);
			}
		}
	}

	/// <summary>
	/// Rebuilds the board for levelNo. It resets the selection state and lists, reads the level as
	/// a JSON grid of rows and creates one tile per cell. When the level array or its trimmed form
	/// is null, the result is an empty board with input enabled.
	/// </summary>
	public void createLevelNow (int levelNo) {
		boardHolder = new GameObject ("BoardHolder").transform;
		boardHolder.transform.parent = this.gameObject.transform;

		//latest map desc
		Text mapDescText = mapDescObject.GetComponent<Text> ();
		mapDescText.text = "map " + levelNo;

		// clearLevel must run before the lists are replaced, because it reaches the previous
		// board's objects through them.
		clearLevel ();

		canTouch = true;
		boardTiles = new List<Tile> ();
		currentTile = null;
		snakes = new List<Snake> ();
		blockTile = null;

		this.currentLevel = levelNo;

		int maxWidth = 0;

		//load JSON level data
		SimpleJSON.JSONArray levelDataArray = Singleton<LevelManager>.instance.getLvDataArray(levelNo.ToString());
		if (levelDataArray != null) {
			SimpleJSON.JSONArray levelDataArrayTrimmed = LevelDataHelper.levelDataArrayTrimEmptyEdge(levelDataArray);

			//foreach tile data
			if (levelDataArrayTrimmed != null) {
				int rowCount = levelDataArrayTrimmed.Count;
				
				// maxWidth is the larger of the row count and the widest row read so far. Each
				// tile is sized from its value at the moment that tile is built.
				if (rowCount > maxWidth) maxWidth = rowCount;

				for (int j=0; j<rowCount; j++) {
					
					SimpleJSON.JSONArray rowData = levelDataArrayTrimmed[j].AsArray;
					if (rowData != null) {
						int colCount = rowData.Count;

						if (colCount > maxWidth) maxWidth = colCount;

						for (int i=0; i<colCount; i++) {
							string dataStr = rowData[i].Value;
							
							// Each cell string holds up to five '#'-separated fields: snake ID,
							// path number, step number, content type and an option. Missing
							// trailing fields stay empty, and fields past the fifth are ignored.
							// For a crossing, each of the first three fields holds a
							// comma-separated pair.
							string[] paramList = dataStr.Split ('#');
							
							string[] snakeIDParam = null;
							string[] pathNoParam = null;
							string[] stepNoParam = null;

							string snakeID = string.Empty;
							string snakeIDStr = string.Empty;
							string pathNoStr = string.Empty;
							string stepNoStr = string.Empty;
							string tileContentTypeStr = string.Empty;
							TileContentType tileContentType = TileContentType.Empty;
							string option1Param = string.Empty;
							string option2Param = string.Empty;
							
							for (int k = 0; k < paramList.Length; k++) {
								switch (k) {
								case 0: snakeIDParam = paramList [k].Split (','); snakeIDStr = paramList [k]; break;
								case 1: pathNoParam = paramList [k].Split (','); pathNoStr = paramList [k]; break;
								case 2: stepNoParam = paramList [k].Split (','); stepNoStr = paramList [k]; break;
								case 3: tileContentTypeStr = paramList [k]; break;
								case 4:
									option1Param = paramList[k];
									break;
								default: break;
								}
							}

							//create the tile (align bottom-center)
							float layoutSize = Camera.main.orthographicSize * 2 * Camera.main.aspect * 0.9f;
							float tileSize = layoutSize / maxWidth;

							GameObject boardTile = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/Tile"));
							SpriteRenderer tileRenderer = boardTile.GetComponent<SpriteRenderer>();
							Bounds tileBounds = tileRenderer.sprite.bounds;
							// Centres the grid on the origin. With three columns and tileSize 1, i
							// = 0, 1, 2 sit at x = -1, 0, 1. With four rows, j = 0 sits at y = 1.5
							// and j = 3 at y = -1.5.
							boardTile.transform.position = new Vector3 (tileSize * (i - colCount / 2.0f + 0.5f), tileSize * (rowCount / 2.0f - j - 0.5f), 0.0f);
							// Scales the sprite so its width is 90% of tileSize, which leaves gaps
							// between tiles. Both axes use the sprite's x extent.
							boardTile.transform.localScale = new Vector3 (0.9f * tileSize / 2.0f / tileBounds.extents.x, 0.9f * tileSize / 2.0f / tileBounds.extents.x, 1);
							boardTile.transform.SetParent(boardHolder);
							boardTile.name = "tile_" + i + "_" + j;

							//create the label for debugging (align bottom-center: no need as parent has the anchor point of that)
							GameObject labelCanvas = boardTile.transform.Find("TileCanvas").gameObject;
							// The tileLbl_ prefix is what clearLevel searches for.
							labelCanvas.name = "tileLbl_" + i + "_" + j;
							GameObject labelObj = labelCanvas.transform.Find("TileLabel").gameObject;
							
							Tile tileComponent = boardTile.GetComponent<Tile> ();
							tileComponent.textLabel = labelObj.GetComponent<Text> ();
							tileComponent.x = i;
							tileComponent.y = j;
							// The tile starts as Empty here. The switch below sets any specific
							// content type.
							tileComponent.tileContentType = tileContentType;

							// A crossing keeps only the first entry of each pair for snake
							// spawning and anchors.
							if (tileContentTypeStr == "Cross") {
								snakeIDStr = snakeIDParam[0];
								pathNoStr = pathNoParam[0];
								stepNoStr = stepNoParam[0];
							}

							// A cell with neither a snake ID nor a content type is marked
							// unavailable, and both move checks reject unavailable tiles.
							if (snakeIDStr == null || snakeIDStr == string.Empty) {
								if (tileContentTypeStr.Length == 0) {
									tileComponent.SetAvaliable(false);
								}
							}
							
							//representative snake
							if (snakeIDStr != string.Empty && stepNoStr == "0") {
								switch (snakeIDStr) {
									case "A":tileComponent.changeTileColor (Color.red);
										//create new snake
										GameObject newSnakeA = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/Snake"));
										newSnakeA.transform.parent = boardHolder;
										snakes.Add (newSnakeA.GetComponent<Snake> ());
										Snake boardSnakeA = newSnakeA.GetComponent<Snake> ();
										boardSnakeA.canvasObject = canvasObject;
										boardSnakeA.createSnake (tileComponent, snakeIDStr, pathNoStr);
									break;
									case "B":tileComponent.changeTileColor (Color.green);
										//create new snake
										GameObject newSnakeB = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/Snake"));
										newSnakeB.transform.parent = boardHolder;
										snakes.Add (newSnakeB.GetComponent<Snake> ());
										Snake boardSnakeB = newSnakeB.GetComponent<Snake> ();
										boardSnakeB.canvasObject = canvasObject;
										boardSnakeB.createSnake (tileComponent, snakeIDStr, pathNoStr);
									break;
									case "C":tileComponent.changeTileColor (Color.blue);
										//create new snake
										GameObject newSnakeC = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/Snake"));
										newSnakeC.transform.parent = boardHolder;
										snakes.Add (newSnakeC.GetComponent<Snake> ());
										Snake boardSnakeC = newSnakeC.GetComponent<Snake> ();
										boardSnakeC.canvasObject = canvasObject;
										boardSnakeC.createSnake (tileComponent, snakeIDStr, pathNoStr);
									break;
									case "D":tileComponent.changeTileColor (Color.yellow);
										//create new snake
										GameObject newSnakeD = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/Snake"));
										newSnakeD.transform.parent = boardHolder;
										snakes.Add (newSnakeD.GetComponent<Snake> ());
										Snake boardSnakeD = newSnakeD.GetComponent<Snake> ();
										boardSnakeD.canvasObject = canvasObject;
										boardSnakeD.createSnake (tileComponent, snakeIDStr, pathNoStr);
									break;
									case "E":tileComponent.changeTileColor (Color.cyan);
										//create new snake
										GameObject newSnakeE = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/Snake"));
										newSnakeE.transform.parent = boardHolder;
										snakes.Add (newSnakeE.GetComponent<Snake> ());
										Snake boardSnakeE = newSnakeE.GetComponent<Snake> ();
										boardSnakeE.canvasObject = canvasObject;
										boardSnakeE.createSnake (tileComponent, snakeIDStr, pathNoStr);
									break;
									case "F":tileComponent.changeTileColor (Color.magenta);
										//create new snake
										GameObject newSnakeF = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/Snake"));
										newSnakeF.transform.parent = boardHolder;
										snakes.Add (newSnakeF.GetComponent<Snake> ());
										Snake boardSnakeF = newSnakeF.GetComponent<Snake> ();
										boardSnakeF.canvasObject = canvasObject;
										boardSnakeF.createSnake (tileComponent, snakeIDStr, pathNoStr);
									break;
									default: break;
								}
							}
													
							//special cases
							switch (tileContentTypeStr) {
								case "Anchor":	//anchor
											// The anchor value is the path number minus the step
											// number: path 5 and step 2 give 3. int.Parse throws
											// on an empty or non-numeric field.
											int anchorValue = int.Parse(pathNoStr) - int.Parse(stepNoStr);
											tileComponent.tileContentType = TileContentType.Anchor;
											tileComponent.anchorValue = anchorValue;
											tileComponent.changeTileColor (Color.white);
											tileComponent.changeLabel (anchorValue.ToString ());
											break;
								case "ArrowUp":	//arrow-up
											tileComponent.tileContentType = TileContentType.Arrow;
											tileComponent.arrowDir = Vector2.up;
											tileComponent.changeTileColor (Color.white);
											tileComponent.changeLabel (string.Empty);break;
								case "ArrowDown":	//arrow-down
											tileComponent.tileContentType = TileContentType.Arrow;
											tileComponent.arrowDir = Vector2.down;
											tileComponent.changeTileColor (Color.white);
											tileComponent.changeLabel (string.Empty);break;
								case "ArrowLeft":	//arrow-left	
											tileComponent.tileContentType = TileContentType.Arrow;
											tileComponent.arrowDir = Vector2.left;
											tileComponent.changeTileColor (Color.white);
											tileComponent.changeLabel (string.Empty);break;
								case "ArrowRight":	//arrow-right
											tileComponent.tileContentType = TileContentType.Arrow;
											tileComponent.arrowDir = Vector2.right;
											tileComponent.changeTileColor (Color.white);
											tileComponent.changeLabel (string.Empty);break;
								case "Key":	//key
											tileComponent.tileContentType = TileContentType.Key;
											tileComponent.changeTileColor (Color.white);
											tileComponent.changeLabel (string.Empty);break;
								case "Lock":	//lock
											tileComponent.tileContentType = TileContentType.TileLock;
											tileComponent.changeTileColor (Color.white);
											tileComponent.changeLabel (string.Empty); break;
								case "Cross":
											tileComponent.tileContentType = TileContentType.TileCross;
											tileComponent.changeTileColor (Color.white);
											tileComponent.changeLabel (string.Empty);break;
								case "Box":
											tileComponent.tileContentType = TileContentType.TileBox;
											tileComponent.changeTileColor (Color.white);
											tileComponent.changeLabel (string.Empty);break;		
								default: break;
							}

							boardTiles.Add (tileComponent);
						}
					}
				}
			}
		}
	}

	//on restart button clicked
	public void restartButtonClicked () {
		// Rebuilds the level currently shown, discarding all progress on it.
		createLevelNow (currentLevel);
	}
}
