/*
 * Popup offering more hints, either through a rewarded video once a timer has run out or by buying
 * one of two in-app hint packs. Update polls every frame: it works out a video state and applies
 * the matching layout only when that state changes. While waiting for a video it retries caching
 * every 10 seconds, and once a video is ready it bounces the button every 5 seconds. Each frame it
 * also copies the localized store prices into the labels and shrinks the font for long prices.
 * Successful purchases add 10 or 50 hints and refresh the HUD counter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class NoMoreHintsPopup : MonoBehaviour {
	private AppController appController;
	private MyIAPManager iapManager;

	/// <summary>
	/// -1 means no layout has been applied yet, so the next updateVideoPlayState call always
	/// applies one. 0 means the countdown is running, 1 means the timer is done but no video is
	/// loaded, and 2 means a video is ready.
	/// </summary>
	private int videoAdsState = -1;

	public GameHUD gameHUD;

	public GameObject freeVideoAdsObject;
	public Text freeVideoAdsCountText;
	public GameObject videoAdsCountingObject;
	public GameObject freeVideoAdsButtonHolder;

	public Animator animator;

	public Text freeHintsNoText;
	public Text videoText;

	public Text freeHintDesc;

	public Text hintsPackAPriceText;
	public Text hintsPackBPriceText;

	float adsCachingTimer = 0f;

	float videoAdsButtonBounceTimer = 0f;

	// Use this for initialization
	void Awake () {
		appController = GameObject.Find ("AppController").GetComponent<AppController>();
		iapManager = GameObject.Find ("IAPManager").GetComponent<MyIAPManager>();
	}

	void Start() {
		videoAdsState = -1;
		freeVideoAdsObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		// State 0 is the default whenever the free-hint timer has not yet reached its target.
		int newVideoState = 0;
		if (Singleton<TimerManager>.instance.isReachTargetTime() == true) {
			if (Singleton<AdsHelper>.instance.hasRewardedVideoAds()) {
				newVideoState = 2;
			} else {
				newVideoState = 1;
			}
		}

		updateVideoPlayState (newVideoState);

		// The caching timer only advances in state 1 and resets to 0 once it passes 10 seconds,
		// dropping any overshoot. For example, 25 seconds in state 1 triggers caching at about 10
		// and 20 seconds. The timer is not cleared when the state changes, so it resumes from its
		// leftover value.
		if (newVideoState == 1) {
			adsCachingTimer += Time.deltaTime;
			if (adsCachingTimer > 10f) {
				adsCachingTimer = 0f;
				Singleton<AdsHelper>.instance.cacheRewardVideo();
			}
		}

		if (newVideoState == 2) {
			videoAdsButtonBounceTimer += Time.deltaTime;
			if (videoAdsButtonBounceTimer > 5.0f) {
				videoAdsButtonBounceTimer = 0f;
				Debug.Log("bounce video ads button");
				// Four chained 0.1-second tweens scale the holder 1 to 0.9 to 1.05 to 0.95 to 1,
				// taking about 0.4 seconds every 5 seconds. The tweens are tied to
				// freeVideoAdsObject but scale the holder's RectTransform. The final callback sets
				// the scale to exactly one.
				GameObject fvBtnObject = freeVideoAdsButtonHolder;
				LeanTween.value(freeVideoAdsObject, 1f, 0.9f, 0.1f).setEase(LeanTweenType.linear).setOnUpdate((float val) => {
					fvBtnObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
				}).setOnComplete(() => {
					LeanTween.value(freeVideoAdsObject, 0.9f, 1.05f, 0.1f).setEase(LeanTweenType.linear).setOnUpdate((float val) => {
						fvBtnObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
					}).setOnComplete(() => {
						LeanTween.value(freeVideoAdsObject, 1.05f, 0.95f, 0.1f).setEase(LeanTweenType.linear).setOnUpdate((float val) => {
							fvBtnObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
						}).setOnComplete(() => {
							LeanTween.value(freeVideoAdsObject, 0.95f, 1f, 0.1f).setEase(LeanTweenType.linear).setOnUpdate((float val) => {
								fvBtnObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
							}).setOnComplete(() => {
								fvBtnObject.GetComponent<RectTransform>().localScale = Vector3.one;
							});
						});;
					});;
				});
			}
		}

		// Prices are matched by product id, and any other product is ignored. If the array is
		// null, both labels keep their last text.
		Product[] allProducts = iapManager.getProductsArray ();
		if (allProducts != null) {
			foreach (Product p in allProducts) {
				if (p.definition.id == "com.bribefen.snakes.hintspacka") {
					hintsPackAPriceText.text = p.metadata.localizedPriceString;
				} else if (p.definition.id == "com.bribefen.snakes.hintspackb") {
					hintsPackBPriceText.text = p.metadata.localizedPriceString;
				}
			}
		}

		bool isReducedFontSize = false;
		// If either price is 8 or more characters long, both labels drop to size 84 so the two
		// stay the same size. Otherwise both use 90.
		if (hintsPackAPriceText.text.Length >= 8) {
			isReducedFontSize = true;
		}
		if (hintsPackBPriceText.text.Length >= 8) {
			isReducedFontSize = true;
		}

		if (isReducedFontSize == true) {
			hintsPackAPriceText.fontSize = 84;
			hintsPackBPriceText.fontSize = 84;
		} else {
			hintsPackAPriceText.fontSize = 90;
			hintsPackBPriceText.fontSize = 90;
		}
	}

	void OnEnable() {
		gameHUDUpdate ();
	}

	public void setupViews() {
		videoText.text = Singleton<LocaleHelper>.instance.localeString ("Watch a short video:");
		freeVideoAdsCountText.text = Singleton<LocaleHelper>.instance.localeString("Loading...");
		freeHintDesc.text = Singleton<LocaleHelper>.instance.localeString("Free Hints");
		// English text gets a larger font with tighter line spacing than other languages.
		if (Singleton<LocaleHelper> .instance.getCurrentLanguageString() == "en") {
			freeHintDesc.fontSize = 90;
			freeHintDesc.lineSpacing = 0.68f;
		} else  {
			freeHintDesc.fontSize = 75;
			freeHintDesc.lineSpacing = 0.85f;
		}
		freeHintsNoText.text = Singleton<AdsHelper> .instance.getVideoAdsRewards().ToString();
	}

	private void updateVideoPlayState(int newState) {
		// The layout is reapplied only on a state change. In state 2 the video text moves up to y
		// 720, from 663, to make room for the button.
		if (videoAdsState != newState) {
			videoAdsState = newState;
			switch (videoAdsState) {
			case 0:
				videoText.text = Singleton<LocaleHelper>.instance.localeString ("Next free hints in:");
				freeVideoAdsObject.SetActive (false);
				videoAdsCountingObject.SetActive (true);
				videoText.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 663f);
				break;
			case 1:
				videoText.text = Singleton<LocaleHelper>.instance.localeString ("Next free hints in:");
				freeVideoAdsCountText.text = Singleton<LocaleHelper>.instance.localeString("Loading...");
				freeVideoAdsObject.SetActive (false);
				videoAdsCountingObject.SetActive (true);
				videoText.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 663f);
				break;
			case 2:
				videoText.text = Singleton<LocaleHelper>.instance.localeString ("Watch a short video:");
				freeVideoAdsObject.SetActive (true);
				videoAdsCountingObject.SetActive (false);
				videoText.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0f, 720f);
				freeVideoAdsObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 455f);
				freeHintsNoText.text = Singleton<AdsHelper>.instance.getVideoAdsRewards().ToString();
				break;
			default:
				break;
			}
		}

		// The countdown string is refreshed on every call while in state 0, not only when the
		// state changes.
		if (videoAdsState == 0) {
			freeVideoAdsCountText.text = Singleton<TimerManager>.instance.timeCountingString ();
		}
	}

	public void rewardsVideoButtonClicked() {
		Debug.Log ("play reward Video");
		// Resetting to -1 forces the next Update to reapply the layout after the timer has been
		// reset.
		videoAdsState = -1;
		Singleton<TimerManager>.instance.resetCountingTimer ();
		Singleton<AdsHelper>.instance.playRewardVideo ();
	}

	public void getHintButton1Clicked() {
		// The responder is set on every click, so the popup that most recently started a purchase
		// is the one registered.
		iapManager.responder = this;
		iapManager.BuyHintsPackA ();
	}

	public void getHintButton2Clicked() {
		iapManager.responder = this;
		iapManager.BuyHintsPackB ();
	}

	public void HintsPackABroughtCompleted() {
		Debug.Log ("HintsPackA Brought");
		// The hint count is added and the HUD refreshed before the received-hints popup appears.
		Singleton<GameManager>.instance.addOwnedHintsValue (10);
		gameHUDUpdate ();
		appController.showGetHintsPopup (10);
	}

	public void HintsPackBBroughtCompleted() {
		Debug.Log ("HintsPackB Brought");
		Singleton<GameManager>.instance.addOwnedHintsValue (50);
		gameHUDUpdate ();
		appController.showGetHintsPopup (50);
	}


	public void dismissPopup () {
		gameHUDUpdate();
		animator.Play("ShopPopupDismiss");
		// The popup is taken off the popup stack only after its dismiss animation completes.
		animator.setOnCompleted ("ShopPopupDismiss", delegate {
			appController.dismissTopPopupViewObject(this.gameObject);
		});
	}

	private void gameHUDUpdate() {
		this.gameHUD.updatePlayerOwnedHintsCounter ();
	}

	public void playSfxShowPopup () {
		Singleton<SoundController>.instance.playSfx("sfx_ui_pop_up_show");
	}

	public void playSfxHidePopup () {
		Singleton<SoundController>.instance.playSfx("sfx_ui_pop_up_hide");
	}
}
