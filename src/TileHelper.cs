/*
 * Applies one level cell string to an existing Tile, using the same '#'-separated format that
 * createLevelNow parses. It names the tile from its x and y, records the snake ID and step number,
 * shows the step on the label, colours the tile by snake ID and sets the content type. Unlike
 * createLevelNow, it keeps the second entry of a crossing's pairs, stores no anchor value and
 * spawns no snakes.
 */
using System;
using UnityEngine;

public static class TileHelper {
	public static void setupTileWithDataString(Tile tile, string dataStr) {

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

		// Fields past the fifth are ignored, and missing fields stay empty.
		for (int i = 0; i < paramList.Length; i++) {
			switch (i) {
			case 0: snakeIDParam = paramList [i].Split (','); snakeIDStr = paramList [i]; break;
			case 1: pathNoParam = paramList [i].Split (','); pathNoStr = paramList [i]; break;
			case 2: stepNoParam = paramList [i].Split (','); stepNoStr = paramList [i]; break;
			case 3: tileContentTypeStr = paramList [i]; break;
			case 4:
				option1Param = paramList[i];
				break;
			default: break;
			}
		}

		int tilePosX = tile.x;
		int tilePosY = tile.y;

		GameObject tileObject = tile.gameObject;
		tileObject.name = "tile_" + tilePosX + "_" + tilePosY;
		// The tile is reset to Empty first, and the switch below sets any specific type.
		tile.tileContentType = tileContentType;

		// A crossing's first pair entries become the tile's first snake and step, and its second
		// entries go to snakeID2 and stepNo2.
		if (tileContentTypeStr == "Cross") {
			snakeIDStr = snakeIDParam[0];
			pathNoStr = pathNoParam[0];
			stepNoStr = stepNoParam[0];

			tile.snakeID2 = snakeIDParam[1];
			tile.stepNo2 = int.Parse(stepNoParam[1]);
		}
			
		tile.snakeID1 = snakeIDStr;
		// int.Parse throws for an empty or non-numeric step field. A negative step leaves stepNo1
		// and the label text unchanged.
		int stepNo0 = int.Parse (stepNoStr);
		if (stepNo0 >= 0) { //don't show stepNo of free-pass tiles (tiles that are avail but no snake path should cover)
			tile.stepNo1 = stepNo0;
			tile.textLabel.text = stepNoStr;
		}

		if (snakeIDStr != string.Empty) {
			switch (snakeIDStr) {
			case "A": tile.changeTileColor (Color.red); break;
			case "B": tile.changeTileColor (Color.green); break;
			case "C": tile.changeTileColor (Color.blue); break;
			case "D": tile.changeTileColor (Color.yellow); break;
			case "E": tile.changeTileColor (Color.cyan); break;
			case "F": tile.changeTileColor (Color.magenta); break;
			default: break;
			}
		}

		switch (tileContentTypeStr) {
		case "Anchor": //anchor
			tile.tileContentType = TileContentType.Anchor;
			tile.changeLabel (string.Empty); break;
		case "ArrowUp": //arrow-up
			tile.tileContentType = TileContentType.Arrow;
			tile.arrowDir = Vector2.up;
			tile.changeLabel (string.Empty); break;
		case "ArrowDown": //arrow-down
			tile.tileContentType = TileContentType.Arrow;
			tile.arrowDir = Vector2.down;
			tile.changeLabel (string.Empty); break;
		case "ArrowLeft": //arrow-left
			tile.tileContentType = TileContentType.Arrow;
			tile.arrowDir = Vector2.left;
			tile.changeLabel (string.Empty); break;
		case "ArrowRight": //arrow-right
			tile.tileContentType = TileContentType.Arrow;
			tile.arrowDir = Vector2.right;
			tile.changeLabel (string.Empty); break;
		case "Key": //key
			tile.tileContentType = TileContentType.Key;
			tile.changeLabel (string.Empty); break;
		case "Lock": //lock
			tile.tileContentType = TileContentType.TileLock;
			tile.changeLabel (string.Empty); break;
		case "Cross":
			tile.tileContentType = TileContentType.TileCross;
			// Only crossings and boxes are repainted white, which covers the snake colour set
			// above.
			tile.changeTileColor (Color.white);
			tile.changeLabel (string.Empty); break;
		case "Box":
			tile.tileContentType = TileContentType.TileBox;
			tile.changeTileColor (Color.white);
			tile.changeLabel (string.Empty); break;
		default: break;
		}
	}
}
