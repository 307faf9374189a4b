/*
 * Plays each player job end to end through the host's commands: clicks and swipes by object name,
 * pointer presses at screen positions, and show, which prints objects with their positions, texts
 * and colours. Tests set saved state through GameManager, AdsHelper or PlayerPrefs, then relaunch
 * with game.Start so that the game reads it. Results come from GameManager, from the show text and
 * from game.Output, where sounds, ads and opened links appear as tagged lines whose order Before
 * checks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each player job, played through the host's commands.
public class PlayerJobTests
{
	/// <summary>
	/// Each search starts at the previous match's start, not its end, so text listed twice is met
	/// by one occurrence; e.g. in "x a b", a is found at 2 and b at 4.
	/// </summary>
	static void Before(string output, params string[] inOrder)
	{
		int at = 0;
		foreach (string s in inOrder)
		{
			at = output.IndexOf(s, at);
			Assert.True(at >= 0, "missing or out of order: " + s);
		}
	}

	static string Page(GameRun game) { return game.Run("show MenuContent"); }

	// W1 level 9 (plus shape): snake A 212 -> 538 across, snake B 830 -> 504 down.
	static readonly string[] SolveLevel9 = { "press 212 667", "move 375 667", "move 538 667", "release 538 667",
		"press 375 830", "move 375 667", "move 375 504", "release 375 504" };

	/// <summary>
	/// Relaunches so that progress saved beforehand takes effect, opens map9 from the menu, solves
	/// it and gives the after-level chain two seconds.
	/// </summary>
	static void CompleteLevel9AfterRelaunch(GameRun game)
	{
		game.Start();
		game.Run("wait 1", "click Btn_map9", "wait 2");
		game.Run(SolveLevel9);
		game.Wait(2);
	}

	static Color Colour(GameRun game, string name) { return game.Find<Image>(name).color; }

	[Fact]
	public void LaunchShowsTitlePlaysIntroAndOpensGame()
	{
		using (GameRun game = new GameRun("LaunchScn"))
		{
			// The title shows at once. Two seconds in, the game menu is not open yet; by three,
			// the launch sounds have played in order and Tap to start shows.
			Assert.Contains("Title (375, 817) \"Snakes\"", game.Run("show Title"));
			game.Wait(2);
			Assert.Null(GameObject.Find("GameMenu"));
			game.Wait(1);
			Before(game.Output, "[sound] sfx_launch_extend", "[sound] sfx_launch_rotate", "[sound] sfx_launch_blink");
			Assert.Contains("Tap to start", game.Run("show TapToStartButton"));
		}
	}

	[Fact]
	public void RelaunchResumesInTheLevelOrOnTheWorldPage()
	{
		using (GameRun game = new GameRun())
		{
			GameManager.instance.saveWorldLevelProgress(1, 7);
			// With progress 7, level 6 is opened and the game relaunched, and play resumes inside
			// that level.
			game.Run("wait 1", "click Btn_map6", "wait 2");
			game.Start();
			game.Wait(2);
			Assert.Contains("MapDesc (375, 1258) \"1 - 6\"", game.Run("show HUD"));
			game.Run("click MenuButton", "wait 1");
			Assert.Contains("WORLD1 (375, 667)", Page(game));

			// After world 2 is unlocked and the menu left on its page, the next relaunch lands on
			// the WORLD2 page instead of a level.
			GameManager.instance.updateUnlockNextWorld();
			GameManager.instance.saveWorldLevelProgress(2, 1);
			game.Run("swipe MenuScroll -200", "wait 1");
			game.Start();
			game.Wait(1);
			Assert.Contains("WORLD2 (375, 667)", Page(game));
			Assert.Null(GameObject.Find("HUD"));
		}
	}

	[Fact]
	public void WorldMenuSwipesColoursLevelsLocksWorldTwoAndTapsToStart()
	{
		using (GameRun game = new GameRun())
		{
			// Progress 3 means levels 1 and 2 are done and 3 is next, which gives Btn_map2,
			// Btn_map3 and Btn_map4 the completed, active and disabled colours.
			GameManager.instance.saveWorldLevelProgress(1, 3);
			GameManager.instance.updateTickCounter();
			game.Start();
			game.Wait(1);
			Assert.Equal(ColorPlatte.colorWithMenuWorldAndKey(WorldType.World1, "LevelCompletedBase"), Colour(game, "Btn_map2"));
			Assert.Equal(ColorPlatte.colorWithMenuWorldAndKey(WorldType.World1, "LevelActiveBase"), Colour(game, "Btn_map3"));
			Assert.Equal(ColorPlatte.colorWithMenuWorldAndKey(WorldType.World1, "LevelDisableBase"), Colour(game, "Btn_map4"));
			Assert.Contains("\"28\"", game.Run("show WORLD2/LockCover/NeedTick"));
			Assert.Null(GameObject.Find("WORLD1/LockCover"));

			// Each swipe of 200 moves one page: first to the shop, then to the settings; Tap to
			// start scrolls back to world 1.
			game.Run("swipe MenuScroll 200", "wait 1");
			Assert.Contains("ShopPage(Clone) (375, 667)", Page(game));
			game.Run("swipe MenuScroll 200", "wait 1");
			Assert.Contains("SettingPage(Clone) (375, 667)", Page(game));
			game.Run("click TapToStartButton", "wait 1");
			Assert.Contains("WORLD1 (375, 667)", Page(game));
		}
	}

	[Fact]
	public void LevelButtonOpensBoardAndDragsStepBackAndCutMoveTheSnake()
	{
		using (GameRun game = new GameRun())
		{
			// Level 2 is locked at progress 1, so nothing opens and a message is logged instead.
			game.Run("wait 1", "click Btn_map2", "wait 1");
			Assert.Null(GameObject.Find("GamePlayView"));
			Assert.Contains("Please play previous level first!", game.Output);

			// The eye on the head shows the remaining length, so stepping from 212 to 375 leaves
			// 1.
			game.Run("click Btn_map1", "wait 2", "press 212 667", "move 375 667", "wait 0.3");
			Assert.Contains("EyeText (375, 667) \"1\"", game.Run("show GameTopDraw"));
			// Moving back onto 212 steps back and returns the length to 2.
			game.Run("move 212 667", "wait 0.3");
			Assert.Contains("EyeText (212, 667) \"2\"", game.Run("show GameTopDraw"));
			// After stepping forward again, tapping the start tile 212 cuts the snake back to it
			// and plays the shrink sound.
			game.Run("move 375 667", "release 375 667", "wait 0.3", "press 212 667", "release 212 667", "wait 0.3");
			Assert.Contains("EyeText (212, 667) \"2\"", game.Run("show GameTopDraw"));
			Assert.Contains("[sound] sfx_snake_shrink", game.Output);
			// 212 to 538 skips 375, which is filled in, so the snake is full and shows 0.
			game.Run("press 212 667", "move 538 667", "release 538 667", "wait 0.3");
			Assert.Contains("\"0\"", game.Run("show SnakeEye/EyeText"));
		}
	}

	[Fact]
	public void CompletedLevelSavesProgressAndShowsItsPopup()
	{
		using (GameRun game = new GameRun())
		{
			game.Run("wait 1", "click Btn_map1", "wait 2", "press 212 667", "move 375 667", "move 538 667", "release 538 667", "wait 1.2");
			// Finishing level 1 sets progress to 2; its tutorial popup has no HomeButton and moves
			// on to level 2 by itself within two seconds.
			Assert.Equal(2, GameManager.instance.getWorldLevelProgress(1));
			string tutorial = game.Run("show LevelCompletedPopup");
			Assert.Contains("PraiseText (375, 717) \"Good\"", tutorial);
			Assert.DoesNotContain("HomeButton", tutorial);
			game.Wait(2);
			Assert.Null(GameObject.Find("LevelCompletedPopup"));
			Assert.Contains("\"1 - 2\"", game.Run("show MapDesc"));

			GameManager.instance.saveWorldLevelProgress(1, 9);
			// Setting the last screen to Other keeps the relaunch on the menu, where Btn_map9 is
			// clicked.
			GameManager.instance.updateLastScreenFlow(LastScreenFlow.Other);
			game.Start();
			game.Run("wait 1", "click Btn_map9", "wait 2");
			game.Run(SolveLevel9);
			game.Wait(3);
			Assert.Equal(10, GameManager.instance.getWorldLevelProgress(1));
			string popup = game.Run("show LevelCompletedPopup");
			foreach (string part in new[] { "\"1 - 9\"", "NextButton", "WatchButton", "ReplayButton", "HomeButton" }) Assert.Contains(part, popup);
			// WatchButton hides the popup content; after BoardViewButton, NextButton leaves the
			// popup and opens level 10.
			game.Run("click WatchButton", "wait 0.5");
			Assert.Null(GameObject.Find("LevelCompletedPopup/Content"));
			game.Run("click BoardViewButton", "wait 0.5", "click NextButton", "wait 1");
			Assert.Null(GameObject.Find("LevelCompletedPopup"));
			Assert.Contains("\"1 - 10\"", game.Run("show MapDesc"));
		}
	}

	[Fact]
	public void AfterLevelChainShowsDueAdThenUnlocksWorldTwoToPlayNow()
	{
		using (GameRun game = new GameRun())
		{
			GameManager.instance.saveWorldLevelProgress(1, 31);
			// Adding the negative of the ad score sets it to 0 before the level.
			AdsHelper.instance.addScoreAfterAdsShown(-AdsHelper.instance.getAdsShowScore());
			CompleteLevel9AfterRelaunch(game);
			// Completing level 9 at progress 31 shows the interstitial, raises the score to 17 and
			// unlocks world 2 with its first level open.
			Assert.Contains("[ad] Chartboost interstitial", game.Output);
			Assert.Equal(17f, AdsHelper.instance.getAdsShowScore());
			string unlock = game.Run("show UnlockWorldPopup");
			Assert.Contains("\"WORLD 2\"", unlock);
			Assert.Contains("\"Unlocked!\"", unlock);
			Assert.Equal(1, GameManager.instance.getWorldLevelProgress(2));
			Assert.Null(GameObject.Find("LevelCompletedPopup/Content/NextButton"));
			// The unlock popup takes the place of the level popup's Next, and Play Now starts
			// level 2 - 1.
			game.Run("click PlayNowButton", "wait 2");
			Assert.Null(GameObject.Find("UnlockWorldPopup"));
			Assert.Contains("\"2 - 1\"", game.Run("show MapDesc"));
		}
	}

	[Fact]
	public void AfterLevelChainShowsWorldCompletedThenRatingThatGivesThreeHints()
	{
		using (GameRun game = new GameRun())
		{
			GameManager.instance.saveWorldLevelProgress(1, 41);
			// With progress 41 and the rating counter at 30, level 9 ends world 1; no ad shows,
			// and the world popup is followed by the rating popup.
			PlayerPrefs.SetInt("kShowRatingPopupCounterSaveKey", 30);
			CompleteLevel9AfterRelaunch(game);
			Assert.DoesNotContain("[ad]", game.Output);
			Assert.True(GameManager.instance.isWorldCompleted(WorldType.World1));
			game.Run("click WorldCompletedOkButton", "wait 1");
			Assert.Null(GameObject.Find("WorldCompletedPopup"));
			game.Run("show RatingPopup");
			// Rating opens the store page, gives three hints and stops the rating popup from
			// showing again.
			game.Run("click RateButton", "wait 1");
			Assert.Contains("[open url] market://details?id=com.bribefen.snakes", game.Output);
			Assert.Equal(3, GameManager.instance.ownedHintsValue());
			Assert.Contains("\"+3\"", game.Run("show GetHintsPopup"));
			Assert.False(RatingPopup.shouldShowRatingPopup());
		}
	}

	[Fact]
	public void RestartResetsTheBoardAndMenuButtonGoesBackToTheWorldPage()
	{
		using (GameRun game = new GameRun())
		{
			GameManager.instance.saveWorldLevelProgress(1, 10);
			game.Start();
			// Progress 10 lets map9 be opened, and one step moves the eye from 212 to 375.
			game.Run("wait 1", "click Btn_map9", "wait 2", "press 212 667", "move 375 667", "release 375 667", "wait 0.3");
			Assert.Contains("EyeText (375, 667)", game.Run("show GameTopDraw"));
			// Restart puts the snake back on its start tile with length 2 and plays the restart
			// sound.
			game.Run("click RestartButton", "wait 1.5");
			string board = game.Run("show GameTopDraw");
			Assert.Contains("EyeText (212, 667) \"2\"", board);
			Assert.DoesNotContain("EyeText (375, 667)", board);
			Assert.Contains("[sound] sfx_gply_board_restart", game.Output);

			// Restarting 0.05 s after the level opens must log no exception and must still reset
			// the board.
			game.Run("click MenuButton", "wait 1", "click Btn_map9", "wait 0.05", "click RestartButton", "wait 3");
			Assert.DoesNotContain("Exception", game.Output);
			Assert.Contains("EyeText (212, 667) \"2\"", game.Run("show GameTopDraw"));

			// Take empties the output, so the order check below sees only the sounds of going back
			// to the menu.
			game.Take();
			game.Run("click MenuButton", "wait 1");
			Assert.Null(GameObject.Find("GamePlayView"));
			Assert.Contains("WORLD1 (375, 667)", Page(game));
			Before(game.Output, "[sound] bgm_menu", "[sound] sfx_tran_menu");
			Assert.Equal(LastScreenFlow.WorldMenu, GameManager.instance.getLastScreenFlow());
		}
	}

	[Fact]
	public void HintIntroGivesTwoHintsEachLaysASnakeAndNoneLeftOpensTheShopPopup()
	{
		using (GameRun game = new GameRun())
		{
			GameManager.instance.saveWorldLevelProgress(1, 12);
			game.Start();
			// Level 12 introduces hints: after the description, a gift popup grants two.
			game.Run("wait 1", "click Btn_map12", "wait 2.5", "click HintsDescPopup", "wait 0.5");
			string gift = game.Run("show GetHintsPopup");
			Assert.Contains("\"+2\"", gift);
			Assert.Contains("\"A little gift for you.\"", gift);
			// One hint lays a whole snake, whose eye at (176, 601) shows 0, leaves one hint and is
			// counted for level 12.
			game.Run("click GetHintsOkButton", "wait 0.5", "click HintButton", "wait 1");
			Assert.Contains("EyeText (176, 601) \"0\"", game.Run("show GameTopDraw"));
			Assert.Contains("\"1\"", game.Run("show HintCount"));
			Assert.Equal(1, GameManager.instance.getLevelUsedHintsCounter(WorldType.World1, 12));

			// Reopening the level keeps the hint's snake. Using the last hint leaves 0, and only
			// the next press opens the No More Hints popup.
			game.Run("click MenuButton", "wait 1", "click Btn_map12", "wait 2.5");
			Assert.Contains("EyeText (176, 601) \"0\"", game.Run("show GameTopDraw"));
			game.Run("click HintButton", "wait 1");
			Assert.Equal(0, GameManager.instance.ownedHintsValue());
			Assert.Null(GameObject.Find("NoMoreHintsPopup"));
			game.Run("click HintButton", "wait 0.5");
			Assert.Contains("PopPackAButton", game.Run("show NoMoreHintsPopup"));
		}
	}

	[Fact]
	public void FreeHintsButtonPlaysRewardedVideoForThreeHintsThenCountsDown()
	{
		using (GameRun game = new GameRun())
		{
			GameManager.instance.maxAllProgress();
			System.Threading.Thread.Sleep(1100);
			game.Run("wait 1", "click Btn_map41", "wait 2", "click FreeHintsButton", "wait 0.6");
			// The free-hints offer shows 3 before the video is watched.
			Assert.Contains("FreeHintsNo (375, 894) \"3\"", game.Run("show NoMoreHintsPopup"));
			game.Take();
			game.Run("click PopFreeVideoButton", "wait 0.6");
			Assert.Contains("[ad] Chartboost rewardedVideo", game.Output);
			Assert.Equal(3, GameManager.instance.ownedHintsValue());
			Assert.Contains("\"+3\"", game.Run("show GetHintsPopup"));
			string shop = game.Run("show NoMoreHintsPopup");
			Assert.Contains("\"Next free hints in:\"", shop);
			// After the video, the countdown starts just under 30 minutes; the prefix accepts
			// 00:29:50 to 00:29:59.
			Assert.Contains("CountText (375, 894) \"00:29:5", shop);
			game.Run("click GetHintsOkButton", "wait 0.5");
			// Closing the gift popup asks for notification permission.
			Assert.Contains("[notification] ask permission", game.Output);
			Assert.Contains("\"3\"", game.Run("show HintCount"));
		}
	}

	[Fact]
	public void ShopPageShowsPricesRefusesUnpaidAndGivesTenHintsWhenPaid()
	{
		using (GameRun game = new GameRun())
		{
			game.Run("wait 1", "swipe MenuScroll 200", "wait 1.5");
			string shop = game.Run("show ShopPage(Clone)");
			foreach (string price in new[] { "\"$0.99\"", "\"$2.99\"", "\"$1.99\"" }) Assert.Contains(price, shop);
			// Unpaid purchases fail, so neither Pack A nor Remove Ads changes hints or ads; the
			// pack B completion is not a scene event the host can send.
			game.Run("click PackAButton", "click RemoveAdsButton", "wait 0.5");
			Assert.Contains("OnPurchaseFailed", game.Output);
			Assert.Equal("no scene event ShopPage(Clone) HintsPackBBroughtCompleted", game.Run("send ShopPage(Clone) HintsPackBBroughtCompleted"));
			Assert.Equal(0, GameManager.instance.ownedHintsValue());
			Assert.False(AdsHelper.instance.getIsRemoveAds());

			// Only after this call does the next purchase succeed, and Pack A then gives 10 hints.
			UnityEngine.Purchasing.UnityPurchasing.markNextPurchasePaid();
			game.Run("click PackAButton", "wait 0.5");
			Assert.Equal(10, GameManager.instance.ownedHintsValue());
			Assert.Contains("\"+10\"", game.Run("show GetHintsPopup"));
		}
	}

	[Fact]
	public void TutorialShowsTextFingerAndHiddenHudAndLevelFourMovesTheSnakeTheWrongWay()
	{
		using (GameRun game = new GameRun())
		{
			// At 1.4 s the finger is on the start tile; 0.6 s later it has moved to 538, and the
			// HUD is see-through (alpha 00) and not interactable.
			game.Run("wait 1", "click Btn_map1", "wait 1.4");
			string tutorial = game.Run("show Tutorial");
			Assert.Contains("Finger (212, 667)", tutorial);
			Assert.Contains("\"Fill all the tiles with snakes.\" #2E735EFF", tutorial);
			game.Wait(0.6f);
			Assert.Contains("Finger (538, 667)", game.Run("show Finger"));
			string hud = game.Run("show HUD");
			Assert.Contains("MapDesc (375, 1258) \"1 - 1\" #2E735E00", hud);
			Assert.DoesNotContain(" interactable", hud);

			GameManager.instance.saveWorldLevelProgress(1, 4);
			GameManager.instance.updateLastScreenFlow(LastScreenFlow.Other);
			game.Start();
			// Level 4 starts with the snake laid the wrong way, its eye at 538 with 1 left;
			// tapping its body at 375 cuts it back to length 2.
			game.Run("wait 1", "click Btn_map4", "wait 2");
			Assert.Contains("EyeText (538, 667) \"1\"", game.Run("show GameTopDraw"));
			Assert.Contains("\"Tap the body to go back when it goes the wrong way.\"", game.Run("show TutorialText"));
			game.Run("press 375 667", "release 375 667", "wait 0.3");
			Assert.Contains("EyeText (375, 667) \"2\"", game.Run("show GameTopDraw"));
		}
	}

	[Fact]
	public void SettingsSwitchMusicAndSoundAndRelabelTheGameInChinese()
	{
		using (GameRun game = new GameRun())
		{
			// Two swipes reach the settings page, where both toggles are switched off and the
			// language is set to Chinese.
			game.Run("wait 1", "swipe MenuScroll 200", "swipe MenuScroll 200", "wait 1", "click MusicToggle", "click SoundToggle", "click ChineseButton");
			Assert.False(SoundController.instance.musicOnOff);
			Assert.False(SoundController.instance.sfxOnOff);
			Assert.Contains("Title (375, 1217) \"設定\"", game.Run("show SettingPage(Clone)"));
			Assert.Contains("\"世界 1\"", game.Run("click TapToStartButton", "wait 1", "show WORLD1/WorldLabel"));

			// After a relaunch the toggles still read off and the tutorial text is still Chinese,
			// so both settings are saved.
			game.Start();
			game.Wait(1);
			string settings = game.Run("show SettingPage(Clone)");
			Assert.Contains("MusicToggle (-975, 967) off", settings);
			Assert.Contains("SoundToggle (-975, 867) off", settings);
			game.Run("click Btn_map1", "wait 2");
			Assert.Contains("\"用蛇填滿所有格子。\"", game.Run("show TutorialText"));
		}
	}

	[Fact]
	public void ComingSoonPageFollowsWorldTenAndMoreGamesOpensTheStore()
	{
		using (GameRun game = new GameRun())
		{
			Assert.Null(GameObject.Find("ComingSoonPage(Clone)"));
			// The Coming Soon page is absent until World 10 is completed; a relaunch from
			// LaunchScn then builds the menu with it, and the test scrolls to page 12.
			GameManager.instance.maxAllProgress();
			GameManager.instance.setWorldCompleted(WorldType.World10, true);
			game.Start("LaunchScn");
			game.Wait(3);
			game.Find<MenuContentScript>("MenuContent").scrollToPage(12);
			game.Wait(1);
			string page = game.Run("show ComingSoonPage(Clone)");
			Assert.Contains("ComingSoonPage(Clone) (375, 667)", page);
			Assert.Contains("\"Coming Soon\"", page);
			Assert.Contains("\"More Games\"", page);
			// Scrolling to this page leaves the last screen as Other.
			Assert.Equal(LastScreenFlow.Other, GameManager.instance.getLastScreenFlow());
			game.Run("click MoreGamesButton");
			Assert.Contains("[open url] market://search?q=pub:", game.Output);
		}
	}

	[Fact]
	public void SoundPlaysByNamePausesAroundVideosAndFollowsTheSettings()
	{
		using (GameRun game = new GameRun())
		{
			System.Threading.Thread.Sleep(1100);
			game.Run("wait 1", "swipe MenuScroll 200", "wait 0.5");
			// Take returns the output and clears it; here the output holds the menu music from the
			// swipe to the shop.
			Assert.Contains("[sound] bgm_menu", game.Take());
			game.Run("click FreeVideoButton");
			// Music pauses while the free video plays and resumes 0.2 s later, before the hint
			// gift sound.
			Assert.False(SoundController.instance.audioSource.isPlaying);
			game.Run("wait 0.2");
			Assert.True(SoundController.instance.audioSource.isPlaying);
			Before(game.Output, "[ad] Chartboost rewardedVideo", "[sound] bgm_menu", "[sound] sfx_gply_hint_introduce_gift");

			game.Run("click GetHintsOkButton", "wait 0.5", "swipe MenuScroll 200", "wait 1", "click MusicToggle", "click SoundToggle");
			// With music and sound switched off, the music stops and playing level 1 logs no
			// sound.
			Assert.False(SoundController.instance.audioSource.isPlaying);
			game.Take();
			game.Run("click TapToStartButton", "wait 1", "click Btn_map1", "wait 2", "press 212 667", "move 375 667", "release 375 667");
			Assert.DoesNotContain("[sound]", game.Output);
		}
	}
}
