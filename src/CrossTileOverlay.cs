/*
 * Draws the overlay for a grid tile that snakes pass through. It tints and resizes seven images: a
 * body, four corners, and right and bottom edges. It also swaps and colours an inner cross sprite
 * and any snake eye on the tile. updateTileColor is the entry point: with two or more snakes it
 * blends their colours by circular hue averaging, reshapes the overlay from the first two snakes'
 * paths through overlayTransform, tints every overlay image, and then always calls
 * updateCrossImage. Reshaping starts from full-size corners and halves corners at path turns and
 * on the side given by a head's direction. It shows each edge only when both snakes also cross
 * into the neighbouring cross tile on that side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrossTileOverlay : MonoBehaviour
{

 // 部屬空間物件
    public GameTile theTile;
    /// <summary>
    /// Overlay pieces that imagesApplyColor tints together. The four corners switch between full
    /// and half scale, while edgeR and edgeD are collapsed to zero width or height when hidden.
    /// </summary>
    public Image mainBody;
    public Image cornerLT;
    public Image cornerRT;
    public Image cornerRB;
    public Image cornerLB;
    public Image edgeR;
    public Image edgeD;
    /// <summary>
    /// Cross sprite used on the inner mechanic image, and on a head's eye, when no snake or one
    /// snake occupies the tile.
    /// </summary>
    public Sprite crossSpt;
    /// <summary>
    /// Filled cross sprite used in place of crossSpt when exactly two snakes occupy the tile.
    /// </summary>
    public Sprite crossFullSpt;

    private void Awake()
    {
       
    }

    // Start is called before the first frame update
    private void Start()
    {
       
    }

    // Update is called once per frame
    private void Update()
    {
       
    }

    /// <summary>
    /// Hides the right edge by flattening its x scale to zero, so it can be restored just by
    /// resetting the scale to one.
    /// </summary>
    private void showEdgeR(bool isShow)
    {
        if (isShow)
        {
            edgeR.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else
        {
            edgeR.transform.localScale = new Vector3(0, 1.0f, 1.0f);
        }
    }
    /// <summary>
    /// Like showEdgeR, but collapses the y scale, giving the bottom edge zero height when hidden.
    /// </summary>
    private void showEdgeD(bool isShow)
    {
        if (isShow)
        {
            edgeD.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else
        {
            edgeD.transform.localScale = new Vector3(1.0f, 0, 1.0f);
        }
    }
    /// <summary>
    /// Corners are never fully hidden: false only shrinks them to half scale in x and y, and true
    /// restores full scale. The other three corner helpers follow the same rule.
    /// </summary>
    private void showCornerLT(bool isShow)
    {
        if (isShow)
        {
            cornerLT.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else
        {
            cornerLT.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        }
    }
    private void showCornerRT(bool isShow)
    {
        if (isShow)
        {
            cornerRT.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else
        {
            cornerRT.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        }
    }
    private void showCornerRB(bool isShow)
    {
        if (isShow)
        {
            cornerRB.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else
        {
            cornerRB.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        }
    }
    private void showCornerLB(bool isShow)
    {
        if (isShow)
        {
            cornerLB.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else
        {
            cornerLB.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        }
    }
    /// <summary>
    /// Resting shape with all four corners at half scale; the edges are left as they were.
    /// </summary>
    private void defaultForm()
    {
         this.showCornerLT(false);
        this.showCornerRT(false);
        this.showCornerRB(false);
        this.showCornerLB(false);
    }
    /// <summary>
    /// Starting shape for overlayTransform: every corner at full scale, so the later steps only
    /// need to shrink the corners that apply.
    /// </summary>
    private void maxForm()
    {
         this.showCornerLT(true);
        this.showCornerRT(true);
        this.showCornerRB(true);
        this.showCornerLB(true);
    }

    //-------- Public 
    public void updateTileColor(List<GameSnake> assignedSnakes)
    {
        // With no snake the overlay is made transparent and its corners reset; the inner cross is
        // still refreshed by updateCrossImage at the end.
        if (assignedSnakes.Count == 0)
        {
            imagesApplyColor(Color.clear);
             this.defaultForm();


        }
        else if (assignedSnakes.Count == 1)
        {
            // A single snake also gets no visible overlay; only updateCrossImage draws anything
            // for it.
            imagesApplyColor(Color.clear);
            // 不需要 隨便你這格有幾個shake 也不管方向
            this.defaultForm();

        }
        else if (assignedSnakes.Count >= 2)
        {
            // 由多個 不同顏色平均對出混和色
            ColorHSV mainVector = new ColorHSV(0.0f, 0.0f, 0.0f, 0.0f);
            // Holds the first snake's ID for the same-snake comparison made for every later snake.
            String mainSnakeId =string.Empty;
            // The blend walks the tile's own assignedSnakes list, while the count test above and
            // overlayTransform below use the argument. Each step folds one snake into mainVector,
            // so with three snakes the first two are averaged and that result is averaged with the
            // third, giving the last snake half the weight.
            foreach (GameSnake otherSnake in theTile.assignedSnakes)
            {
                // While mainVector is still all zeros, the snake seeds it unchanged; every later
                // snake is averaged into it.
                if (mainVector == new ColorHSV(0.0f, 0.0f, 0.0f, 0.0f))
                {
                    mainVector = mainVector + new ColorHSV(otherSnake.color);
                    mainSnakeId = otherSnake.snakeID;

                }
                else
                {
                     Boolean isSameSnakeId = otherSnake.snakeID == mainSnakeId;
                           ColorHSV otherVector = new ColorHSV(otherSnake.color);
                   var a = mainVector.h; 
                    var b = otherVector.h;

                  // reference https://www.iditect.com/program/python/python-program-to-find-the-average-of-two-hues.html
                    float average = 0; 
                    // Calculate the average of the two hues, normalize the angle of two hues
                    float finish1 = (a + b) / 2; 
                    // Hue lies on a circle from 0 to 1, so there are two candidate midpoints: the
                    // straight mean, and the mean shifted by half a turn, wrapped back when it
                    // passes 1.
                    float finish2 = (1.0f + a + b) / 2;

                    if (finish2 > 1.0) {
                        finish2 -= 1; 
                    }
                    // Normalized distance between the first hue and the average of two hues
                    float a1 = Mathf.Abs(finish1 - a);

                    // Each distance is taken the short way round the circle, so it never exceeds
                    // 0.5.
                    if (a1 > 0.5) {
                       a1 = 1.0f - a1;
                    }
                    
                    float b1 = Mathf.Abs(finish1 - b); 
                    if (b1 > 0.5) {
                       b1 = 1.0f- b1;
                    }
                    float a2 = Mathf.Abs(finish2 - a); 
                    if (a2 > 0.5) {
                       a2 = 1.0f - a2;
                    }
                    float b2 = Mathf.Abs(finish2 - b); 
                    if (b2 > 0.5) {
                       b2 = 1.0f - b2; 
                    }
                        // The average is calculated by finish1 while the hues distance from finish1 smaller than that from finish2
                        var c1 = a1 + b1; 
                        var c2 = a2 + b2;
                        // The midpoint closer to both hues wins, and ties go to finish1. Example:
                        // a = 0.9 and b = 0.1 give finish1 0.5 and finish2 1.0, which is not
                        // wrapped because the test is strictly greater. Then c1 = 0.4 + 0.4 = 0.8
                        // and c2 = 0.1 + 0.1 = 0.2, so the hue becomes 1.0, staying at the red end
                        // instead of jumping to 0.5.
                        if (c1 <= c2){
                            average = finish1;
                        }  else {
                            average = finish2;
                        }
                    mainVector.h=average;

                    // In either branch, saturation becomes the mean scaled by 0.7 and value the
                    // plain mean, so each extra snake lowers saturation further. For example, two
                    // snakes at s 1.0 give 0.7, and a third at 1.0 then gives (0.7 + 1.0) / 2 ×
                    // 0.7 = 0.595.
                    if (isSameSnakeId)
                    {
                         mainVector.s = (mainVector.s + otherVector.s) * 0.5f * 0.7f;
                         mainVector.v = (mainVector.v + otherVector.v) * 0.5f* 1.0f;
                    }
                    else
                    {
                       mainVector.s = (mainVector.s + otherVector.s) * 0.5f * 0.7f;
                       mainVector.v = (mainVector.v + otherVector.v) * 0.5f* 1.0f;
                   // 二蛇不同線 顏色做調和
                    }
                    // Alpha is set to 1 so the blend is opaque whatever alpha the seed carried,
                    // and this is done before the ColorHSV is normalized.
                    mainVector.a = 1f;
                    mainVector.Normalize();
                    // HSV nomalized 
                }
            }

            // Reshaping happens before tinting and uses only the first two snakes of the argument
            // list.
            overlayTransform(assignedSnakes);
              Color theColor = ColorHSV.ToColor(mainVector);
            imagesApplyColor(theColor);
        }

        // Runs for every count, including zero and one, so the inner cross is refreshed on each
        // call.
        updateCrossImage();
    }

    /// <summary>
    /// Sets the inner mechanic cross, and any head-eye cross on the tile, by occupancy. With no
    /// snake it uses the world's mechanic colour; with one, the snake's colour darkened; with two,
    /// the blended colour and the filled sprite. With three or more snakes no branch matches, and
    /// the images keep their previous state.
    /// </summary>
    public void updateCrossImage()
    {
        if (theTile.assignedSnakeNo == 0)
        {
            // The sprite is swapped and resized to native size only when it differs, so repeated
            // refreshes skip SetNativeSize.
            if (theTile.innerMechImage.sprite != crossSpt)
            {
                theTile.innerMechImage.sprite = crossSpt;
                theTile.innerMechImage.SetNativeSize();
            }

            // The colour comes from the palette for the tile's world under the "Mechanic" key. It
            // is also applied to the label, which the one- and two-snake branches leave untouched.
            var mechColor = ColorPlatte.colorWithWorldAndKey(theTile.worldType, "Mechanic");
            theTile.innerMechImage.color = mechColor;
            theTile.innerMechLabel.color = mechColor;
        }
        else if (theTile.assignedSnakes.Count == 1)
        {
            GameSnake mainSnake = theTile.assignedSnakes[0];

            ColorHSV theVector = new ColorHSV(mainSnake.color);
            // Value is cut to 80 percent, so the inner cross is a darker shade of the snake; for
            // example, v 1.0 becomes 0.8.
            theVector.v = theVector.v * 0.8f;

            Color snakeColor = ColorHSV.ToColor(theVector);
            // 成分 蛇的頭 有叉叉
            GameSnake snake = theTile.assignedSnakes[0];
            // When this tile holds the snake's head, the eye also shows the cross, tinted with the
            // snake's undarkened colour.
            if (snake.headTile == theTile)
            {
                Image eyeImage = snake.snakeEye.GetComponent<SnakeEyeScript>().eyeImage;
                eyeImage.sprite = crossSpt;
                eyeImage.color = snake.color;
                eyeImage.SetNativeSize();
            }

            if (theTile.innerMechImage.sprite != crossSpt)
            {
                theTile.innerMechImage.sprite = crossSpt;
                theTile.innerMechImage.SetNativeSize();
            }
      
            theTile.innerMechImage.color = snakeColor;

        }
        else if (theTile.assignedSnakes.Count == 2)
        {
            // Repeats the circular hue blend from updateTileColor over the tile's two snakes; see
            // the worked example there.
            ColorHSV mainVector = new ColorHSV(0.0f, 0.0f, 0.0f, 0.0f);
            string mainSnakeId = string.Empty;
            foreach (GameSnake otherSnake in theTile.assignedSnakes)
            {
                if (mainVector == new ColorHSV(0.0f, 0.0f, 0.0f, 0.0f))
                {
                    mainVector = mainVector + new ColorHSV(otherSnake.color);
                }
                else
                {
                    Boolean isSameSnakeId = otherSnake.snakeID == mainSnakeId;
                    ColorHSV otherVector = new ColorHSV(otherSnake.color);
                    var a = mainVector.h;
                    var b = otherVector.h;

                    // reference https://www.iditect.com/program/python/python-program-to-find-the-average-of-two-hues.html
                    float average = 0;
                    // Calculate the average of the two hues, normalize the angle of two hues
                    float finish1 = (a + b) / 2;
                    float finish2 = (1.0f + a + b) / 2;

                    if (finish2 > 1.0)
                    {
                        finish2 -= 1;
                    }
                    // Normalized distance between the first hue and the average of two hues
                    float a1 = Mathf.Abs(finish1 - a);

                    if (a1 > 0.5)
                    {
                        a1 = 1.0f - a1;
                    }

                    float b1 = Mathf.Abs(finish1 - b);
                    if (b1 > 0.5)
                    {
                        b1 = 1.0f - b1;
                    }
                    float a2 = Mathf.Abs(finish2 - a);
                    if (a2 > 0.5)
                    {
                        a2 = 1.0f - a2;
                    }
                    float b2 = Mathf.Abs(finish2 - b);
                    if (b2 > 0.5)
                    {
                        b2 = 1.0f - b2;
                    }
                    // The average is calculated by finish1 while the hues distance from finish1 smaller than that from finish2
                    var c1 = a1 + b1;
                    var c2 = a2 + b2;
                    if (c1 <= c2)
                    {
                        average = finish1;
                    }
                    else
                    {
                        average = finish2;
                    }
                    mainVector.h=average;

                    if (isSameSnakeId)
                    {
                        mainVector.s = (mainVector.s + otherVector.s) * 0.5f * 0.7f;
                        mainVector.v = (mainVector.v + otherVector.v) * 0.5f * 1.0f;
                    }
                    else
                    {
                        mainVector.s = (mainVector.s + otherVector.s) * 0.5f * 0.7f;
                        mainVector.v = (mainVector.v + otherVector.v) * 0.5f * 1.0f;
                        // 二蛇不同線 顏色做調和
                    }
                    mainVector.a = 1f;
                    mainVector.Normalize();
                    // HSV nomalized 
                }
            }

            // 成分 蛇的頭 有叉叉
            foreach (GameSnake snake in theTile.assignedSnakes)
            {
                // Any snake whose head is on this tile gets the filled cross on its eye, in the
                // blend at full value.
                if (snake.headTile == theTile)
                {
                    Image eyeImage = snake.snakeEye.GetComponent<SnakeEyeScript>().eyeImage;
                    eyeImage.sprite = crossFullSpt;
                    eyeImage.color = ColorHSV.ToColor(mainVector);
                    eyeImage.SetNativeSize();
                }
            }


            if (theTile.innerMechImage.sprite != crossFullSpt)
            {
                theTile.innerMechImage.sprite = crossFullSpt;
                theTile.innerMechImage.SetNativeSize();
            }
             // Darkening happens after the eyes are coloured, so eyes keep the blend at full value
             // while the inner cross gets 80 percent.
             mainVector.v=mainVector.v*0.8f;
            Color colorVector = ColorHSV.ToColor(mainVector);
            theTile.innerMechImage.color = colorVector;
        }
    }

    //----------


    void imagesApplyColor(Color tColor)
    {
        // All seven overlay pieces always share one colour; Color.clear makes the whole overlay
        // invisible while leaving their scales as set.
        mainBody.color = tColor;
        cornerLT.color = tColor;
        cornerRT.color = tColor;
        cornerRB.color = tColor;
        cornerLB.color = tColor;
        edgeR.color = tColor;
        edgeD.color = tColor;

    }

    /// <summary>
    /// Order matters: maxForm first resets every corner to full size, and each rule below can only
    /// shrink corners, so a corner shrunk by any rule stays shrunk.
    /// </summary>
    void overlayTransform(List<GameSnake> assignedSnakes)
    {
        // Guards the reads of indices 0 and 1 below.
        if (assignedSnakes.Count < 2)
        {
            return;
        }
        GameSnake snake1 = assignedSnakes[0];
        GameSnake snake2 = assignedSnakes[1];

        this.maxForm();

        // 偵測兩個蛇
        overlayRoundCornerWithSnakeShape(snake1);
        // Each snake that turns on this tile shrinks the corner facing away from both of its path
        // neighbours.
        overlayRoundCornerWithSnakeShape(snake2);

        // 蛇頭類別
        if (isSnakeHeadOnTile(snake1))
        {
            Vector2 snakeHeadDir = getSnakeHeadDirection(snake1);
            overlayRoundCornerWithSnakeHeadDir(snakeHeadDir);


        }
        // A head on this tile shrinks the two corners on the side given by its direction; a snake
        // whose head is elsewhere adds nothing.
        if (isSnakeHeadOnTile(snake2))
        {
            Vector2 snakeHeadDir = getSnakeHeadDirection(snake2);
            overlayRoundCornerWithSnakeHeadDir(snakeHeadDir);
        }

        // 複雜的十字處理
        overlayCrossTileMiddleLayer(assignedSnakes);


    }

    /// <summary>
    /// The connection check follows only the first snake's path neighbours, so it is run in both
    /// orders. An edge is shown when either order reports its side.
    /// </summary>
    void overlayCrossTileMiddleLayer(List<GameSnake> assignedSnakes)
    {
        GameSnake snake1 = assignedSnakes[0];
        GameSnake snake2 = assignedSnakes[1];




        // 要偵測 可以連接到中間顯示線條的 兩個軌跡型態同時出現在十字兩軸的才算
        Vector2[] snakeConnect = this.checkTwoSnakeConnectCrossTile(snake1, snake2);
        Vector2[] snakeConnect2 = this.checkTwoSnakeConnectCrossTile(snake2, snake1);

        Boolean canShowCrossX = false;
        if (snakeConnect[0] == Vector2.right)
        {
            this.showEdgeR(true);
            canShowCrossX = true;
        }

        if (snakeConnect2[0] == Vector2.right)
        {
            this.showEdgeR(true);
            canShowCrossX = true;
        }

        // Each edge is hidden explicitly when neither order matched, because maxForm does not
        // touch the edges and their previous scale would otherwise remain.
        if (canShowCrossX == false)
        {
            this.showEdgeR(false);
        }



        Boolean canShowCrossY = false;
        if (snakeConnect[1] == Vector2.down)
        {
            this.showEdgeD(true);
            canShowCrossY = true;
        }
        if (snakeConnect2[1] == Vector2.down)
        {
            this.showEdgeD(true);
            canShowCrossY = true;
        }

        if (canShowCrossY == false)
        {
            this.showEdgeD(false);
        }




    }

    /// <summary>
    /// Returns two flags as vectors: slot 0 becomes Vector2.right for the tile to the right, and
    /// slot 1 becomes Vector2.down for the tile below; otherwise each stays zero. A side counts
    /// only when that neighbour is next to this tile in snake1's path (before or after), is a
    /// TileCross, and lies directly before or after this tile in snake2's path.
    /// </summary>
    Vector2[] checkTwoSnakeConnectCrossTile(GameSnake snake1, GameSnake snake2)
    {
        Vector2[] snakeConnects = new Vector2[2] { Vector2.zero, Vector2.zero };
        List<GameTile> tiles = snake1.tiles;
        int mainTileIndex = tiles.IndexOf(theTile);

        // This tile must sit strictly inside snake1's path so both path neighbours exist. IndexOf
        // gives -1 when the tile is absent, which also fails this test.
        if (mainTileIndex > 0 && mainTileIndex < tiles.Count - 1)
        {
            GameTile prevTile = tiles[mainTileIndex - 1];
            GameTile nextTile = tiles[mainTileIndex + 1];
            // Directions run from this tile to each neighbour; only right and down are examined,
            // matching the edgeR and edgeD images.
            Vector2 prevTileDir = getTileDirection(prevTile, theTile);
            Vector2 nextTileDir = getTileDirection(nextTile, theTile);

            if (prevTileDir == Vector2.right)
            {

                if (prevTile.tileContentType == TileContentType.TileCross)
                {
                        GameSnake checkSnake = snake2;
                // If the neighbour appears more than once in snake2's path, IndexOf below finds
                // only its first occurrence.
                if (checkSnake.tiles.Contains(prevTile))
                        {

                            int neighbourIndex = checkSnake.tiles.IndexOf(prevTile);

                            // Both sides of the neighbour in snake2's path are tested, so snake2
                            // may pass in either direction. The bounds checks keep the index reads
                            // in range at its path ends.
                            if (neighbourIndex > 0)
                            {

                                int beforeNeighbourIndex = neighbourIndex - 1;
                                if (checkSnake.tiles[beforeNeighbourIndex] == theTile)
                                {
                             
                                    Debug.Log("connected1");
                                    snakeConnects[0] = Vector2.right;
                                }

                            }
                            if (neighbourIndex < checkSnake.tiles.Count - 1)
                            {
                                int afterNeighbourIndex = neighbourIndex + 1;
                                if (checkSnake.tiles[afterNeighbourIndex] == theTile)
                                {
                                    Debug.Log("connected2");
                                    snakeConnects[0] = Vector2.right;
                                }

                            }
                        }
                    
                }
            }

            if (prevTileDir == Vector2.down)
            {
                if (prevTile.tileContentType == TileContentType.TileCross)
                {
                       GameSnake checkSnake = snake2;
                    if (checkSnake.tiles.Contains(prevTile))
                    {
                        int neighbourIndex = checkSnake.tiles.IndexOf(prevTile);
                        if (neighbourIndex > 0)
                        {
                            int beforeNeighbourIndex = neighbourIndex - 1;
                            if (checkSnake.tiles[beforeNeighbourIndex] == theTile)
                            {
                                Debug.Log("connected3");
                                snakeConnects[1] = Vector2.down;
                            }
                        }
                        if (neighbourIndex < checkSnake.tiles.Count - 1)
                        {
                            int afterNeighbourIndex = neighbourIndex + 1;
                            if (checkSnake.tiles[afterNeighbourIndex] == theTile)
                            {
                                Debug.Log("connected4");
                                snakeConnects[1] = Vector2.down;
                            }
                        }
                    }
                }
            }
            // The next-tile checks mirror the previous-tile ones, so a neighbour on the right or
            // below is found whichever way snake1 travels.
            if (nextTileDir == Vector2.right)
            {
                if (nextTile.tileContentType == TileContentType.TileCross)
                {
                      GameSnake checkSnake = snake2;
                    if (checkSnake.tiles.Contains(nextTile))
                    {
                        int neighbourIndex = checkSnake.tiles.IndexOf(nextTile);
                        if (neighbourIndex > 0)
                        {
                            int beforeNeighbourIndex = neighbourIndex - 1;
                            if (checkSnake.tiles[beforeNeighbourIndex] == theTile)
                            {
                                Debug.Log("connected5");
                                snakeConnects[0] = Vector2.right;
                            }
                        }
                        if (neighbourIndex < checkSnake.tiles.Count - 1)
                        {
                            int afterNeighbourIndex = neighbourIndex + 1;
                            if (checkSnake.tiles[afterNeighbourIndex] == theTile)
                            {
                                Debug.Log("connected6");
                                snakeConnects[0] = Vector2.right;
                            }
                        }
                    }
                }
            }

            if (nextTileDir == Vector2.down)
            {
                if (nextTile.tileContentType == TileContentType.TileCross)
                {
                        GameSnake checkSnake = snake2;
                    if (checkSnake.tiles.Contains(nextTile))
                    {
                        int neighbourIndex = checkSnake.tiles.IndexOf(nextTile);
                        if (neighbourIndex > 0)
                        {
                            int beforeNeighbourIndex = neighbourIndex - 1;
                            if (checkSnake.tiles[beforeNeighbourIndex] == theTile)
                            {
                                Debug.Log("connected7");
                                snakeConnects[1] = Vector2.down;
                            }
                        }
                        if (neighbourIndex < checkSnake.tiles.Count - 1)
                        {
                            int afterNeighbourIndex = neighbourIndex + 1;
                            if (checkSnake.tiles[afterNeighbourIndex] == theTile)
                            {
                                Debug.Log("connected8");
                                snakeConnects[1] = Vector2.down;
                            }
                        }
                    }
                }
            }
        }
        return snakeConnects;
    }

    /// <summary>
    /// Only middle tiles of the path count, since a turn needs a tile on each side. Straight runs,
    /// where all three tiles share x or all share y, leave the corners alone.
    /// </summary>
    void overlayRoundCornerWithSnakeShape(GameSnake checkSnake)
    {
        // 此模式是找 此格中間的形狀

        // 只能判斷此格非頭非尾

        List<GameTile> tiles = checkSnake.tiles;
        int mainTileIndex = tiles.IndexOf(theTile);

        // 判斷所有格子(非第一個、非最後一個)
        if (mainTileIndex > 0 && mainTileIndex < tiles.Count - 1)
        {
            // 主格 此格
            GameTile prevTile = tiles[mainTileIndex - 1];
            GameTile nextTile = tiles[mainTileIndex + 1];

            // 若前後兩個格不在同一X軸或Y軸，角要弄對
            Boolean isSameX = false;
            Boolean isSameY = false;


            // 排除直線路徑
            if (prevTile.x == theTile.x && theTile.x == nextTile.x)
            {
                isSameX = true;
            }

            if (prevTile.y == theTile.y && theTile.y == nextTile.y)
            {
                isSameY = true;
            }


            // Any other layout is a turn. For example, prev (2,3), this (3,3) and next (3,4) put
            // the neighbours left and down, so the right-top corner shrinks.
            if (!isSameX && !isSameY)
            {


                Vector2 prevTileDir = getTileDirection(prevTile, theTile);
                Vector2 nextTileDir = getTileDirection(nextTile, theTile);

                // L型去角落

                overlayLShapeRoundCornerWithNearByTileDirection(prevTileDir, nextTileDir);
            }


        }
    }

    Boolean isSnakeHeadOnTile(GameSnake checkSnake)
    {
        Boolean isHead = false;
        if (checkSnake.headTile == theTile)
        {
            isHead = true;
        }
        return isHead;
    }
    Vector2 getSnakeHeadDirection(GameSnake checkSnake)
    {

        // 找頭前面那格
        List<GameTile> tiles = checkSnake.tiles;
        GameTile headTile = checkSnake.headTile;
        // Treats the second-to-last tile of the path as the one before the head. The head is
        // therefore expected to be the last entry, and the path must have at least two tiles or
        // the index read throws.
        GameTile beforeHeadTile = tiles[tiles.Count - 2];

        return InGameUtils.twoTileDirection(beforeHeadTile, headTile);
    }


    /// <summary>
    /// Shrinks the two corners on the side named by the head direction: up takes both top corners,
    /// down both bottom, left both left and right both right. Any other vector changes nothing.
    /// </summary>
    void overlayRoundCornerWithSnakeHeadDir(Vector2 headDir)
    {

        // 頭方向
        if (headDir == Vector2.up)
        {
            showCornerLT(false);
            showCornerRT(false);
        }
        else if (headDir == Vector2.down)
        {
            showCornerRB(false);
            showCornerLB(false);

        }
        else if (headDir == Vector2.left)
        {
            showCornerLT(false);
            showCornerLB(false);
        }
        else if (headDir == Vector2.right)
        {
            showCornerRT(false);
            showCornerRB(false);
        }
    }



    /// <summary>
    /// Returns where checkTile lies relative to referenceTile, with y growing downward, so a larger
    /// y gives Vector2.down. The y test runs last, so for a diagonal pair the vertical direction
    /// wins, and equal positions give zero. Example: checkTile (3,5) against referenceTile (3,4)
    /// gives down.
    /// </summary>
    Vector2 getTileDirection(GameTile checkTile, GameTile referenceTile)
    {
        Vector2 tileDir = Vector2.zero;
        if (checkTile.x < referenceTile.x)
        {
            tileDir = Vector2.left;
        }
        else if (checkTile.x > referenceTile.x)
        {
            tileDir = Vector2.right;
        }
        if (checkTile.y < referenceTile.y)
        {
            tileDir = Vector2.up;
        }
        else if (checkTile.y > referenceTile.y)
        {
            tileDir = Vector2.down;
        }
        return tileDir;
    }

    /// <summary>
    /// Shrinks the corner away from both neighbours of a turn, accepting the pair in either order;
    /// for example, neighbours left and up shrink the right-bottom corner. Any pair that is not a
    /// turn, such as two equal directions, only writes a debug log.
    /// </summary>
    void overlayLShapeRoundCornerWithNearByTileDirection(Vector2 tileDir1, Vector2 tileDir2)
    {
        // L 型

        // 角是哪一個  相連形狀是Z型不處理角
        if ((tileDir1 == Vector2.left && tileDir2 == Vector2.up) || (tileDir1 == Vector2.up && tileDir2 == Vector2.left))
        {
            showCornerRB(false);
        }
        else if ((tileDir1 == Vector2.right && tileDir2 == Vector2.up) || (tileDir1 == Vector2.up && tileDir2 == Vector2.right))
        {
            showCornerLB(false);
        }
        else if ((tileDir1 == Vector2.left && tileDir2 == Vector2.down) || (tileDir1 == Vector2.down && tileDir2 == Vector2.left))
        {
            showCornerRT(false);
        }
        else if ((tileDir1 == Vector2.right && tileDir2 == Vector2.down) || (tileDir1 == Vector2.down && tileDir2 == Vector2.right))
        {
            showCornerLT(false);
        }
        else
        {
            Debug.Log("Err not found:");
            Debug.Log("tileDir1:" + tileDir1 + " tileDir2" + tileDir2);
        }
    }
}
