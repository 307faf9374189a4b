/*
 * Shows the level-completed panel, colored for the current world, and then runs a chain of
 * follow-up popups. After checkIsUnlockWorldNow, control passes through an optional ad, then a
 * world-completed popup, then a rating popup, then an unlock-world popup, and ends in the
 * next-level animation. Each step either opens its popup with this object passed along, or calls
 * the next step directly. The popups in this document call back by SendMessage using the exact
 * names WorldCompletedDidDismissed, RatingDidDismissed and UnlockWorldDidDismissed, so those
 * methods must keep their names. The tutorial variant instead advances on its own one second after
 * its animation ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class LevelCompletedPopup : MonoBehaviour {
	private AppController appController;
	private GamePlayScript gamePlayCS;

	public UnityEngine.UI.Image backgroundImage;
	public UnityEngine.UI.Text mainDesc;
	public UnityEngine.UI.Image tickImage;
	public UnityEngine.UI.Text praiseText;

	public UnityEngine.UI.Image nextCircleImage;
	public UnityEngine.UI.Image nextArrowImage;
	public UnityEngine.UI.Image watchImage;
	public UnityEngine.UI.Image restartImage;
	public UnityEngine.UI.Image menuImage;

	public UnityEngine.GameObject tickObject;
	public UnityEngine.GameObject continueObject;
	public UnityEngine.GameObject watchObject;
	public UnityEngine.GameObject restartObject;
	public UnityEngine.GameObject menuObject;
	public UnityEngine.GameObject tutSpeedDismissButtonObject;

	private int worldIndex;
	private int levelIndex;

	/// <summary>
	/// Starts true so that tutSpeedUpNextClicked does nothing until the tutorial pop animation has
	/// finished and set it to false. Setting it back to true on the first trigger stops the button
	/// and the one-second timer from both advancing the level.
	/// </summary>
	private bool autoDismissClicked = true;

	private bool isWatchMode = false;

	// Use this for initialization
	void Awake () {
		// GameObject.Find returns null when no object has that name, so the GetComponent call then
		// throws and these references stay unset.
		appController = GameObject.Find ("AppController").GetComponent<AppController>();
		gamePlayCS = GameObject.Find ("GamePlayView").GetComponent<GamePlayScript>();
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Colors the panel from the world palette. The background keeps the world color but uses alpha
	/// 0.95, so the board still shows faintly. The arrow takes the background color so it stands
	/// out inside the continue-colored circle. For example, world 2, level 7 gives the label "2 -
	/// 7".
	/// </summary>
	void refresh() {
		Color uiCol = ColorPlatte.colorWithWorldAndKey ((WorldType)worldIndex, "UI");
		Color backCol = ColorPlatte.colorWithWorldAndKey ((WorldType)worldIndex, "Background");
		Color colorbg = backCol;
		colorbg.a = 0.95f;
		backgroundImage.color = colorbg;
		mainDesc.text = ""+worldIndex + " - " +levelIndex;
		mainDesc.color = uiCol;

		Color continueCol = ColorPlatte.colorWithWorldAndKey ((WorldType)worldIndex, "Continue");
		tickImage.color = continueCol;
		nextCircleImage.color = continueCol;
		nextArrowImage.color = backCol;
		watchImage.color = uiCol;
		restartImage.color = uiCol;
		menuImage.color = uiCol;

	}

	public void startAnimate(int worldIndex, int levelIndex) {
		this.worldIndex = worldIndex;
		this.levelIndex = levelIndex;
		refresh();
		// Praise text is cleared here because the tutorial variant is the only one that fills it.
		praiseText.text = string.Empty;
		GetComponent<Animator>().Play("LevelCompletedPop");

		// Logs one-time progression events when level 5, 10 or 20 is completed. The persisted bool
		// under each key keeps each event from being sent again after it has been logged once.
		if (levelIndex == 5) {
			string key = "kLog_GA_FirstLaunch_1";
			if (PlayerPrefsX.GetBool (key) == false) {
				Singleton<GAHelper>.instance.logEvent ("Progression", "First Launch", "1");
				PlayerPrefsX.SetBool (key, true);
			}
		} else if (levelIndex == 10) {
			string key = "kLog_GA_FirstLaunch_2";
			if (PlayerPrefsX.GetBool (key) == false) {
				Singleton<GAHelper>.instance.logEvent ("Progression", "First Launch", "2");
				PlayerPrefsX.SetBool (key, true);
			}
		} else if (levelIndex == 20) {
			string key = "kLog_GA_FirstLaunch_3";
			if (PlayerPrefsX.GetBool (key) == false) {
				Singleton<GAHelper>.instance.logEvent ("Progression", "First Launch", "3");
				PlayerPrefsX.SetBool (key, true);
			}
		}
	}

	public void startAnimateTutorialCompleted(int worldIndex, int levelIndex) {
		this.worldIndex = worldIndex;
		this.levelIndex = levelIndex;
		refresh();
		// Praise is set only for world 1, levels 1 to 4. refresh does not touch praiseText, so any
		// other level keeps whatever text was there before.
		if (worldIndex == 1) {
			if (levelIndex == 1) {
				praiseText.text = Singleton<LocaleHelper>.instance.localeString("Good");
			} else if (levelIndex == 2) {
				praiseText.text = Singleton<LocaleHelper>.instance.localeString("Nice");
			} else if (levelIndex == 3) {
				praiseText.text = Singleton<LocaleHelper>.instance.localeString("Excellent");
			} else if (levelIndex == 4) {
				praiseText.text = Singleton<LocaleHelper>.instance.localeString("Awesome");
			}
		}
		GetComponent<Animator>().Play("LevelCompletedTutorialPop");
		// When the tutorial animation completes, the dismiss button appears and the flag is armed.
		// The level then advances by itself after 1 second. If the player taps first, the flag is
		// already true and the delayed call does nothing.
		GetComponent<Animator> ().setOnCompleted ("LevelCompletedTutorialPop", delegate {
			tutSpeedDismissButtonObject.SetActive(true);
			this.autoDismissClicked = false;
			CommonUtils.performActionWithDelay(1f, delegate {
				this.tutSpeedUpNextClicked();
			});
		});
	}

	public void tutSpeedUpNextClicked() {
		if (this.autoDismissClicked == false) {
			this.autoDismissClicked = true;
			this.tutSpeedDismissButtonObject.SetActive(false);
			// If gamePlayCS is null, the flag is still consumed and the button hidden, but no
			// level change happens.
			if (gamePlayCS != null) {
				GetComponent<Animator>().Play("LevelCompletedTutorialDismiss");
				gamePlayCS.showNextLevel();
			}
		}
	}

	public void nextLevelBtnClicked() {
		if (gamePlayCS != null) {
			Singleton<SoundController>.instance.playSfx ("sfx_tran_in_game");
			GetComponent<Animator>().Play("LevelCompletedDismiss");
			gamePlayCS.showNextLevel();
		}
	}

	/// <summary>
	/// Jumps to the given world and level instead of the next level in sequence. UnlockWorldPopup
	/// calls this with level 1.
	/// </summary>
	public void unlockWorldPopupPlayClicked(WorldType worldType, int levelNo) {
		if (gamePlayCS != null) {
			Singleton<SoundController>.instance.playSfx ("sfx_tran_in_game");
			GetComponent<Animator>().Play("LevelCompletedDismiss");
			gamePlayCS.showLevel(worldType, levelNo);
		}
	}

	/// <summary>
	/// Fades the panel out so the finished board can be seen, and raises the music to full volume.
	/// dismissBoardViewClicked reverses this and sets the volume back to 0.3.
	/// </summary>
	public void showBoardViewClicked() {
		isWatchMode = true;
		Debug.Log ("showBoardViewClicked");
		GetComponent<Animator>().Play("LevelCompletedFadeOut");
		changeBgmVol(1.0f);

		Singleton<SoundController>.instance.playSfx ("sfx_gply_end_eye_enable");
	}

	public void dismissBoardViewClicked() {
		isWatchMode = false;
		Debug.Log ("dismissBoardViewClicked");
		GetComponent<Animator>().Play("LevelCompletedFadeIn");
		changeBgmVol(0.3f);

		Singleton<SoundController>.instance.playSfx ("sfx_gply_end_eye_disable");
	}

	public void restartBtnClicked() {
		if (gamePlayCS != null) {
			GetComponent<Animator> ().Play ("LevelCompletedFadeOut");
			// The object is deactivated only after the fade-out finishes, but the restart itself
			// starts right away.
			GetComponent<Animator> ().setOnCompleted ("LevelCompletedFadeOut", delegate {
				this.gameObject.SetActive (false);
			});
			changeBgmVol(1.0f);
			gamePlayCS.restartButtonClicked ();
		}
	}

	public void menuBtnClicked() {
		if (gamePlayCS != null) {
			GetComponent<Animator>().Play("LevelCompletedSlideDown");
			gamePlayCS.clearLevel ();
		}
	}

	public void checkIsUnlockWorldNow() {
		// The tick counter is updated before the chain starts, so the read of currentTickCount in
		// RatingDidDismissed comes after this update.
		Singleton<GameManager>.instance.updateTickCounter ();
		if (Singleton<AdsHelper>.instance.isTimeToShowAds ()) {
			Singleton<AdsHelper>.instance.responder = this;
			Singleton<AdsHelper>.instance.showAdsNow ();
		} else {
			// With no ad due, the chain goes on at once as if an ad had just closed.
			AdsDidDismissed ();
		}
	}

	private void AdsDidDismissed() {
		Debug.Log ("AdsDidDismissed");
		int completedWorldLevelNo = Singleton<GameManager>.instance.getWorldLevelProgress (worldIndex);
		// Shows the world-completed popup when the stored progress equals 41 and the world is not
		// yet marked completed. The world is then marked, so a later completion with progress
		// still at 41 skips straight to the rating step.
		if (completedWorldLevelNo == 41 && Singleton<GameManager>.instance.isWorldCompleted ((WorldType)worldIndex) == false) {
			appController.popWorldCompletedObject((WorldType)worldIndex, this);
			Singleton<GameManager>.instance.setWorldCompleted((WorldType)worldIndex, true);
			Singleton<GAHelper>.instance.logEvent("Progression","Complete World",((WorldType)worldIndex).ToString());
		} else {
			WorldCompletedDidDismissed();
		}
	}

	private void WorldCompletedDidDismissed() {
		Debug.Log ("WorldCompletedDidDismissed");
		// Resets the counter when the rating popup is shown. Otherwise the counter goes up by one
		// for this completion, which is how the threshold in RatingPopup is eventually reached.
		if (RatingPopup.shouldShowRatingPopup ()) {
			RatingPopup.resetRatingPopupCounter ();
			appController.popRatingObject (this);
		} else {
			RatingPopup.addRatingPopupCounter ();
			RatingDidDismissed ();
		}
	}

	private void RatingDidDismissed() {
		Debug.Log ("RatingDidDismissed");
		WorldType nextUnlockWorldType = Singleton<GameManager>.instance.nextWorldToBeUnlock ();
		int currentTickNo = Singleton<GameManager> .instance.currentTickCount();
		int unlockNextWorldNeeded = Singleton<GameManager>.instance.unlockNextWorldTickNeeded ();
		Debug.Log ("nextUnlockWorldType:"+nextUnlockWorldType+", currentTickNo"+currentTickNo+", unlockNextWorldNeeded"+unlockNextWorldNeeded);
		// Unlocking is only offered for worlds below WorldType11. updateUnlockNextWorld runs
		// before the popup opens, so the tick threshold read on the next check is already the new
		// one.
		if (nextUnlockWorldType < WorldType.WorldType11) {
			// first we check if user do reach the tick count for unlocking next world
			if (currentTickNo >= unlockNextWorldNeeded) {
				Singleton<GameManager>.instance.updateUnlockNextWorld (); // increase the counter to the next threshold
				appController.popUnlockWorldObject (nextUnlockWorldType, this);
				Singleton<GAHelper>.instance.logEvent("Progression", "Unlock World", nextUnlockWorldType.ToString());
			} else {
				UnlockWorldDidDismissed();
			}
		} else {
			UnlockWorldDidDismissed();
		}
	}

	private void UnlockWorldDidDismissed() {
		Debug.Log ("UnlockWorldDidDismissed");
		// pop level show level unlock
		popupsHandleCompleted ();
	}

	/// <summary>
	/// This is the last step of the chain after every optional popup has been skipped or dismissed.
	/// </summary>
	private void popupsHandleCompleted() {
		GetComponent<Animator>().Play("LevelCompletedPopNextLevel");
	}

	public void playSFXTick() {
		Singleton<SoundController>.instance.playSfx ("sfx_gply_end_tick");
	}

	public void playSFXArrow() {
		Singleton<SoundController>.instance.playSfx ("sfx_gply_end_arrow");
	}

	public void playSFXThreeBtnsShow() {
		Singleton<SoundController>.instance.playSfx ("sfx_gply_end_buttons");
	}

	public void changeBgmVol(float volume) {
		// Writes straight to the SoundController's audio source volume.
		Singleton<SoundController>.instance.audioSource.volume = volume;
	}

}
