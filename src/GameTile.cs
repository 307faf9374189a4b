/*
 * A board tile for a UI grid. It holds its grid coordinates, a content type and the snakes
 * standing on it. It draws that content (anchor number, arrow, key, lock or cross) on an inner
 * mechanic image and label. It animates being stepped on or off and being locked or unlocked. It
 * also parses an expected answer from dataStr so a snake's step can be checked against it. Cross
 * tiles need setupTileVisual after tileContentType is set, so that assignSnake and resignSnake can
 * keep the overlay's colours in step with assignedSnakes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTile : MonoBehaviour {
    public Image tileImage;
    public Text textLabel;
    public Text innerMechLabel;
    public Image innerMechImage;
    public Image innerMechAniImage;

    /// <summary>
    /// Created only by setupTileVisual, and only for cross tiles; otherwise it stays null, and the
    /// null checks in updateCrossTileVisual, changeLabel, assignSnake and resignSnake depend on
    /// that.
    /// </summary>
    CrossTileOverlay crossOverlayCS;

    public bool available = true;    
    public WorldType worldType;

    public int x;    
    public int y;

    /// <summary>
    /// Snakes on the tile, in the order they were assigned; a List accepts duplicates, so the same
    /// snake assigned twice is counted twice by assignedSnakeNo.
    /// </summary>
    public List<GameSnake> assignedSnakes = new List<GameSnake>();

    public int assignedSnakeNo {
      get {
        return assignedSnakes.Count;
      }
    }

    public bool isPassed;
    /// <summary>
    /// Written only by setTileSize, so getTileBackgroundSize reports (0,0) until that has run.
    /// </summary>
    float tileSizeWH;
    /// <summary>
    /// Remembered by setTileDefaultColor so emptyTileColorAndLabel can restore the background.
    /// </summary>
    Color defaultColor;

    string orgText;
  
    public TileContentType tileContentType;
    public Vector2 arrowDir;   // for setting arrow after stting position
    public string tileDataStr;
    /// <summary>
    /// Read by hintAnswerInit as up to four '#'-separated sections: ids, lengths, steps, then a
    /// mechanic string; the first three are comma-separated.
    /// </summary>
    public string dataStr = string.Empty;  // for setting load data later
    public string snakeID1 = string.Empty;
    public int stepNo1 = -1;
    public string snakeID2 = string.Empty;
    public int stepNo2 = -1;
    /// <summary>
    /// -1 means no value yet; changeLabel then shows the word "anchor" instead of a number.
    /// </summary>
    public int anchorValue;
    
    public TileEdgeType tileEdgeType;  // for setting wall or portal later
    public string edgeDirStr; // for setting wall or portal later
    public Vector2 edgeDir; // for setting wall or portal later

    /// <summary>
    /// LeanTween id of the latest step-on/off scale tween, or -1 before the first, kept so the next
    /// one can cancel it.
    /// </summary>
    int steppedAniID = -1;

    public Sprite arrowSpt;
    public Sprite keySpt;
    public Sprite crossSpt;
    public Sprite lockSpt;
    public Sprite unlockSpt;

    /// <summary>
    /// Starts locked; changeLabel picks the lock or unlock layout from it, and animateUnlock and
    /// animateLockback flip it.
    /// </summary>
    bool isTileLocked = true;

	// Use this for initialization

    void Awake() {
      anchorValue = -1; // not set yet.
    }

	void Start () {        
	}
	
	// Update is called once per frame
	void Update () {        
	}

  /// <summary>
  /// Loads the overlay prefab from Resources and parents it with worldPositionStays false, so it
  /// keeps its prefab-local layout inside the tile; it then links the overlay back to this tile and
  /// colours it for the current snakes.
  /// </summary>
  public void setupTileVisual() {
    if (tileContentType == TileContentType.TileCross) {
      GameObject tObj = Resources.Load("Prefabs_GameObject/CrossTileOverlay") as GameObject;
            
      GameObject crossOverlayObj = Instantiate(tObj);
      crossOverlayObj.transform.SetParent(gameObject.transform, false);
      crossOverlayCS = crossOverlayObj.GetComponent<CrossTileOverlay>();
      crossOverlayCS.theTile = this;

      crossOverlayCS.updateTileColor(assignedSnakes);
    }
  }

  public void updateCrossTileVisual() {
    if (crossOverlayCS != null) {
      crossOverlayCS.updateTileColor(assignedSnakes);      
    }
  }

  /// <summary>
  /// Resizes only the child named TileBackground, e.g. 80 gives 80x80, and stores the side for
  /// getTileBackgroundSize; the tile's own RectTransform is untouched.
  /// </summary>
  public void setTileSize(float tSizeWH) {
    tileSizeWH = tSizeWH;

    RectTransform tileBGRT = gameObject.transform.Find("TileBackground").
                                 GetComponent<RectTransform>();                                            
    tileBGRT.sizeDelta = new Vector2(tSizeWH, tSizeWH);
  }
  
  /// <summary>
  /// The inner image, animation image and label take the world's "Mechanic" palette colour, so
  /// worldType should be set before this call.
  /// </summary>
  public void setTileDefaultColor(Color tColor) {
    defaultColor = tColor;
    tileImage.color = tColor;
    innerMechImage.color = innerMechAniImage.color = innerMechLabel.color =  ColorPlatte.colorWithWorldAndKey(worldType, "Mechanic");
  }

  /// <summary>
  /// Passing an empty string to changeLabel also re-applies the content sprite for the tile's type,
  /// so this restores the idle look as well as the colour.
  /// </summary>
  public void emptyTileColorAndLabel() {
    changeTileColor(defaultColor);
    changeLabel(string.Empty);
    
    if (tileContentType == TileContentType.TileCross) {
      crossOverlayCS.updateCrossImage();
    }
    else {
      innerMechImage.color = innerMechAniImage.color = innerMechLabel.color =  ColorPlatte.colorWithWorldAndKey(worldType, "Mechanic");
    }
  }

  /// <summary>
  /// Darkens the snake's colour to 80% of its HSV value, e.g. v 1.0 becomes 0.8, and tints all
  /// three inner parts with it; cross tiles only redraw their overlay.
  /// </summary>
  public void steppedOnTile(GameSnake snake) {    
    if (tileContentType == TileContentType.TileCross) {
      crossOverlayCS.updateCrossImage();
    }
    else {
    ColorHSV hsvColor = new ColorHSV(snake.color);

    
    hsvColor.v = hsvColor.v * 0.8f;
    Color lColor = ColorHSV.ToColor(hsvColor);

    innerMechImage.color = innerMechAniImage.color = innerMechLabel.color = lColor;
    }
  }

  public void changeTileColor(Color tColor) {
    tileImage.color = tColor;
  }
  
  /// <summary>
  /// The string is only stored in orgText; what is displayed depends on tileContentType. The final
  /// SetNativeSize resizes innerMechImage to whatever sprite it ended up with.
  /// </summary>
  public void changeLabel(string tString) {
    orgText = tString;

    if (tileContentType == TileContentType.Anchor) {
      if (anchorValue == -1) {
        innerMechLabel.text = "anchor";
      }
      else {
        innerMechLabel.text = anchorValue.ToString();
      }
      textLabel.text = string.Empty;
    }
    else if (tileContentType == TileContentType.Arrow) {
      // The arrow is pushed 12 units off centre toward where it points, e.g. down gives
      // anchoredPosition (0, -12).
      float arrowDisAdjust = 12f;
      // Rotation and offset are reset first so a new direction never keeps the old one. The right
      // branch sets no rotation because up, left and down are 90, 180 and -90 degrees from it. A
      // value that isn't one of the four unit vectors leaves the sprite unchanged and centred.
      innerMechImage.gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
      innerMechImage.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

      if (arrowDir == Vector2.up) {        
        innerMechImage.sprite = arrowSpt;        
        innerMechImage.gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 90);
        innerMechImage.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, arrowDisAdjust);
        
      }
      else if (arrowDir == Vector2.down) {        
        innerMechImage.sprite = arrowSpt;        
        innerMechImage.gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -90);        
        innerMechImage.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -arrowDisAdjust);
      }
      else if (arrowDir == Vector2.left) {        
        innerMechImage.sprite = arrowSpt;        
        innerMechImage.gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);
        innerMechImage.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-arrowDisAdjust, 0);
      }
      else if (arrowDir == Vector2.right) {        
        innerMechImage.sprite = arrowSpt;        
        innerMechImage.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(arrowDisAdjust, 0);
      }
    }
    else if (tileContentType == TileContentType.Key) {        
        Debug.Log("gametile Key - spt:" + keySpt);
        innerMechImage.sprite = keySpt;
    }
    else if (tileContentType == TileContentType.TileLock) {
        // Locked puts the lock sprite on the animation image; unlocked puts the unlock sprite on
        // the main image. These are the two end states that animateUnlock and animateLockback
        // crossfade between.
        if (isTileLocked == true) {
          innerMechImage.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            innerMechAniImage.sprite = lockSpt;
            innerMechAniImage.SetNativeSize();
        }
        else {
            innerMechImage.sprite = unlockSpt;
            
            innerMechAniImage.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        }        
    }
    else if (tileContentType == TileContentType.TileCross) {
      
      // Until setupTileVisual has made an overlay, the plain cross sprite stands in.
      if (crossOverlayCS != null) {
        crossOverlayCS.updateCrossImage();
      }
      else {
        innerMechImage.sprite = crossSpt;        
      }    
    }
    else {
      innerMechLabel.text = string.Empty;
    }

    innerMechImage.SetNativeSize();
  }

  /// <summary>
  /// Scales the tile image from 1 down to 0.8, as 0.8 + 0.2·val with val going 1→0, so halfway is
  /// 0.9. The previous step tween is cancelled with its onComplete run first, so its end scale
  /// can't land after this one starts.
  /// </summary>
  public void animateSteppedOn(float aniDur) {
    if (tileContentType == TileContentType.TileCross) {
      return;
    }

    if (steppedAniID != -1) {
      LeanTween.cancel(steppedAniID, true);      
    }

    LTDescr ltd = LeanTween.value(gameObject, 1f, 0f, aniDur).
                  setOnUpdate((float val) => {                                    
                      tileImage.transform.localScale = Vector3.one * (0.8f + val*0.2f);                                    
                  }).setOnComplete(() => {                  
                      tileImage.transform.localScale = Vector3.one * 0.8f;
                  });

    steppedAniID = ltd.id;
  }

  /// <summary>
  /// Mirror of animateSteppedOn: val goes 0→1, so the scale grows from 0.8 back to 1.
  /// </summary>
  public void animateSteppedOff(float aniDur) {
    if (tileContentType == TileContentType.TileCross) {
      return;
    }

    if (steppedAniID != -1) {
      LeanTween.cancel(steppedAniID, true);      
    }

    LTDescr ltd = LeanTween.value(gameObject, 0f, 1f, aniDur).
                  setOnUpdate((float val) => {                                    
                      tileImage.transform.localScale = Vector3.one * (0.8f + val*0.2f);                                    
                  }).setOnComplete(() => {                  
                      tileImage.transform.localScale = Vector3.one * (1f);
                  });

    steppedAniID = ltd.id;
  }

  public void assignSnake(GameSnake snake) {
    assignedSnakes.Add(snake);


    if (crossOverlayCS != null) {
      crossOverlayCS.updateTileColor(assignedSnakes);
    }
  }

  /// <summary>
  /// List.Remove drops only the first matching entry; a snake not in the list changes nothing.
  /// </summary>
  public void resignSnake(GameSnake snake) {
    assignedSnakes.Remove(snake);


    if (crossOverlayCS != null) {
      crossOverlayCS.updateTileColor(assignedSnakes);
    }
  }

  /// <summary>
  /// Any running tweens on both inner images are finished first. Over 0.15 s the unlock sprite
  /// fades in on innerMechImage while growing 0.8→1. Over 0.2 s the lock image fades out while
  /// shrinking 1→0.8, then ends hidden at scale 0. Only alpha is changed, so the tint set elsewhere
  /// is kept.
  /// </summary>
  public void animateUnlock() {
    Debug.Log("ani unlock");
    
    isTileLocked = false;

    float animDur = 0.15f;
    
    LeanTween.cancel(innerMechImage.gameObject, true);
    LeanTween.cancel(innerMechAniImage.gameObject, true);

    innerMechImage.sprite = unlockSpt;
    innerMechImage.SetNativeSize();
    LeanTween.value(innerMechImage.gameObject, 0f, 1f, animDur).
      setOnUpdate((float val) => {
        Color nColor = innerMechImage.color;
        nColor.a = val;
        innerMechImage.color = nColor;
        
        innerMechImage.GetComponent<RectTransform>().localScale = Vector3.one * (0.8f + val*0.2f);;
      }).setOnComplete(() => {
        Color nColor = innerMechImage.color;
        nColor.a = 1f;
        innerMechImage.color = nColor;        

        innerMechImage.GetComponent<RectTransform>().localScale = Vector3.one;
      });

    LeanTween.value(innerMechAniImage.gameObject, 1f, 0f, 0.2f).
      setOnUpdate((float val) => {
        Color nColor = innerMechAniImage.color;
        nColor.a = val;
        innerMechAniImage.color = nColor;
        
        innerMechAniImage.GetComponent<RectTransform>().localScale = Vector3.one * (0.8f + val*0.2f);;
      }).setOnComplete(() => {
        Color nColor = innerMechAniImage.color;
        nColor.a = 0f;
        innerMechAniImage.color = nColor;

        innerMechAniImage.GetComponent<RectTransform>().localScale = Vector3.zero;      
      });    
  }

  /// <summary>
  /// Same crossfade as animateUnlock with the roles swapped: the lock fades in on innerMechAniImage
  /// and the unlock image fades out to scale 0.
  /// </summary>
  public void animateLockback() {
    Debug.Log("ani lock");    
    
    isTileLocked = true;

    float animDur = 0.15f;
    
    LeanTween.cancel(innerMechImage.gameObject, true);
    LeanTween.cancel(innerMechAniImage.gameObject, true);

    innerMechAniImage.sprite = lockSpt;
    innerMechAniImage.SetNativeSize();
    LeanTween.value(innerMechAniImage.gameObject, 0f, 1f, animDur).
      setOnUpdate((float val) => {
        Color nColor = innerMechAniImage.color;
        nColor.a = val;
        innerMechAniImage.color = nColor;
        
        innerMechAniImage.GetComponent<RectTransform>().localScale = Vector3.one * (0.8f + val*0.2f);;
      }).setOnComplete(() => {
        Color nColor = innerMechAniImage.color;
        nColor.a = 1f;
        innerMechAniImage.color = nColor;

        innerMechAniImage.GetComponent<RectTransform>().localScale = Vector3.one;
      });

    LeanTween.value(innerMechImage.gameObject, 1f, 0f, 0.2f).
      setOnUpdate((float val) => {
        Color nColor = innerMechImage.color;
        nColor.a = val;
        innerMechImage.color = nColor;
        
        innerMechImage.GetComponent<RectTransform>().localScale = Vector3.one * (0.8f + val*0.2f);;
      }).setOnComplete(() => {
        Color nColor = innerMechImage.color;
        nColor.a = 0f;
        innerMechImage.color = nColor;

        innerMechImage.GetComponent<RectTransform>().localScale = Vector3.zero;      
      });
  }

  /// <summary>
  /// Looks up the child named "TileWall_" + dirStr; when no such child exists, Transform.Find
  /// returns null and the .gameObject access throws.
  /// </summary>
  public void setWallOnEdge(string dirStr, bool isAvailable) {
    GameObject wallObj = transform.Find("TileWall_" + dirStr).gameObject;        
    wallObj.SetActive(isAvailable);
  }

  /// <summary>
  /// Uses the same TileWall_ child as setWallOnEdge but recolours it with a fixed HSV colour (hue
  /// 150/180, full saturation and value), on a SpriteRenderer if present and otherwise on a UI
  /// Image.
  /// </summary>
  public void setPortalOnEdge(string dirStr, bool isAvailable) {
    GameObject wallObj = transform.Find("TileWall_" + dirStr).gameObject;   
    SpriteRenderer sr = wallObj.GetComponent<SpriteRenderer>();

    if (sr != null) {
      wallObj.GetComponent<SpriteRenderer>().color = Color.HSVToRGB(150f/180f, 1f, 1f);
    }
    else {
      wallObj.GetComponent<Image>().color = Color.HSVToRGB(150f/180f, 1f, 1f);
    }

    wallObj.SetActive(isAvailable);
  }

  /// <summary>
  /// Deactivating the GameObject hides the tile together with all its children, walls included.
  /// </summary>
  public void SetAvaliable(bool isAvaliable) {
    available = isAvaliable;
    gameObject.SetActive (available);
  }

  /// <summary>
  /// Changes only the background image's alpha and keeps its RGB.
  /// </summary>
  public void changeAlpha(float alphaValue) {
    Color tColor = tileImage.color;
    tColor.a = alphaValue;
    tileImage.color = tColor;
  }

  /// <summary>
  /// SnakeBodyPart sizes its segments from this square.
  /// </summary>
  public Vector2 getTileBackgroundSize() { 
      return new Vector2(tileSizeWH, tileSizeWH);
  }

  //////////////////////
  // clear mode function
  
  public string ansSnakeID1 = string.Empty;
  /// <summary>
  /// Expected answer filled by hintAnswerInit, up to two slots; an empty id and -1 mean the slot is
  /// unset.
  /// </summary>
  public string ansSnakeID2 = string.Empty;
  public int ansSnakeLength1 = -1; 
  public int ansSnakeLength2 = -1;
  public int ansSnakeStep1 = -1;
  public int ansSnakeStep2 = -1;
  public string ansInMech = string.Empty;

  /// <summary>
  /// For example, "a,b#5,3#2,7#m" sets slot 1 to a/5/2, slot 2 to b/3/7 and ansInMech to "m".
  /// Sections after the fourth are ignored. With one id only slot 1 is written, so slot 2 keeps its
  /// earlier values.
  /// </summary>
  public void hintAnswerInit() {
    string[] tParseArr = dataStr.Split('#');
    string[] snakeIDs = null;
    string[] snakeLengths = null;
    string[] snakeSteps = null;
    
    string tMechStr = string.Empty;

    for (int i = 0; i < tParseArr.Length; i++) {
      switch (i) {
        case 0:
          snakeIDs = tParseArr[i].Split(',');          
          break;
        case 1:
          snakeLengths = tParseArr[i].Split(',');
          break;
        case 2:
          snakeSteps = tParseArr[i].Split(',');
          break;
        case 3:
          tMechStr = tParseArr[i];
          break;
        default:
          break;
      }
    }
    
    ansInMech = tMechStr;
    
    // If dataStr has no "#", snakeLengths and snakeSteps stay null and the Parse calls throw; more
    // than two ids sets nothing.
    if (snakeIDs.Length == 2) {
      ansSnakeID1 = snakeIDs[0];
      ansSnakeLength1 = int.Parse(snakeLengths[0]);
      ansSnakeStep1 = int.Parse(snakeSteps[0]);

      ansSnakeID2 = snakeIDs[1];
      ansSnakeLength2 = int.Parse(snakeLengths[1]);
      ansSnakeStep2 = int.Parse(snakeSteps[1]);
    }
    else if (snakeIDs.Length == 1) {
      ansSnakeID1 = snakeIDs[0];
      ansSnakeLength1 = int.Parse(snakeLengths[0]);
      ansSnakeStep1 = int.Parse(snakeSteps[0]);
    }
    else {
    }
  }

  /// <summary>
  /// True if the pair matches either slot, e.g. with slot 1 = ("a", 2), ("a", 2) gives true and
  /// ("a", 3) gives false.
  /// </summary>
  public bool checkAnswerForSnake(string tSnakeID, int stepNo) {
    bool isCorrect = false;

    if (tSnakeID == ansSnakeID1 && stepNo == ansSnakeStep1) {
      isCorrect = true;
    } 

    if (tSnakeID == ansSnakeID2 && stepNo == ansSnakeStep2) {
      isCorrect = true;
    }

    return isCorrect;
  }
}
