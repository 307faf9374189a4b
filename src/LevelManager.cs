using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

/// <summary>
/// The level package in the data folder: {"maps": {"mapN": rows of cells}, "worlds": {"N": [map
/// names]}}. Every edit is written back to the file at once.
/// </summary>
public class LevelManager : Singleton<LevelManager> {
	private string kCurrentPackageNameSaveKey = "kCurrentPackageNameSaveKey";

	private JSONNode package;

	public string currentPackageName {
		get {
			string packageName = StorageHelper.getStringForKey (kCurrentPackageNameSaveKey);
			return packageName.Length > 0 ? packageName : "MapPack_v1.json";
		}
		set {
			StorageHelper.setStringForKey (value, kCurrentPackageNameSaveKey);
		}
	}

	// The game reads maps before any editor view calls loadLevelPackage.
	public override void Awake () {
		base.Awake ();
		loadLevelPackage ();
	}

	/// <summary>
	/// A package file that is missing is first made from the bundled Resources/Levels/MapPack.
	/// </summary>
	public void loadLevelPackage () {
		string text = StorageHelper.readStringFromFile (currentPackageName);
		if (text == null) {
			text = (Resources.Load ("Levels/MapPack") as TextAsset).text;
			StorageHelper.writeStringToFile (currentPackageName, text);
		}
		package = JSON.Parse (text);
	}

	private JSONNode maps {
		get { return package ["maps"]; }
	}

	private JSONNode worlds {
		get { return package ["worlds"]; }
	}

	private void savePackage () {
		StorageHelper.writeStringToFile (currentPackageName, package.ToString ());
	}

	/// <summary>
	/// Map "map" + levelNo as a fresh array of rows, or null when there is no such map.
	/// </summary>
	public JSONArray getLvDataArray (string levelNo) {
		JSONNode map = maps ["map" + levelNo];
		if (map == null) {
			return null;
		}
		return JSON.Parse (map.ToString ()).AsArray;
	}

	public List<string> getAllMapNames () {
		return maps.Keys.OrderBy (name => int.Parse (name.removeString ("map"))).ToList ();
	}

	/// <summary>
	/// The map also leaves every world list that names it.
	/// </summary>
	public void removeLvDataWithLvNo (int levelNo) {
		string mapName = "map" + levelNo;
		maps.Remove (mapName);
		foreach (string worldNo in worlds.Keys.ToList ()) {
			List<string> mapNames = getListedMapWithWorld (int.Parse (worldNo));
			if (mapNames.Remove (mapName)) {
				setListedMapWithWorld (int.Parse (worldNo), mapNames);
			}
		}
		savePackage ();
	}

	/// <summary>
	/// mapSize (cols, rows) is not stored: the rows of data carry it.
	/// </summary>
	public void saveLevelToDataBase (string levelNo, JSONArray data, Vector2 mapSize) {
		maps ["map" + levelNo] = JSON.Parse (data.ToString ());
		savePackage ();
	}

	public List<string> getListedMapWithWorld (int worldNo) {
		JSONNode mapNames = worlds [worldNo.ToString ()];
		if (mapNames == null) {
			return new List<string> ();
		}
		return mapNames.Children.Select (name => name.Value).ToList ();
	}

	private void setListedMapWithWorld (int worldNo, List<string> mapNames) {
		JSONArray listed = new JSONArray ();
		foreach (string mapName in mapNames) {
			listed [-1] = mapName;
		}
		worlds [worldNo.ToString ()] = listed;
		savePackage ();
	}

	public List<string> getUnlistedMapWithWorld (int worldNo) {
		return getAllMapNames ().Except (getListedMapWithWorld (worldNo)).ToList ();
	}

	/// <summary>
	/// Inserts the maps at index (-1, or past the end, appends) and saves the package.
	/// </summary>
	public void worldAddMaps (int worldNo, List<string> mapNames, int index) {
		List<string> listed = getListedMapWithWorld (worldNo);
		if (index < 0 || index > listed.Count) {
			index = listed.Count;
		}
		listed.InsertRange (index, mapNames);
		setListedMapWithWorld (worldNo, listed);
	}

	public void worldRemoveMaps (int worldNo, List<string> mapNames) {
		List<string> listed = getListedMapWithWorld (worldNo);
		listed.RemoveAll (name => mapNames.Contains (name));
		setListedMapWithWorld (worldNo, listed);
	}

	public void worldInsertMap (int worldNo, string mapName, int index) {
		worldAddMaps (worldNo, new List<string> { mapName }, index);
	}
}
