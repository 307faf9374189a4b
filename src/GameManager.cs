/*
 * Keeps the player's save data in PlayerPrefs under fixed string keys, with the world number (and
 * for hints also the level) appended to per-world keys. Start seeds everything on first launch,
 * and the developer tools resetAllProgress and maxAllProgress rewrite the same keys. Level
 * progress per world is the source for updateTickCounter, which sums completed levels of
 * World1–World10 into a stored tick count. The tick count is only recomputed when
 * updateTickCounter is called, so callers must call it after changing progress before reading
 * currentTickCount. That count can then be set against unlockNextWorldTickNeeded.
 */
using UnityEngine;

/// <summary>
/// Player progress in PlayerPrefs: a world's progress is 0 when locked, 1-40 the level to play,
/// 41 when all its levels are done.
/// </summary>
public class GameManager : Singleton<GameManager> {
	public enum editMode { PLAY, EDIT }

	public int currentMode = (int)editMode.PLAY;
	public bool captureMode = false;
	public float devScaleFactor = 0.01f;
	public float devPanFactor = 1f;

	private string kWorldLevelProgressSaveKey = "kWorldLevelProgressSaveKey";
	private string kWorldCompletedSaveKey = "kWorldCompletedSaveKey";
	private string kCurrentUnlockedWorldSaveKey = "kCurrentUnlockedWorldSaveKey";
	private string kTickCountSaveKey = "kTickCountSaveKey";
	private string kOwnedHintsSaveKey = "kOwnedHintsSaveKey";
	private string kLevelUsedHintsSaveKey = "kLevelUsedHintsSaveKey";
	private string kShownIntroduceHintsSaveKey = "kShownIntroduceHintsSaveKey";
	private string kLastScreenFlowSaveKey = "kLastScreenFlowSaveKey";
	private string kLastPlayedWorldSaveKey = "kLastPlayedWorldSaveKey";
	private string kLastPlayedLevelSaveKey = "kLastPlayedLevelSaveKey";

	// First launch: nothing saved yet.
	void Start () {
		// resetAllProgress writes this key, so the block runs once per install unless PlayerPrefs
		// are cleared.
		if (!PlayerPrefs.HasKey (kCurrentUnlockedWorldSaveKey)) {
			resetAllProgress ();
			// Owned hints are zeroed only here; resetAllProgress leaves them alone, so a developer
			// reset keeps the player's hints.
			PlayerPrefs.SetInt (kOwnedHintsSaveKey, 0);
			Singleton<TimerManager>.instance.firstInitCountingTimer ();
			Singleton<AdsHelper>.instance.initAdsScoreCounter ();
			RatingPopup.initRatingPopupCounter ();
		}
	}

	// world progress
	public int getWorldLevelProgress (int worldIndex) {
		// The world number is appended to the key, e.g. world 3 reads
		// "kWorldLevelProgressSaveKey3"; an absent key reads 0, meaning locked.
		return PlayerPrefs.GetInt (kWorldLevelProgressSaveKey + worldIndex);
	}

	public void saveWorldLevelProgress (int worldIndex, int levelNo) {
		PlayerPrefs.SetInt (kWorldLevelProgressSaveKey + worldIndex, levelNo);
	}

	public void updateLastCompletedWorldLevel (int worldIndex, int nextLevelNo) {
		// Progress only moves forward: with 12 stored, replaying level 4 and passing 5 leaves 12.
		if (nextLevelNo > getWorldLevelProgress (worldIndex)) {
			saveWorldLevelProgress (worldIndex, nextLevelNo);
		}
	}

	public bool isWorldCompleted (WorldType worldType) {
		return PlayerPrefsX.GetBool (kWorldCompletedSaveKey + (int)worldType);
	}

	public void setWorldCompleted (WorldType worldType, bool isCompleted) {
		PlayerPrefsX.SetBool (kWorldCompletedSaveKey + (int)worldType, isCompleted);
	}

	public WorldType currentUnlockedWorld {
		get {
			// An absent key reads as World1, matching what resetAllProgress writes.
			return (WorldType)PlayerPrefs.GetInt (kCurrentUnlockedWorldSaveKey, (int)WorldType.World1);
		}
	}

	public WorldType nextWorldToBeUnlock () {
		return currentUnlockedWorld + 1;
	}

	public void updateUnlockNextWorld () {
		PlayerPrefs.SetInt (kCurrentUnlockedWorldSaveKey, (int)nextWorldToBeUnlock ());
	}

	// ticks: one for each completed level of every world
	public void updateTickCounter () {
		int tickCount = 0;
		for (int w = (int)WorldType.World1; w <= (int)WorldType.World10; w++) {
			// Progress minus one is the number of finished levels, clamped so a locked world (0)
			// adds nothing; e.g. World1 at 41 and World2 at 7 give 40 + 6 = 46 ticks.
			tickCount += Mathf.Max (0, getWorldLevelProgress (w) - 1);
		}
		PlayerPrefs.SetInt (kTickCountSaveKey, tickCount);
	}

	public int currentTickCount () {
		return PlayerPrefs.GetInt (kTickCountSaveKey);
	}

	public int unlockWorldTickNeed (WorldType worldType) {
		// Each world past World1 costs 30 more ticks: World2 needs 30, World4 needs 90, World1
		// needs 0.
		return 30 * ((int)worldType - 1);
	}

	public int unlockNextWorldTickNeeded () {
		return unlockWorldTickNeed (nextWorldToBeUnlock ());
	}

	// hints
	public int ownedHintsValue () {
		return PlayerPrefs.GetInt (kOwnedHintsSaveKey);
	}

	public void addOwnedHintsValue (int addValue) {
		// No bound is applied, so a negative addValue can take the count below zero, after which
		// canUseHints returns false.
		PlayerPrefs.SetInt (kOwnedHintsSaveKey, ownedHintsValue () + addValue);
	}

	public bool canUseHints () {
		return ownedHintsValue () > 0;
	}

	public int getLevelUsedHintsCounter (WorldType worldType, int levelNo) {
		// The underscore keeps world and level apart in the key, e.g. World1 level 15 gives
		// "kLevelUsedHintsSaveKey1_15", distinct from World11 level 5.
		return PlayerPrefs.GetInt (kLevelUsedHintsSaveKey + (int)worldType + "_" + levelNo);
	}

	public void updateLevelUsedHintsCounter (WorldType worldType, int levelNo, int usedHints) {
		PlayerPrefs.SetInt (kLevelUsedHintsSaveKey + (int)worldType + "_" + levelNo, usedHints);
	}

	public void clearLevelUsedHintsCounter (WorldType worldType, int levelNo) {
		updateLevelUsedHintsCounter (worldType, levelNo, 0);
	}

	public bool isShownIntroduceHints () {
		return PlayerPrefsX.GetBool (kShownIntroduceHintsSaveKey);
	}

	public void didShownIntroduceHints (bool isShown) {
		PlayerPrefsX.SetBool (kShownIntroduceHintsSaveKey, isShown);
	}

	// screen flow
	public LastScreenFlow getLastScreenFlow () {
		// An absent key reads 0, which is LastScreenFlow.Other.
		return (LastScreenFlow)PlayerPrefs.GetInt (kLastScreenFlowSaveKey);
	}

	public void updateLastScreenFlow (LastScreenFlow screenFlow) {
		PlayerPrefs.SetInt (kLastScreenFlowSaveKey, (int)screenFlow);
	}

	public int lastPlayedWorld {
		get {
			return PlayerPrefs.GetInt (kLastPlayedWorldSaveKey, 1);
		}
	}

	public int lastPlayedLevel {
		get {
			return PlayerPrefs.GetInt (kLastPlayedLevelSaveKey, 1);
		}
	}

	public void updateLastPlayedWorldLevel (int worldIndex, int levelNo) {
		PlayerPrefs.SetInt (kLastPlayedWorldSaveKey, worldIndex);
		PlayerPrefs.SetInt (kLastPlayedLevelSaveKey, levelNo);
	}

	// developer tools
	public void resetAllProgress () {
		for (int w = (int)WorldType.World1; w <= (int)WorldType.World10; w++) {
			// Only World1 starts playable at level 1; every other world is set to 0, locked.
			saveWorldLevelProgress (w, w == (int)WorldType.World1 ? 1 : 0);
			setWorldCompleted ((WorldType)w, false);
		}
		PlayerPrefs.SetInt (kCurrentUnlockedWorldSaveKey, (int)WorldType.World1);
		updateLastPlayedWorldLevel ((int)WorldType.World1, 1);
		// Ticks are recomputed last so the stored count matches the reset progress, which yields
		// 0.
		updateTickCounter ();
	}

	public void maxAllProgress () {
		for (int w = (int)WorldType.World1; w <= (int)WorldType.World10; w++) {
			// Every world gets 40, counting 39 ticks each (390 in all); completed flags are left
			// unchanged.
			saveWorldLevelProgress (w, 40);
		}
		PlayerPrefs.SetInt (kCurrentUnlockedWorldSaveKey, (int)WorldType.World10);
		updateTickCounter ();
	}
}
