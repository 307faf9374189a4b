/*
 * Decides when to ask for a rating, using two counters stored in PlayerPrefs. The first counts
 * level completions, increased by LevelCompletedPopup, and the second counts how many times the
 * popup has been set up. The counter value -1 marks that the player chose to rate, after which the
 * popup is never shown again. An instance shows the localized texts, opens the store page, grants
 * 3 hints, and after its dismiss animation tells its responder by SendMessage so the caller's
 * chain continues.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatingPopup : MonoBehaviour {
	private AppController appController;

	private static string kShowRatingPopupCounterSaveKey = "kShowRatingPopupCounterSaveKey";
	private static string kShowRatingTimeSaveKey = "kShowRatingTimeSaveKey";

	public static void initRatingPopupCounter() {
		PlayerPrefs.SetInt (kShowRatingPopupCounterSaveKey, 0);
		PlayerPrefs.SetInt(kShowRatingTimeSaveKey, 0);
	}

	/// <summary>
	/// The threshold is 30 completions until the popup has been shown once, then 40. For example,
	/// counter 30 with show count 0 returns true, but with show count 1 it returns false until the
	/// counter reaches 40. A counter of -1 always returns false.
	/// </summary>
	public static bool shouldShowRatingPopup() {
		bool shouldShowRatingPopup = false;
		int ratingCounter = PlayerPrefs.GetInt (kShowRatingPopupCounterSaveKey);
		int showRatingTime = PlayerPrefs.GetInt (kShowRatingTimeSaveKey);
		int counterThreshold = 30;
		if (showRatingTime > 0) {
			counterThreshold = 40;
		}
		if (ratingCounter != -1) {
			if (ratingCounter >= counterThreshold) {
				shouldShowRatingPopup = true;
			}
		}
		return shouldShowRatingPopup;
	}

	public static void addRatingPopupCounter () {
		int ratingCounter = PlayerPrefs.GetInt (kShowRatingPopupCounterSaveKey);
		// A counter of -1 is left as it is, so rating permanently disables the popup.
		if (ratingCounter != -1) {
			ratingCounter++;
			PlayerPrefs.SetInt (kShowRatingPopupCounterSaveKey, ratingCounter);
		}
	}

	public static void resetRatingPopupCounter() {
		PlayerPrefs.SetInt (kShowRatingPopupCounterSaveKey, 0);
	}

	public static void didRatedCounter() {
		PlayerPrefs.SetInt (kShowRatingPopupCounterSaveKey, -1);
	}

	public Text titleText;
	public Text rateDesc;
	public Text rateBtnText1;
	public Text rateBtnText2;

	public MonoBehaviour responder;

	public Animator animator;

	// Use this for initialization
	void Awake () {
		appController = GameObject.Find ("AppController").GetComponent<AppController>();
	}

	void Start() {
	}

	// Update is called once per frame
	void Update () {
	}

	public void setupViews() {
		titleText.text = Singleton<LocaleHelper>.instance.localeString ("Rate Us");
		rateDesc.text = Singleton<LocaleHelper>.instance.localeString ("Thanks for playing! Please kindly leave your rating if you like the game. Your 5 stars review brings alone free updates.");
		rateBtnText1.text = Singleton<LocaleHelper>.instance.localeString ("Rate!");
		rateBtnText2.text = Singleton<LocaleHelper>.instance.localeString ("And get some free hints");
		// The show count goes up each time the views are set up, which raises the next threshold
		// to 40.
		int rateShowTimes = PlayerPrefs.GetInt (kShowRatingTimeSaveKey);
		rateShowTimes++;
		PlayerPrefs.SetInt (kShowRatingTimeSaveKey, rateShowTimes);
	}

	public void rateUsNow() {
		Singleton<GAHelper>.instance.logEvent ("Behaviour", "Rating","yes");
		didRatedCounter ();
		string appReleaseURL = "market://details?id=com.bribefen.snakes";
		Application.OpenURL(appReleaseURL);
		// dismissPopup also logs a Rating "no" event and notifies the responder, so this path
		// continues the caller's chain too.
		dismissPopup();
		Singleton<GameManager> .instance.addOwnedHintsValue (3);
		appController.showGetHintsPopup (3);
	}

	public void dismissPopup () {
		Singleton<GAHelper>.instance.logEvent ("Behaviour", "Rating","no");
		animator.Play("RatingPopupDismiss");
		// The responder is told only after the animation completes and the popup is removed, so
		// the next popup in the chain never overlaps this one.
		animator.setOnCompleted ("RatingPopupDismiss", delegate {
			appController.dismissTopPopupViewObject(this.gameObject);
			ratingDidDismissed();
		});
	}

	public void ratingDidDismissed() {
		if (responder != null) {
			responder.SendMessage ("RatingDidDismissed", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void playSfxShowPopup () {
		Singleton<SoundController>.instance.playSfx("sfx_ui_pop_up_show");
	}

	public void playSfxHidePopup () {
		Singleton<SoundController>.instance.playSfx("sfx_ui_pop_up_hide");
	}
}
