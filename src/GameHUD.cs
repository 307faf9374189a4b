using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the in-level HUD: the level label, hint, restart and menu buttons, the free-hints button
/// and the hint reminders. It takes its world and level numbers from the public fields below, which
/// pick colours and tutorial rules.
/// </summary>
public class GameHUD : MonoBehaviour {

	/// <summary>
	/// Looked up by GameObject name in Awake and used only to open the hint popups.
	/// </summary>
	private AppController appController;

	public GamePlayScript gamePlayScript;

	//belong to levelObject
	public int worldIndex;
	public int levelIndex;
	/// <summary>
	/// While false, Update does nothing, so neither the reminder timer nor the smoothed frame time
	/// advances.
	/// </summary>
	public bool isRunning = false;

	//belong to levelObject
	public Text mapDescLbl;
	public Button hintBtn;
	public Button restartBtn;
	public Button menuBtn;
	public Button freeHintsBtn;

	public Text logText;
	public Text timestampText;

	public GameObject freeHintsObject;

	public HintsDescPopup hintDescPopup;

	/// <summary>
	/// Handle of the running show/hide tween, kept so a new one can cancel it; set back to null
	/// when a tween completes.
	/// </summary>
	LTDescr hudLTDescr;

	private Vector2 lastTouchPos;
	private float maxTouchDistanceDiff = 0f;
	private float deltaTime = 0f;
	/// <summary>
	/// Seconds since the last reminder fired or the hint button was clicked.
	/// </summary>
	private float suggestHintCounter = 0f;
	/// <summary>
	/// Set by setupTutorialHUD for the first world-1 levels; while true, show/hide calls leave the
	/// HUD hidden.
	/// </summary>
	private bool isHudOverride = false;
	/// <summary>
	/// Chooses between the pop-in and the reminder wiggle in checkShowFreeHintsButton.
	/// </summary>
	private bool isFreeHintsButtonShown = false;

	/** 0 = checkShowFreeHintsButton (if possible), 1 = showSuggestHintAnimation */
	private int freeHintsSuggestHintsNoticeIndex = 0; 

	void Awake()	
	{
		// GameObject.Find only sees active objects, so GetComponent throws if no active object
		// named "AppController" exists at Awake time.
		appController = GameObject.Find("AppController").GetComponent<AppController>();
	}

	// Use this for initialization
	void Start () 
	{
	
	}

	void OnEnable()
	{
	}

	// Update is called once per frame
	void Update () 
	{
		if (isRunning)
		{
			// Exponential moving average with weight 0.1; e.g. a stored value of 0.02 and a frame
			// of 0.03 gives 0.02 + 0.001 = 0.021.
			deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

			suggestHintCounter += Time.deltaTime;
			// Fires every 7.5 s while the level is unfinished, alternating between the two
			// notices: free-hints check at 7.5 s, hint suggestion at 15 s, free-hints check again
			// at 22.5 s.
			if (suggestHintCounter > 7.5f && !gamePlayScript.isLevelCompleted)
			{
				if (freeHintsSuggestHintsNoticeIndex == 0)
				{
					// In world 1 below level 18 the check is skipped, but the index still
					// advances, so the alternation keeps its rhythm.
					if (!(worldIndex == 1 && levelIndex<18)) //not tutorial level
					{
						checkShowFreeHintsButton();
					}
				}

				if (freeHintsSuggestHintsNoticeIndex == 1)
				{
					showSuggestHintAnimation();
				}

				// The counter is zeroed rather than reduced by 7.5, so any time past the threshold
				// is dropped.
				suggestHintCounter = 0f;
				freeHintsSuggestHintsNoticeIndex++;
				if (freeHintsSuggestHintsNoticeIndex > 1)
				{
					freeHintsSuggestHintsNoticeIndex = 0;
				}
			}
		}
	}

	/// <summary>
	/// Resets per-level state: hides the free-hints button and restores the default layout, with
	/// the three bottom buttons 300 apart. It also re-enables every button and zeroes the reminder
	/// timer. It overwrites the positions that setupTutorialHUD changes, so calling it after that
	/// method would undo the tutorial layout.
	/// </summary>
	public void didLoadHUD(){
		isFreeHintsButtonShown = false;
		freeHintsObject.SetActive(false);
		freeHintsObject.GetComponent<FreeHintsButton>().setupViews((WorldType)worldIndex);

		maxTouchDistanceDiff = 0f;
		deltaTime = 0f;

		logText.text = string.Empty;
		timestampText.text = string.Empty;

		mapDescLbl.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1183);
		hintBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, -1183);
		restartBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -1183);
		menuBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(300, -1183);

		suggestHintCounter = 0f;
		freeHintsSuggestHintsNoticeIndex = 0;

		hintBtn.interactable = true;
		restartBtn.interactable = true;
		menuBtn.interactable = true;
		freeHintsBtn.interactable = true;

		// In capture mode the whole HUD is made invisible through the CanvasGroup alpha instead of
		// being deactivated.
		if (Singleton<GameManager>.instance.captureMode){
			GetComponent<CanvasGroup>().alpha = 0f;
		}
		else{
			GetComponent<CanvasGroup>().alpha = 1f;
		}
	}

	/// <summary>
	/// Nothing here re-enables these buttons except didLoadHUD and setupTutorialHUD.
	/// </summary>
	public void levelCompletedAndBlockButtons(){
		hintBtn.interactable = false;
		restartBtn.interactable = false;
		menuBtn.interactable = false;
		freeHintsBtn.interactable = false;
	}

	public void showSuggestHintAnimation(){
		if (!gamePlayScript.isLevelCompleted){
			// No reminder for world 1 levels 1 to 12, a lower cutoff than the level-18 cutoff used
			// for the free-hints check.
			if (worldIndex == 1 && levelIndex <= 12){ //not for tutorial level
				return;
			}

			Singleton<SoundController>.instance.playSfx("sfx_gply_hint_reminder");
			// Worlds 1 to 5 get the dark reminder animation, later worlds the light one.
			if (worldIndex<=5){
				hintBtn.GetComponent<HintsButtonScript>().animateSuggestUseHintDark();
			}else{
				hintBtn.GetComponent<HintsButtonScript>().animateSuggestUseHintLight();
			}
		}
	}

	public void refresh(){
		Color tintColor = ColorPlatte.colorWithWorldAndKey((WorldType)worldIndex, "UI");
		// Label reads as world, dash, level, e.g. "2 - 7".
		mapDescLbl.text = worldIndex.ToString()+ " - "+levelIndex.ToString();
		mapDescLbl.color = tintColor;
		restartBtn.transform.Find("Image").GetComponent<Image>().color = tintColor;
		menuBtn.transform.Find("Image").GetComponent<Image>().color = tintColor;

		hintBtn.GetComponent<HintsButtonScript>().updateButtonColor(tintColor);
		hintBtn.GetComponent<HintsButtonScript>().updateHintsCount(-1);
	}

	/// <summary>
	/// Sets alpha and scale to 0 for the hint, restart and menu images only; the level label stays
	/// visible. Unlike hideBottomButtons, it ignores isHudOverride and also hides the free-hints
	/// button.
	/// </summary>
	public void levelCompletedHideBottomButtons(){
		float alphaVal = 0f;
		Color tintColor = ColorPlatte.colorWithWorldAndKey((WorldType)worldIndex, "UI");
		tintColor.a = alphaVal;
		hintBtn.GetComponent<HintsButtonScript>().changeAlpha(alphaVal);
		restartBtn.transform.Find("Image").GetComponent<Image>().color = tintColor;
		menuBtn.transform.Find("Image").GetComponent<Image>().color = tintColor;

		float scaleVal = alphaVal;
		hintBtn.GetComponent<HintsButtonScript>().changeScale(scaleVal);
		restartBtn.transform.Find("Image").GetComponent<RectTransform>().localScale = Vector3.one * scaleVal;
		menuBtn.transform.Find("Image").GetComponent<RectTransform>().localScale = Vector3.one * scaleVal;

		hideFreeHintsButton();
	}

	public void hideBottomButtons()
	{
		if (isHudOverride) return;

		updateHUDShowProgress(0f);
	}

	public void showBottomButtons()
	{
		if (isHudOverride) return;

		updateHUDShowProgress(1f);
	}

	public void showHUDNormal(){
	}

	/// <summary>
	/// Any running show/hide tween is cancelled first, so two tweens never write progress on the
	/// same frames. The completion handler forces exactly 1 and clears the handle.
	/// </summary>
	public void animateShowHUD(){
		if (isHudOverride) return;

		if (hudLTDescr != null){
			LeanTween.cancel(hudLTDescr.id);
		}

		hudLTDescr = LeanTween.value(gameObject, 0f, 1f, 0.3f)
			.setOnUpdate((float val) => {
				updateHUDShowProgress(val);
			}).setEase(LeanTweenType.linear)
			.setOnComplete(() => {
				updateHUDShowProgress(1f);
				hudLTDescr = null;
			});
	}

	/// <summary>
	/// Mirror of animateShowHUD, running 1 to 0 over 0.3 s and ending at exactly 0.
	/// </summary>
	public void animateHideHUD(){
		if (isHudOverride) return;

		if (hudLTDescr != null){
			LeanTween.cancel(hudLTDescr.id);
		}

		hudLTDescr = LeanTween.value(gameObject, 1f, 0f, 0.3f)
			.setOnUpdate((float val) => {
				updateHUDShowProgress(val);
			}).setEase(LeanTweenType.linear)
			.setOnComplete(() => {
				updateHUDShowProgress(0f);
				hudLTDescr = null;
			});
	}

	/// <summary>
	/// One value drives both alpha and scale of the label and the three bottom buttons; e.g. 0.5
	/// draws them half transparent at half size.
	/// </summary>
	private void updateHUDShowProgress(float val){
		Color tintColor = ColorPlatte.colorWithWorldAndKey((WorldType)worldIndex, "UI");

		tintColor.a = val;
		mapDescLbl.color = tintColor;

		hintBtn.GetComponent<HintsButtonScript>().changeAlpha(val);
		restartBtn.transform.Find("Image").GetComponent<Image>().color = tintColor;
		menuBtn.transform.Find("Image").GetComponent<Image>().color = tintColor;

		float scaleVal = val;
		mapDescLbl.GetComponent<RectTransform>().localScale = Vector3.one * scaleVal;
		hintBtn.GetComponent<HintsButtonScript>().changeScale(scaleVal);
		restartBtn.transform.Find("Image").GetComponent<RectTransform>().localScale = Vector3.one * scaleVal;
		menuBtn.transform.Find("Image").GetComponent<RectTransform>().localScale = Vector3.one * scaleVal;
	}

	public void animateIdle(){
	}

	public void animateNormal(){
	}

	/// <summary>
	/// Maps val 0 to full alpha and scale, and val 1 to alpha 0.3 and scale 0.7; val 0.5 gives
	/// alpha 0.65 and scale 0.85.
	/// </summary>
	private void updateHUDIdleProgress(float val){
		Color tintColor = ColorPlatte.colorWithWorldAndKey((WorldType)worldIndex, "UI");

		float mod = 0.3f + 0.7f * (1 - val);
		tintColor.a = mod;
		mapDescLbl.color = tintColor;

		hintBtn.GetComponent<HintsButtonScript>().changeAlpha(mod);
		restartBtn.transform.Find("Image").GetComponent<Image>().color = tintColor;
		menuBtn.transform.Find("Image").GetComponent<Image>().color = tintColor;

		float scaleVal = 0.7f + 0.3f*(1 - val);
		mapDescLbl.GetComponent<RectTransform>().localScale = Vector3.one * scaleVal;
		hintBtn.GetComponent<HintsButtonScript>().changeScale(scaleVal);
		restartBtn.transform.Find("Image").GetComponent<RectTransform>().localScale = Vector3.one * scaleVal;
		menuBtn.transform.Find("Image").GetComponent<RectTransform>().localScale = Vector3.one * scaleVal;
	}

	/// <summary>
	/// Picks the HUD for the level in three bands. World 1 levels 1 to 5 lock and hide the HUD.
	/// World 1 levels 6 to 11 use the layout without the hint button. Every other level may show
	/// free hints after 1 s. World 1 level 12 then adds a one-time hint introduction on top.
	/// </summary>
	public void setupTutorialHUD(){
		isHudOverride = false;
		hintBtn.interactable = true;
		restartBtn.interactable = true;
		menuBtn.interactable = true;

		if (worldIndex == 1 && levelIndex <= 5){
			// The override is set before the hide, so a later show call cannot bring the HUD back
			// on these levels.
			isHudOverride = true;
			updateHUDShowProgress(0f);

			hintBtn.interactable = false;
			restartBtn.interactable = false;
			menuBtn.interactable = false;
		}
		else if (worldIndex == 1 && levelIndex < 12){
			noHintsButtonHUD();
		}
		else{
			bool canSetupFreeHint = true;
			// Within the last band, world 1 levels 12 to 17 still get no free-hints check.
			if (worldIndex == 1 && levelIndex<18) //tutorial levels
				canSetupFreeHint = false;

			if (canSetupFreeHint){
				CommonUtils.performActionWithDelay(1f, () => {
					checkShowFreeHintsButton();
				});
			}
		}



		// The flag is stored and 2 hints are granted before the animations start, so reloading the
		// level does not repeat the introduction.
		if (worldIndex == 1 && levelIndex == 12 && !Singleton<GameManager>.instance.isShownIntroduceHints()){
			Singleton<GameManager>.instance.didShownIntroduceHints(true);
			Singleton<GameManager>.instance.addOwnedHintsValue(2);
			hintBtn.interactable = false;
			menuBtn.interactable = false;
			restartBtn.interactable = false;

			noHintsButtonHUD();
			hintBtn.GetComponent<HintsButtonScript>().hideHintCount();

			// Timeline: the hint button bounces in at 0.8 s; the popup opens and the buttons
			// unlock 0.7 s later, 1.5 s after setup.
			CommonUtils.performActionWithDelay(0.8f, () => {
				Singleton<SoundController>.instance.playSfx("sfx_gply_hint_introduce");
				showNewAddHintsButonBounceHUD();
				CommonUtils.performActionWithDelay(0.7f, () => {
					Singleton<SoundController>.instance.playSfx("sfx_gply_speech_bubble_pop");
					hintDescPopup.gameObject.SetActive(true);

					hintBtn.interactable = true;
					menuBtn.interactable = true;
					restartBtn.interactable = true;
				});
			});
		}else{
			hintBtn.GetComponent<HintsButtonScript>().showHintCount();
			updatePlayerOwnedHintsCounter();
		}
	}

	private void noHintsButtonHUD(){
		// The hint button sits 401 units below the row, and restart and menu close in to -150 and
		// 150.
		hintBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, -1183-401);
		mapDescLbl.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1183);
		restartBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, -1183);
		menuBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(150, -1183);
	}

	private void showNewAddHintsButonBounceHUD(){
		hintBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, -1183);
		hintBtn.GetComponent<HintsButtonScript>().changeScale(0f);
		mapDescLbl.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1183);

		// easeOutBack lets values overshoot 1 before settling. Restart slides from -150 to 0 and
		// menu from 150 to 300, the didLoadHUD positions; at val 0.5 they sit at -75 and 225. The
		// completion handler snaps them to exact values.
		LeanTween.value(gameObject, 0f, 1f, 0.5f)
			.setEase(LeanTweenType.easeOutBack)
			.setOnUpdate((float val) => {
				hintBtn.GetComponent<HintsButtonScript>().changeScale(val);

				float restartX = -150 + val*(150);
				float menuX = 150 + val*(150);
				restartBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(restartX, -1183);
				menuBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(menuX, -1183);
			}).setOnComplete(() => {
				hintBtn.GetComponent<HintsButtonScript>().changeScale(1f);
				restartBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -1183);
				menuBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(300, -1183);
				// This animation keeps running until dismissHintsDescPopup stops it.
				hintBtn.GetComponent<HintsButtonScript>().animateFirstShowHint();
			});
	}

	public void updatePlayerOwnedHintsCounter(){
		// The count comes from GameManager each time rather than from a field here.
		int ownedHintsValue = Singleton<GameManager>.instance.ownedHintsValue();
		hintBtn.GetComponent<HintsButtonScript>().updateHintsCount(ownedHintsValue);
	}

	public void hintButtonClicked(){
		// Restarting the reminder timer keeps a suggestion from firing right after the player used
		// a hint.
		suggestHintCounter = 0f;
		gamePlayScript.hintBtnClicked();
		// Runs after gamePlayScript handles the click, so the counter shows the value left after
		// that handling.
		updatePlayerOwnedHintsCounter();
	}

	public void dismissGetHintPopup(){
		// The refresh and bounce wait 0.1 s after the popup is dismissed.
		CommonUtils.performActionWithDelay(0.1f, () => {
			updatePlayerOwnedHintsCounter();
			hintBtn.GetComponent<HintsButtonScript>().showHintCount();
			hintBtn.GetComponent<HintsButtonScript>().animateHintAddedBounce();
		});
	}

	public void dismissHintsDescPopup(){
		hintDescPopup.gameObject.SetActive(false);
		hintBtn.GetComponent<HintsButtonScript>().stopAnimateFirstShowHint();
		string giftStr = Singleton<LocaleHelper>.instance.localeString("A little gift for you.");
		// The 2 passed here is the same number of hints added during the level-12 introduction.
		appController.showGetHintsPopupWithMsg(2, giftStr, false);
	}

	public void checkShowFreeHintsButton(){
		// Does nothing unless the timer target is reached and a rewarded video is available. The
		// first call pops the button in from scale 0. Later calls, while it is still shown, play a
		// reminder wiggle instead.
		if (Singleton<TimerManager>.instance.isReachTargetTime() && Singleton<AdsHelper>.instance.hasRewardedVideoAds()){
			if (!isFreeHintsButtonShown){
				isFreeHintsButtonShown = true;
				freeHintsObject.GetComponent<RectTransform>().localScale = Vector3.zero;
				freeHintsObject.SetActive(true);

				string freeHintKey = "kLog_GA_ShowFreeHint";
				// The event is logged only the first time ever, because the flag is kept in
				// PlayerPrefs across sessions.
				if (!PlayerPrefsX.GetBool(freeHintKey)){
					Singleton<GAHelper>.instance.logEvent("Behaviour", "Show Free Hint 2", string.Empty, 0);
					PlayerPrefsX.SetBool(freeHintKey, true);
				}

				Singleton<SoundController>.instance.playSfx("sfx_gply_free_hint_pop_up");
				LeanTween.value(freeHintsObject, 0f, 1f, 0.25f)
					.setEase(LeanTweenType.easeOutBack)
					.setOnUpdate((float val) => {
						freeHintsObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
					}).setOnComplete(() => {
						freeHintsObject.GetComponent<RectTransform>().localScale = Vector3.one;
					});
			}
			else{
				Singleton<SoundController>.instance.playSfx("sfx_gply_free_hint_remind");
				// The wiggle chains four 0.1 s tweens, 1 to 0.9 to 1.05 to 0.95 to 1, about 0.4 s
				// in all, and ends at exactly 1.
				LeanTween.value(freeHintsObject, 1f, 0.9f, 0.1f)
					.setEase(LeanTweenType.easeInOutSine)
					.setOnUpdate((float val) => {
						freeHintsObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
					}).setOnComplete(() => {

						LeanTween.value(freeHintsObject, 0.9f, 1.05f, 0.1f)
							.setEase(LeanTweenType.easeInOutSine)
							.setOnUpdate((float val) => {
								freeHintsObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
							}).setOnComplete(() => {

								LeanTween.value(freeHintsObject, 1.05f, 0.95f, 0.1f)
									.setEase(LeanTweenType.easeInOutSine)
									.setOnUpdate((float val) => {
										freeHintsObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
									}).setOnComplete(() => {

										LeanTween.value(freeHintsObject, 0.95f, 1f, 0.1f)
											.setEase(LeanTweenType.easeInOutSine)
											.setOnUpdate((float val) => {
												freeHintsObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
											}).setOnComplete(() => {
												freeHintsObject.GetComponent<RectTransform>().localScale = Vector3.one;
											});

									});

							});

					});
			}
		}
	}

	public void hideFreeHintsButton(){
		// The flag is cleared at once, not when the tween ends, so the next check pops the button
		// in again.
		isFreeHintsButtonShown = false;
		LeanTween.value(freeHintsObject, 1f, 0f, 0.15f)
			.setEase(LeanTweenType.easeInSine)
			.setOnUpdate((float val) => {
				freeHintsObject.GetComponent<RectTransform>().localScale = Vector3.one * val;
			}).setOnComplete(() => {
				freeHintsObject.GetComponent<RectTransform>().localScale = Vector3.zero;
				freeHintsObject.SetActive(false);
			});
	}

	/// <summary>
	/// Logs the click, asks appController to show the hints object, then shrinks the free-hints
	/// button away.
	/// </summary>
	public void freeHintsButtonClicked(){
		Singleton<GAHelper>.instance.logEvent("Behaviour", "Click Free Hint 2", string.Empty, 0);
		appController.popHintsObject();
		hideFreeHintsButton();
	}

	/// <summary>
	/// showMsg and showMsg2 write to the two debug text fields, which didLoadHUD clears at each
	/// level load.
	/// </summary>
	public void showMsg(string msgStr){
		logText.text = msgStr;
	}

	public void showMsg2(string msgStr){
		timestampText.text = msgStr;
	}
}
