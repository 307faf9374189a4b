/*
 * Keeps one snake as an ordered list of tiles, tail first and head last, with a remaining length
 * that drops by one per added tile and grows back when the snake is cut. The play-mode methods
 * relabel tiles and redraw a LineRenderer through the tile positions. Their edit-mode counterparts
 * also restyle labels by step number and clear per-tile step data when cutting. createSnake must
 * run first, since the add methods read the last element of tiles, and hasKey is recomputed from
 * the tiles' contents after each change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Snake:MonoBehaviour {
	public List<Tile> tiles = new List<Tile>();
	public Tile headTile, tailTile;
	public string snakeID;
	/// <summary>
	/// currentLength is what is left to extend: a snake created with 5 reaches 0 after five added
	/// tiles.
	/// </summary>
	public int currentLength, maxLength;
	public Color color;
	public string colorStr = string.Empty;
	public bool hasKey;
	LineRenderer lineRender;

	public GameObject canvasObject;
	List<GameObject> bodies = new List<GameObject>();
	private Vector2 currentHeadingDir;
	private GameObject currentBodyPart;

	//***************************
	public void createSnake(Tile aTile, string tColorStr, string valueStr)
	{
		tiles.Add (aTile);
		headTile = aTile;
		tailTile = aTile;
		colorStr = tColorStr;
		// int.Parse throws on a value that is not an integer, which stops creation before any
		// color is chosen.
		maxLength = int.Parse (valueStr);
		currentLength = maxLength;  
		aTile.textLabel.text = valueStr;
		hasKey = false;
		// Letters A to F each pick a color; any other letter leaves color as it was.
		switch (colorStr) 
		{
			case "A": //red
				color = Color.red;
				break;
			case "B": //green
				color = Color.green;
				break;
			case "C": //blue
				color = Color.blue;
				break;
			case "D": //yellow
				color = Color.yellow;
				break;
			case "E": //cyan
				color = Color.cyan;
				break;
			case "F": //magenta
				color = Color.magenta;
				break;
			default:
				break;
		}
	}//end of createSnake
	
	void Awake()
	{
		lineRender = this.gameObject.GetComponent<LineRenderer> ();
	}

	// Use this for initialization
	void Start () {


	}//end of start
	
	// Update is called once per frame
	void Update () {
	
	}//end of function

	public void drawSnakeBody()
	{
		int tilesCount = tiles.Count;
		// One vertex per tile in list order, so the line runs from tail to head along the drawn
		// path.
		lineRender.SetVertexCount (tilesCount);
		for(int i = 0; i < tilesCount; i++)
		{
            lineRender.SetPosition(i, tiles[i].transform.position);
		}
        lineRender.SetColors(color, color);
        lineRender.SetWidth(1f, 1f);
		lineRender.useWorldSpace = true;

    }//end of drawSnakeBody



    public void drawSNakeBodyFromTileToTile(Tile fromTile, Tile toTile)
    {
        // Needs currentBodyPart to hold a SnakeBodyPart component. That part is placed at the tail
        // tile and stretched toward toTile as one image.
        SnakeBodyPart snakePart = currentBodyPart.GetComponent<SnakeBodyPart>();
        
        snakePart.snakeImage.color = color;

        // 272 and 270 scale with the tile, so a tile at scale 0.5 gives 136 by 135.
        float tileWidth = fromTile.transform.localScale.x * 272;  
        float tileHeight = fromTile.transform.localScale.y * 270;


        float diffValue = 0;
        Vector2 dir = Vector2.zero;
        // Only one axis is used, and a change in x is checked before y. A larger grid y maps to
        // Vector2.down. Equal tiles leave dir at zero, so no pivot or size is set below.
        if (toTile.x - fromTile.x > 0)
        {
            Vector2 fromPos = PositionUtils.ConvertWorldToScreenPosition(fromTile.transform.position);
             Vector2 toPos = PositionUtils.ConvertWorldToScreenPosition(toTile.transform.position);
             diffValue = Mathf.Abs(fromPos.x - toPos.x);
             dir = Vector2.right;
        }
        else if (toTile.x - fromTile.x < 0)
        {
            Vector2 fromPos =  PositionUtils.ConvertWorldToScreenPosition(fromTile.transform.position);
             Vector2 toPos =  PositionUtils.ConvertWorldToScreenPosition(toTile.transform.position);
             diffValue = Mathf.Abs(fromPos.x - toPos.x);
            dir = Vector2.left;
        }
        else if (toTile.y - fromTile.y > 0)
        {
            Vector2 fromPos = PositionUtils.ConvertWorldToScreenPosition(fromTile.transform.position);
            Vector2 toPos =  PositionUtils.ConvertWorldToScreenPosition(toTile.transform.position);
            diffValue = Mathf.Abs(fromPos.y - toPos.y);
            dir = Vector2.down;
        }
        else if (toTile.y - fromTile.y < 0)
        {
            Vector2 fromPos =  PositionUtils.ConvertWorldToScreenPosition(fromTile.transform.position);
            Vector2 toPos =  PositionUtils.ConvertWorldToScreenPosition(toTile.transform.position);
            diffValue = Mathf.Abs(fromPos.y - toPos.y);
            dir = Vector2.up;
        }

        Debug.Log("diffValue:" + diffValue);
        Debug.Log("tileWidth:" + tileWidth);
        Debug.Log("tileHeight:" + tileHeight);

           //set position
        currentHeadingDir = dir;
        Vector2 screenPositionTail = PositionUtils.ConvertWorldToScreenPosition(tailTile.transform.position); 


        if (currentHeadingDir == Vector2.right)
        {
          //right
          snakePart.rectTransform.pivot = new Vector2(0, 0.5f);  
           // The pivot sits on the side facing the tail, and the 136 shift is half of 272, so at
           // scale 1 the part begins at the tail tile's edge rather than its center.
           snakePart.rectTransform.anchoredPosition = new Vector2(screenPositionTail.x - 136f, screenPositionTail.y );
        }
        else if (currentHeadingDir == Vector2.left)
        {
          //left
          snakePart.rectTransform.pivot = new Vector2(1, 0.5f);  
           snakePart.rectTransform.anchoredPosition = new Vector2(screenPositionTail.x + 136f, screenPositionTail.y );
        }
        else if (currentHeadingDir == Vector2.up)
        {
          //up
          snakePart.rectTransform.pivot = new Vector2(0.5f, 0);  
          snakePart.rectTransform.anchoredPosition = new Vector2(screenPositionTail.x , screenPositionTail.y - 135f);
      }
        else if (currentHeadingDir == Vector2.down)
        {
          //down
          snakePart.rectTransform.pivot = new Vector2(0.5f, 1);  
          snakePart.rectTransform.anchoredPosition = new Vector2(screenPositionTail.x , screenPositionTail.y + 135f);
        }

      //set size
        if (currentHeadingDir == Vector2.left || currentHeadingDir == Vector2.right)
        {
          // The length along the heading is one tile plus the screen gap between the two tiles:
          // with tileWidth 136 and a gap of 150, the part is 286 wide.
          snakePart.rectTransform.sizeDelta = new Vector2(tileWidth + diffValue, tileHeight);
        }
        else if (currentHeadingDir == Vector2.up || currentHeadingDir == Vector2.down)
        {
          snakePart.rectTransform.sizeDelta = new Vector2(tileWidth, tileHeight + diffValue);
        }
    }//end of draw snake body from tile to tile ortho

	public void editModeDrawSnakeBody()
	{
        int tilesCount = tiles.Count;
        lineRender.SetVertexCount(tilesCount);
        for (int i = 0; i < tilesCount; i++)
        {
            lineRender.SetPosition(i, tiles[i].transform.position);

            Tile aTile = tiles[i];
            // Tiles whose stepNo1 is 0 get a 24 point white label; every other tile gets a 20
            // point black one.
            if (aTile.stepNo1 == 0)
            {
                aTile.textLabel.color = Color.white;
                aTile.textLabel.fontSize = 24;
            }
            else
            {
                aTile.textLabel.color = Color.black;
                aTile.textLabel.fontSize = 20;
            }
        }
        lineRender.SetColors(color, color);
        lineRender.SetWidth(1f, 1f);
        lineRender.useWorldSpace = true;
    }//end of editModeDrawSnakeBody

	public bool addTileToSnake(Tile aTile)
	{
		bool result = false;
		//duplicate tile check
	
		if (aTile != tiles[tiles.Count-1])
		{
			tiles.Add(aTile);
			headTile = aTile;
		 	currentLength -= 1;

            //clear all labels, then label the head
            foreach (Tile aDTile in tiles)
            {
                // All labels are cleared first so only the head shows the remaining length. A
                // snake created with 4 shows 3 on its new head after one step.
                aDTile.changeLabel("");
            }
            
        	headTile.changeLabel(currentLength.ToString());
            hasKey = isSnakeHasKey();
			drawSnakeBody();

		}
		//end of duplicate tile check
		return result;
	}//end of addTileToSNake

	public bool editModeAddTileToSnake(Tile aTile)
	{
		bool result = false;
		//duplicate tile check
		
		if (aTile != tiles[tiles.Count-1])
		{
			tiles.Add(aTile);
			headTile = aTile;
		 	currentLength -= 1;

			// Earlier labels are kept here, so in edit mode each tile on the path keeps the count
			// it got when it was added.
			headTile.changeLabel(currentLength.ToString());
            hasKey = isSnakeHasKey();
            editModeDrawSnakeBody();
		}
		//end of duplicate tile check
		return result;
	}//end of editModeAddTileToSnake

	public void snakeBreakAtTile(Tile aTile)
	{
		bool found = false;
		List<Tile> deletedTiles = new List<Tile> ();
		// Gathers every tile after aTile and makes aTile the head. With tiles t0 to t3 and a cut
		// at t1, t2 and t3 are removed and currentLength rises by 2. If aTile is absent, nothing
		// is gathered and the head stays.
		foreach(Tile aTile0 in tiles)
		{
			if(aTile0 == aTile)
			{
				found = true;
				headTile = aTile;
			}
			if(found && aTile0 != aTile)
			{
				deletedTiles.Add(aTile0);
			}
		}

		//remove tiles
		currentLength += deletedTiles.Count;
        headTile.changeLabel(currentLength.ToString());
		// Removal waits until after the scan because removing from tiles inside its own foreach
		// would throw.
		foreach(Tile aTile0 in deletedTiles)
		{
			aTile0.changeTileColor(Color.white);
			aTile0.changeLabel("");
			tiles.Remove(aTile0);
		}

        hasKey = isSnakeHasKey();
        drawSnakeBody();

    }//end of snakeBreakAtTile

	public void snakeEditBreakAtTile(Tile aTile)
	{
		bool found = false;
		List<Tile> deletedTiles = new List<Tile> ();
		foreach(Tile aTile0 in tiles)
		{
            if (aTile0 == aTile)
            {
                found = true;
				headTile = aTile;
            }
			if(found && aTile0 != aTile)
			{
				deletedTiles.Add(aTile0);
			}
		}

		//remove tiles
		foreach(Tile aTile0 in deletedTiles)
		{
			aTile0.changeTileColor(Color.white);
			aTile0.changeLabel("");
            // Edit cuts also reset both step numbers to -1 and both snake ids to empty on the
            // removed tiles.
            aTile0.stepNo1 = -1;
            aTile0.snakeID1 = "";
            aTile0.stepNo2 = -1;
            aTile0.snakeID2 = "";
			tiles.Remove(aTile0);
		}

        hasKey = isSnakeHasKey();
        editModeDrawSnakeBody();

	}//end of snakeEditBreakAtTile


    bool isSnakeHasKey()
    {
        bool hasKey0 = false;
        foreach(Tile tile in tiles)
        {
            if(tile.tileContentType == TileContentType.Key)
            {
                hasKey0 = true;
            }
        }

        return hasKey0;
    }

}//end of class
