/*
 * Drives one snake on a tile grid as UI objects parented under a canvas. createSnake places a base
 * body part, a tail and an eye on the starting tile. After that, each addTileToSnake call appends
 * a tile and spawns a body part that walks in from the previous tile while the eye tweens ahead of
 * it. snakeBreakAtTile cuts the tile list back to a chosen tile and queues the matching body
 * parts. removeBodyPartsWithDur then retracts those parts one after another, with the eye stepping
 * back, and destroys them. Tween ids kept in animationStack let every new move or retraction first
 * finish whatever was still running, so tile assignment callbacks are never lost.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

[SerializePrivateVariables]
public class GameSnake : MonoBehaviour
{

    public GameObject snakeEye;
    public Image snakeEyeImage;
    public GameObject snakeTail;

    public SnakeEyeBlinkScript snakeEyeBlinkCS;

    public GameObject bodyPrefab;
    public Sprite arrowSpt;
    public Sprite keySpt;
    public Sprite crossSpt;
    public Sprite crossFullSpt;

    /// <summary>
    /// Ordered from the starting tile at index 0 to the head; its count drives the number shown in
    /// the eye, and tiles[i] pairs with snakeBodyParts[i-1].
    /// </summary>
    public List<GameTile> tiles = new List<GameTile>();
    /// <summary>
    /// Sits on the starting tile and is not stored in snakeBodyParts, which is why body part
    /// indexes are one less than tile indexes.
    /// </summary>
    public SnakeBodyPart baseBodyPart;
    public GameTile headTile;
    public GameTile tailTile;

    public string snakeID;

    /// <summary>
    /// Starts equal to maxLength, drops by one per added tile and rises by the number of tiles cut
    /// off in snakeBreakAtTile.
    /// </summary>
    public int currentLength;
    public int maxLength;
    public Color color;
    /// <summary>
    /// Number of Key tiles currently in tiles; recomputed after every add and every break.
    /// </summary>
    public int ownedKey;

    public WorldType refWorld;
    public GameObject canvasObject;

    public string colorStr = string.Empty;
    /// <summary>
    /// One part per tile after the first, in the order the moves were made.
    /// </summary>
    private List<SnakeBodyPart> snakeBodyParts = new List<SnakeBodyPart>();

    /// <summary>
    /// Set only when a part starts from tailTile, which stays on the starting tile, so it holds the
    /// direction of the first step out; the tail is placed using it.
    /// </summary>
    private Vector2 firstMoveDirection = Vector2.zero;
    /// <summary>
    /// LeanTween ids of tweens started here; emptied by cleanUpAllAnimationStacked.
    /// </summary>
    private List<int> animationStack = new List<int>();

    /// <summary>
    /// Parts queued by snakeBreakAtTile, ordered head first; each one removes itself in its own
    /// backward tween callback.
    /// </summary>
    private List<SnakeBodyPart> willRemoveBodyParts = new List<SnakeBodyPart>();

    private Vector2 currentHeadingDir;

    /// <summary>
    /// canvasObject and refWorld must already be set, because the parts are parented to the canvas
    /// and colours are read from the world palette; head and tail both start on aTile.
    /// </summary>
    public void createSnake(GameTile aTile, string tColorStr, string valueStr, Vector3 headPos, float gridScale)
    {
        //we should have three entities here to function the drawing
        /*
		 * 1. the head
		 * 2. the tail
		 * 3. snake body
		 */

        //first tile is the tile gameobj that contains the head first
        tiles.Add(aTile);
        headTile = aTile;
        tailTile = aTile;
        aTile.assignSnake(this);
        
        colorStr = tColorStr;
        // int.Parse throws on text that is not an integer. With one tile the eye shows maxLength +
        // 1 - 1, so maxLength is how many tiles the snake can still add.
        maxLength = int.Parse(valueStr);
        currentLength = maxLength;
        // The ID is the colour letter, so two snakes created with the same letter share an ID.
        snakeID = tColorStr;
        ownedKey = 0;
        color = snakeColorByColorStr(colorStr);

        //create a basic body part -> this will force the tile to be a centered snake
        //In normal content generation, the first tile will be the head, this will be the tail,
        //So we will create a body part here right where the head is already at, 
        //so that we can grow the snake from this point (middle)
        GameObject baseBodyPartObj = (GameObject)Instantiate(Resources.Load("Prefabs_GameObject/SnakeBodyPart"));
        SnakeBodyPart basePart = baseBodyPartObj.GetComponent<SnakeBodyPart>();
        basePart.targetSnake = this;
        basePart.rectTransform.position = tailTile.GetComponent<RectTransform>().anchoredPosition;
        // SetParent with false keeps the local values rather than the world position.
        baseBodyPartObj.GetComponent<RectTransform>().SetParent(canvasObject.GetComponent<RectTransform>(), false);
        basePart.snakeImage.color = color;
        // Sized to the tile background so the base part fills the starting tile.
        basePart.rectTransform.sizeDelta = tailTile.getTileBackgroundSize();

        baseBodyPart = basePart;

        //create a snake tail
        snakeTail.GetComponent<RectTransform>().anchoredPosition = headPos;
        snakeTail.GetComponent<RectTransform>().SetParent(canvasObject.GetComponent<RectTransform>(), false);
        SnakeTailScript tailScript = snakeTail.GetComponent<SnakeTailScript>();
        tailScript.setupTail(color);
        tailScript.initSize(tailTile.getTileBackgroundSize());

        //Create a snake head with eyes
        snakeEye.GetComponent<RectTransform>().anchoredPosition = headPos;
        snakeEye.GetComponent<RectTransform>().SetParent(canvasObject.GetComponent<RectTransform>(), false);
        SnakeEyeScript eyeScript = snakeEye.GetComponent<SnakeEyeScript>();
        eyeScript.setupEye(color, maxLength);

        // The eye background uses the world's background colour, not the snake colour.
        snakeEyeImage.color = ColorPlatte.colorWithWorldAndKey(refWorld, "Background");

        //animate blink
        ColorHSV startColor = new ColorHSV(color);
        startColor.v = startColor.v * 0.9f;
        Color eyeBlinkColor = ColorHSV.ToColor(startColor);
        snakeEyeBlinkCS.setEyeBlinkColor(eyeBlinkColor);
    }

    /// <summary>
    /// Recolours every existing piece and keeps snakeID unchanged; it needs createSnake to have run
    /// first, since baseBodyPart must exist.
    /// </summary>
    public void changeSnakeColorWithColorStr(string newColorStr)
    {
        colorStr = newColorStr;
        color = snakeColorByColorStr(colorStr);

        baseBodyPart.snakeImage.color = color;
        foreach (SnakeBodyPart bp in snakeBodyParts)
        {
            bp.snakeImage.color = color;
        }

        SnakeTailScript tailScript = snakeTail.GetComponent<SnakeTailScript>();
        tailScript.setupTail(color);

        SnakeEyeScript eyeScript = snakeEye.GetComponent<SnakeEyeScript>();
        eyeScript.setupEye(color, maxLength);

        //animate blink
        ColorHSV startColor = new ColorHSV(color);
        startColor.v = startColor.v * 0.9f;
        Color eyeBlinkColor = ColorHSV.ToColor(startColor);
        snakeEyeBlinkCS.setEyeBlinkColor(eyeBlinkColor);
    }

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        // Both lists start empty, so no stale tween ids or queued parts survive from the prefab.
        animationStack.Clear();
        willRemoveBodyParts.Clear();
    }

    void OnDestroy()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only tiles still in the snake are refreshed; tiles cut off by a break are emptied separately
    /// in snakeBreakAtTile.
    /// </summary>
    public void didChangedTiles()
    {
        foreach (GameTile aTile in tiles)
        {
            aTile.updateCrossTileVisual();
        }
    }

    /// <summary>
    /// The new part starts on prevTile and walks to toTile. Only when the walk completes does
    /// toTile get this snake assigned and its stepped-on logic run, so a duration of 0 still routes
    /// through the callback.
    /// </summary>
    public SnakeBodyPart createBodyPartAtTile(GameTile prevTile, GameTile toTile, float aniDur)
    {
        GameObject bodyPartObj = Instantiate(bodyPrefab);
        bodyPartObj.GetComponent<RectTransform>().SetParent(canvasObject.GetComponent<RectTransform>(), false);

        SnakeBodyPart bodyPart = bodyPartObj.GetComponent<SnakeBodyPart>();
        bodyPart.targetSnake = this;
        toTile.animateSteppedOn(0.025f);
        bodyPart.rectTransform.position = prevTile.transform.position;
        // Pending tweens are cancelled before the new walk id is added, so the walk just started
        // is not cancelled with them; cancelling with completion finishes the earlier moves' tile
        // assignments first.
        cleanUpAllAnimationStacked();

        LTDescr aniDescr = null;
        aniDescr = bodyPart.animateWalk(prevTile, toTile, aniDur, () =>
        {
            LTDescr ani = aniDescr;
            toTile.assignSnake(this);
            toTile.steppedOnTile(this);

            didChangedTiles();
        });
        animationStack.Add(aniDescr.id);

        bodyPart.prevTile = prevTile;
        bodyPart.toTile = toTile;

        // This also holds again after the snake has been cut back to its start and moves out anew,
        // so the tail direction follows the latest first step.
        if (prevTile == tailTile)
        {//this is the first move
            firstMoveDirection = InGameUtils.twoTileDirection(prevTile, toTile);
        }

        animateSnakeEye(prevTile, toTile, aniDur);

        SnakeTailScript tailScript = snakeTail.GetComponent<SnakeTailScript>();
        tailScript.animateShowTail(tailTile.getTileBackgroundSize(), firstMoveDirection, aniDur);

        return bodyPart;
    }

    //animate only
    public void removeAllBodyParts(List<SnakeBodyPart> bodyParts)
    {
        float totalAniDur = 0.05f + (bodyParts.Count * 0.02f);
        float singleAniDur = totalAniDur / bodyParts.Count;
        removeBodyPartsWithDur(willRemoveBodyParts, singleAniDur);
    }

    /// <summary>
    /// Works on willRemoveBodyParts. Part i is delayed by i * aniDur, so retraction runs head
    /// first, one tile per step, with the eye moving back to each part's prevTile in step.
    /// </summary>
    public void removeBodyPartsWithDur(List<SnakeBodyPart> bodyParts, float aniDur)
    {

        if (willRemoveBodyParts.Count > 0)
        {
            //move snake eye to back first wait till finished animate
            if (LeanTween.isTweening(snakeEye))
            {
                // Finishing the running eye tween snaps the eye to its target before the backward
                // moves start from there.
                LeanTween.cancel(snakeEye, true);
            }

            cleanUpAllAnimationStacked();

            SnakeEyeScript snakeEyeScript = snakeEye.GetComponent<SnakeEyeScript>();
            ///Animate here
            for (int i = 0; i < willRemoveBodyParts.Count; i++)
            {
                SnakeBodyPart bodyPart = willRemoveBodyParts[i];
                //animate eye snake to the tile on going backward
                snakeEye.transform.SetAsLastSibling();

                LTDescr snakeEyeAniDes = LeanTween.move(snakeEye, bodyPart.prevTile.transform.position, aniDur)
                    .setEase(LeanTweenType.linear)
                    .setDelay(i * aniDur)
                    .setOnComplete(() =>
                        {
                            // When the eye reaches prevTile, the snake is taken off the part's
                            // toTile and the eye content is redrawn for the tile it now sits on.
                            GameTile aTile = bodyPart.prevTile;
                            bodyPart.toTile.resignSnake(this);
                            snakeEye.transform.position = aTile.transform.position;
                            snakeEyeTextUpdateWithGameTile(aTile);
                            didChangedTiles();

                            bodyPart.toTile.animateSteppedOff(0.1f);
                        });
                animationStack.Add(snakeEyeAniDes.id);


                //animate tail tile -> move the tail to disapper
                if (snakeBodyParts.Count - willRemoveBodyParts.Count == 0)
                {
                    float delayed = aniDur * (willRemoveBodyParts.Count - 2);
                    SnakeTailScript tailScript = snakeTail.GetComponent<SnakeTailScript>();
                    tailScript.animateHideTail(tailTile.getTileBackgroundSize(), aniDur, delayed);
                }

                LTDescr bodyPartAniDes = null;
                bodyPartAniDes = bodyPart.animateBackward(aniDur, () =>
                    {
                        // Removal from both lists and destruction wait for the part's own
                        // animation, so the lists stay populated while the tweens run.
                        willRemoveBodyParts.Remove(bodyPart);
                        snakeBodyParts.Remove(bodyPart);
                        Destroy(bodyPart.gameObject);
                    }).setDelay(i * aniDur);

                animationStack.Add(bodyPartAniDes.id);
            }
        }

    }

    /// <summary>
    /// The eye is snapped to the starting tile and its content is set for the destination before
    /// the tween, so the icon or count already matches where it is heading.
    /// </summary>
    private void animateSnakeEye(GameTile fromTile, GameTile toTile, float aniDur)
    {
        Vector3 fromTilePos = fromTile.transform.position;
        Vector3 toPos = toTile.transform.position;

        LeanTween.cancel(snakeEye, true);
        snakeEye.transform.position = fromTilePos;
        snakeEyeTextUpdateWithGameTile(toTile);

        LTDescr aniDes = LeanTween.move(snakeEye, toPos, aniDur)
            .setEase(LeanTweenType.linear)
            .setOnComplete(() =>
                {
                    snakeEye.transform.position = toPos;
                });
        animationStack.Add(aniDes.id);
    }

    /// <summary>
    /// Rotation, offset and size are reset first, so content from the previous tile never carries
    /// over.
    /// </summary>
    private void snakeEyeTextUpdateWithGameTile(GameTile theTile)
    {
        snakeEye.transform.SetAsLastSibling();
        Image eyeImage = snakeEye.GetComponent<SnakeEyeScript>().eyeImage;//eye content
        eyeImage.gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
        eyeImage.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        float offset = 12;

        switch (theTile.tileContentType)
        {
            // The arrow sprite is drawn unrotated for right; up, down and left rotate it by 90,
            // -90 and 180 degrees and push it 12 units toward the arrow's direction.
            case TileContentType.Arrow:
                {
                    Debug.Log("eyeImage Arrow");
                    snakeEye.GetComponent<SnakeEyeScript>().eyeText.text = string.Empty;
                    eyeImage.sprite = arrowSpt;
                    eyeImage.SetNativeSize();
                    ///for arrow, depends on the direction, rotate it
                    if (theTile.arrowDir == Vector2.up)
                    {
                        eyeImage.gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 90);
                        eyeImage.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, offset);
                    }
                    else if (theTile.arrowDir == Vector2.down)
                    {
                        eyeImage.gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, -90);
                        eyeImage.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -offset);
                    }
                    else if (theTile.arrowDir == Vector2.left)
                    {
                        eyeImage.gameObject.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);
                        eyeImage.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-offset, 0);
                    }
                    else if (theTile.arrowDir == Vector2.right)
                    {
                        eyeImage.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(offset, 0);
                    }
                    // Shrinks the native sprite size by 10%; the key and cross cases do the same.
                    eyeImage.rectTransform.sizeDelta *= 0.9f;
                    break;
                }

            case TileContentType.Key:
                Debug.Log("snakeEye:" + snakeEye);
                Debug.Log("eyeImage Key - spt:" + keySpt);
                snakeEye.GetComponent<SnakeEyeScript>().eyeText.text = string.Empty;
                eyeImage.sprite = keySpt;
                eyeImage.SetNativeSize();
                eyeImage.rectTransform.sizeDelta *= 0.9f;
                break;

            case TileContentType.TileCross:
                Debug.Log("eyeImage cross");
                snakeEye.GetComponent<SnakeEyeScript>().eyeText.text = string.Empty;
                // The full cross sprite is chosen when headTile has more than one snake assigned.
                if (headTile.assignedSnakes.Count > 1)
                {
                    eyeImage.sprite = crossFullSpt;
                }
                else
                {
                    eyeImage.sprite = crossSpt;
                }
                eyeImage.SetNativeSize();
                eyeImage.rectTransform.sizeDelta *= 0.9f;
                break;

            default:
                {
                    Debug.Log("eyeImage default");
                    // A zero size hides the icon so only the number shows.
                    eyeImage.gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

                    // Remaining moves: with maxLength 5 and 3 tiles the eye shows 5 + 1 - 3 = 3.
                    // Single-character values get the larger font; two or more characters, such as
                    // "10" or "-1", get 160.
                    string theValue = (maxLength + 1 - tiles.Count).ToString();
                    Text eyeText = snakeEye.GetComponent<SnakeEyeScript>().eyeText;
                    eyeText.text = theValue;
                    if (theValue.Length <= 1)
                    {
                        eyeText.fontSize = 176;
                    }
                    else
                    {
                        eyeText.fontSize = 160;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Each piece swells and shrinks back once over 0.08 s. The size follows a tent curve: at val
    /// 0.25 it is half grown, at 0.5 fully grown and at 0.75 half again. For a base width of 100
    /// the growth is 10, so the base peaks at 110.
    /// </summary>
    public void animateSnakeBounce()
    {
        float bounceTimer = 0.16f / 2;

        float bounceSize = baseBodyPart.GetComponent<RectTransform>().sizeDelta.x * 0.1f;

        // Earlier bounces are finished first, so a new bounce always starts from the resting size.
        LeanTween.cancel(baseBodyPart.gameObject, true);
        LeanTween.cancel(snakeTail.gameObject, true);

        // The base part is reset to the tail tile's background size, which is the size createSnake
        // gave it.
        Vector2 orgBaseBodyPartSize = tailTile.getTileBackgroundSize();
        LeanTween.value(baseBodyPart.gameObject, 0, 1, bounceTimer)
            .setOnUpdate((float val) =>
                {
                    if (val <= 0.5f)
                    {
                        float theValue = val * 2;
                        baseBodyPart.GetComponent<RectTransform>().sizeDelta = orgBaseBodyPartSize + Vector2.one * bounceSize * theValue;
                    }
                    else
                    {
                        float theValue = Mathf.Abs(1f - val) * 2f;
                        baseBodyPart.GetComponent<RectTransform>().sizeDelta = orgBaseBodyPartSize + Vector2.one * bounceSize * theValue;
                    }
                })
            .setEase(LeanTweenType.linear)
            .setOnComplete(() =>
                {
                    baseBodyPart.GetComponent<RectTransform>().sizeDelta = orgBaseBodyPartSize;
                });


        foreach (SnakeBodyPart bp in snakeBodyParts)
        {
            bp.animateBounce(bounceSize, bounceTimer, ()=>
                {

                });
        }

        // The tail only bounces while shown, and grows by half as much as the body.
        if (snakeTail.GetComponent<SnakeTailScript>().isShowTail == true)
        {
            Vector2 orgSnakeTailSize = snakeTail.GetComponent<SnakeTailScript>().orgSize;
            LeanTween.value(snakeTail, 0, 1, bounceTimer)
                .setOnUpdate((float val) =>
                    {
                        if (val <= 0.5f)
                        {
                            float theValue = val * 2;
                            snakeTail.GetComponent<RectTransform>().sizeDelta = orgSnakeTailSize + Vector2.one * bounceSize * 0.5f * theValue;
                        }
                        else
                        {
                            float theValue = Mathf.Abs(1f - val) * 2f;
                            snakeTail.GetComponent<RectTransform>().sizeDelta = orgSnakeTailSize + Vector2.one * bounceSize * 0.5f * theValue;
                        }
                    })
                .setEase(LeanTweenType.linear)
                .setOnComplete(() =>
                    {
                        snakeTail.GetComponent<RectTransform>().sizeDelta = orgSnakeTailSize;
                        Debug.Log("tail size:" + snakeTail.GetComponent<RectTransform>().sizeDelta);
                    });
        }
    }

    /// <summary>
    /// Cancelling with completion lets pending callbacks still run: tile assignment on walks and
    /// list removal and destruction on retractions. Ids of tweens that already ended are cancelled
    /// too before the list is cleared.
    /// </summary>
    private void cleanUpAllAnimationStacked()
    {
        if (animationStack.Count > 0)
        {
            foreach (int i in animationStack)
            {
                LeanTween.cancel(i, true);
            }
            animationStack.Clear();
        }
    }

    /// <summary>
    /// Animated by default.
    /// </summary>
    public bool addTileToSnake(GameTile toTile)
    {
        return addTileToSnake(toTile, true);
    }

    /// <summary>
    /// tiles must already hold the starting tile, as set by createSnake. Only a repeat of the
    /// current head tile is refused; any other tile is appended, even one already in the snake.
    /// </summary>
    public bool addTileToSnake(GameTile toTile, bool isAnimate)
    {
        bool canAdd = false;

        GameTile lastTile = tiles[tiles.Count - 1];
        if (toTile != lastTile)
        { //do not allow going back on & checking
            tiles.Add(toTile);
            headTile = toTile;
            // With maxLength 5, the first add leaves currentLength 4 and 2 tiles, and the eye
            // shows 5 + 1 - 2 = 4, so the label and the eye agree.
            currentLength--;

            //empty label
            foreach (GameTile aTile in tiles)
            {
                // Every label is cleared so that only the new head shows the remaining length.
                aTile.changeLabel(string.Empty);
            }
            headTile.changeLabel(currentLength.ToString());


            ownedKey = getSnakeOwnedKey();

            // When not animating, the walk uses a zero duration but still goes through the same
            // completion callback.
            float renderTimer = isAnimate ? 0.05f : 0;
            SnakeBodyPart bodyPart = createBodyPartAtTile(lastTile, toTile, renderTimer);
            snakeBodyParts.Add(bodyPart);

            //sound part
            if (toTile.tileContentType != TileContentType.Normal)
            {
                // Played for any tile content other than Normal.
                SoundController.instance.playSfx("sfx_gply_step_on_mechanics");
            }
        }

        return canAdd;
    }

    /// <summary>
    /// The search runs from the head backward, so the latest visit to aTile is used. If aTile is
    /// not found, startIndex stays 0 and every tile after the starting tile is cut.
    /// </summary>
    public void snakeBreakAtTile(GameTile aTile)
    {
        bool found = false;
        List<GameTile> removedTiles = new List<GameTile>();
        int startIndex = 0;
        for (int i = tiles.Count - 1; i >= 0 ; i--)
        {
            GameTile tile = tiles[i];
            if (tile == aTile)
            {
                startIndex = i;
                found = true;
                headTile = aTile;
                break;
            }
        }

        for (int i = startIndex + 1; i < tiles.Count; i++)
        {
            GameTile tile = tiles[i];
            removedTiles.Add(tile);
        }

        // With 6 tiles and aTile at index 2, tiles 3 to 5 are removed and currentLength rises by
        // 3. willRemoveBodyPartStart is then 3, and the loop queues snakeBodyParts[4], [3] and [2]
        // in head-first order.
        currentLength += removedTiles.Count;
        headTile.changeLabel(currentLength.ToString());

        int willRemoveBodyPartStart = tiles.Count - removedTiles.Count;
        //update and recrod and wait animation finished to remove
        for (int i = tiles.Count - 1; i >= willRemoveBodyPartStart; i--)
        {
            // Index 0 is the starting tile, which has the base part rather than an entry in
            // snakeBodyParts.
            if (i > 0)
            {
                GameTile tile = tiles[i];
                SnakeBodyPart bodyPart = snakeBodyParts[i-1];//minus one because there is the base body part
                willRemoveBodyParts.Add(bodyPart);
            }
        }

        //remove the removetile & make sure the removed tile become empty
        foreach (GameTile tile in removedTiles)
        {
            // Removed tiles are emptied at once, while their body parts still animate away.
            tile.emptyTileColorAndLabel();
        }

        // Trimmed only after the parts are queued, since the part indexes were derived from the
        // full tile count.
        tiles.RemoveRange(willRemoveBodyPartStart, removedTiles.Count);

        //start remove body parts
        removeAllBodyParts(willRemoveBodyParts);

        //update how many key we have
        ownedKey = getSnakeOwnedKey();
    }

    public int getSnakeOwnedKey()
    {
        int tempKey = 0;
        foreach (GameTile tile in tiles)
        {
            if (tile.tileContentType == TileContentType.Key)
            {
                tempKey += 1;
            }
        }

        return tempKey;
    }

    /// <summary>
    /// Letters A to F map to the palette entries Snake1 to Snake6 of refWorld; any other string
    /// gives white.
    /// </summary>
    Color snakeColorByColorStr(string cStr)
    {
        Color newColor = Color.white;

        switch (cStr)
        {
            case "A":
                newColor = ColorPlatte.colorWithWorldAndKey(refWorld, "Snake1");
                break;

            case "B":
                newColor = ColorPlatte.colorWithWorldAndKey(refWorld, "Snake2");
                break;

            case "C":
                newColor = ColorPlatte.colorWithWorldAndKey(refWorld, "Snake3");
                break;

            case "D":
                newColor = ColorPlatte.colorWithWorldAndKey(refWorld, "Snake4");
                break;

            case "E":
                newColor = ColorPlatte.colorWithWorldAndKey(refWorld, "Snake5");
                break;

            case "F":
                newColor = ColorPlatte.colorWithWorldAndKey(refWorld, "Snake6");
                break;

            default:
                break;
        }

        return newColor;
    }
}
