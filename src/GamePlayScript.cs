/*
 * Runs one puzzle level of a snake-path game. It builds GameTile and GameSnake objects from a
 * trimmed JSON grid, turns touch or mouse drags into growing or shrinking snakes, and enforces
 * tile mechanics such as arrows, walls, anchors, keys and locks, crosses and boxes. createLevelNow
 * always begins with clearLevel, then parses the grid, precomputes each snake's answer path into
 * answerSnakesTiles, and animates the board in before marking it ready. Update feeds input to
 * touchBegan, touchMoved and touchEnded, which share currentTile and currentSnake; accepted moves
 * call updateKeyLockImage and checkAllSnakes, and completion hands control to the AppController
 * popups.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI; // For Text component
using SimpleJSON;

/// <summary>
/// The component is reused from level to level: state left by the previous level is reset by
/// clearLevel at the start of each createLevelNow rather than by creating a new component.
/// </summary>
[SerializePrivateVariables]
public class GamePlayScript : MonoBehaviour
{
    #region Variables

    // Set by Inspector
    public Image baseBackground;
    /// <summary>
    /// Painted with the world's "Background" colour in updateWorldBaseVisual; baseBackground is
    /// then given the same colour.
    /// </summary>
    public Image background;
    public GameHUD gameHUD;
    public GameObject canvasObject;
    /// <summary>
    /// Full-screen cover tinted with the world background colour; only its alpha changes, rising
    /// during a restart and falling at the end of the fade-in used for levels where hints were
    /// already spent.
    /// </summary>
    public Image restartLoadCoverImage;
    public TutorialScript tutorialCS;
    public AnimationClip gameLevelShowClip;

    // Main variables
    private AppController appController;

    /// <summary>
    /// Filled row by row and, within a row, column by column, so for a grid whose rows all have the
    /// same width the index is row * width + col; the tutorial code relies on this when it points
    /// at fixed indices such as boardTiles[4].
    /// </summary>
    public List<GameTile> boardTiles;
    /// <summary>
    /// One list per snake of the tiles on its answer path, in step order; after the sorts in
    /// createLevelNow, hint number i plays entry i.
    /// </summary>
    public List<List<GameTile>> answerSnakesTiles = new List<List<GameTile>>();
    /// <summary>
    /// IDs of snakes whose path was placed by a hint; any later break of that snake removes its ID
    /// again, so the hint logic treats it as unsolved.
    /// </summary>
    public List<string> answeredSnakeIDs = new List<string>();
    private WorldType currentWorld;
    private int currentLevel;
    /// <summary>
    /// Incremented once per Key tile while parsing and reset to 0 by clearLevel; isPlayerHasAllKey
    /// compares it with the keys all snakes own together.
    /// </summary>
    private int mapKeysNo; // a number of key in map
    /// <summary>
    /// Last key state that updateKeyLockImage acted on, so lock sounds and lock animations fire
    /// only when the state flips.
    /// </summary>
    private bool isAllKeyGot;
    /// <summary>
    /// Holds the same factor as the boardHolder scale once a level is built; positions read from
    /// tile anchoredPosition are multiplied by it to match what is drawn.
    /// </summary>
    private float boardGridScale = 1.0f;

    public bool isLevelCompleted;

    private float maxFuncTimeSpent;
  
    /// <summary>
    /// Replaced with a new list in createLevelNow and sorted by colour string once every tile is
    /// parsed.
    /// </summary>
    public List<GameSnake> snakes;

    // control states variable
    private GameTile currentTile;
    /// <summary>
    /// Snake being dragged; set by touchBegan, left null when the touch starts off any snake, and
    /// cleared by touchEnded, so touchMoved does nothing without a valid start.
    /// </summary>
    private GameSnake currentSnake;
    /// <summary>
    /// Set when a touch starts on a Box tile and reset when a touch starts elsewhere; touchEnded
    /// does not clear it.
    /// </summary>
    private GameTile blockTile;

    /// <summary>
    /// Trimmed level grid; kept while isRestarting is true so a restart rebuilds from the same data
    /// without loading it again.
    /// </summary>
    private JSONArray currentGameJSONArray;
    /// <summary>
    /// Turned off when the level is completed so no further drag can change the board.
    /// </summary>
    private bool canTouch;

    /// <summary>
    /// Both layers always receive the same scale and position, so the two stay aligned.
    /// </summary>
    private RectTransform boardHolder;
    private RectTransform gameTopDraw;

    /// <summary>
    /// hasBoard gates all of Update; isBoardReady is set only when the build animation finishes and
    /// gates the menu buttons; isRestarting blocks a second restart and keeps the level data for
    /// reuse.
    /// </summary>
    private bool hasBoard;
    private bool isBoardReady;
    private bool isRestarting;
    private float gamePlayedTime;
    /// <summary>
    /// Seconds until the next eye blink; reset to a random value between 3 and 5.
    /// </summary>
    private float eyeBlinkCounter;

    // Tutorial
    private bool tutorialAvailable;
    /// <summary>
    /// Seconds until the tutorial finger animation runs again; 0 runs it on the next frame, 5 is
    /// set after each finger pass, and larger values hold it off.
    /// </summary>
    private float tutorialCounter;

    // Animation 
    List<int> ltDescrIDStacks = new List<int>();

    #endregion

    #region Default Unity function

    /// <summary>
    /// Looked up once by object name; Awake runs before any level is built, so appController is
    /// available to createLevelNow and the button handlers.
    /// </summary>
    void Awake() {
		appController = GameObject.Find("AppController").GetComponent<AppController>();
	}

	void Start () {
	}

    public void languageChanged(){
    }

    // Update is called once per frame
    void Update () {
		// Nothing below runs before a level has been built or after clearLevel.
		if (hasBoard) 
        {

            // Played time is counted only while a board exists; clearLevel and createLevelNow
            // reset it to 0.
            gamePlayedTime = gamePlayedTime + Time.deltaTime;

            tutorialUpdate();
            // When the countdown drops below zero a new 3 to 5 second interval is chosen and one
            // snake blinks; snakes covering a single tile are left out of the pool, and if no
            // snake is longer nothing blinks.
            eyeBlinkCounter = eyeBlinkCounter - Time.deltaTime;
            if(eyeBlinkCounter < 0 ) {
                eyeBlinkCounter = UnityEngine.Random.Range(3.0f, 5.0f);
                List<GameSnake> eyeBlinkSnakes = new List<GameSnake>();
                foreach(GameSnake occSnake in snakes) {
                    if(occSnake.tiles.Count <= 1) {
                    } else {
                        eyeBlinkSnakes.Add(occSnake);
                    }
                }
                if(eyeBlinkSnakes.Count > 0) { // snakes pool
                    // After the shuffle the first entry is the snake that blinks, so each
                    // candidate has a chance of being picked.
                    eyeBlinkSnakes.Shuffle();

                    GameSnake targetSnake = eyeBlinkSnakes[0];
                    targetSnake.snakeEyeBlinkCS.playEyeBlink();
                }
            }
            //check dev touch and moved bug fix
            bool isAllowTouchEvent = true;
            // Capture mode turns a two-finger gesture into a combined zoom and pan of the board
            // instead of a snake drag.
            if(Singleton<GameManager>.instance.captureMode) {
                if (Input.touchCount == 2)
                {
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);
                    
                    //Zoom Mode
                    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
                    
                    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
                    
                    // Positive when the fingers move closer. Example: fingers 400 px apart last
                    // frame and 380 now give 20, so the scale drops by 20 * devScaleFactor;
                    // spreading them raises it. The result is clamped between 0.1 and 3.
                    float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
                    
                    float scaleDelta = deltaMagnitudeDiff * Singleton<GameManager>.instance.devScaleFactor;
                    float targetScale = boardHolder.transform.localScale.x - scaleDelta;
                    targetScale = Mathf.Clamp(targetScale, 0.1f, 3f);
                    
                    boardHolder.transform.localScale = Vector3.one * targetScale;
                    gameTopDraw.transform.localScale = Vector3.one * targetScale;
                    
                    //Pan Mode
                    Vector2 touchVector = touchZero.deltaPosition + touchOne.deltaPosition;
                    // The average of both fingers' movement, scaled by devPanFactor, moves the
                    // board; ClampMagnitude keeps the new position within 750 units of the anchor
                    // origin.
                    Vector2 shiftVector = touchVector / (float)Input.touchCount;
                    
                    Vector2 panFactor = shiftVector * Singleton<GameManager>.instance.devPanFactor;
                    
                    Vector2 orgBoardPos = boardHolder.GetComponent<RectTransform>().anchoredPosition;
                    Vector2 targetPos = orgBoardPos + panFactor;
                    
                    targetPos = Vector3.ClampMagnitude(targetPos, 750);
                    boardHolder.GetComponent<RectTransform>().anchoredPosition = targetPos;
                    gameTopDraw.GetComponent<RectTransform>().anchoredPosition = targetPos;

                    // Stops the same frame's first touch from also being read as a snake drag.
                    isAllowTouchEvent = false;
                }
            }

    		// Touch input wins whenever a finger is down; the mouse is read only when
    		// Input.touchCount is 0.
    		if (canTouch && isAllowTouchEvent) {
    			if (Input.touchCount > 0) 
    			{
    				if (Input.GetTouch(0).phase == TouchPhase.Began) 
    				{
    					touchBegan(Input.GetTouch(0).position); 
    				}
    				else if (Input.GetTouch(0).phase == TouchPhase.Moved) 
    				{
    					touchMoved(Input.GetTouch(0).position);
    				}
    				else if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) 
    				{
    					touchEnded(Input.GetTouch(0).position);
    				}
    			} else {
    				// On the frame the button goes down both GetMouseButtonDown and GetMouseButton
    				// are true, so touchBegan is followed at once by touchMoved on the same point.
    				if (Input.GetMouseButtonDown(0)) 
    				{
    					touchBegan(Input.mousePosition);
    				} 
    				if (Input.GetMouseButton(0)) 
    				{
    					touchMoved(Input.mousePosition);
    				}
    				if (Input.GetMouseButtonUp(0)) 
    				{
    					touchEnded(Input.mousePosition);
    				}
    			}
    		}
		}
	}

    #endregion

    #region Gameplay 

    /// <summary>
    /// Linear scan over every tile; returns the last match, or null when no tile has those grid
    /// coordinates, for example a column outside the board.
    /// </summary>
    private GameTile gameTileWithXY(int col, int row) {
        GameTile tileResult = null;

        foreach(GameTile tile in boardTiles) {
            if((tile.x == col) && (tile.y == row)) {
                tileResult = tile;
            }
        }

        return tileResult;
    }

	/// <summary>
	/// Decides which snake, if any, the drag will control, and applies a tap on that snake's body.
	/// </summary>
	void touchBegan(Vector3 touchPos) {
        currentTile = tileWithinPosition(touchPos);
        // The null check follows, so a touch that hits no tile returns before any sound, break or
        // key update happens.
        currentSnake = snakeWithTile(currentTile); 

        if(currentTile == null) {
            return;
        }

        // Sound Feedback & Animation Feedback
        if(currentSnake != null) {
            Singleton<SoundController>.instance.playSfx("sfx_snake_tap");
            currentSnake.animateSnakeBounce();
        }

        // A tap on the head keeps the snake as it is so the drag can continue from it; a tap on
        // the body cuts the snake back to that tile.
        if (isClickOnSnakeHead(currentSnake,currentTile)) 
        {
            // do nothing
        } else if(isClickOnSnakeBody(currentSnake,currentTile)) // if touch on snake body
        {
            if (currentTile != currentSnake.headTile) { // only broken at snake body
                Singleton<SoundController>.instance.playSfx("sfx_snake_shrink");
            }
            // Cutting back can drop a key the snake held, so lock passages in every snake are
            // re-checked, and the lock visuals are refreshed at the end of the method.
            currentSnake.snakeBreakAtTile(currentTile);
            this.answeredSnakeIDs.Remove(currentSnake.snakeID);
            checkAllSnakesForKeyLockBreaks();
        } else {
            // A touch on a tile no snake covers leaves currentSnake null, so the following moves
            // are ignored.
            currentSnake = null;
        }

        if(currentTile.tileContentType == TileContentType.TileBox) {
            blockTile = currentTile;
        } else {
            blockTile = null;
        }

        updateKeyLockImage();
	}

	/// <summary>
	/// Handles one drag sample; the touched tile is compared with the snake's recent tiles and its
	/// head to choose between retreating, stepping, or filling a skipped tile.
	/// </summary>
	void touchMoved(Vector3 touchPos) {
        currentTile = tileWithinPosition(touchPos);

		
		// currentTile is overwritten before this check, so a finger off the board simply stops
		// further changes until it comes back onto a tile.
		if(currentTile == null || currentSnake == null) {
			return;
		} 

        // Backword if prev tile
        if(isClickOnSnakePrevBody(currentSnake,currentTile)) {
            // The finger went back over the second- or third-to-last tile, so the snake is cut
            // back to it; the answered flag and lock passages are recomputed as in touchBegan.
            currentSnake.snakeBreakAtTile(currentTile);
            this.answeredSnakeIDs.Remove(currentSnake.snakeID);
            checkAllSnakesForKeyLockBreaks();
            Singleton<SoundController>.instance.playSfx("sfx_snake_backward");
            updateKeyLockImage(); // moved back then check key lock image (got the key back)
        } else if(isSnakeValidMove(currentSnake,currentTile)) {
            // A single orthogonal step that passed every mechanic check grows the snake by one
            // tile; checkAllSnakes then tests for level completion.
            currentSnake.addTileToSnake(currentTile);
            Singleton<SoundController>.instance.playSfx("sfx_snake_forward");
            updateKeyLockImage();
			checkAllSnakes();
        } else if (isSnakePredictableValidMove(currentSnake,currentTile)) { 
            // A fast drag can skip a tile; isSnakePredictableValidMove has already added the
            // missing tiles itself, so only the follow-up checks run here.
            updateKeyLockImage();
            checkAllSnakes();
        } else {

        }
	}

	/// <summary>
	/// Ends the drag; blockTile is kept until the next touch starts.
	/// </summary>
	void touchEnded(Vector3 touchPos) {
        currentTile = null;
        currentSnake = null;
	}
	
	/// <summary>
	/// Maps a screen point to a board tile, first by physics and then by distance to the nearest
	/// tile.
	/// </summary>
	GameTile tileWithinPosition(Vector3 pos) {
		GameTile result = null;

		// The Camera.main world point and a zero-length 2D raycast find the collider under the
		// point; a hit counts only when its GameTile belongs to the current board.
		Vector2 rayPos = Camera.main.ScreenToWorldPoint(pos);
		RaycastHit2D hit = Physics2D.Raycast(rayPos, Vector2.zero);
		
		if (hit) {
			GameTile tc = hit.transform.gameObject.GetComponent<GameTile>();
			if(boardTiles.Contains(tc)) {
				result = tc;
			}
		}

        if(result == null) {
            // Test other method
            // Test other tiles 
            Vector2 normalizedPos = new Vector2(pos.x/Screen.width, pos.y/Screen.height);
            // The fallback maps the screen onto a 1500 by 2668 reference space centred on the
            // origin. Example: the screen centre becomes (0, 0) and the bottom-left corner (-750,
            // -1334).
            Vector2 targetPos = new Vector2( normalizedPos.x * 1500f - 750, normalizedPos.y * 2668f - 1334);
            
            float minDistance = float.MaxValue;
            foreach(GameTile tile in boardTiles) {
                // Tile positions are scaled by boardGridScale so they are compared in the same
                // units as the scaled board.
                float distance = Vector3.Distance(targetPos, tile.GetComponent<RectTransform>().anchoredPosition * boardGridScale);
                if(distance < minDistance) {
                    minDistance = distance;
                    result = tile;
                }
            }
            float scaleAllowFactor = 1;
            float tileDistance = result.getTileBackgroundSize().x * boardGridScale;
            // The nearest tile is accepted only within one scaled tile background width, so
            // touches well away from every tile give null.
            if(minDistance > (tileDistance * scaleAllowFactor)) {
                result = null;
            }
        }

		return result;
	}

    /// <summary>
    /// Finds the snake covering tile. One covering snake is returned directly; with two, as a Cross
    /// tile allows, the snake whose head is on the tile wins, otherwise the first one found in
    /// snakes; with none or more than two the result is null.
    /// </summary>
    GameSnake snakeWithTile(GameTile tile) {
        List<GameSnake> occSnakes = new List<GameSnake>();
        foreach(GameSnake snake in snakes) {
            if(snake.tiles.Contains(tile)) {
                occSnakes.Add(snake);
            } 
        }

        GameSnake result = null;
        if(occSnakes.Count == 1) {
            result = occSnakes[0];
        } else if(occSnakes.Count == 2) {
            foreach(GameSnake snake in occSnakes) {
                if(snake.headTile == tile) {
                    result = snake;
                }
            }

            if(result == null) {
                result = occSnakes[0]; // 1st
            }
        }
        return result;
    }
    /// <summary>
    /// True only when both arguments are set and tile is the snake's head.
    /// </summary>
    private bool isClickOnSnakeHead(GameSnake snake, GameTile tile) {
        bool result = false;
        if(tile != null && snake != null) {
            if (snake.headTile == tile) {
                result = true;
            }
        }
        return result;
    }
    /// <summary>
    /// True when tile appears anywhere in snake.tiles, head included; false for null arguments.
    /// </summary>
    private bool isClickOnSnakeBody(GameSnake snake, GameTile tile) {
        bool result = false;
        if(tile != null && snake != null) {
            foreach(GameTile t in snake.tiles) {
                if (t == tile) {
                    result = true;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// True when tile is the second- or third-to-last entry of snake.tiles, so a quick backward
    /// drag that skips one tile still retreats. Example: with tiles [t0, t1, t2] both t1 and t0
    /// match; with a single tile neither index is valid and the result is false.
    /// </summary>
    private bool isClickOnSnakePrevBody(GameSnake snake, GameTile tile) {
        bool result = false;
        if(tile != null && snake != null) {
            int prevPos = snake.tiles.Count - 2;
            if((prevPos >= 0) && (tile == snake.tiles[prevPos])) {
                result = true;
            } 

            int prevPos2 = snake.tiles.Count - 3;
            if((prevPos2 >= 0) && (tile == snake.tiles[prevPos2])) {
                result = true;
            } 
        
        }

        return result;

    }
    /// <summary>
    /// Decides whether the snake may grow onto tile in one step. The snake must still have length
    /// to give (currentLength &gt; 0), and the tile must be available, orthogonally adjacent to the
    /// head, reachable in that direction from the head, and acceptable by its own content.
    /// </summary>
    private bool isSnakeValidMove(GameSnake snake, GameTile tile) {
        bool result = false;

        if(tile !=null && snake != null) {
            if (tile.available && (snake.currentLength > 0)) {
            //1. Check adjacent tile
                Vector2[] directions = {Vector2.up, Vector2.left, Vector2.right, Vector2.down};
                // Stays zero when tile is not adjacent; result is then false, and no later check
                // sets it back to true on its own.
                Vector2 headDir = Vector2.zero;
                foreach(Vector2 direction in directions) {
                    if(tile.x == snake.headTile.x + direction.x && tile.y == snake.headTile.y + direction.y) {
                        result = true;
                        headDir = direction;
                        // Rows grow downward on screen (row 0 is spawned at the top in
                        // createLevelNow), so a grid step of +1 in y is swapped to Vector2.down to
                        // express the screen direction; left and right already match. Example:
                        // head (2, 3) and tile (2, 4) give Vector2.down.
                        if(headDir.Equals(Vector2.up)) {
                            headDir = Vector2.down;
                        } else if(headDir.Equals(Vector2.down)) {
                            headDir = Vector2.up;
                        }

                        //1.1 Check Arrow
                        if(snake.headTile.tileContentType == TileContentType.Arrow) {
                            // An arrow on the head tile forces the exit direction: only the step
                            // matching its arrowDir survives.
                            if(!snake.headTile.arrowDir.Equals(headDir)) {
                                result = false;
                            }
                        }
                        //1.2 Check Wall
                        if(GetTileEdgeType(snake) == TileEdgeType.Wall) {
                            // A wall on the head tile blocks leaving through its edgeDir side.
                            if(snake.headTile.edgeDir.Equals(headDir)) {
                                result = false;
                            }
                        }
                    }
                }

                // Occupied tiles are rejected unless they are Cross tiles, which may hold two
                // snakes.
                if((tile.tileContentType != TileContentType.TileCross) && (!isEmptyTile(tile))) {
                    result = false;
                }
                
            //2. Check Valid next tile
                if(tile.tileEdgeType == TileEdgeType.Wall) {
                    // A wall on the target blocks entry when it faces the side the snake comes
                    // from, which is the reverse of headDir.
                    if(tile.edgeDir.Equals(new Vector2(headDir.x*-1,headDir.y*-1))) {
                        result = false;
                    }
                }
                if(tile.tileContentType == TileContentType.Empty) {
                    //valid
                } else if(tile.tileContentType == TileContentType.Anchor){
                    // Entry is allowed only when exactly anchorValue + 1 length remains. Example:
                    // anchorValue 2 requires currentLength 3, leaving 2 after the step.
                    if((snake.currentLength - 1) != tile.anchorValue) {
                        result = false;
                    }
                } else if(tile.tileContentType == TileContentType.Arrow){
                    // An arrow on the target rejects entry only when it points straight back at
                    // the head; on any other direction the arrow is checked later, when the snake
                    // leaves it.
                    Vector2 arrowDir = new Vector2(headDir.x*-1,headDir.y*-1);
                    if(tile.arrowDir.Equals(arrowDir)) {
                        result = false;
                    }
                } else if(tile.tileContentType == TileContentType.Key){
                    //valid
                } else if(tile.tileContentType == TileContentType.TileLock){
                    // Locks open only while the snakes together hold every key on the map.
                    if(!isPlayerHasAllKey()) {
                        result = false;
                    }
                } else if(tile.tileContentType == TileContentType.TileCross){
                    // A cross keeps an earlier true only while fewer than two snakes are assigned
                    // to it.
                    if((tile.assignedSnakeNo < 2) && (result == true)) { // enough tile for other snake to merge
                        result = true;
                    } else {
                        result = false; //  avoid more than 2 snake cross
                    }
                } else if(tile.tileContentType == TileContentType.TileBox){
                    // Snakes can never enter a Box tile.
                    result = false;

                }
            }
        }

        return result;

    }

    /// <summary>
    /// Fills one skipped tile when the finger lands two grid steps from the head. Unlike the other
    /// checks it changes the snake: each accepted tile is added through checkValidThenAddTile.
    /// Straight jumps try the midpoint; diagonal jumps try the corner in the head's column first,
    /// then the corner in the head's row.
    /// </summary>
    public bool isSnakePredictableValidMove(GameSnake snake, GameTile tile) {

        bool result = false;

        GameSnake mySnake = snake;
        GameTile headTile = snake.headTile;
        GameTile toTile = tile;

        int headCol = headTile.x;
        int headRow = headTile.y;
        int toCol = toTile.x;
        int toRow = toTile.y;
        int betweenCol = Mathf.Abs(headCol - toCol);
        int betweenRow = Mathf.Abs(headRow - toRow);

        int betweenValue = betweenCol + betweenRow;
        // Example: head (1, 1) and target (3, 1) give betweenCol 2 and betweenRow 0, so (2, 1) is
        // tried; target (2, 2) gives 1 and 1, so (1, 2) and then (2, 1) are tried. Any other
        // distance returns false with no change.
        if(betweenValue == 2) {
            if(betweenCol == 0) {
                int predictCol = headCol;
                int predictRow = (toRow + headRow) / 2;
                GameTile predictTile = gameTileWithXY(predictCol, predictRow);

                // The second add uses currentTile, which touchMoved has just set to the touched
                // tile; if the middle tile is added but the target is refused, the result is still
                // true and the snake stops one step short.
                if(checkValidThenAddTile(mySnake, predictTile)) {
                    result = true;

                    if(checkValidThenAddTile(mySnake, currentTile)) {
                        result = true;
                    }
                }
            } else if(betweenRow == 0) {
                int predictCol = (toCol + headCol) / 2;
                int predictRow = headRow;
                GameTile predictTile = gameTileWithXY(predictCol, predictRow);

                if(checkValidThenAddTile(mySnake, predictTile)) {
                    result = true;

                    if(checkValidThenAddTile(mySnake, currentTile)) {
                        result = true;
                    }
                }

            } else {
                int predictCol = headCol;
                int predictRow = toRow;
                GameTile predictTile = gameTileWithXY(predictCol, predictRow);

                if(checkValidThenAddTile(mySnake, predictTile)) {
                    result = true;

                    if(checkValidThenAddTile(mySnake, currentTile)) {
                        result = true;
                    }
                } else {
                    // Reached only when the first corner was refused, so at most one corner is
                    // ever added.
                    int predictCol2 = toCol;
                    int predictRow2 = headRow;
                    GameTile predictTile2 = gameTileWithXY(predictCol2, predictRow2);
                
                    if(checkValidThenAddTile(mySnake, predictTile2)) {
                        result = true;

                        if(checkValidThenAddTile(mySnake, currentTile)) {
                            result = true;
                        }
                    }
                }
            }
        } 

        return result;
    }

    /// <summary>
    /// Runs the single-step check, refuses the snake's own recent tiles, then adds the tile to
    /// currentSnake; the shown caller passes currentSnake as theSnake, so both name the same snake.
    /// </summary>
    public bool checkValidThenAddTile(GameSnake theSnake, GameTile theTile) {
        bool isCheckValid = false;
        if(isSnakeValidMove(theSnake, theTile)) {
            if(!isClickOnSnakePrevBody(theSnake, theTile)) {
                currentSnake.addTileToSnake(theTile);
                isCheckValid = true;
            } 
        }

        return isCheckValid;

    }

	static TileEdgeType GetTileEdgeType(GameSnake snake) {
		return snake.headTile.tileEdgeType;
	}

	/// <summary>
	/// Applies the same adjacency, arrow and wall checks as isSnakeValidMove to a move from
	/// prevTile to nextTile, but with no length requirement; Anchor tiles are accepted whatever
	/// their value, and a Box target is always refused.
	/// </summary>
	private bool isBoxValidMove(GameTile prevTile, GameTile nextTile) {
        bool result = false;
        if(prevTile !=null && nextTile != null && nextTile.available) {
            //1. Check adjacent tile
                Vector2[] directions = {Vector2.up, Vector2.left, Vector2.right, Vector2.down};
                Vector2 headDir = Vector2.zero;
                foreach(Vector2 direction in directions) {
                    if(nextTile.x == prevTile.x + direction.x && nextTile.y == prevTile.y + direction.y) {
                        result = true;
                        headDir = direction;
                        if(headDir.Equals(Vector2.up)) {
                            headDir = Vector2.down;
                        } else if(headDir.Equals(Vector2.down)) {
                            headDir = Vector2.up;
                        }

                        //1.1 Check Arrow
                        if(prevTile.tileContentType == TileContentType.Arrow) {
                            if(!prevTile.arrowDir.Equals(headDir)) {
                                result = false;
                            }
                        }
                        //1.2 Check Wall
                        if(prevTile.tileEdgeType == TileEdgeType.Wall) {
                            if(prevTile.edgeDir.Equals(headDir)) {
                                result = false;
                            }
                        }
                    }
                }

                if(!isEmptyTile(nextTile)) {
                    result = false;
                }
            //2. Check Valid next tile
                if(nextTile.tileEdgeType == TileEdgeType.Wall) {
                    if(nextTile.edgeDir.Equals(new Vector2(headDir.x*-1,headDir.y*-1))) {
                        result = false;
                    }
                }
                if(nextTile.tileContentType == TileContentType.Empty) {
                    //valid
                } else if(nextTile.tileContentType == TileContentType.Anchor){
                    //valid
                } else if(nextTile.tileContentType == TileContentType.Arrow){
                    Vector2 arrowDir = new Vector2(headDir.x*-1,headDir.y*-1);
                    if(nextTile.arrowDir.Equals(arrowDir)) {
                        result = false;
                    }
                } else if(nextTile.tileContentType == TileContentType.Key){
                    //valid
                } else if(nextTile.tileContentType == TileContentType.TileLock){
                    if(!isPlayerHasAllKey()) {
                        result = false;
                    }
                } else if(nextTile.tileContentType == TileContentType.TileCross){
                    result = true;
                } else if(nextTile.tileContentType == TileContentType.TileBox){
                    result = false;
                }
            }
            
        return result;

	}

    /// <summary>
    /// A tile counts as empty when no snake is assigned to it; Key, Lock and other content tiles
    /// can still be empty.
    /// </summary>
    private bool isEmptyTile(GameTile tile) {
		return tile.assignedSnakeNo == 0;
    } 

    /// <summary>
    /// Sums ownedKey over all snakes and compares it with mapKeysNo. On a map without keys this is
    /// 0 == 0, so it returns true.
    /// </summary>
    private bool isPlayerHasAllKey() {
        bool result = false;
        int gotKeyNo = 0;
        foreach(GameSnake snake in snakes) {
            gotKeyNo += snake.ownedKey;
        }
        if(gotKeyNo == this.mapKeysNo) {
            result = true;
        }

        return result;
    }

    private void updateKeyLockImage() {
        bool isGotKey = isPlayerHasAllKey();
        // Only a change is acted on. Right after clearLevel isAllKeyGot is false, so on a keyless
        // map the first call flips it to true without a sound, since mapKeysNo is 0.
        if(isAllKeyGot != isGotKey) {
            isAllKeyGot = isGotKey;

            if (mapKeysNo > 0) 
            {
                if(isAllKeyGot) {
                    Singleton<SoundController>.instance.playSfx("sfx_gply_lock_enable");
                } else {
                    Singleton<SoundController>.instance.playSfx("sfx_gply_lock_disable");
                }
            }

            // Every Lock tile follows the shared key state, opening or closing together.
            foreach(GameTile tile in boardTiles) {
                if(tile.tileContentType == TileContentType.TileLock) {
                    if(isAllKeyGot) {
                        tile.animateUnlock();
                    } else {
                        tile.animateLockback();
                    }
                } 
            }
        }
    }

    /// <summary>
    /// When the snakes no longer hold all keys, each snake is cut back to the tile before any Lock
    /// tile it passes through and loses its answered flag.
    /// </summary>
    private void checkAllSnakesForKeyLockBreaks() {
        bool isGotKey = isPlayerHasAllKey();
        if(!isGotKey) { // no key has removed
            foreach(GameSnake snake in snakes) {
                // The index starts at 1 because a lock is cut by breaking at the previous tile; a
                // lock at index 0 has no previous tile and stays.
                for(int i=1;i<snake.tiles.Count;i++) {
                    GameTile t = snake.tiles[i];
                    if(t.tileContentType == TileContentType.TileLock) { // break snake if it is a lock
                        GameTile prevTile = snake.tiles[i-1];
                        snake.snakeBreakAtTile(prevTile);
                        this.answeredSnakeIDs.Remove(snake.snakeID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The level is complete when no snake has length left; an empty snakes list also counts as
    /// complete.
    /// </summary>
    public bool checkIsGameCompleted() {
        bool result = true;
        foreach(GameSnake snake in snakes) {
            if(snake.currentLength > 0) {
                result = false;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Called after every snake growth; does nothing until all snakes are fully used.
    /// </summary>
    private void checkAllSnakes() {
        //2. Game completed?
        isLevelCompleted = checkIsGameCompleted();

        if(isLevelCompleted) {
            string eventID;

            // Ads scoring is skipped for World1 levels up to 5; every other completion lowers it
            // through AdsHelper.
            if((currentWorld == WorldType.World1) && (currentLevel <= 5)) {
                // do nothing
            } else {
                Singleton<AdsHelper>.instance.minusAdsScoreAfterLvCompleted(currentWorld);
            }

            // The level's hint counter is logged with the "World-Level" event ID and then cleared,
            // so a later replay of the level builds with the pop animation and no pre-placed
            // hints.
            int usedHints = Singleton<GameManager>.instance.getLevelUsedHintsCounter(currentWorld, currentLevel);
            // Log Complete Event
            eventID = currentWorld.ToString() + "-" + currentLevel.ToString();
            Singleton<GAHelper>.instance.logEvent("Behaviour", "Used Hint", eventID, usedHints);
            Singleton<GameManager>.instance.clearLevelUsedHintsCounter(currentWorld, currentLevel);

            // Stores level + 1 as the last-completed progress marker; finishing level 7 stores 8.
            Singleton<GameManager>.instance.updateLastCompletedWorldLevel((int)currentWorld, currentLevel+1);

            // Toggle Hide the hint button and back to menu button 
            gameHUD.levelCompletedAndBlockButtons();

            // Animate & to next level
            Singleton<SoundController>.instance.playSfx("sfx_gply_board_end_scale");

            Vector3 orgScale = boardHolder.localScale;
            Vector3 toScale = orgScale * 1.1f;
            // Both boardHolder and canvasObject scale up by 10% in 0.2 s after a 0.2 s delay, then
            // settle back in 0.3 s; canvasObject uses the board's starting scale as its target
            // too.
            LeanTween.scale(boardHolder.gameObject, toScale, 0.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => {
                LeanTween.scale(boardHolder.gameObject, orgScale, 0.3f).setEase(LeanTweenType.easeOutBack).setOnComplete(() => {
                });
            }).setDelay(0.2f);

            LeanTween.scale(canvasObject, toScale, 0.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => {
                LeanTween.scale(canvasObject, orgScale, 0.3f).setEase(LeanTweenType.easeOutBack).setOnComplete(() => {
                        gameHUD.levelCompletedHideBottomButtons();

                        // Only the canvasObject tween's completion opens the popup: the tutorial
                        // version for World1 levels below 5, the regular one otherwise.
                        if((currentWorld == WorldType.World1) && (currentLevel < 5)) {
                            GameObject.Find("AppController").GetComponent<AppController>().popTutorialLevelCompletedObject((int)currentWorld, currentLevel);
                        } else {
                            GameObject.Find("AppController").GetComponent<AppController>().popLevelCompletedObject((int)currentWorld, currentLevel);
                        }
                });
            }).setDelay(0.2f);

            // Pushes the tutorial finger far into the future; tutorialUpdate also refuses to run
            // once isLevelCompleted is true.
            tutorialCounter = 30.0f;

			canTouch = false;                
        }
    }

    // UI functions
    public void showNextLevel() {
        // Levels run from 1 to 40 per world. Example: World3 level 40 becomes 41, which moves to
        // World4 level 1 if that world has progress and returns to the menu if it has none;
        // World10 goes to the coming-soon screen instead.
        currentLevel = currentLevel + 1;
        if(currentLevel > 40) {
            if(currentWorld == WorldType.World10) {
                Debug.Log("go to coming soon");
                appController.goToComingSoon();
            } else {
                // The next world is the enum value one above the current one.
                WorldType nextWorldType = (WorldType)((int)currentWorld + 1);
                if(Singleton<GameManager>.instance.getWorldLevelProgress((int)nextWorldType) == 0) {
                    appController.backButtonClicked();
                } else {
                    currentWorld = nextWorldType;
                    currentLevel = 1;
                    createLevelNow(currentWorld, currentLevel, "GamePlayViewShow");
                }

            }
        } else {
            createLevelNow(currentWorld, currentLevel, "GamePlayViewShow");
        }
    }

    public void showLevel(WorldType worldType, int levelNo) {
        createLevelNow(worldType, levelNo, "GamePlayViewShow");
    }

    /// <summary>
    /// Resets all per-level state. The flags go first so Update stops reading input and the HUD
    /// stops running.
    /// </summary>
    public void clearLevel() {
        hasBoard = false;
        gameHUD.isRunning = hasBoard;
        isBoardReady = false;
        gamePlayedTime = 0;
        mapKeysNo = 0;
        isAllKeyGot = false;

        // Cancel all animation
        foreach(int lDescrIDStack in ltDescrIDStacks) {
            // Cancels every tween recorded by the build and restart animations so none of their
            // callbacks act on the next board.
            LeanTween.cancel(lDescrIDStack, false);
        }
        ltDescrIDStacks.Clear();

        // Destroy Tutorial
        tutorialCS.tutorialInit();

        // Destroy answerSnakesTiles 
        answerSnakesTiles.Clear();
        answeredSnakeIDs.Clear();

        // Destroy all tiles
        if(boardHolder != null) {
            // GameObject.Destroy takes effect at the end of the frame, so the old tiles and snakes
            // still exist for the rest of this frame even though the lists are cleared here.
            foreach (Transform child in boardHolder) {
                GameObject.Destroy(child.gameObject);
            }
        }

        boardTiles.Clear();

        // Destroy all snakes & destroy
        foreach (Transform child in canvasObject.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        snakes.Clear();

        // destroy gameTileLabel that follow
        GameObject[] gameTileLabelObjs = (UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[]);
        // Tile labels named with the "tileLbl_" prefix are searched for across the whole scene;
        // FindObjectsOfType returns only active objects.
        foreach (GameObject gameTileLblObj in gameTileLabelObjs)
        {
            if(gameTileLblObj.name.StartsWith("tileLbl_")) {
                GameObject.Destroy(gameTileLblObj);
            }
        }
    }
    
    /// <summary>
    /// An empty animation key means no view animation, hidden bottom buttons and no delay before
    /// the board appears.
    /// </summary>
    public void createLevelNow(WorldType worldType,int levelNo) {
        createLevelNow(worldType, levelNo, string.Empty);
    }

    public void createLevelFromMenu(WorldType worldType,int levelNo) {
        // The animator state is started here and again inside createLevelNow with the same key.
        this.GetComponent<Animator>().Play("GamePlayViewFromMenu");
        createLevelNow(worldType, levelNo, "GamePlayViewFromMenu"); // duplicate when start it but I think it is no harm.
    }
        
    /// <summary>
    /// Goes through createLevelNow like any load; the parsed grid is reused because isRestarting is
    /// still true at that point.
    /// </summary>
    private void restartLevelNow(WorldType worldType,int levelNo) {
        createLevelNow(worldType, levelNo, string.Empty, true);
    }

    public void createLevelNow(WorldType worldType,int levelNo, string animationKey) {
        createLevelNow(worldType, levelNo, animationKey, false);
    }
    
	/// <summary>
	/// Rebuilds the board for a world and level. The order matters: clearLevel runs first, then
	/// progress and analytics are updated, the HUD is refreshed, the grid is parsed into tiles and
	/// snakes, scale and answer paths are computed, snake colours are normalised, and finally the
	/// board animates in.
	/// </summary>
	public void createLevelNow(WorldType worldType,int levelNo, string animationKey, bool isRestartLevel) {
        // Destroy & reset prev level
        clearLevel();
        gamePlayedTime = 0;

        // A level number over 40 moves to level 1 of the next world; when that world has no
        // progress the back button is triggered, yet this call still goes on to build the level.
        if(levelNo > 40) {
            worldType = (WorldType)((int)worldType + 1);
            levelNo = 1;
            if(Singleton<GameManager>.instance.getWorldLevelProgress((int)worldType) == 0) {
                appController.backButtonClicked();
            }
        }

        // Init Variables
        currentWorld = worldType;
        currentLevel = levelNo;
        string eventID = worldType.ToString() + "-" + levelNo.ToString();
        Singleton<GAHelper>.instance.logEvent("Behaviour", "Play", eventID, 0);

        Singleton<GameManager>.instance.updateLastPlayedWorldLevel((int)currentWorld, currentLevel);

        this.updateWorldBaseVisual();
        gameHUD.didLoadHUD();
        gameHUD.setupTutorialHUD();

        if(animationKey.Length > 0) {
            gameHUD.showBottomButtons();
        } else {
            gameHUD.hideBottomButtons();
        }

        // Create here
        boardHolder = transform.Find("Panel").transform.Find("BoardHolder").gameObject.GetComponent<RectTransform>();
        gameTopDraw = transform.Find("Panel").transform.Find("GameTopDraw").gameObject.GetComponent<RectTransform>();

        isLevelCompleted = false;
        canTouch =  true;
        hasBoard = true;
        gameHUD.isRunning = hasBoard;
        boardTiles = new List<GameTile>();
        currentTile = null;

        snakes= new List<GameSnake>();
        
        blockTile = null;
        int colsNumber = 0;
    
        // Game Play Time
        int levelIndex = ((((int)currentWorld - 1) * 40) + currentLevel);

        // The cached grid is discarded except during a restart, so ordinary loads always fetch the
        // data again.
        if(!isRestarting) {
            currentGameJSONArray = null;
        }

        if (currentGameJSONArray == null) {
            // The key is the global level index (world - 1) * 40 + level; for example
            // (int)currentWorld 2 and level 3 give "43".
            JSONArray levelDataJSONArray = Singleton<LevelManager>.instance.getLvDataArray(levelIndex.ToString());

            // Missing data ends the build here with no tiles, after hasBoard and canTouch were
            // already set.
            if (levelDataJSONArray == null) {
                Debug.Log("Error read lv data");
                return;
            }

            currentGameJSONArray = LevelDataHelper.levelDataArrayTrimEmptyEdge(levelDataJSONArray);

        } else {
        }

        int rowsNumber = 0;
        int colsNumber2 = 0;

        if(currentGameJSONArray==null) {
            Debug.Log("Error # no map data");
            return; // stop
        }
        // For sizing, the grid width is read from the first row only; the per-row loop below uses
        // each row's own width.
        rowsNumber = currentGameJSONArray.Count;
        JSONArray firstArray = currentGameJSONArray[0].AsArray;
        if(firstArray != null) {
            colsNumber2 = firstArray.Count;
        }

        // Tiles are spawned 325 units apart and the whole board is then scaled; 1320 and 1600 are
        // the space given to columns and rows.
        float boardSize = 1320;
        float levelSize = 1600;
        float leastTileSize = 325;

        float selectTileSize = boardSize/7; // normal tile size;
        // Example with 5 columns: ((1320 - 975) * 2 / 4 + 975) / 5 = 229.5; with 5 rows: ((1600 -
        // 975) * 2 / 4 + 975) / 5 = 257.5. With 3 columns the result is exactly 325.
        float selectTileSizeForRow = ((boardSize - (leastTileSize * 3)) * (colsNumber2 - 3) / 4.0f + (leastTileSize * 3)) / colsNumber2;
        float selectTileSizeForCol = ((levelSize - (leastTileSize * 3)) * (rowsNumber - 3) / 4.0f + (leastTileSize * 3)) / rowsNumber;
        float spawnOffset = leastTileSize;

        //GameTile label size
        float tileLabelFontSize = 300;

        // The smaller of the row and column sizes is used, but never less than 1320 / 7 ≈ 188.6,
        // divided by the spawn size. Example: 5 by 5 gives max(188.6, 229.5) / 325 ≈ 0.706; a 3 by
        // 3 board gives 1.
        float boardGridScaleFactor = Mathf.Max(selectTileSize,Mathf.Min(selectTileSizeForRow,selectTileSizeForCol)) / leastTileSize;


        if(currentGameJSONArray!=null) {
            int rowSize = currentGameJSONArray.Count;

            if(rowSize  > colsNumber) {
                colsNumber = rowSize;
            }

            for(int row = 0; row< rowSize; row++) {
                JSONArray columnElements = currentGameJSONArray[row].AsArray;
                if(columnElements != null) {
                    int colSize = columnElements.Count;
                    if(colSize  > colsNumber) {
                        colsNumber = colSize;
                    }

                    for(int col = 0; col < colSize; col++) {
                        string dataString = columnElements[col].Value;
                        // Each cell string holds up to five '#'-separated fields: snake colours,
                        // snake lengths and answer lengths (each comma-separated), the mechanic
                        // name, and generic data. Missing trailing fields stay empty.
                        string[] dataSegments = dataString.Split('#');
                        string[] snakeColors = null;
                        string[] snakeLengths = null;
                        string[] snakeAnswerLengths = null;
                        string snakeString = string.Empty;
                        string snakeLengthString =string.Empty;
                        string snakeAnswerLengthString = string.Empty;
                        string mechString = string.Empty;
                        string genericData = string.Empty;

                        TileContentType tileContentType = TileContentType.Empty;
                        string tileYellowKeyValue = string.Empty;
                        string tileLabelStr=string.Empty;

                        for(int i = 0; i < dataSegments.Length; i ++) {
                            if(i == 0) { // Snake
                                snakeColors = dataSegments[i].Split(',');
                                snakeString = dataSegments[i];
                            } else if(i == 1) { // Snake Length
                                snakeLengths = dataSegments[i].Split(',');
                                snakeLengthString = dataSegments[i];
                            } else if(i == 2) { // Snake Answer Length
                                snakeAnswerLengths = dataSegments[i].Split(',');
                                snakeAnswerLengthString = dataSegments[i];
                            } else if(i == 3) { // Mech
                                mechString = dataSegments[i];
                            } else if(i == 4) { // Generic Data
                                genericData = dataSegments[i];
                            } 
                        }

                        // Generate board
                        GameObject boardTileObj = (GameObject) Resources.Load("Prefabs_GameObject/GameTile");
                        GameObject go = Instantiate(boardTileObj);
                        RectTransform goRect = go.GetComponent<RectTransform>();
                        // Centres the grid on the origin with row 0 at the top. Example: with 4
                        // columns, column 0 sits at 325 * -1.5 = -487.5 and column 3 at 487.5.
                        Vector3 startPos = new Vector3(spawnOffset*(col - colSize/2.0f + 0.5f),spawnOffset*(rowSize/2.0f - row - 0.5f),0.0f);
                        goRect.position = startPos;
                        goRect.sizeDelta = new Vector2 (spawnOffset,spawnOffset);
                        
                        // Parenting with worldPositionStays false keeps the position and size just
                        // set as local values.
                        go.transform  .SetParent(boardHolder, false);
                        go.name = "tile_" + col + "_" + row;
                        GameObject textObj = go.transform.Find("TileLabel").gameObject;
                        
                        GameTile tc = go.GetComponent<GameTile>();
                        tc.worldType = worldType;
                        tc.textLabel = textObj.GetComponent<Text>();
                        tc.x = col;
                        tc.y = row;
                        tc.tileContentType = tileContentType;
                        tc.dataStr = dataString;
                        tc.hintAnswerInit();
                        tc.setTileSize(tileLabelFontSize);

                        Color tileDefaultColor = ColorPlatte.colorWithWorldAndKey(currentWorld, "Tile");
                        tc.setTileDefaultColor(tileDefaultColor);

                        // A Cross cell lists several snakes; only the first entry is used for this
                        // tile.
                        if(mechString == "Cross") {
                            snakeString = snakeColors[0];
                            snakeLengthString = snakeLengths[0];
                            snakeAnswerLengthString = snakeAnswerLengths[0];
                        }
                        // A cell with neither a snake nor a mechanic is a hole and is made
                        // unavailable.
                        if((snakeString == null) || (snakeString == string.Empty)) {
                            if(mechString.Length == 0) {
                                tc.SetAvaliable(false);
                            }
                        }
                        
                        // A snake object is created only on the cell that names a snake and has
                        // answer length "0"; that tile and the spawn position are passed to
                        // createSnake.
                        if((snakeString != string.Empty) && (snakeAnswerLengthString == "0")) {
                            //GameObject snake here
                            GameObject gameSnakeObj = (GameObject) Instantiate(Resources.Load("Prefabs_GameObject/GameSnake"));
                            gameSnakeObj.GetComponent<RectTransform>().SetParent(boardHolder, false);
                            
                            snakes.Add(gameSnakeObj.GetComponent<GameSnake>());
                            
                            GameSnake gameSnake = gameSnakeObj.GetComponent<GameSnake>();
                            gameSnake.canvasObject = this.canvasObject;
                            gameSnake.refWorld = currentWorld;
                            gameSnake.createSnake(tc,snakeString,snakeLengthString,startPos,boardGridScaleFactor);
                            
                        } 
                        
                        //3.1 Mech : Snake Head/None, Ans snake length 3, (Snake + Ans Snake Length)
                        if(mechString == "Anchor") {
                            // The anchor value is the snake length minus the answer length;
                            // int.Parse throws if either field is not a number. Example: lengths
                            // "5" and "3" give 2.
                            int anchorValue = int.Parse(snakeLengthString) - int.Parse(snakeAnswerLengthString);
                            
                            tc.tileContentType = TileContentType.Anchor;
                            tc.anchorValue = anchorValue;
                            tc.changeLabel(anchorValue.ToString());
                        } else if(mechString == "ArrowUp") {
                            tc.tileContentType = TileContentType.Arrow;
                            tc.arrowDir = Vector2.up;
                            tc.changeLabel(string.Empty);
                        } else if(mechString == "ArrowDown") {
                            tc.tileContentType = TileContentType.Arrow;
                            tc.arrowDir = Vector2.down;
                            tc.changeLabel(string.Empty);
                        } else if(mechString == "ArrowLeft") {
                            tc.tileContentType = TileContentType.Arrow;
                            tc.arrowDir = Vector2.left;
                            tc.changeLabel(string.Empty);
                        } else if(mechString == "ArrowRight") {
                            tc.tileContentType = TileContentType.Arrow;
                            tc.arrowDir = Vector2.right;
                            tc.changeLabel(string.Empty);
                        } else if(mechString == "Key") {
                            tc.tileContentType = TileContentType.Key;
                            tc.changeLabel(string.Empty);
                            // Each Key cell adds one to mapKeysNo, the total that
                            // isPlayerHasAllKey expects.
                            mapKeysNo++;
                        } else if(mechString == "Lock") {
                            tc.tileContentType = TileContentType.TileLock;
                            tc.changeLabel(string.Empty);
                        } else if(mechString == "Cross") {
                            tc.tileContentType = TileContentType.TileCross;
                            tc.changeLabel(string.Empty);
                        } else if(mechString == "Box") {
                            tc.tileContentType = TileContentType.TileBox;
                            tc.changeLabel(string.Empty);
                        } 

                        tc.setupTileVisual();
                        
                        boardTiles.Add(tc);
                    }
                }
            }
        }

        // Post Position
        boardGridScale = boardGridScaleFactor;
        // Both layers and boardGridScale receive the same factor so input mapping and tutorial
        // finger positions match the drawing.
        boardHolder.transform.localScale = Vector3.one * boardGridScaleFactor;
        gameTopDraw.transform.localScale = Vector3.one * boardGridScaleFactor;

        for(int q = 0;q < snakes.Count; q++) {
            GameSnake snake = snakes[q];

            List<GameTile> answerTiles = new List<GameTile>();
            int answerMaxLength = snake.maxLength+1;
            // Steps 0 to maxLength are scanned in order and every tile is checked at each step, so
            // each list comes out in step order. Example: maxLength 4 scans steps 0 through 4.
            for(int l=0;l < answerMaxLength; l++) {
                foreach(GameTile tile in boardTiles) {
                    if(tile.checkAnswerForSnake(snake.snakeID, l)) {
                        answerTiles.Add(tile);
                    }
                }
            }

            answerSnakesTiles.Add(answerTiles);
        }

            //Sorting
            answerSnakesTiles.Sort( delegate(List<GameTile> tileList1, List<GameTile> tileList2) { 
                // First sort: paths whose first tile has the larger ansSnakeLength1 come first.
                return tileList2[0].ansSnakeLength1.CompareTo(tileList1[0].ansSnakeLength1); 
            } );
            answerSnakesTiles.Sort( delegate(List<GameTile> tileList1, List<GameTile> tileList2) { 
                bool hasKey1 = false;
                bool hasKey2 = false;
                
                foreach(GameTile ansTile in tileList1) {
                    if(ansTile.ansInMech == "Key") {
                        hasKey1 = true;
                    }
                }
                
                foreach(GameTile ansTile in tileList2) {
                    if(ansTile.ansInMech == "Key") {
                        hasKey2 = true;
                    }
                }
                
                // Second sort: paths through a Key tile move behind those without, since false
                // compares below true. List.Sort is not stable, so among equal entries the order
                // from the previous sort is not guaranteed.
                return hasKey1.CompareTo(hasKey2); 
            } );
            
            answerSnakesTiles.Sort( delegate(List<GameTile> tileList1, List<GameTile> tileList2) { 
                bool hasLock1 = false;
                bool hasLock2 = false;
                
                foreach(GameTile ansTile in tileList1) {
                    if(ansTile.ansInMech == "Lock") {
                        hasLock1 = true;
                    }
                }
                
                foreach(GameTile ansTile in tileList2) {
                    if(ansTile.ansInMech == "Lock") {
                        hasLock2 = true;
                    }
                }
                
                // Final sort puts paths through a Lock tile last, so hints lay lock-crossing
                // snakes after the others; ties again keep no guaranteed order.
                return hasLock1.CompareTo(hasLock2); 
            } );

        //Sorting
        snakes.Sort( delegate(GameSnake s1, GameSnake s2) {
            // Ordinal comparison of the colour strings gives an order that does not depend on
            // culture settings.
            return System.StringComparer.Ordinal.Compare(s1.colorStr, s2.colorStr);
        } );
        for( int i = 0; i < snakes.Count; i++){
            GameSnake gameSnake = snakes[i];

            // The first six snakes are renamed A to F in sorted order so their colours are
            // consecutive. Example: colours "B" and "D" become "A" and "B". Snakes beyond the
            // sixth keep their colour.
            if(i == 0 && gameSnake.colorStr != "A") {
                gameSnake.changeSnakeColorWithColorStr("A");
            } else if (i == 1 && gameSnake.colorStr != "B") {
                gameSnake.changeSnakeColorWithColorStr("B");
            } else if (i == 2 && gameSnake.colorStr != "C") {
                gameSnake.changeSnakeColorWithColorStr("C");
            } else if (i == 3 && gameSnake.colorStr != "D") {
                gameSnake.changeSnakeColorWithColorStr("D");
            } else if (i == 4 && gameSnake.colorStr != "E") {
                gameSnake.changeSnakeColorWithColorStr("E");
            } else if (i == 5 && gameSnake.colorStr != "F") {
                gameSnake.changeSnakeColorWithColorStr("F");
            }
        }

        bool isAnimateFade = false;
        // A level where hints were already spent is shown with the fade, which re-applies those
        // hints at once; otherwise the tiles pop in.
        int saveUsedHintCounter = Singleton<GameManager>.instance.getLevelUsedHintsCounter(currentWorld, currentLevel);
        if(saveUsedHintCounter > 0) {
            isAnimateFade = true;
        }

        Debug.Log("isAnimateSlide:" +  animationKey);
        // The view animation's length sets the delay: the full length before the fade, 80% of it
        // before the pop.
        if(animationKey.Length > 0) {
            this.gameObject.GetComponent<Animator>().Play(animationKey);
            float fadeTime = this.gameObject.GetComponent<Animator>().getAnimationLength(animationKey);
            if(isAnimateFade) {
                animateBoardFadeCreate(fadeTime * 1.0f);
            } else {
                animateBoardPopCreate(fadeTime * 0.8f);
            }
            
        } else {

            if(isAnimateFade) {
                animateBoardFadeCreate(0.0f);
            } else {
                animateBoardPopCreate(0.0f);
            }

        }

    }

    /// <summary>
    /// Hides every tile and the snake parts on it, then after delayTime scales them back in, in
    /// random order. Tween IDs go into ltDescrIDStacks so clearLevel can cancel a build still
    /// running.
    /// </summary>
    private void animateBoardPopCreate(float delayTime) {
        for(int i = 0; i < boardTiles.Count;i++) {
            GameTile toTile = boardTiles[i];
            toTile.gameObject.transform.localScale = Vector3.zero; //hide first
            foreach(GameSnake assignSnake in toTile.assignedSnakes) {
                assignSnake.baseBodyPart.gameObject.transform.localScale = Vector3.zero; //hide first
                assignSnake.snakeEye.gameObject.transform.localScale = Vector3.zero; //hide first
                assignSnake.snakeTail.gameObject.transform.localScale = Vector3.zero; //hide first
            }
            // Sets the first blink 3 to 5 s after the build.
            eyeBlinkCounter = UnityEngine.Random.Range(3f, 5f);
        }
        
        // Animate 
        gameHUD.animateShowHUD();
        
        int delayFuncID = LeanTween.delayedCall(delayTime, () => {
            Singleton<SoundController>.instance.playSfx("sfx_gply_board_start");
            List<GameTile> arrangeTiles = new List<GameTile>(boardTiles);
            arrangeTiles.Shuffle();
            
            // Restores full alpha on both layers just before the tiles appear.
            boardHolder.GetComponent<CanvasGroup>().alpha = 1;
            gameTopDraw.GetComponent<CanvasGroup>().alpha = 1;
            
            float animationTime = 0.2f;
            for(int i = 0; i < arrangeTiles.Count;i++) {
                float totalAnimationDelay = 0.3f;
                // Spreads start times evenly over 0.3 s. Example: 7 tiles start at 0, 0.05, 0.1
                // and so on up to 0.3 s, each scaling in over 0.2 s.
                float delayOffset = (totalAnimationDelay * i / (arrangeTiles.Count-1));
                GameTile toTile = arrangeTiles[i];
                int animDelayFuncID = LeanTween.value(gameObject, 0, 1, animationTime).setOnUpdate((float val) => {
                    
                    toTile.gameObject.transform.localScale = Vector3.one * val;
                    foreach(GameSnake assignSnake in toTile.assignedSnakes) {
                        assignSnake.baseBodyPart.gameObject.transform.localScale = Vector3.one * val;
                        assignSnake.snakeEye.gameObject.transform.localScale = Vector3.one * val;
                        assignSnake.snakeTail.gameObject.transform.localScale = Vector3.one * val;
                    }
                    
                }).setDelay(delayOffset).setOnComplete(() => {
                    // Sets exactly 1 at the end so the last tween value leaves no rounding on the
                    // scale.
                    toTile.gameObject.transform.localScale = Vector3.one;
                    foreach(GameSnake assignSnake in toTile.assignedSnakes) {
                        assignSnake.baseBodyPart.gameObject.transform.localScale = Vector3.one;
                        assignSnake.snakeEye.gameObject.transform.localScale = Vector3.one;
                        assignSnake.snakeTail.gameObject.transform.localScale = Vector3.one;
                    }
                }).id;
                ltDescrIDStacks.Add(animDelayFuncID);
            }
            
            // The board counts as ready 0.5 s after the pop starts, which is when the last tile
            // finishes (0.3 + 0.2 s); only then do the menu buttons work and the tutorial start.
            int boardReadyDelayFuncID = LeanTween.delayedCall(0.5f, () => {
                isRestarting = false;
                isBoardReady = true;
                startTutorial();
            }).id;
            ltDescrIDStacks.Add(boardReadyDelayFuncID);
        }).id;
        ltDescrIDStacks.Add(delayFuncID);
    }

    /// <summary>
    /// Covers the board with an opaque background-coloured image, places the previously hinted
    /// snakes behind it without animation, then fades the cover out over 0.2 s.
    /// </summary>
    private void animateBoardFadeCreate(float delayTime) {
        eyeBlinkCounter = UnityEngine.Random.Range(3f, 5f);
        
        // Animate 
        gameHUD.animateShowHUD();
        
        Color bgColor = ColorPlatte.colorWithWorldAndKey(currentWorld, "Background");
        bgColor.a = 1.0f;
        restartLoadCoverImage.color = bgColor;
        int delayFuncID = LeanTween.delayedCall(delayTime, () => {
            // Hinted snakes are laid out while the cover is still up, so the player sees them
            // already in place.
            quickMovedSnake();

            float animationTime = 0.2f;
            int animDelayFuncID = LeanTween.value(gameObject, 0, 1, animationTime).setOnUpdate((float val) => {
                bgColor.a = 1.0f - val;
                restartLoadCoverImage.color = bgColor;
            }).setOnComplete(() => {
                bgColor.a = 0;
                restartLoadCoverImage.color = bgColor;

                int boardReadyDelayFuncID = LeanTween.delayedCall(0.05f, () => {
                    isRestarting = false;
                    isBoardReady = true;
                    startTutorial();

                    // The free-hints button check is skipped for World1 levels below 18.
                    if((currentWorld == WorldType.World1) && (currentLevel < 18)) {
                        // do nothing
                    } else {
                        // Show Hints button
                        gameHUD.checkShowFreeHintsButton();
                    }
                }).id;
                ltDescrIDStacks.Add(boardReadyDelayFuncID);
            }).id;
            ltDescrIDStacks.Add(animDelayFuncID);
        }).id;
        ltDescrIDStacks.Add(delayFuncID);
    }

    /// <summary>
    /// Applies the world colours and the HUD indices; the restart cover starts fully transparent.
    /// </summary>
    public void updateWorldBaseVisual() {
        background.color = ColorPlatte.colorWithWorldAndKey(currentWorld, "Background");
        gameHUD.worldIndex = (int)currentWorld;
        gameHUD.levelIndex = currentLevel;
        gameHUD.refresh();

        baseBackground.color = background.color;
        Color bgColor = ColorPlatte.colorWithWorldAndKey(currentWorld, "Background");
        bgColor.a = 0.0f;
        restartLoadCoverImage.color = bgColor;

    }

    /// <summary>
    /// Replays every hint already spent on this level without animation.
    /// </summary>
    public void quickMovedSnake() {
        doHintNow(false);
    }

    /// <summary>
    /// Called from startTutorial for World1 level 4, whose layout the fixed indices 4 and 5 depend
    /// on; the second step follows 0.08 s later.
    /// </summary>
    public void autoMoveSnakeTutorial() {
        GameSnake snake1 = this.snakes[0];

        snake1.addTileToSnake(this.boardTiles[4]);
        LeanTween.delayedCall(0.08f, () => {
            snake1.addTileToSnake(this.boardTiles[5]);
        });

    }

    /// <summary>
    /// Starts by breaking every snake not placed by a hint at its tail tile, so the hint path is
    /// laid on a board where only earlier hinted snakes remain.
    /// </summary>
    public void hintBtnClicked() {

        foreach(GameSnake snake in snakes) {
            if(!answeredSnakeIDs.Contains(snake.snakeID)) {
                snake.snakeBreakAtTile(snake.tailTile);
            }
        }

        int usedHints = Singleton<GameManager>.instance.getLevelUsedHintsCounter(currentWorld, currentLevel);
        // A hint is spent only while unused answer paths remain: the owned count drops by one, the
        // level counter rises by one, and doHintNow runs over every hint spent so far, skipping
        // snakes already answered.
        if(!isLevelCompleted && (usedHints < answerSnakesTiles.Count)) {
            if(Singleton<GameManager>.instance.canUseHints()) {
                Debug.Log("use hints");
                gameHUD.hintBtn.GetComponent<HintsButtonScript>().animateUseHint();
                Singleton<GameManager>.instance.addOwnedHintsValue(-1);
                Singleton<GameManager>.instance.updateLevelUsedHintsCounter(currentWorld, currentLevel,  usedHints +1);
                doHintNow(true);

                Singleton<SoundController>.instance.playSfx("sfx_gply_hint_active");
                Singleton<SoundController>.instance.playSfx("sfx_gply_hint_snake_extend");
                
            } else {
                // popup to get hints
                appController.popHintsObject();

            }
        }

    }

    private void doHintNow(bool isAnimate) {

        // Plays answer paths 0 to loopMax - 1, where loopMax is the hint counter capped at the
        // number of paths.
        int loopMax = Singleton<GameManager>.instance.getLevelUsedHintsCounter(currentWorld, currentLevel);
        if(loopMax > answerSnakesTiles.Count) {
            loopMax = answerSnakesTiles.Count;
        }

        for(int i = 0; i < loopMax; i++) {

            GameSnake targetSnake = null;
            List<GameTile> list = answerSnakesTiles[i];

            // get snake
            foreach(GameSnake snake in snakes) {
                // A path's snake is matched through its first tile's ansSnakeID1; snakes already
                // answered are skipped so a path is never laid twice.
                if((snake.snakeID == list[0].ansSnakeID1) && !answeredSnakeIDs.Contains(snake.snakeID)) {
                    targetSnake = snake;
                }
            }

            if(targetSnake != null) {
                if(isAnimate) {
                    // Example: a 6-tile path gives delayTime 0.05 + 0.12 = 0.17 s and about 0.028
                    // s per step, tile k being added at k * 0.028 s. Index 0 is never added.
                    float delayTime = (0.05f + (list.Count * 0.02f));
                    float delayedTimePerStep = delayTime / list.Count;
                    for(int k=1;k<list.Count;k++) {
                        int stepCount = list.Count;
                        // A for-loop variable is shared by all closures in C#, so k is copied into
                        // index to give each delayed call its own step.
                        int index = k;
                        LeanTween.delayedCall(delayedTimePerStep * index, () => {
                            
                            GameTile tile = list[index];
                            targetSnake.addTileToSnake(tile, isAnimate);
                            this.updateKeyLockImage();
                            // Each step re-checks keys and completion, so finishing the last snake
                            // by hint completes the level.
                            this.checkAllSnakes();
                            if(index == (stepCount-1)) {
                                Debug.Log ("Hint done");
                            }
                        });
                    }
                } else {
                    CommonUtils.performActionWithDelay(0.05f, () => {
                        
                        for(int k=1;k<list.Count;k++) {
                            int index = k;

                            GameTile tile = list[index];
                            targetSnake.addTileToSnake(tile, isAnimate);
                            this.updateKeyLockImage();
                            this.checkAllSnakes();
                            
                        }
                    });
                }

                // The snake is marked answered at once, before its delayed steps have run.
                if(!answeredSnakeIDs.Contains(targetSnake.snakeID)) {
                    answeredSnakeIDs.Add(targetSnake.snakeID);
                }
            }
        }
    }

    /// <summary>
    /// Ignored until the board is ready and once the level is completed.
    /// </summary>
    public void menuButtonClicked() {
        if(isBoardReady && (isLevelCompleted == false)) {
            gameHUD.animateHideHUD();

            appController.backButtonClicked();
        }
    }

    /// <summary>
    /// Works after completion as well; it only requires the board to be ready.
    /// </summary>
    public void levelCompletedMenuButtonClicked() {
        if(isBoardReady) {
            gameHUD.animateHideHUD();

            appController.backButtonClicked();
        }
    }

    /// <summary>
    /// Fades the cover in while shrinking the board to 80% over 0.2 s, hides it, and rebuilds the
    /// same level 0.05 s later. isRestarting stays true until the rebuilt board is ready, which
    /// blocks repeated presses and keeps the parsed grid.
    /// </summary>
    public void restartButtonClicked() {
        if(isRestarting) {
            return;
        }
        isRestarting = true;
        
        gameHUD.animateHideHUD();

        Singleton<SoundController>.instance.playSfx("sfx_gply_board_restart");
        float orgScale = boardHolder.transform.localScale.x;
        int animDelayFuncID = LeanTween.value(gameObject, 1, 0, 0.2f).setOnUpdate((float val) => {
            Color bgColor = ColorPlatte.colorWithWorldAndKey(currentWorld, "Background");
            bgColor.a = 1.0f - val;
            restartLoadCoverImage.color = bgColor;
            // val goes from 1 to 0, so the cover alpha rises from 0 to 1 and the scale factor
            // falls from 1.0 to 0.8. Example: halfway (val 0.5) gives alpha 0.5 and 0.9 of the
            // starting scale.
            float scaleValue = val * 0.2f + 0.8f;
            boardHolder.transform.localScale = Vector3.one * orgScale * scaleValue;
            gameTopDraw.transform.localScale = Vector3.one * orgScale * scaleValue;
        }).setOnComplete(() => {
            Color bgColor = ColorPlatte.colorWithWorldAndKey(currentWorld, "Background");
            bgColor.a = 0;
            restartLoadCoverImage.color = bgColor;
            
            // Scale zero keeps the board invisible until createLevelNow sets the new scale.
            boardHolder.transform.localScale = Vector3.zero;
            gameTopDraw.transform.localScale = Vector3.zero;

            CommonUtils.performActionWithDelay(0.05f, () => {
                restartLevelNow(currentWorld, currentLevel);
            });
        }).id;
        ltDescrIDStacks.Add(animDelayFuncID);
    }

    #endregion


    #region Tutorial 

    /// <summary>
    /// Zero makes tutorialUpdate start the finger animation on the next frame, after the text and
    /// any automatic move are set up.
    /// </summary>
    public void startTutorial() {
        // start screen
        tutorialCounter = 0.0f;


        if((currentWorld == WorldType.World1) && (currentLevel == 4)) {
            autoMoveSnakeTutorial();
        } else {

        }
        // tutorialInit also runs in clearLevel, so each level starts its tutorial from a reset
        // state.
        tutorialCS.tutorialInit();
        tutorialAvailable = true;
        startTutorialTextAnimation();
    }

    /// <summary>
    /// Counts down only while a tutorial is available; each full finger pass ends by setting the
    /// counter to 5, so the demonstration repeats 5 s after the finger leaves.
    /// </summary>
    private void tutorialUpdate() {
        if(tutorialAvailable) {
            tutorialCounter = tutorialCounter - Time.deltaTime;
            if(tutorialCounter <= 0 && (isLevelCompleted == false)) {
                tutorialCounter = 99f; // don't run this again until the tutorial finger is hide.
                
                startTutorialAnimation();
            }
        }
    }

    // tutorial functions

    private void startTutorialAnimation() {
        // Only World1 levels 1 to 5 have finger animations; levels 3 and 5 only park the finger
        // off screen and never reset the counter, so they wait the full 99 s before running again.
        if(currentWorld == WorldType.World1) {
            if(currentLevel == 1) {
                animateTutorialLevel1();            
            } else if(currentLevel == 2) {
                animateTutorialLevel2();            
            } else if(currentLevel == 3) {
                animateTutorialLevel3();            
            } else if(currentLevel == 4) {
                animateTutorialLevel4();            
            } else if(currentLevel == 5) {
                animateTutorialLevel5();            
            } 
        }
    }

    /// <summary>
    /// Texts go through LocaleHelper so they follow the current language; the y value sets where
    /// each text sits on screen.
    /// </summary>
    private void startTutorialTextAnimation() {
        if(currentWorld == WorldType.World1) {
            if(currentLevel == 1) {
                string text = Singleton<LocaleHelper>.instance.localeString("Fill all the tiles with snake.");
                tutorialCS.initMainText(text, new Vector3(0,440,0));
                tutorialCS.fadeInTextWithDuration(0.35f);
            } else if(currentLevel == 2) {
                string text = Singleton<LocaleHelper>.instance.localeString("Sometime, one snake is not long enough.");
                tutorialCS.initMainText(text, new Vector3(0,500,0));
                tutorialCS.fadeInTextWithDuration(0.35f);
            } else if(currentLevel == 3) {
                string text = Singleton<LocaleHelper>.instance.localeString("No worry, they can't bite you.(They have no mouth)");
                tutorialCS.initMainText(text, new Vector3(0,700,0));
                tutorialCS.fadeInTextWithDuration(0.35f);
            } else if(currentLevel == 4) {
                string text = Singleton<LocaleHelper>.instance.localeString("Tap the body to go back when it's the wrong way.");
                tutorialCS.initMainText(text, new Vector3(0,700,0));
                tutorialCS.fadeInTextWithDuration(0.35f);
            } else if(currentLevel == 5) {
                string text = Singleton<LocaleHelper>.instance.localeString("You are good to go. Good luck!");
                tutorialCS.initMainText(text, new Vector3(0,700,0));
                tutorialCS.fadeInTextWithDuration(0.35f);
            } 
        }
    }

    public void animateTutorialLevel1() {

        // Off-screen point that the finger enters from and returns to.
        Vector3 awayFromScreenPos = new Vector3(900,-1500,0);
        tutorialCS.initFingerPos(awayFromScreenPos);

        Singleton<SoundController>.instance.playSfx("sfx_gply_tutor_finger_show");

        GameTile tile = boardTiles[0];
        // Tile positions are multiplied by boardGridScale so the finger matches the scaled board.
        Vector3 anchoredPosition = tile.GetComponent<RectTransform>().anchoredPosition * boardGridScale;
        tutorialCS.moveFingerToPos(anchoredPosition,0.5f, () => {

            LeanTween.delayedCall(0.1f, () => {
                int toIndex = 2;
                GameTile toTile = boardTiles[toIndex];
                
                Vector3 toAnchoredPosition = toTile.GetComponent<RectTransform>().anchoredPosition * boardGridScale;
                tutorialCS.moveFingerToPos(toAnchoredPosition,0.5f, () => {
                    
                    LeanTween.delayedCall(0.1f, () => {
                        Singleton<SoundController>.instance.playSfx("sfx_gply_tutor_finger_hide");
                        tutorialCS.moveFingerToPos(awayFromScreenPos,0.5f,() => {
                            // Re-arms the loop so the finger comes back 5 s after it leaves.
                            tutorialCounter = 5.0f;
                        });
                    });
                });
            });
        });

    }
    
    /// <summary>
    /// Shows two drags: tiles 0, 1 and 5, then, after the finger leaves and returns, tiles 3 and 2;
    /// the indices assume the fixed layout of this level.
    /// </summary>
    public void animateTutorialLevel2() {

        Vector3 awayFromScreenPos = new Vector3(900,-1500,0);
        tutorialCS.initFingerPos(awayFromScreenPos);

        Singleton<SoundController>.instance.playSfx("sfx_gply_tutor_finger_show");

        GameTile tile = boardTiles[0];
        Vector3 anchoredPosition = tile.GetComponent<RectTransform>().anchoredPosition * boardGridScale;
        tutorialCS.moveFingerToPos(anchoredPosition,0.4f, () => {
            
            LeanTween.delayedCall(0.1f, () => {
                int toIndex = 1;
                GameTile toTile = boardTiles[toIndex];
                
                Vector3 toAnchoredPosition = toTile.GetComponent<RectTransform>().anchoredPosition * boardGridScale;
                tutorialCS.moveFingerToPos(toAnchoredPosition,0.35f, () => {

                    int toIndex2 = 5;
                    GameTile toTile2 = boardTiles[toIndex2];
                    
                    Vector3 toAnchoredPosition2 = toTile2.GetComponent<RectTransform>().anchoredPosition * boardGridScale;
                    tutorialCS.moveFingerToPos(toAnchoredPosition2,0.35f, () => {

                        Singleton<SoundController>.instance.playSfx("sfx_gply_tutor_finger_hide");
                        tutorialCS.moveFingerToPos(awayFromScreenPos,0.4f,() => {
                            LeanTween.delayedCall(0.1f, () => {

                                Singleton<SoundController>.instance.playSfx("sfx_gply_tutor_finger_show");
                                int toIndex3 = 3;
                                GameTile toTile3 = boardTiles[toIndex3];
                                
                                Vector3 toAnchoredPosition3 = toTile3.GetComponent<RectTransform>().anchoredPosition * boardGridScale;
                                tutorialCS.moveFingerToPos(toAnchoredPosition3,0.4f, () => {
                                    
                                    int toIndex4 = 2;
                                    GameTile toTile4 = boardTiles[toIndex4];
                                    
                                    Vector3 toAnchoredPosition4 = toTile4.GetComponent<RectTransform>().anchoredPosition * boardGridScale;
                                    tutorialCS.moveFingerToPos(toAnchoredPosition4,0.35f, () => {
                                        LeanTween.delayedCall(0.1f, () => {
                                            Singleton<SoundController>.instance.playSfx("sfx_gply_tutor_finger_hide");
                                            tutorialCS.moveFingerToPos(awayFromScreenPos, 0.4f, () => {
                                                tutorialCounter = 5.0f;
                                            }); 
                                        });
                                    }); 
                                });
                            });
                        });
                    });
                });
            });
        });
    }
    
    public void animateTutorialLevel3() {
        Vector3 awayFromScreenPos = new Vector3(900,-1500,0);
        tutorialCS.initFingerPos(awayFromScreenPos);
    }

    /// <summary>
    /// Waits 0.5 s, points at tile 4, the tile autoMoveSnakeTutorial adds first, then leaves.
    /// </summary>
    public void animateTutorialLevel4() {
        Vector3 awayFromScreenPos = new Vector3(900,-1500,0);
        tutorialCS.initFingerPos(awayFromScreenPos);

        Singleton<SoundController>.instance.playSfx("sfx_gply_tutor_finger_show");
        LeanTween.delayedCall(0.5f, () => {
            int toIndex = 4;
            GameTile toTile = boardTiles[toIndex];
            
            Vector3 toAnchoredPosition = toTile.GetComponent<RectTransform>().anchoredPosition * boardGridScale;
            tutorialCS.moveFingerToPos(toAnchoredPosition,0.4f, () => {
                
                LeanTween.delayedCall(0.1f, () => {
                    Singleton<SoundController>.instance.playSfx("sfx_gply_tutor_finger_hide");
                    tutorialCS.moveFingerToPos(awayFromScreenPos, 0.4f, () => {
                        tutorialCounter = 5.0f;
                    }); 
                });
            }); 
        });
    }

    public void animateTutorialLevel5() {

        Vector3 awayFromScreenPos = new Vector3(900,-1500,0);
        tutorialCS.initFingerPos(awayFromScreenPos);

    }

    #endregion
}
