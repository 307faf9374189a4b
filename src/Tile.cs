/*
 * A grid cell that stores its position, up to two snake IDs with original step numbers, a content
 * type (anchor, arrow, key, lock, cross, box) and edge data, and draws itself on a SpriteRenderer
 * or a UI Image. getTileDataString turns that state into a '#'-separated cell string.
 * changeTileColor and changeLabel record the colour and text they set, so that
 * emptyTileColorAndLabel can restore them later. Calling it before either has run restores the
 * default transparent black and an unset label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour 
{
    public Text textLabel;

    public Text innerMechLabel;

    public bool available = true;

    public int x; 
    public int y; 

    public bool isPassed = false;

    // change color
    private Color orgColor;

    // change textLabel
    private string orgText;

    // data
    public string snakeID1 = string.Empty;
    /// <summary>
    /// -1 means no step assigned. The second pair (snakeID2, stepNo2) is written out only for cross
    /// tiles, where two snakes share the cell.
    /// </summary>
    public int stepNo1 = -1;

    public string snakeID2 = string.Empty;
    public int stepNo2 = -1;


    /// <summary>
    /// inner mech
    /// </summary> 
    // if type is anchor, following anchor number
    // if type is arrow, direction

    public TileContentType  tileContentType;

    public Vector2 arrowDir;

    public string tileDataStr;

    /// <summary>
    /// Set to -1 in Awake. changeLabel shows "anchor" while it stays -1 and shows the number once
    /// one is assigned.
    /// </summary>
    public int anchorValue;

    public TileEdgeType  tileEdgeType;

    public string edgeDirStr;

    public Vector2 edgeDir;

    void Awake()
    {
        this.anchorValue = -1;
    }

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    public string getTileDataString(Snake snake1, Snake snake2 = null)
    {
        // Current steps default to -1 and -2. Each is replaced by its snake's last tile index only
        // when that snake's ID matches the stored one. Example: snake1 "A" with 5 tiles, on a tile
        // whose snakeID1 is "A", gives stepNo1 = 4.
        int stepNo1 = -1;
        int stepNo2 = -2;
        if(snake1 != null && snake1.snakeID == this.snakeID1)
        {
            stepNo1 = snake1.tiles.Count - 1;
        }
        if(snake2 != null && snake2.snakeID == this.snakeID2)
        {
            stepNo2 = snake2.tiles.Count - 1;
        }

        string tileDef = string.Empty;
        switch (this.tileContentType)
        {
            case TileContentType.Empty:
                tileDef = string.Empty;
                break;
            case TileContentType.Anchor:
                tileDef = "Anchor";
                break;
            case TileContentType.Arrow:
                // Only exact unit axis vectors map to a name; any other arrowDir leaves tileDef
                // empty.
                if(this.arrowDir == Vector2.up)
                {
                    tileDef = "ArrowUp";
                }
                else if(this.arrowDir == Vector2.down)
                {
                    tileDef = "ArrowDown";
                }
                else if(this.arrowDir == Vector2.left)
                {
                    tileDef = "ArrowLeft";
                }
                else if (this.arrowDir == Vector2.right)
                {
                    tileDef = "ArrowRight";
                }
                break;
            case TileContentType.Key:
                tileDef = "Key";
                break;
            case TileContentType.TileLock:
                tileDef = "Lock";
                break;
            case TileContentType.TileCross:
                tileDef = "Cross";
                break;
            case TileContentType.TileBox:
                tileDef = "Box";
                break;
            default:
                break;
        }

        string tileDataString = string.Empty;
        // Fields are snake ID, current step, original step and content name, each followed by '#'.
        // A key tile from the example above with original step 3 gives "A#4#3#Key#".
        tileDataString += snakeID1 + "#" + stepNo1 + "#" + this.stepNo1 + "#" + tileDef + "#";

        if(this.tileContentType == TileContentType.TileCross)
        {
            // Cross tiles replace that string with comma pairs for both snakes, for example
            // "A,B#4,-2#3,5#Cross#" when snake2 is null.
            tileDataString = string.Empty;
            tileDataString += this.snakeID1 + "," + this.snakeID2  + "#" +           // snakeID
                stepNo1 + "," + stepNo2  + "#" +                                     // tile step No.
                this.stepNo1 + "," + this.stepNo2 + "#" +                            // tile step Org No.
                tileDef + "#"; 
            Debug.Log("Cross tile data:" + tileDataString);
        }
        return tileDataString;
    }

    public void emptyTileColorAndLabel()
    {
        GameObject tTileObj = this.gameObject;
        SpriteRenderer tSR = tTileObj.GetComponent<SpriteRenderer>();
        // Both renderer kinds are supported; the SpriteRenderer is used when both exist.
        if( tSR != null)
            tTileObj.GetComponent<SpriteRenderer>().color = this.orgColor;
        else
            tTileObj.GetComponent<Image>().color = this.orgColor;

        this.innerMechLabel.text = string.Empty;
        this.textLabel.text = this.orgText;
    }


    public void changeTileColor(Color tColor)
    {
        GameObject tTileObj = this.gameObject;
        // The requested colour is stored even when a cross or box tile shows its fixed colour
        // instead. emptyTileColorAndLabel therefore restores the requested colour, not the fixed
        // one.
        this.orgColor = tColor;

        if(this.tileContentType == TileContentType.TileCross)
        {
            SpriteRenderer tSR = tTileObj.GetComponent<SpriteRenderer>();
            if( tSR != null)
                tTileObj.GetComponent<SpriteRenderer>().color = Color.HSVToRGB(0.0f, 0.0f, 0.6f);
            else
                tTileObj.GetComponent<Image>().color = Color.HSVToRGB(0.0f, 0.0f, 0.6f);

        }
        else if(this.tileContentType == TileContentType.TileBox)
        {
            SpriteRenderer tSR = tTileObj.GetComponent<SpriteRenderer>();
            if( tSR != null)
                tTileObj.GetComponent<SpriteRenderer>().color = Color.HSVToRGB(0.2f, 0.5f, 0.5f);
            else
                tTileObj.GetComponent<Image>().color = Color.HSVToRGB(0.2f, 0.5f, 0.5f);

        }
        else
        {
            SpriteRenderer tSR = tTileObj.GetComponent<SpriteRenderer>();
            if( tSR != null)
                tTileObj.GetComponent<SpriteRenderer>().color = tColor;
            else
                tTileObj.GetComponent<Image>().color = tColor;
        }        
    }

    public void changeLabel(string tString)
    {
        // The plain label is saved as orgText before the mechanism branch may clear it, so
        // emptyTileColorAndLabel brings back tString even on anchor tiles.
        this.orgText = this.textLabel.text = tString;
        if(this.tileContentType == TileContentType.Anchor)
        {
            if(this.anchorValue == -1)
            {
                this.innerMechLabel.text = "anchor";

            }
            else
            {
                this.innerMechLabel.text = this.anchorValue.ToString();
            }
            // Anchor tiles show only their inner label.
            this.textLabel.text = string.Empty;
        }
        else if(this.tileContentType == TileContentType.Arrow)
        {
            if(this.arrowDir == Vector2.up)
            {
                this.innerMechLabel.text = "↑";
            }
            else if (this.arrowDir == Vector2.down)
            {
                this.innerMechLabel.text = "↓";
            }
            else if(this.arrowDir == Vector2.left)
            {
                this.innerMechLabel.text = "←";
            }
            else if(this.arrowDir == Vector2.right)
            {
                this.innerMechLabel.text = "→";
            }  

        }
        else if(this.tileContentType == TileContentType.Key)
        {
            this.innerMechLabel.text = "key";
        }
        else if(this.tileContentType == TileContentType.TileLock)
        {
            this.innerMechLabel.text = "lock";
        }
        else if(this.tileContentType == TileContentType.TileCross)
        {
            this.innerMechLabel.text = "+";
        }
        else
        {
            this.innerMechLabel.text = string.Empty;
        }

    }

    // TileWall_Right
    public void setWallOnEdge(string dirStr, bool isAvailable)
    {
        // Expects a child named "TileWall_" plus the direction, such as "TileWall_Right".
        // Transform.Find returns null for any other name, and the .gameObject access then throws.
        GameObject wall = this.transform.Find("TileWall_" + dirStr).gameObject;
        wall.SetActive(isAvailable);
    }

    public void setPortalOnEdge(string dirStr, bool isAvailable)
    {
        // Portals reuse the wall child on that edge, recoloured to a fixed magenta before it is
        // shown or hidden.
        GameObject wall = this.transform.Find("TileWall_" + dirStr).gameObject;
        SpriteRenderer tSR = wall.GetComponent<SpriteRenderer>();
        if( tSR != null)
            wall.GetComponent<SpriteRenderer>().color = Color.HSVToRGB(0.8333333f, 1.0f, 1.0f);
        else
            wall.GetComponent<Image>().color = Color.HSVToRGB(0.8333333f, 1.0f, 1.0f);
        wall.SetActive(isAvailable);


    }

    public void SetAvaliable(bool isAvaliable)
    {
        // Deactivating the GameObject hides the tile and stops this component's Update, while
        // available keeps the flag readable.
        this.available = isAvaliable;
        this.gameObject.SetActive(available);
    }
}
