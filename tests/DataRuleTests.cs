/*
 * Checks level data held as SimpleJSON arrays of '#'-separated cell strings. Trimming must remove
 * only empty outer rows and columns and leave its input untouched. A map loaded into the editor
 * must save back unchanged. Package edits made through LevelManager must reach the package file
 * and come back after a relaunch.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

// Level data rules: edge trimming, the cell strings the editor reads and writes, and the package edits.
public class DataRuleTests
{
	/// <summary>
	/// An empty cell: no snake ID, -1 in both number fields and no mechanism.
	/// </summary>
	const string E = "\"#-1#-1##\"";

	static JSONArray Rows(string json) { return JSON.Parse(json).AsArray; }

	[Fact]
	public void TrimmingDropsOnlyEmptyEdgeRowsAndColumns()
	{
		using (new GameRun())
		{
			string empty = "[" + string.Join(",", new[] { E, E, E, E, E, E }) + "]";
			string a = "[" + E + "," + E + ",\"A#1#0##\"," + E + ",\"A#1#1##\"," + E + "]";
			string b = "[" + E + "," + E + ",\"B#1#0##\",\"#-1#-1#Box#\",\"B#1#1##\"," + E + "]";
			JSONArray map = Rows("[" + empty + "," + empty + "," + a + "," + empty + "," + b + "," + empty + "]");
			string before = map.ToString();

			// Content sits in rows 2 and 4 and in columns 2 to 4 (counting from 0), so the 6 by 6
			// map becomes 3 by 3; the empty row 3 stays because it lies inside.
			JSONArray trimmed = LevelDataHelper.levelDataArrayTrimEmptyEdge(map);
			Assert.Equal(Rows("[[\"A#1#0##\"," + E + ",\"A#1#1##\"],[" + E + "," + E + "," + E + "],[\"B#1#0##\",\"#-1#-1#Box#\",\"B#1#1##\"]]").ToString(),
				trimmed.ToString());
			Assert.Equal(before, map.ToString());

			JSONArray small = Rows("[[\"a\",\"b\"],[\"c\",\"d\"]]");
			// TrimArray drops the row given first and the column given second, and -1 drops none:
			// (1, -1) removes row 1, and (-1, 0) removes column 0.
			Assert.Equal("[[\"a\",\"b\"]]", JSONArrayUtils.TrimArray(1, -1, small).ToString());
			Assert.Equal("[[\"b\"],[\"d\"]]", JSONArrayUtils.TrimArray(-1, 0, small).ToString());
			Assert.Equal("[[\"a\",\"b\"],[\"c\",\"d\"]]", small.ToString());
		}
	}

	[Fact]
	public void EditorReadsAndWritesBackEveryKindOfCell()
	{
		using (GameRun game = new GameRun())
		{
			JSONArray map = Rows("[[\"A#3#0##\",\"A#3#1#ArrowRight#\",\"A,B#3,2#2,2#Cross#\",\"A#3#3#Anchor#\"],"
				+ "[\"#-1#-1#Box#\",\"#-1#-1#ArrowDown#\",\"B#2#1#ArrowUp#\",\"#-1#-1#Lock#\"],"
				+ "[\"C#1#0##\",\"C#1#1#ArrowLeft#\",\"B#2#0#Key#\"," + E + "]]");
			// The level is stored as number 50 with size 4 by 3 (columns, rows, matching the three
			// rows of four cells); saving from the editor without edits must give the same JSON.
			LevelManager.instance.saveLevelToDataBase("50", map, new Vector2(4, 3));
			game.Wait(1);
			game.Find<AppController>("AppController").showEditorView(50);
			game.Wait(0.5f);
			game.Run("click SaveButton", "wait 0.5");
			Assert.Equal(map.ToString(), LevelManager.instance.getLvDataArray("50").ToString());
		}
	}

	[Fact]
	public void PackageEditsAreSavedAndReloaded()
	{
		using (GameRun game = new GameRun())
		{
			LevelManager lm = LevelManager.instance;
			Assert.Equal("A,B#2,2#1,1#Cross#", lm.getLvDataArray("9")[1][1].Value);
			Assert.Null(lm.getLvDataArray("401"));
			Assert.Equal(Enumerable.Range(1, 400).Select(n => "map" + n), lm.getAllMapNames());
			Assert.Empty(lm.getListedMapWithWorld(11));

			lm.removeLvDataWithLvNo(3);
			lm.saveLevelToDataBase("401", Rows("[[\"A#1#0##\",\"A#1#1##\"]]"), new Vector2(2, 1));
			// Traced: map401 and map9 are appended to world 2, map1 goes in at index 1, and map401
			// is taken out again, leaving map41, map1, map42 at the front and map9 last.
			lm.worldAddMaps(2, new List<string> { "map401", "map9" }, -1);
			lm.worldInsertMap(2, "map1", 1);
			lm.worldRemoveMaps(2, new List<string> { "map401" });
			Assert.Contains("map401", lm.getUnlistedMapWithWorld(2));
			Assert.DoesNotContain("map9", lm.getUnlistedMapWithWorld(2));

			// game.Start relaunches, so the checks below read what was written to MapPack_v1.json.
			game.Start();
			lm = LevelManager.instance;
			Assert.True(File.Exists(Path.Combine(game.dataPath, "MapPack_v1.json")));
			Assert.Null(lm.getLvDataArray("3"));
			Assert.Equal("[[\"A#1#0##\",\"A#1#1##\"]]", lm.getLvDataArray("401").ToString());
			Assert.DoesNotContain("map3", lm.getListedMapWithWorld(1));
			Assert.Equal(new[] { "map41", "map1", "map42" }, lm.getListedMapWithWorld(2).Take(3));
			Assert.Equal("map9", lm.getListedMapWithWorld(2).Last());
		}
	}
}
