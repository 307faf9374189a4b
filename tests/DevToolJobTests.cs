/*
 * Drives the developer tools from the editor menu, which Editor opens by sending
 * showEditorMenuView to AppController. Tests use clicks, typing and pointer commands that the host
 * resolves by object name. Results are read from the host's show output, from LevelManager and
 * from the package file in the data path, which Pack reads as text. The FTP test runs a local
 * pyftpdlib server through python3 and points the game at it with FTP_SERVER. The other tests
 * cover the world editor, the data checker, the progress page, the level factory scene and small
 * helpers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DevToolJobTests
{
	/// <summary>
	/// Pipe-separated pointer commands that drag along y 667 through x 150, 375 and 600; callers
	/// split it into single commands.
	/// </summary>
	const string Drag = "press 150 667|wait 0.1|move 375 667|wait 0.1|move 600 667|wait 0.1|release 600 667";

	static GameRun Editor()
	{
		GameRun game = new GameRun();
		game.Run("send AppController showEditorMenuView", "wait 0.1");
		return game;
	}

	static string Pack(GameRun game) { return File.ReadAllText(Path.Combine(game.dataPath, "MapPack_v1.json")); }

	static string[] Listed(int world) { return LevelManager.instance.getListedMapWithWorld(world).ToArray(); }

	[Fact]
	public void EditorLevelListCreatesRemovesPlaysAndEditsLevels()
	{
		using (GameRun game = Editor())
		{
			// The space after each Btn_ name keeps Btn_map1 from matching inside Btn_map12.
			string list = game.Run("show LevelList");
			Assert.All(LevelManager.instance.getAllMapNames(), map => Assert.Contains("Btn_" + map + " ", list));
			game.Run("type RemoveLevelField 12", "click RemoveLevelButton", "wait 0.1");
			Assert.DoesNotContain("\"map12\"", Pack(game));
			Assert.DoesNotContain("Btn_map12 ", game.Run("show LevelList"));

			// With the field empty, the new level is numbered 401, even after map12 was removed;
			// typing 13 opens map 13 instead.
			game.Run("click NewLevelButton", "wait 0.1");
			Assert.Contains("\"map 401\"", game.Run("show EditingMap"));
			game.Run("click EditorLevelBack", "type NewLevelField 13", "click NewLevelButton", "wait 0.1");
			Assert.Contains("\"map 13\"", game.Run("show EditingMap"));

			// Each click of ModeButton flips the mode: the first click gives editing, so map6
			// opens in the editor; the second gives Play Mode, where map6 is played as level 1 -
			// 6.
			game.Run("click EditorLevelBack", "click ModeButton", "click LevelList/Btn_map6", "wait 0.1");
			Assert.Contains("\"map 6\"", game.Run("show EditingMap"));
			game.Run("click EditorLevelBack", "click ModeButton");
			Assert.Contains("\"Play Mode\"", game.Run("show ModeButton"));
			game.Run("click LevelList/Btn_map6", "wait 1");
			Assert.Contains("\"1 - 6\"", game.Run("show MapDesc"));
		}
	}

	[Fact]
	public void LevelEditorSavesDrawnMapAndItsImage()
	{
		using (GameRun game = Editor())
		{
			// Draws a 1 by 3 map, with snake A across all three cells and an anchor on the middle
			// cell, then saves it as map401 with its image.
			game.Run("click NewLevelButton", "wait 0.1", "type RowField 1", "type ColField 3", "click Snake_A");
			game.Run(Drag.Split('|'));
			game.Run("click Mech_Anchor", "press 375 667", "release 375 667", "click SaveButton", "wait 0.2");
			Assert.Contains("\"map401\":[[\"A#2#0##\",\"A#2#1#Anchor#\",\"A#2#2##\"]]", Pack(game));
			Assert.True(File.Exists(Path.Combine(game.dataPath, "MapImage", "map401.png")));
			Assert.Contains("Btn_map401 ", game.Run("show LevelList"));
			game.Run("click ModeButton", "click LevelList/Btn_map5", "wait 0.1", "click EditorLevelBack");
			Assert.Contains("Btn_map5 ", game.Run("show LevelList"));

			string[] maps = LevelManager.instance.getAllMapNames().ToArray();
			// Capturing runs over every map, and 25 seconds of game time lets it finish;
			// afterwards the map list is unchanged and every map has a PNG.
			game.Run("click LevelList/Btn_map1", "wait 0.1", "click CaptureButton 2", "wait 25");
			Assert.Equal(maps, LevelManager.instance.getAllMapNames());
			Assert.All(maps, map => Assert.True(File.Exists(Path.Combine(game.dataPath, "MapImage", map + ".png")), map));
			game.Run("show LevelList", "click EditorBack", "wait 0.5");
			Assert.Null(GameObject.Find("EditorMenuView"));
			Assert.Contains("WORLD1 (375, 667)", game.Run("show MenuContent"));
		}
	}

	[Fact]
	public void WorldsEditViewAddsRemovesAndInsertsMaps()
	{
		using (GameRun game = Editor())
		{
			// The 120 by 80 capture becomes map1's thumbnail, which the world editor list then
			// shows as a sprite 120 wide.
			game.Find<CameraScript>("Main Camera").grabMiddleScreen(1, new Rect(0, 0, 120, 80));
			game.Run("click WorldsEditButton", "type EditWorldInput 1", "wait 0.1");
			Assert.Equal(120, game.Find<Image>("EditMapList/Btn_map1/image").sprite.rect.width);

			// map5 is already listed in world 1, so adding it keeps 40 maps; map41 is then
			// appended at the end and written to the package.
			game.Run("click EditMapList/Btn_map5", "click AddModeToggle", "wait 0.1", "click ActionButton", "wait 0.1");
			Assert.Equal(40, Listed(1).Length);
			game.Run("click EditMapList/Btn_map41", "click ActionButton", "wait 0.1");
			Assert.Equal("map41", Listed(1).Last());
			Assert.Contains("\"map40\",\"map41\"]", Pack(game));

			game.Run("click RemoveModeToggle", "wait 0.1", "click EditMapList/Btn_map41", "click ActionButton", "wait 0.1");
			Assert.DoesNotContain("map41", Listed(1));

			// Inserting map12 before map1 moves it rather than copying it, so the count stays 40
			// after map41's removal.
			game.Run("click InsertModeButton", "click EditMapList/Btn_map12", "click EditMapList/Btn_map1/Btn_+");
			Assert.Equal(new[] { "map12", "map1", "map2" }, Listed(1).Take(3));
			Assert.Equal(40, Listed(1).Length);
		}
	}

	[Fact]
	public void WorldsViewBrowsesWorldsAndPlaysAMap()
	{
		using (GameRun game = Editor())
		{
			// NextWorld moves to world 2, which lists map41 and no map1.
			game.Run("click WorldsViewButton", "click NextWorld", "wait 0.1");
			string world2 = game.Run("show WorldMapList");
			Assert.Contains("Btn_map41 ", world2);
			Assert.DoesNotContain("Btn_map1 ", world2);
			Assert.Contains("\"2\"", game.Run("show WorldInput"));
			game.Run("click WorldMapList/Btn_map41", "wait 1");
			Assert.Contains("\"2 - 1\"", game.Run("show MapDesc"));
		}
	}

	static string OnePack(string map) { return "{\"maps\":{\"" + map + "\":[[\"A#1#0##\",\"A#1#1##\"]]},\"worlds\":{}}"; }

	[Fact]
	public void FtpViewUploadsNextVersionAndDownloadsPacks()
	{
		// Each run gets a fresh temp root; its levels folder is where packages are uploaded and
		// downloaded, and it is seeded with a v1 holding only map99.
		string root = Path.Combine(Path.GetTempPath(), "snakes-ftp-" + Guid.NewGuid().ToString("N"));
		string levels = Path.Combine(root, "Studio", "Project", "G0015 Snakes", "levels");
		Directory.CreateDirectory(levels);
		File.WriteAllText(Path.Combine(levels, "MapPack_v1.json"), OnePack("map99"));
		// Binding to port 0 lets the system pick a free port, which is then released so the server
		// can take it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		ProcessStartInfo info = new ProcessStartInfo("/usr/bin/python3") { RedirectStandardOutput = true, RedirectStandardError = true };
		foreach (string a in new[] { "-m", "pyftpdlib", "-i", "127.0.0.1", "-p", port.ToString(), "-w", "-d", root, "-u", "dev", "-P", "YOUR_FTP_PASSWORD" }) info.ArgumentList.Add(a);
		Process server = Process.Start(info);
		// Both redirected streams are drained asynchronously, so the server cannot stall on a full
		// pipe.
		server.BeginOutputReadLine();
		server.BeginErrorReadLine();
		Environment.SetEnvironmentVariable("FTP_SERVER", "127.0.0.1:" + port);
		try
		{
			// Polls the port every 100 ms for up to 101 tries and rethrows the last
			// SocketException if the server never accepts.
			for (int i = 0; ; i++)
				try { new TcpClient("127.0.0.1", port).Dispose(); break; }
				catch (SocketException) { if (i == 100) throw; Thread.Sleep(100); }
			using (GameRun game = Editor())
			{
				game.Run("click FtpButton");
				Assert.Contains("Btn_MapPack_v1.json", game.Run("show DownloadList"));
				// Uploading writes the next version, MapPack_v2.json, to the data path and to the
				// server with the same text.
				game.Run("click UploadButton");
				Assert.Equal(File.ReadAllText(Path.Combine(game.dataPath, "MapPack_v2.json")), File.ReadAllText(Path.Combine(levels, "MapPack_v2.json")));
				Assert.Contains("\"MapPack_v2.json\"", game.Run("show OnlineVersion"));

				game.Run("click DownloadList/Btn_MapPack_v1.json");
				Assert.Equal(new[] { "map99" }, LevelManager.instance.getAllMapNames());
				// v2 on the server is overwritten with map98 so that the latest download can be
				// told apart from the upload.
				File.WriteAllText(Path.Combine(levels, "MapPack_v2.json"), OnePack("map98"));
				game.Run("click DownloadLatestButton");
				Assert.Equal(new[] { "map98" }, LevelManager.instance.getAllMapNames());
				Assert.Contains("\"MapPack_v2.json\"", game.Run("show CurrentVersion"));
				// No "[ftp]" line is logged while the server answers; the one checked below
				// appears only after the server is stopped.
				Assert.DoesNotContain("[ftp]", game.Output);

				// With the server gone and the game relaunched, the latest download gets nothing,
				// and the current package stays v2 with map98 from the earlier download.
				server.Kill();
				server.WaitForExit();
				game.Start();
				game.Run("send AppController showEditorMenuView", "click FtpButton", "click DownloadLatestButton");
				Assert.Contains("[ftp] list levels/", game.Output);
				Assert.Equal("MapPack_v2.json", LevelManager.instance.currentPackageName);
				Assert.Equal(new[] { "map98" }, LevelManager.instance.getAllMapNames());
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("FTP_SERVER", null);
			server.Kill();
			server.WaitForExit();
			Directory.Delete(root, true);
		}
	}

	[Fact]
	public void DataCheckerReportsKeyBehindLock()
	{
		using (GameRun game = Editor())
		{
			// Map 2 is replaced by one snake that runs onto the lock before the key; the checker
			// runs through all worlds, ending at World10 - 40, and reports only that map.
			LevelManager.instance.saveLevelToDataBase("2", JSON.Parse("[[\"A#2#0##\",\"A#2#1#Lock#\",\"A#2#2#Key#\"]]").AsArray, new Vector2(3, 1));
			game.Run("click DataCheckButton", "wait 15");
			Assert.Equal("World10 - 40", game.Find<Text>("DataChecker/Progress").text);
			Assert.Equal("World1#2# LockKey#\n", game.Find<Text>("DataChecker/Result").text);
		}
	}

	[Fact]
	public void DevPageMaxesAndResetsAllProgress()
	{
		using (GameRun game = new GameRun())
		{
			GameManager manager = GameManager.instance;
			MenuContentScript menu = game.Find<MenuContentScript>("MenuContent");
			// Maxing sets 40 levels in each of the ten worlds and unlocks World10; resetting
			// leaves world 1 at 1, the other worlds at 0, and world 2 locked again.
			menu.maxAllProgress();
			game.Wait(0.1f);
			Assert.All(Enumerable.Range(1, 10), w => Assert.Equal(40, manager.getWorldLevelProgress(w)));
			Assert.Equal(WorldType.World10, manager.currentUnlockedWorld);
			Assert.DoesNotContain("LockCover", game.Run("show WORLD2"));

			menu.resetAllProgress();
			game.Wait(0.1f);
			Assert.Equal(1, manager.getWorldLevelProgress(1));
			Assert.All(Enumerable.Range(2, 9), w => Assert.Equal(0, manager.getWorldLevelProgress(w)));
			Assert.Equal(WorldType.World1, manager.currentUnlockedWorld);
			Assert.Contains("\"30\"", game.Run("show WORLD2/LockCover"));
		}
	}

	[Fact]
	public void LevelFactoryClearsMapThenLoadsTheNext()
	{
		// FactoryScn runs without AppController. The drag clears its first map, and 1.1 s later
		// the end canvas is gone and map 2 is loaded.
		using (GameRun game = new GameRun("FactoryScn"))
		{
			Assert.Null(GameObject.Find("AppController"));
			game.Run(Drag.Split('|'));
			Assert.Contains("\"Clear!!\"", game.Run("show GameEndCanvas"));
			game.Wait(1.1f);
			Assert.Null(GameObject.Find("GameEndCanvas"));
			Assert.Contains("\"map 2\"", game.Run("show FactoryMapDesc"));

			game.Run("send LevelFactory createLevelNow 41", "wait 0.1", "press 645 667", "move 375 667", "release 375 667");
			Assert.Contains("TileLabel (645, 667) \"5\"", game.Run("show tile_4_2"));
		}
	}

	/// <summary>
	/// Builds a menu object with a CanvasGroup and an Animator that switches between 0.3 s Open and
	/// Closed clips on the IsOpen bool.
	/// </summary>
	static Menu MakeMenu(string name)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.AddComponent<CanvasGroup>();
		RuntimeAnimatorController controller = new RuntimeAnimatorController();
		controller.AddClip("Open", 0.3f);
		controller.AddClip("Closed", 0.3f);
		controller.AddBoolTransition("IsOpen", true, "Open");
		controller.AddBoolTransition("IsOpen", false, "Closed");
		go.AddComponent<Animator>().runtimeAnimatorController = controller;
		return go.AddComponent<Menu>();
	}

	[Fact]
	public void SmallHelpersOpenOneMenuFilterRaysAndLabelSnakes()
	{
		using (GameRun game = new GameRun())
		{
			Menu first = MakeMenu("First"), second = MakeMenu("Second");
			MenuManager manager = new GameObject("Menus").AddComponent<MenuManager>();
			// Setting currentMenu opens the first menu after a short wait; ShowMenu then closes it
			// and opens the second, as the CanvasGroup flags show.
			manager.currentMenu = first;
			game.Wait(0.1f);
			Assert.True(first.IsOpen && first.GetComponent<CanvasGroup>().interactable);
			Assert.False(second.GetComponent<CanvasGroup>().interactable);
			manager.ShowMenu(second);
			game.Wait(0.1f);
			Assert.False(first.IsOpen || first.GetComponent<CanvasGroup>().interactable);
			Assert.True(second.IsOpen && second.GetComponent<CanvasGroup>().blocksRaycasts);

			GameObject area = new GameObject("Area", typeof(RectTransform));
			area.transform.position = new Vector3(375, 667, 0);
			((RectTransform)area.transform).sizeDelta = new Vector2(100, 100);
			RaycastFilter open = area.AddComponent<RaycastFilter>();
			// With no collider, a point 45 units right of centre still passes.
			Assert.True(open.IsRaycastLocationValid(new Vector2(420, 667), null));
			area.AddComponent<BoxCollider2D>().size = new Vector2(50, 50);
			RaycastFilter filter = area.AddComponent<RaycastFilter>();
			// Against the 50 by 50 collider, (390, 680) is 15 and 13 from centre, inside the 25
			// half-size; (420, 667) is 45 away, outside.
			Assert.True(filter.IsRaycastLocationValid(new Vector2(390, 680), null));
			Assert.False(filter.IsRaycastLocationValid(new Vector2(420, 667), null));

			SnakeIDLabelScript label = new GameObject("Label").AddComponent<Text>().gameObject.AddComponent<SnakeIDLabelScript>();
			// ID B gives green text; an empty ID leaves the text as it was and turns it black.
			label.updateSnakeID("B");
			Assert.Equal("B", label.GetComponent<Text>().text);
			Assert.Equal(Color.green, label.GetComponent<Text>().color);
			label.updateSnakeID("");
			Assert.Equal("B", label.GetComponent<Text>().text);
			Assert.Equal(Color.black, label.GetComponent<Text>().color);
		}
	}
}
