/*
 * Compares two tiles through their RectTransform anchoredPosition: one helper gives the cardinal
 * direction from the first to the second, the other the straight-line distance. SnakeBodyPart uses
 * both to stretch a segment between tiles.
 */
using UnityEngine;

public static class InGameUtils {
  public static Vector2 twoTileDirection(GameTile fromTile, GameTile toTile) {
    Vector2 direction = Vector2.zero;
    float tileDis = 0;

    Vector3 toTilePosi = toTile.GetComponent<RectTransform>().anchoredPosition;    
    Vector3 fromTilePosi = fromTile.GetComponent<RectTransform>().anchoredPosition;
    
    // A nonzero x difference wins even if y differs too, e.g. (0,0) to (10,50) gives right; equal
    // positions give Vector2.zero.
    if (toTilePosi.x - fromTilePosi.x > 0) {
      tileDis = Mathf.Abs(toTilePosi.x - fromTilePosi.x);
      direction = Vector2.right;
    }
    else if (toTilePosi.x - fromTilePosi.x < 0) {
      tileDis = Mathf.Abs(toTilePosi.x - fromTilePosi.x);
      direction = Vector2.left;
    }
    else if (toTilePosi.y - fromTilePosi.y < 0) {
      tileDis = Mathf.Abs(toTilePosi.y - fromTilePosi.y);
      direction = Vector2.down;
    }
    else if (toTilePosi.y - fromTilePosi.y > 0) {
      tileDis = Mathf.Abs(toTilePosi.y - fromTilePosi.y);
      direction = Vector2.up;
    }

    return direction;   
  }


  /// <summary>
  /// Euclidean distance in anchored units, e.g. neighbours 80 apart on one axis give 80.
  /// </summary>
  public static float twoTileDistance(GameTile fromTile, GameTile toTile) {   
    Vector3 toTilePosi = toTile.GetComponent<RectTransform>().anchoredPosition;    
    Vector3 fromTilePosi = fromTile.GetComponent<RectTransform>().anchoredPosition;
    
    return Vector3.Distance(fromTilePosi, toTilePosi);
  }
}
