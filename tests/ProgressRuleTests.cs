/*
 * Checks progress, world unlocks, ads, rating prompts and the free-hint timer by calling the live
 * game's singletons inside a GameRun. Each test opens its own GameRun and disposes it at the end.
 * Calling game.Start() mid-test relaunches the game, so values asserted after it show what
 * survived. game.Take() returns the captured log text, and several tests call it first only to
 * discard older output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// Progress, unlock, ad, rating and free-hint timer rules, called on the running game's singletons.
public class ProgressRuleTests
{
	/// <summary>
	/// Returns the first capture group of each match, in order, so a pattern with one group gives a
	/// plain list of captured values.
	/// </summary>
	static string[] All(string text, string pattern)
	{
		return Regex.Matches(text, pattern).Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void FirstLaunchOpensWorldOneAndProgressOnlyRisesAndIsKept()
	{
		using (GameRun game = new GameRun())
		{
			GameManager gm = GameManager.instance;
			Assert.Equal(1, gm.getWorldLevelProgress(1));
			// On a fresh install world 1 starts at level 1 and world 2 at 0, which appears to mean
			// not yet opened.
			Assert.Equal(0, gm.getWorldLevelProgress(2));
			Assert.Equal(WorldType.World1, gm.currentUnlockedWorld);
			Assert.Equal(0, gm.ownedHintsValue());
			gm.updateLastCompletedWorldLevel(1, 41);
			// The lower value 12 must not replace 41, because progress only rises.
			gm.updateLastCompletedWorldLevel(1, 12);
			gm.addOwnedHintsValue(5);
			game.Start();
			Assert.Equal(41, GameManager.instance.getWorldLevelProgress(1));
			Assert.Equal(5, GameManager.instance.ownedHintsValue());
		}
	}

	[Fact]
	public void TicksCountCompletedLevelsAndEachWorldNeedsThirtyMore()
	{
		using (GameRun game = new GameRun())
		{
			GameManager gm = GameManager.instance;
			gm.saveWorldLevelProgress(1, 41);
			gm.saveWorldLevelProgress(2, 8);
			gm.updateTickCounter();
			// Completed levels are progress minus one, so 41 and 8 give 40 + 7 = 47.
			Assert.Equal(47, gm.currentTickCount());
			Assert.Equal(0, gm.unlockWorldTickNeed(WorldType.World1));
			// Each world needs 30 more ticks than the one before it, so World10 needs 9 × 30 =
			// 270.
			Assert.Equal(270, gm.unlockWorldTickNeed(WorldType.World10));
			Assert.Equal(WorldType.World2, gm.nextWorldToBeUnlock());
			Assert.Equal(30, gm.unlockNextWorldTickNeeded());
			gm.updateUnlockNextWorld();
			Assert.Equal(WorldType.World2, gm.currentUnlockedWorld);
			// After unlocking World2, the next target becomes World3 at 2 × 30 = 60.
			Assert.Equal(60, gm.unlockNextWorldTickNeeded());
		}
	}

	[Fact]
	public void ResetAndMaxAllProgress()
	{
		using (GameRun game = new GameRun())
		{
			GameManager gm = GameManager.instance;
			gm.maxAllProgress();
			Assert.Equal(40, gm.getWorldLevelProgress(10));
			Assert.Equal(WorldType.World10, gm.currentUnlockedWorld);
			// Maxing sets 40 levels in each of 10 worlds, so ticks are 10 × 39 = 390.
			Assert.Equal(390, gm.currentTickCount());
			gm.setWorldCompleted(WorldType.World3, true);
			Assert.True(gm.isWorldCompleted(WorldType.World3));
			gm.resetAllProgress();
			Assert.Equal(1, gm.getWorldLevelProgress(1));
			Assert.Equal(0, gm.getWorldLevelProgress(10));
			Assert.False(gm.isWorldCompleted(WorldType.World3));
			Assert.Equal(WorldType.World1, gm.currentUnlockedWorld);
			Assert.Equal(0, gm.currentTickCount());
		}
	}

	[Fact]
	public void AdsComeWhenTheScoreRunsOutAndRotateNetworks()
	{
		using (GameRun game = new GameRun())
		{
			AdsHelper ads = AdsHelper.instance;
			Assert.Equal(15f, ads.getAdsShowScore());
			ads.minusAdsScoreAfterLvCompleted(WorldType.World1);
			ads.minusAdsScoreAfterLvCompleted(WorldType.World2);
			ads.minusAdsScoreAfterLvCompleted(WorldType.World3);
			Assert.False(ads.isTimeToShowAds());
			ads.minusAdsScoreAfterLvCompleted(WorldType.World7);
			// Four level completions take the score from 15 down to -3, and ads are due once it
			// falls below zero.
			Assert.Equal(-3f, ads.getAdsShowScore());
			Assert.True(ads.isTimeToShowAds());
			game.Take();
			for (int i = 0; i < 4; i++)
			{
				ads.showAdsNow();
				// The wait lets each interstitial log before the next one is shown, keeping the
				// network order stable.
				game.Wait(0.5f);
			}
			Assert.Equal(new[] { "Chartboost", "AdMob", "AppLovin", "Chartboost" }, All(game.Take(), @"\[ad\] (\w+) interstitial"));
			Assert.Equal(77f, ads.getAdsShowScore());
			UnityEngine.Purchasing.UnityPurchasing.markNextPurchasePaid();
			// The purchase is marked paid beforehand so that tapping RemoveAdsButton completes
			// without a real store.
			game.Run("swipe MenuScroll 200", "wait 1", "click RemoveAdsButton", "wait 0.5");
			Assert.True(ads.getIsRemoveAds());
			ads.showAdsNow();
			// With ads removed, showAdsNow leaves the score unchanged and logs no ad.
			Assert.Equal(77f, ads.getAdsShowScore());
			Assert.DoesNotContain("[ad]", game.Take());
		}
	}

	[Fact]
	public void RatingAsksAfterThirtyLevelsThenFortyAndNeverOnceRated()
	{
		using (GameRun game = new GameRun())
		{
			for (int i = 0; i < 29; i++) RatingPopup.addRatingPopupCounter();
			Assert.False(RatingPopup.shouldShowRatingPopup());
			RatingPopup.addRatingPopupCounter();
			Assert.True(RatingPopup.shouldShowRatingPopup());
			RatingPopup.resetRatingPopupCounter();
			// After the first prompt is dismissed, the threshold rises from 30 to 40.
			game.Find<AppController>("AppController").popRatingObject();
			for (int i = 0; i < 39; i++) RatingPopup.addRatingPopupCounter();
			Assert.False(RatingPopup.shouldShowRatingPopup());
			RatingPopup.addRatingPopupCounter();
			Assert.True(RatingPopup.shouldShowRatingPopup());
			RatingPopup.didRatedCounter();
			// Once rated, no number of further levels brings the prompt back.
			for (int i = 0; i < 50; i++) RatingPopup.addRatingPopupCounter();
			Assert.False(RatingPopup.shouldShowRatingPopup());
		}
	}

	[Fact]
	public void FreeHintWaitGrowsWithEachUseAndSurvivesARelaunch()
	{
		using (GameRun game = new GameRun())
		{
			Thread.Sleep(1100);
			Assert.True(TimerManager.instance.isReachTargetTime());
			game.Take();
			for (int i = 0; i < 6; i++) TimerManager.instance.resetCountingTimer();
			// Each reset lengthens the wait until it reaches 82800 s, which is 23 h, and then it
			// repeats at that length.
			Assert.Equal(new[] { "1800", "7200", "21600", "43200", "82800", "82800" }, All(game.Take(), @"reminder in (\d+) s"));
			Assert.False(TimerManager.instance.isReachTargetTime());
			game.Start();
			// The 23 h wait persists across the relaunch and has already begun counting down.
			Assert.StartsWith("22:59:", TimerManager.instance.timeCountingString());
		}
	}
}
