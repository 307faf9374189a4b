using System;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// World colours from Resources/Palette/ColorPlatte.json ("game" and "menu" sections, each by
/// world number); an unknown world or key gives white.
/// </summary>
public static class ColorPlatte {
	private static JSONNode paletteNode;

	public static Color colorWithWorldAndKey (WorldType worldType, string key) {
		return colorWithSectionWorldAndKey ("game", worldType, key);
	}

	public static Color colorWithMenuWorldAndKey (WorldType worldType, string key) {
		return colorWithSectionWorldAndKey ("menu", worldType, key);
	}

	private static Color colorWithSectionWorldAndKey (string section, WorldType worldType, string key) {
		if (paletteNode == null) {
			TextAsset paletteFile = Resources.Load ("Palette/ColorPlatte") as TextAsset;
			paletteNode = JSON.Parse (paletteFile.text);
		}
		JSONNode worldNode = paletteNode [section] [((int)worldType).ToString ()];
		if (worldNode == null || worldNode [key] == null) {
			return Color.white;
		}
		// "#RRGGBB"
		int rgb = Convert.ToInt32 (worldNode [key].Value.Substring (1), 16);
		return new Color ((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
	}
}
