/*
 * A UI snake segment that moves between tiles. animateWalk anchors it on the source tile and
 * stretches it toward the destination, animateBackward shrinks it back to one tile, and
 * animateBounce briefly inflates it around its centre. Tile anchoredPositions are copied straight
 * into this part's anchoredPosition. headingDirection and tileOrgSize come from animateWalk, so
 * the other two animations do nothing until a walk has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnakeBodyPart : MonoBehaviour {
    public GameSnake targetSnake;

    public GameTile prevTile;
    public GameTile toTile;

    public RectTransform rectTransform;

    public Image snakeImage;

    /// <summary>
    /// Captured when a bounce starts and reset to zero when it ends, so a nonzero orgSize means a
    /// bounce is still in progress.
    /// </summary>
    Vector2 orgSize;
    Vector2 orgAnchorPos;
    int bounceTweenID;

    /// <summary>
    /// The destination tile's size from the last walk; zero means no walk yet.
    /// </summary>
    Vector2 tileOrgSize = Vector2.zero;
    public Vector2 headingDirection;

    // Use this for initialization


    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

  /// <summary>
  /// Returns the size tween, or null when both tiles sit at the same position; in that case no
  /// tween starts and onComplete is never called.
  /// </summary>
  public LTDescr animateWalk(GameTile fromTile, GameTile toTile, float aniDur, System.Action onComplete) {
    snakeImage.color = targetSnake.color;


    rectTransform.sizeDelta = fromTile.getTileBackgroundSize();
    
    Vector2 toTileSize = toTile.getTileBackgroundSize();

    float tileWidth = toTileSize.x;
    float tileHeight = toTileSize.y;


    tileOrgSize = toTileSize;


    Vector2 fromTilePosi = fromTile.GetComponent<RectTransform>().anchoredPosition;

    Vector2 direction = InGameUtils.twoTileDirection(fromTile, toTile);
    float tileDis = InGameUtils.twoTileDistance(fromTile, toTile);

    headingDirection = direction;
    // The pivot sits on the trailing edge, and that edge is placed on the source tile's back side,
    // so growing sizeDelta extends the part forward only. For example, moving right from x = 0
    // with 80-wide tiles puts the left edge at −40.
    if (direction == Vector2.right) {
      rectTransform.pivot = new Vector2(0f, 0.5f);
      rectTransform.anchoredPosition = 
        new Vector2(fromTilePosi.x - tileWidth/2, fromTilePosi.y);
    }
    else if (direction == Vector2.left) {
      rectTransform.pivot = new Vector2(1f, 0.5f);            
      rectTransform.anchoredPosition = 
        new Vector2(fromTilePosi.x + tileWidth/2, fromTilePosi.y);
    }
    else if (direction == Vector2.up) {
      rectTransform.pivot = new Vector2(0.5f, 0f);
      rectTransform.anchoredPosition = 
        new Vector2(fromTilePosi.x, fromTilePosi.y - tileHeight/2);
    }
    else if (direction == Vector2.down) {
      rectTransform.pivot = new Vector2(0.5f, 1f);
      rectTransform.anchoredPosition = 
        new Vector2(fromTilePosi.x, fromTilePosi.y + tileHeight/2);
    }

    
    Vector2 orgSize = new Vector2(tileWidth, tileHeight);
    
    Vector2 newSize = Vector2.zero;
    // The length grows by the centre-to-centre distance, e.g. 80-wide tiles 80 apart go from 80 to
    // 160, covering both tiles.
    if (direction == Vector2.left || direction == Vector2.right) {
      
      newSize = new Vector2(tileWidth + tileDis, tileHeight);
    }
    else if (direction == Vector2.up || direction == Vector2.down){
      
      newSize = new Vector2(tileWidth, tileHeight + tileDis);
    }

    LTDescr ltd = null;

    if (newSize != Vector2.zero) {
      // The size is snapped to newSize before onComplete runs, so the callback sees the final
      // length.
      ltd = LeanTween.value(gameObject, orgSize, newSize, aniDur).
                    setOnUpdate((Vector2 val) => {
                      rectTransform.sizeDelta = val;
                    }).setEase(LeanTweenType.linear).setOnComplete(() => {
                      rectTransform.sizeDelta = newSize;
                      
                      onComplete();                
                    });     
    }

    return ltd;
  }

  /// <summary>
  /// The trailing-edge pivot from animateWalk stays fixed, so shrinking pulls the front back onto
  /// the source tile. Returns null, without calling onComplete, if no walk has run.
  /// </summary>
  public LTDescr animateBackward(float aniDur, System.Action onComplete) {
    LTDescr ltd = null;

    if (tileOrgSize != Vector2.zero) {
      ltd = LeanTween.value(gameObject, rectTransform.sizeDelta, tileOrgSize, aniDur).
                    setOnUpdate((Vector2 val) => {                            
                      rectTransform.sizeDelta = val;
                    }).setEase(LeanTweenType.linear).setOnComplete(() => {
                      rectTransform.sizeDelta = tileOrgSize;
                      
                      onComplete();
                    });
    }

    return ltd;
  }

  public void animateBounce(float bounceSize, float aniDur, System.Action onComplete) {
    // reverse earlier affect 
    if (orgSize != Vector2.zero) {
      // The running bounce is cancelled without its completion, so its pivot, size and position
      // are restored here by hand.
      LeanTween.cancel(bounceTweenID);
      if (headingDirection == Vector2.right) {
        rectTransform.pivot = new Vector2(0f, 0.5f);
      }
      else if (headingDirection == Vector2.left) {
        rectTransform.pivot = new Vector2(1f, 0.5f);            
      }
      else if (headingDirection == Vector2.up) {
        rectTransform.pivot = new Vector2(0.5f, 0f);
      }
      else if (headingDirection == Vector2.down) {
        rectTransform.pivot = new Vector2(0.5f, 1f);
      }

      rectTransform.sizeDelta = orgSize;

      rectTransform.anchoredPosition = orgAnchorPos;
    }

    // set transform for start bounce
    if (tileOrgSize != Vector2.zero) {
      orgSize = rectTransform.sizeDelta;
      orgAnchorPos = rectTransform.anchoredPosition;
      
      // Shifting the position by (0.5 − pivot) × size keeps the rect still while the pivot moves
      // to the centre, e.g. pivot (0,0.5) at 160×80 moves the anchor 80 right.
      Vector2 pivotDist = (new Vector2(0.5f, 0.5f) - rectTransform.pivot);
      rectTransform.anchoredPosition = orgAnchorPos + new Vector2(pivotDist.x * rectTransform.sizeDelta.x,
       pivotDist.y * rectTransform.sizeDelta.y);

      rectTransform.pivot = new Vector2(0.5f, 0.5f);

      bounceTweenID = LeanTween.value(gameObject, 0f, 1f, aniDur).
                      setOnUpdate((float val) => {
                        // The first half of val adds 0→bounceSize to both axes and the second half
                        // removes it again, e.g. val 0.75 adds half of bounceSize.
                        if (val <= 0.5f) {
                          float fV = val*2;
                          rectTransform.sizeDelta = orgSize + Vector2.one * bounceSize * (fV);
                        }
                        else {
                          float afAbs = Mathf.Abs(1-val)*2;

                          rectTransform.sizeDelta = orgSize + Vector2.one * bounceSize * (afAbs);
                        }
                      }).setEase(LeanTweenType.linear).setOnComplete(() => {
                        // Puts back the heading-based pivot and position and clears orgSize, so
                        // the next bounce has nothing to undo.
                        rectTransform.sizeDelta = orgSize;
                        
                        if (headingDirection == Vector2.right) {
                          rectTransform.pivot = new Vector2(0f, 0.5f);
                        }
                        else if (headingDirection == Vector2.left) {
                          rectTransform.pivot = new Vector2(1f, 0.5f);            
                        }
                        else if (headingDirection == Vector2.up) {
                          rectTransform.pivot = new Vector2(0.5f, 0f);
                        }
                        else if (headingDirection == Vector2.down) {
                          rectTransform.pivot = new Vector2(0.5f, 1f);
                        }
                        rectTransform.anchoredPosition = orgAnchorPos;
                        orgSize = Vector2.zero;
                      }).id;
    }
  }

  /// <summary>
  /// Changes only alpha, so the snake colour set in animateWalk is kept.
  /// </summary>
  public void changeAlpha(float alphaValue) {
    Color tColor = snakeImage.color;
    tColor.a = alphaValue;
    snakeImage.color = tColor;
  }
}
