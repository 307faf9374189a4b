/*
 * Converts a world point to main-camera screen pixels, dropping the depth component when narrowing
 * to Vector2.
 */
using UnityEngine;

public static class PositionUtils {
	public static Vector2 ConvertWorldToScreenPosition(Vector3 worldPosition) {
		return Camera.main.WorldToScreenPoint (worldPosition);
	}
}
