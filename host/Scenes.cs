// Unity's part: the three scenes, the prefabs and the animation clips the scripts expect, built in code.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Effect names are separated by single spaces. Persistent splits on ' ' and prefixes each name
	/// with "sfx_", keeping this order in sfxClips. So a name must contain no space, and a new
	/// effect shifts the index of every name after it.
	/// </summary>
	const string Sfx = "launch_extend launch_rotate launch_blink snake_tap snake_shrink snake_backward snake_forward tran_menu tran_in_game"
		+ " ui_pop_up_show ui_pop_up_hide gply_board_start gply_board_restart gply_board_end_scale gply_end_tick gply_end_arrow gply_end_buttons"
		+ " gply_end_eye_enable gply_end_eye_disable gply_free_hint_pop_up gply_free_hint_remind gply_hint_active gply_hint_snake_extend"
		+ " gply_hint_introduce gply_hint_introduce_gift gply_hint_reminder gply_speech_bubble_pop gply_lock_enable gply_lock_disable"
		+ " gply_step_on_mechanics gply_tutor_finger_show gply_tutor_finger_hide gply_world_complete gply_world_lock_show gply_world_lock_unlock";

	/// <summary>
	/// Each scene builder is registered under its scene name, and each prefab builder under the
	/// resource path the scripts load it by. The builders are handed over as delegates, not called
	/// here.
	/// </summary>
	public static void Register()
	{
		SceneManager.RegisterScene("LaunchScn", BuildLaunch);
		SceneManager.RegisterScene("GameScn", BuildGame);
		SceneManager.RegisterScene("FactoryScn", BuildFactory);
		Resources.RegisterPrefab("Prefabs_Menu/WorldPage", WorldPagePrefab);
		Resources.RegisterPrefab("Prefabs_Menu/MenuLevelBtn", MenuLevelBtnPrefab);
		Resources.RegisterPrefab("Prefabs_Menu/LevelButton", () => { Toggle t = Tgl("LevelButton", null, 0, 0, null); Txt("Text", t.transform); return t.gameObject; });
		// CommonButton passes an empty label rather than null, so Btn still gives it a "Text"
		// child for callers to fill.
		Resources.RegisterPrefab("Prefabs_Menu/CommonButton", () => Btn("CommonButton", null, 0, 0, null, "").gameObject);
		Resources.RegisterPrefab("Prefabs_GameObject/GameTile", GameTilePrefab);
		Resources.RegisterPrefab("Prefabs_GameObject/GameSnake", GameSnakePrefab);
		Resources.RegisterPrefab("Prefabs_GameObject/SnakeBodyPart", BodyPartPrefab);
		Resources.RegisterPrefab("Prefabs_GameObject/CrossTileOverlay", CrossOverlayPrefab);
		Resources.RegisterPrefab("Prefabs_GameObject/Tile", TilePrefab);
		// The prototype's snake prefab carries a LineRenderer beside its Snake component.
		Resources.RegisterPrefab("Prefabs_GameObject/Snake", () => { GameObject go = Go("Snake"); go.AddComponent<LineRenderer>(); go.AddComponent<Snake>(); return go; });
		Resources.RegisterPrefab("Prefabs_GameObject/GameEndCanvas", () => { GameObject go = Go("GameEndCanvas"); Txt("GameEndText", go.transform); return go; });
	}

	/// <summary>
	/// Launch scene: the shared services, a canvas holding the title text, and a
	/// LaunchAppController whose one clip drives the intro.
	/// </summary>
	public static void BuildLaunch()
	{
		Persistent();
		Transform canvas = MakeCanvas("Canvas", null);
		LaunchAppController launch = Go("LaunchAppController").AddComponent<LaunchAppController>();
		launch.titleText = Txt("Title", canvas, 0, 300);
		// One clip of length 2.5. Its three sound events fire at 0.5, 1 and 1.6, and
		// loadMainGameScene fires at 2.5, the clip's last instant, so the scene change comes after
		// every sound.
		launch.animator = Anim(launch.gameObject, "LaunchApp 2.5 playSfxSnakeExtend@0.5 playSfxSnakeShake@1 playSfxSnakeBlink@1.6 loadMainGameScene@2.5");
	}

	// LocaleHelper and SoundController come from the launch scene and stay; a test that builds GameScn alone gets them here.
	static void Persistent()
	{
		// Returns as soon as LocaleHelper.instance holds an object. Building the game scene after
		// the launch scene therefore adds no second LocaleHelper or SoundController.
		if (LocaleHelper.instance) return;
		Go("LocaleHelper").AddComponent<LocaleHelper>().isPersistant = true;
		SoundController sound = Go("SoundController").AddComponent<SoundController>();
		sound.isPersistant = true;
		// Two AudioSources on the same object, one stored in audioSource and one in
		// sfxAudioSource.
		sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
		sound.sfxAudioSource = sound.gameObject.AddComponent<AudioSource>();
		// Music and effect clips are empty AudioClips told apart only by their names.
		sound.menuClip = new AudioClip { name = "bgm_menu" };
		sound.inGameClip = new AudioClip { name = "bgm_in_game" };
		// For example, "launch_extend" becomes the clip "sfx_launch_extend" at index 0, and
		// "gply_world_lock_unlock" becomes the last entry.
		sound.sfxClips = Sfx.Split(' ').Select(n => new AudioClip { name = "sfx_" + n }).ToArray();
	}

	// GameManager comes first: its Start (first launch progress) must run before the other Starts.
	public static void BuildGame()
	{
		// Persistent runs before anything else, so the services exist before any game-scene object
		// is made.
		Persistent();
		Go("GameManager").AddComponent<GameManager>();
		Go("LevelManager").AddComponent<LevelManager>();
		Go("TimerManager").AddComponent<TimerManager>();
		GameObject ga = Go("GAHelper");
		ga.AddComponent<GAHelper>().googleAnalytics = ga.AddComponent<GoogleAnalyticsV4>();
		AppController app = Go("AppController").AddComponent<AppController>();
		app.gameObject.AddComponent<AdsHelper>();
		Go("IAPManager").AddComponent<MyIAPManager>();
		MainCamera().AddComponent<CameraScript>();
		Transform canvas = MakeCanvas("Canvas", null);
		// Menu and GamePlay go onto the shared canvas. GamePlay returns the HUD that Popups needs
		// for its links, so GamePlay must run before Popups.
		Menu(app, canvas);
		GameHUD hud = GamePlay(app, canvas);
		Popups(app, canvas, hud);
		WorldsViews(app, canvas);
		// The editor menu and the level editor make their own root objects and canvases instead of
		// using the shared one.
		EditorMenu(app);
		LevelEditor(app);
	}

	// The prototype board alone: the level package, the camera and LevelFactory with its map label and Restart (its Start opens map 1).
	public static void BuildFactory()
	{
		// There is no Persistent call here, so this scene has no LocaleHelper or SoundController
		// unless another scene already made them.
		Go("LevelManager").AddComponent<LevelManager>();
		MainCamera();
		LevelFactory factory = Go("LevelFactory").AddComponent<LevelFactory>();
		// The tile and snake lists are created empty rather than left null.
		factory.boardTiles = new List<Tile>();
		factory.snakes = new List<Snake>();
		// This canvas is a child of the factory object, so its (375, 667) offset is measured from
		// the factory's position.
		Transform fc = MakeCanvas("Canvas", factory.transform);
		factory.canvasObject = fc.gameObject;
		factory.mapDescObject = Txt("FactoryMapDesc", fc, 0, 1150).gameObject;
		// Restart sits on the same row as the map label, 600 to its right.
		Btn("FactoryRestart", fc, 600, 1150, factory.restartButtonClicked, "Restart");
	}

	static GameObject MainCamera()
	{
		GameObject cam = Go("Main Camera");
		cam.tag = "MainCamera";
		// At z = -10 the camera looks toward the z = 0 plane, where Go places every object.
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		return cam;
	}

	static void Menu(AppController app, Transform canvas)
	{
		GameObject menu = Go("GameMenu", canvas);
		app.gameMenuObject = menu;
		// These three clips carry no events, so the menu gets no Parts component.
		Anim(menu, "GameMenuToPlayView 0.4|GameMenuFromPlayView 0.4|GameMenuInstantPlayView 0.1");
		GameObject scroll = Go("MenuScroll", menu.transform);
		Size(scroll, 1500, 2668);
		ScrollSnapRect snap = scroll.AddComponent<ScrollSnapRect>();
		MenuContentScript content = Go("MenuContent", scroll.transform).AddComponent<MenuContentScript>();
		// The chained assignment makes the scroll rect's content and the script's content panel
		// the same RectTransform.
		snap.content = content.contentPanel = (RectTransform)content.transform;
		content.scrollRect = snap;
		content.devPagePrefab = Resources.Prefab(() => {
			GameObject page = Page("DevPage");
			string[] names = { "EditorButton", "ResetButton", "MaxProgressBtn", "ConfirmProgressBtn", "ExBtn1" };
			// The dev page's five buttons get no click listeners here. They are stacked at y = 600
			// - i * 250: 600, 350, 100, -150 and -400.
			for (int i = 0; i < names.Length; i++) Btn(names[i], page.transform, 0, 600 - i * 250, null, names[i]);
			return page;
		});
		content.settingPagePrefab = Resources.Prefab(SettingPagePrefab);
		content.shopPagePrefab = Resources.Prefab(ShopPagePrefab);
		content.comingSoonPagePrefab = Resources.Prefab(() => {
			GameObject page = Page("ComingSoonPage");
			ComingSoonPageScript s = page.AddComponent<ComingSoonPageScript>();
			s.comingSoonDesc = Txt("ComingSoonText", page.transform, 0, 300);
			s.moreGameObject = Img("MoreGamesIcon", page.transform, 0, -200).gameObject;
			// MoreGamesButton is made with no label, so the "Text" child added here is its only
			// text and is the one kept in moreGamesText.
			s.moreGamesText = Txt("Text", Btn("MoreGamesButton", page.transform, 0, -500, s.moreGamesClicked).transform);
			return page;
		});
		app.menuContentCS = content;
		Btn("TapToStartButton", menu.transform, 0, -1200, content.tapToStartClicked, "Tap to start");
	}

	static GameHUD GamePlay(AppController app, Transform canvas)
	{
		// The play view starts inactive. Its third clip fires hide at 0.4, its own length, with no
		// ':' argument, so that event's string parameter is null.
		GameObject view = Go("GamePlayView", canvas, 0, 0, false);
		app.gamePlayObject = view;
		GamePlayScript play = view.AddComponent<GamePlayScript>();
		Anim(view, "GamePlayViewFromMenu 0.5|GamePlayViewShow 0.5|GamePlayViewToMenu 0.4 hide@0.4");
		play.boardTiles = new List<GameTile>();
		play.snakes = new List<GameSnake>();
		play.baseBackground = Img("BaseBackground", view.transform);
		play.background = Img("Background", view.transform);
		Transform panel = Go("Panel", view.transform).transform;
		// BoardHolder gets a CanvasGroup but is stored in no field; GameTopDraw is stored as
		// canvasObject and gets its own CanvasGroup.
		Go("BoardHolder", panel).AddComponent<CanvasGroup>();
		play.canvasObject = Go("GameTopDraw", panel);
		play.canvasObject.AddComponent<CanvasGroup>();
		play.restartLoadCoverImage = Img("RestartLoadCover", view.transform);
		play.tutorialCS = Go("Tutorial", view.transform).AddComponent<TutorialScript>();
		play.tutorialCS.fingerObject = Img("Finger", play.tutorialCS.transform).gameObject;
		play.tutorialCS.mainTextObject = Txt("TutorialText", play.tutorialCS.transform).gameObject;

		// The HUD and the play script are linked both ways, through play.gameHUD and
		// hud.gamePlayScript.
		GameHUD hud = Go("HUD", view.transform).AddComponent<GameHUD>();
		hud.gameObject.AddComponent<CanvasGroup>();
		Transform h = hud.transform;
		play.gameHUD = hud;
		hud.gamePlayScript = play;
		hud.mapDescLbl = Txt("MapDesc", h);
		hud.hintBtn = Btn("HintButton", h, 0, 0, hud.hintButtonClicked);
		// HintsButtonScript sits on the hint button itself, but its images, count text and
		// animator sit on the Holder child. So the hint clips act on the holder, not on the
		// button.
		HintsButtonScript hint = hud.hintBtn.gameObject.AddComponent<HintsButtonScript>();
		GameObject holder = Go("Holder", hud.hintBtn.transform);
		hint.btnHolder = (RectTransform)holder.transform;
		hint.holderGroup = holder.AddComponent<CanvasGroup>();
		hint.btnImage = Img("BtnImage", holder.transform);
		hint.useHintImage = Img("UseHintImage", holder.transform);
		// The hint count sits 70 right of and 70 above the holder's centre.
		hint.hintCountText = Txt("HintCount", holder.transform, 70, 70);
		hint.hintAnimator = Anim(holder, "HintBtnIdle 0.1|HintBtnUseHint 0.5|HintBtnFirstShow 1|HintBtnSuggestLight 0.8|HintBtnSuggestDark 0.8");
		hint.hintAnimator.runtimeAnimatorController.AddBoolTransition("isFirstShowFinish", true, "HintBtnIdle");
		// Restart and Menu call GamePlayScript handlers, while the hint and free-hints buttons
		// call the HUD's own handlers.
		hud.restartBtn = Btn("RestartButton", h, 0, 0, play.restartButtonClicked);
		Img("Image", hud.restartBtn.transform);
		hud.menuBtn = Btn("MenuButton", h, 0, 0, play.menuButtonClicked);
		Img("Image", hud.menuBtn.transform);
		hud.freeHintsBtn = Btn("FreeHintsButton", h, 550, -950, hud.freeHintsButtonClicked);
		hud.freeHintsObject = hud.freeHintsBtn.gameObject;
		FreeHintsButton free = hud.freeHintsObject.AddComponent<FreeHintsButton>();
		free.background = Img("Background", hud.freeHintsBtn.transform);
		free.freeHintLbl = Txt("Label", hud.freeHintsBtn.transform);
		hud.logText = Txt("LogText", h, 0, 1050);
		hud.timestampText = Txt("TimestampText", h, 0, 980);
		// The description popup starts inactive. A Button put straight on its root calls
		// dismissClicked, and the bubble and its text sit under the root.
		GameObject desc = Go("HintsDescPopup", h, -150, -900, false);
		hud.hintDescPopup = desc.AddComponent<HintsDescPopup>();
		desc.AddComponent<Button>().onClick.AddListener(hud.hintDescPopup.dismissClicked);
		hud.hintDescPopup.gameHUD = hud;
		hud.hintDescPopup.hintsDescBubble = Img("Bubble", desc.transform).gameObject;
		hud.hintDescPopup.hintsDescText = Txt("Text", hud.hintDescPopup.hintsDescBubble.transform);
		return hud;
	}

	static void Popups(AppController app, Transform canvas, GameHUD hud)
	{
		// The play script is read back through the HUD, using the link GamePlay set.
		GamePlayScript play = hud.gamePlayScript;
		// The first clip's show and hide events carry comma-separated paths such as
		// "Content/WatchButton", matching children built below. For example,
		// "hide:Content/NextButton,BoardViewButton@0" becomes one event named hide, with that
		// whole list as its string and time 0. Because show and hide appear, Anim also adds a
		// Parts component.
		LevelCompletedPopup done = Popup<LevelCompletedPopup>("LevelCompletedPopup", canvas,
			"LevelCompletedPop 1 show:Content,Content/WatchButton,Content/ReplayButton,Content/HomeButton@0 hide:Content/NextButton,BoardViewButton@0 playSFXTick@0.2 playSFXThreeBtnsShow@0.6 checkIsUnlockWorldNow@1"
			+ "|LevelCompletedPopNextLevel 0.4 show:Content/NextButton@0 playSFXArrow@0.2"
			+ "|LevelCompletedTutorialPop 0.8 show:Content@0 hide:Content/NextButton,Content/WatchButton,Content/ReplayButton,Content/HomeButton,BoardViewButton@0 playSFXTick@0.3"
			+ "|LevelCompletedTutorialDismiss 0.3 hide@0.3|LevelCompletedDismiss 0.3 hide@0.3|LevelCompletedSlideDown 0.4 hide@0.4"
			+ "|LevelCompletedFadeOut 0.3 hide:Content@0.3 show:BoardViewButton@0.3|LevelCompletedFadeIn 0.3 show:Content@0 hide:BoardViewButton@0");
		app.levelCompletedPopObject = done.gameObject;
		// Content holds every part except BoardViewButton. That lets LevelCompletedFadeOut hide
		// Content and show BoardViewButton at the same time, 0.3.
		Transform c = Go("Content", done.transform).transform;
		done.backgroundImage = Img("Background", c);
		done.mainDesc = Txt("MainDesc", c, 0, 700);
		done.tickObject = Go("Tick", c, 0, 350);
		done.tickImage = Img("TickImage", done.tickObject.transform);
		done.praiseText = Txt("PraiseText", c, 0, 100);
		done.continueObject = Btn("NextButton", c, 0, -250, done.nextLevelBtnClicked).gameObject;
		done.nextCircleImage = Img("Circle", done.continueObject.transform);
		done.nextArrowImage = Img("Arrow", done.continueObject.transform);
		done.watchObject = Btn("WatchButton", c, -400, -800, done.showBoardViewClicked).gameObject;
		done.watchImage = Img("Image", done.watchObject.transform);
		done.restartObject = Btn("ReplayButton", c, 0, -800, done.restartBtnClicked).gameObject;
		done.restartImage = Img("Image", done.restartObject.transform);
		// HomeButton gets two listeners. UnityEvent calls them in the order added, so the play
		// script's handler runs before the popup's menuBtnClicked.
		Button home = Btn("HomeButton", c, 400, -800, play.levelCompletedMenuButtonClicked);
		home.onClick.AddListener(done.menuBtnClicked);
		done.menuObject = home.gameObject;
		done.menuImage = Img("Image", done.menuObject.transform);
		// The tutorial's next button shares NextButton's spot at (0, -250) and starts hidden.
		done.tutSpeedDismissButtonObject = Btn("TutNextButton", c, 0, -250, done.tutSpeedUpNextClicked).gameObject;
		done.tutSpeedDismissButtonObject.SetActive(false);
		// BoardViewButton is a direct child of the popup, outside Content, and starts hidden. Only
		// the clips' paths reach it, since no field holds it.
		Btn("BoardViewButton", done.transform, 0, 0, done.dismissBoardViewClicked).gameObject.SetActive(false);

		UnlockWorldPopup unlock = Popup<UnlockWorldPopup>("UnlockWorldPopup", canvas,
			"UnlockWorldPopup 1.2 playSfxShowPopup@0 playSfxUnlockWorldShow@0.3 playSfxUnlockWorldBreakLock@0.8|UnlockWorldPopupDismiss 0.3 playSfxHidePopup@0");
		app.unlockWorldPopObject = unlock.gameObject;
		Transform u = unlock.transform;
		// GetComponent finds an Animator here because Popup runs Anim before it adds the script.
		unlock.animator = unlock.GetComponent<Animator>();
		unlock.lvCompletedPop = done;
		// WorldText and UnlockedText share a row, 150 either side of centre.
		unlock.unlockWorldText = Txt("WorldText", u, -150, 500);
		unlock.unlockedText = Txt("UnlockedText", u, 150, 500);
		unlock.keyHoleImg = Img("KeyHole", u);
		unlock.lockHandImg = Img("LockHand", u, 0, 150);
		unlock.lockBodyImg = Img("LockBody", u);
		unlock.sparkImg = Img("Spark", u);
		unlock.playNowText = Txt("Text", Btn("PlayNowButton", u, -300, -600, unlock.clickPlayNow).transform);
		unlock.laterText = Txt("Text", Btn("LaterButton", u, 300, -600, unlock.clickBackNow).transform);

		WorldCompletedPopup world = Popup<WorldCompletedPopup>("WorldCompletedPopup", canvas, "WorldCompletedPopup 1 playSfxWorldCompleted@0.3|WorldCompletedPopupDismiss 0.3");
		app.worldCompletedPopObject = world.gameObject;
		world.animator = world.GetComponent<Animator>();
		world.background = Img("Background", world.transform);
		world.worldLbl = Txt("WorldLabel", world.transform, 0, 500);
		world.completedDesc = Txt("CompletedText", world.transform, 0, 350);
		world.tickBackground = Img("TickBackground", world.transform);
		world.tickImage = Img("Tick", world.tickBackground.transform);
		Btn("WorldCompletedOkButton", world.transform, 0, -600, world.dismissPopup, "OK");

		RatingPopup rating = Popup<RatingPopup>("RatingPopup", canvas, "RatingPopup 0.5 playSfxShowPopup@0|RatingPopupDismiss 0.3 playSfxHidePopup@0");
		app.ratingPopObject = rating.gameObject;
		rating.animator = rating.GetComponent<Animator>();
		rating.titleText = Txt("Title", rating.transform, 0, 700);
		rating.rateDesc = Txt("Desc", rating.transform, 0, 300);
		Button rate = Btn("RateButton", rating.transform, 0, -300, rating.rateUsNow);
		rating.rateBtnText1 = Txt("Text", rate.transform);
		rating.rateBtnText2 = Txt("SubText", rate.transform, 0, -80);
		Btn("RateLaterButton", rating.transform, 0, -700, rating.dismissPopup, "Later");

		// This popup has the same parts as the shop page, but the buttons have Pop-prefixed names,
		// rows sit at other heights, and a close button sits at the top right.
		NoMoreHintsPopup shop = Popup<NoMoreHintsPopup>("NoMoreHintsPopup", canvas, "ShopPopup 0.5 playSfxShowPopup@0|ShopPopupDismiss 0.3 playSfxHidePopup@0");
		app.hintsPopObject = shop.gameObject;
		Transform s = shop.transform;
		shop.animator = shop.GetComponent<Animator>();
		shop.gameHUD = hud;
		shop.videoText = Txt("VideoText", s, 0, 663);
		shop.freeHintDesc = Txt("FreeHintDesc", s, -300, 300);
		shop.freeVideoAdsObject = Go("FreeVideoAds", s, 0, 455);
		shop.freeVideoAdsButtonHolder = Btn("PopFreeVideoButton", shop.freeVideoAdsObject.transform, 0, 0, shop.rewardsVideoButtonClicked).gameObject;
		shop.freeHintsNoText = Txt("FreeHintsNo", shop.freeVideoAdsButtonHolder.transform);
		shop.videoAdsCountingObject = Go("VideoAdsCounting", s, 0, 455);
		shop.freeVideoAdsCountText = Txt("CountText", shop.videoAdsCountingObject.transform);
		shop.hintsPackAPriceText = Txt("Price", Btn("PopPackAButton", s, -300, -200, shop.getHintButton1Clicked, "10 Hints").transform, 0, -80);
		shop.hintsPackBPriceText = Txt("Price", Btn("PopPackBButton", s, 300, -200, shop.getHintButton2Clicked, "50 Hints").transform, 0, -80);
		Btn("PopCloseButton", s, 600, 1100, shop.dismissPopup, "X");

		// Neither clip has events, so this popup's animation triggers no sound calls and no Parts
		// component.
		GetHintsPopup gift = Popup<GetHintsPopup>("GetHintsPopup", canvas, "GetHintsBouncePopup 0.5|GetHintsPopupRev 0.3");
		app.getHintsPopObject = gift.gameObject;
		gift.gameHUD = hud;
		gift.addHintNoText = Txt("AddHintNo", gift.transform, 0, 400);
		gift.hintText = Txt("HintText", gift.transform, 0, 250);
		gift.littleGiftDesc = Txt("GiftText", gift.transform, 0, 600);
		Btn("GetHintsOkButton", gift.transform, 0, -400, gift.dismissClicked, "OK");
	}

	/// <summary>
	/// Three editor views, all inactive at first. Each has a Back button at (-600, 1250) wired to
	/// the app's one shared back handler.
	/// </summary>
	static void WorldsViews(AppController app, Transform canvas)
	{
		WorldsEditViewScript edit = Go("WorldsEditView", canvas, 0, 0, false).AddComponent<WorldsEditViewScript>();
		app.editorWorldsEditViewObject = edit.gameObject;
		Transform e = edit.transform;
		edit.scrollContentObject = Go("EditMapList", e, 0, -200);
		edit.addModeToggle = Tgl("AddModeToggle", e, -450, 1100, edit.addModeChecked).gameObject;
		edit.removeModeToggle = Tgl("RemoveModeToggle", e, -150, 1100, edit.removeModeChecked).gameObject;
		edit.actionButton = Btn("ActionButton", e, 200, 1100, edit.actionButtonEvent, "").gameObject;
		Btn("InsertModeButton", e, 550, 1100, edit.insertButtonClicked, "Insert");
		edit.worldInputObject = Field("EditWorldInput", e, 0, 950).gameObject;
		// onEndEdit fires once, when editing ends, so the world number is handled after entry
		// rather than on every keystroke.
		edit.worldInputObject.GetComponent<InputField>().onEndEdit.AddListener(edit.inputNewWorldNo);
		Btn("EditPrevWorld", e, -350, 950, edit.prevWorldChecked, "<");
		Btn("EditNextWorld", e, 350, 950, edit.nextWorldChecked, ">");
		Btn("WorldsEditBack", e, -600, 1250, app.backButtonClicked, "Back");

		WorldsViewScript view = Go("WorldsView", canvas, 0, 0, false).AddComponent<WorldsViewScript>();
		app.editorWorldsViewObject = view.gameObject;
		Transform v = view.transform;
		view.scrollContentObject = Go("WorldMapList", v, 0, -200);
		view.worldInputTextObject = Field("WorldInput", v, 0, 1100).gameObject;
		view.worldInputTextObject.GetComponent<InputField>().onEndEdit.AddListener(view.inputNewWorldNo);
		view.prevWorldToggle = Btn("PrevWorld", v, -350, 1100, view.prevWorldChecked, "<").gameObject;
		view.nextWorldToggle = Btn("NextWorld", v, 350, 1100, view.nextWorldChecked, ">").gameObject;
		Btn("WorldsBack", v, -600, 1250, app.backButtonClicked, "Back");

		FtpView ftp = Go("FtpView", canvas, 0, 0, false).AddComponent<FtpView>();
		app.ftpViewObject = ftp.gameObject;
		Transform f = ftp.transform;
		ftp.curVersionLblObject = Txt("CurrentVersion", f, 0, 1100).gameObject;
		ftp.onlineVersionLblObject = Txt("OnlineVersion", f, 0, 1000).gameObject;
		ftp.downloadScrollContent = Go("DownloadList", f, 0, -200);
		Btn("UploadButton", f, -300, 850, ftp.uploadNewVersionToServer, "Upload");
		Btn("DownloadLatestButton", f, 300, 850, ftp.downloadNewVersionToServer, "Download latest");
		Btn("FtpBack", f, -600, 1250, app.backButtonClicked, "Back");
	}

	// MainMenu is found by AppController at "Canvas/Panel" under the editor menu view.
	static void EditorMenu(AppController app)
	{
		// The editor menu root sits at the scene root, outside the shared canvas, with its own
		// canvas under it.
		app.editorMenuObject = Go("EditorMenuView", null, 0, 0, false);
		Transform p = Go("Panel", MakeCanvas("Canvas", app.editorMenuObject.transform)).transform;
		MainMenu main = p.gameObject.AddComponent<MainMenu>();
		main.scrollContentObject = Go("LevelList", p, 0, -300);
		Button mode = Btn("ModeButton", p, -450, 1150, null, "Play Mode");
		// MenuModeButton is added to the mode button itself, and its changeMode becomes the click
		// listener in the same expression.
		mode.onClick.AddListener(mode.gameObject.AddComponent<MenuModeButton>().changeMode);
		// Unlike the worlds views, these fields use onValueChanged, which passes the text on every
		// edit. The new-level field itself is kept in no field.
		Field("NewLevelField", p, -450, 1000).onValueChanged.AddListener(main.inputNewLevelNo);
		Btn("NewLevelButton", p, -150, 1000, main.createNewLevelNow, "New level");
		main.removeTextFieldObject = Field("RemoveLevelField", p, 150, 1000).gameObject;
		main.removeTextFieldObject.GetComponent<InputField>().onValueChanged.AddListener(main.inputRemoveLevelNo);
		Btn("RemoveLevelButton", p, 450, 1000, main.removeLevelClicked, "Remove level");
		Btn("WorldsEditButton", p, -450, 850, app.showWorldsEditView, "Worlds edit");
		Btn("WorldsViewButton", p, -150, 850, app.showWorldsView, "Worlds");
		Btn("FtpButton", p, 150, 850, app.showFTPView, "FTP");
		Btn("EditorBack", p, -600, 1250, app.backButtonClicked, "Back");
		DataCheckerPopScript check = Go("DataChecker", p, 0, -1000).AddComponent<DataCheckerPopScript>();
		check.titleText = Txt("Title", check.transform, -300, 0, "Level data checker");
		check.progressText = Txt("Progress", check.transform, 0, -100);
		check.resultText = Txt("Result", check.transform, 0, -200);
		check.startBtn = Btn("DataCheckButton", check.transform, 400, 0, check.startButtonClicked, "Check");
		// The checker's board holder is an empty RectTransform under the checker, stored for its
		// script.
		check.boardHolder = (RectTransform)Go("CheckBoard", check.transform).transform;
	}

	static void LevelEditor(AppController app)
	{
		// The level editor root is inactive, outside the shared canvas, and has a canvas of its
		// own.
		LevelEditorScript editor = Go("LevelEditorView", null, 0, 0, false).AddComponent<LevelEditorScript>();
		app.editorLevelObject = editor.gameObject;
		Transform c = MakeCanvas("Canvas", editor.transform);
		editor.colField = Field("ColField", c, -450, 1150);
		editor.colField.onValueChanged.AddListener(editor.colValueChanged);
		editor.rowField = Field("RowField", c, -150, 1150);
		editor.rowField.onValueChanged.AddListener(editor.rowValueChanged);
		editor.editingMapLblObject = Txt("EditingMap", c, 150, 1150).gameObject;
		editor.selectionLblObject = Txt("Selection", c, 450, 1150).gameObject;
		// Back and Save get no listeners here; they are only stored in backBtn and saveBtn.
		editor.backBtn = Btn("EditorLevelBack", c, -600, 1250, null, "Back");
		editor.saveBtn = Btn("SaveButton", c, 600, 1250, null, "Save");
		string[] ids = { "A", "B", "C", "D", "E", "F" };
		string[] mechs = { "Empty", "Anchor", "ArrowUp", "ArrowDown", "ArrowLeft", "ArrowRight", "Key", "Lock", "Cross", "Box" };
		// The letter is copied into id each pass because a lambda would otherwise capture the
		// single loop variable i and read its final value, 6, past the array's end. Positions run
		// from x = -625 for A to 625 for F.
		for (int i = 0; i < ids.Length; i++) { string id = ids[i]; Btn("Snake_" + id, c, -625 + i * 250, -850, () => editor.selectSnakeWithString(id), id); }
		// Ten mechanic buttons in rows of five: x = -600 + (i % 5) * 300 and y = -1000 - (i / 5) *
		// 130, using integer division. For example, "Lock" at i = 7 lands at (0, -1130).
		for (int i = 0; i < mechs.Length; i++) { string m = mechs[i]; Btn("Mech_" + m, c, -600 + i % 5 * 300, -1000 - i / 5 * 130, () => editor.selectMechanicWithString(m), m); }
		// The plus and minus buttons pass 1 and -1 to the same handler.
		Btn("MechPlus", c, 450, 1000, () => editor.mechanicButtonClicked(1), "+");
		Btn("MechMinus", c, 600, 1000, () => editor.mechanicButtonClicked(-1), "-");
		// CaptureButton is an Image carrying a DoubleClickButton, not a Button, and its
		// activiateObject is the editor root.
		Img("CaptureButton", c, 450, -1250).gameObject.AddComponent<DoubleClickButton>().activiateObject = editor.gameObject;
	}

	static GameObject WorldPagePrefab()
	{
		GameObject page = Page("WorldPage");
		WorldMenuScript world = page.AddComponent<WorldMenuScript>();
		world.bgImage = Img("Background", page.transform);
		world.worldLbl = Txt("WorldLabel", page.transform, 0, 1150);
		world.scrollContentObject = Go("LevelGrid", page.transform, 0, -300);
		WorldPageLockCoverScript cover = Go("LockCover", page.transform).AddComponent<WorldPageLockCoverScript>();
		world.worldLockCoverObject = cover.gameObject;
		// The lock cover's own Image is on its root, so it draws behind the hand, lock and tick
		// children.
		cover.lockCoverImage = cover.gameObject.AddComponent<Image>();
		cover.lockHand = Img("LockHand", cover.transform, 0, 150);
		cover.lockImage = Img("Lock", cover.transform);
		cover.needTickText = Txt("NeedTick", cover.transform, 0, -250);
		// The tick sits 50 right of the NeedTick text, on the same row.
		cover.tickImage = Img("Tick", cover.transform, 50, -250);
		return page;
	}

	static GameObject MenuLevelBtnPrefab()
	{
		// The label and listener are both null, so Btn adds no "Text" child; the one made below is
		// the button's only text.
		Button button = Btn("MenuLevelBtn", null, 0, 0, null);
		Size(button.gameObject, 260, 260);
		MenuLevelBtnScript s = button.gameObject.AddComponent<MenuLevelBtnScript>();
		// GetComponent returns the Image that Btn built the button on.
		s.bgImage = button.GetComponent<Image>();
		s.lvText = Txt("Text", button.transform);
		return button.gameObject;
	}

	static GameObject SettingPagePrefab()
	{
		GameObject page = Page("SettingPage");
		SettingPageScript s = page.AddComponent<SettingPageScript>();
		Transform t = page.transform;
		s.titleText = Txt("Title", t, 0, 1100);
		s.musicText = Txt("MusicLabel", t, -300, 600);
		// Both toggles and both language buttons get no listeners here and are only stored in
		// SettingPageScript.
		s.musicToggle = Tgl("MusicToggle", t, 300, 600, null);
		s.soundText = Txt("SoundLabel", t, -300, 400);
		s.soundToggle = Tgl("SoundToggle", t, 300, 400, null);
		s.languageText = Txt("LanguageLabel", t, 0, 100);
		s.englishButton = Btn("EnglishButton", t, -300, -100, null);
		s.englishText = Txt("Text", s.englishButton.transform);
		s.chineseButton = Btn("ChineseButton", t, 300, -100, null);
		s.chineseText = Txt("Text", s.chineseButton.transform);
		return page;
	}

	// ShopPageScript sets its labels only on a language change, so they start in English.
	static GameObject ShopPagePrefab()
	{
		GameObject page = Page("ShopPage");
		ShopPageScript s = page.AddComponent<ShopPageScript>();
		Transform t = page.transform;
		s.videoText = Txt("VideoText", t, 0, 794, "Next free hints in:");
		s.freeHintDesc = Txt("FreeHintDesc", t, -300, 300, "Free Hints");
		s.freeVideoAdsObject = Go("FreeVideoAds", t, 0, 571);
		// This layout mirrors NoMoreHintsPopup, but the rows sit at other heights.
		s.freeVideoAdsButtonHolder = Btn("FreeVideoButton", s.freeVideoAdsObject.transform, 0, 0, s.rewardsVideoButtonClicked).gameObject;
		s.freeHintsNoText = Txt("FreeHintsNo", s.freeVideoAdsButtonHolder.transform);
		s.videoAdsCountingObject = Go("VideoAdsCounting", t, 0, 571);
		s.freeVideoAdsCountText = Txt("CountText", s.videoAdsCountingObject.transform);
		s.hintsPackAPriceText = Txt("Price", Btn("PackAButton", t, -300, -100, s.getHintButton1Clicked, "10 Hints").transform, 0, -80);
		s.hintsPackBPriceText = Txt("Price", Btn("PackBButton", t, 300, -100, s.getHintButton2Clicked, "50 Hints").transform, 0, -80);
		// The remove-ads and restore buttons get no Btn label. Their "Text" and "Price" children
		// are added separately so each can be stored.
		Button removeAds = Btn("RemoveAdsButton", t, 0, -500, s.buyRemoveAds);
		s.removeAdsDesc = Txt("Text", removeAds.transform, 0, 0, "Remove Ads");
		s.removeAdsPriceText = Txt("Price", removeAds.transform, 0, -80);
		Button restore = Btn("RestoreButton", t, 0, -800, s.restoreIAP);
		s.restorePurchaseObject = restore.gameObject;
		s.restorePurchaseDesc = Txt("Text", restore.transform, 0, 0, "Restore Purchase");
		return page;
	}

	static GameObject GameTilePrefab()
	{
		GameObject go = Go("GameTile");
		GameTile tile = go.AddComponent<GameTile>();
		tile.tileImage = Img("TileBackground", go.transform);
		tile.textLabel = Txt("TileLabel", go.transform);
		tile.innerMechImage = Img("InnerMechImage", go.transform);
		tile.innerMechAniImage = Img("InnerMechAniImage", go.transform);
		tile.innerMechLabel = Txt("InnerMechLabel", go.transform);
		// Every Spr call makes a new sprite, so GameTile, GameSnake and CrossTileOverlay each hold
		// their own "arrow" or "cross" objects, which share only a name.
		tile.arrowSpt = Spr("arrow");
		tile.keySpt = Spr("key");
		tile.crossSpt = Spr("cross");
		tile.lockSpt = Spr("lock");
		tile.unlockSpt = Spr("unlock");
		return go;
	}

	// Eye and tail move to the board's top layer when the snake is made.
	static GameObject GameSnakePrefab()
	{
		GameObject go = Go("GameSnake");
		GameSnake snake = go.AddComponent<GameSnake>();
		// SnakeEye carries its script and base image on its root. The pupil, eye text and blink
		// object sit under it, and the blink object has its own one-clip animator.
		snake.snakeEye = Go("SnakeEye", go.transform);
		SnakeEyeScript eye = snake.snakeEye.AddComponent<SnakeEyeScript>();
		eye.eyeBaseImage = snake.snakeEye.AddComponent<Image>();
		eye.eyeImage = Img("EyeImage", eye.transform);
		eye.eyeText = Txt("EyeText", eye.transform);
		snake.snakeEyeImage = Img("Pupil", eye.transform);
		snake.snakeEyeBlinkCS = Go("Blink", eye.transform).AddComponent<SnakeEyeBlinkScript>();
		snake.snakeEyeBlinkCS.blinkImage = snake.snakeEyeBlinkCS.gameObject.AddComponent<Image>();
		snake.snakeEyeBlinkCS.animator = Anim(snake.snakeEyeBlinkCS.gameObject, "SnakeBlink 0.3");
		snake.snakeTail = Go("SnakeTail", go.transform);
		snake.snakeTail.AddComponent<Image>();
		snake.snakeTail.AddComponent<SnakeTailScript>();
		// The body prefab is the same BodyPartPrefab builder registered under
		// "Prefabs_GameObject/SnakeBodyPart".
		snake.bodyPrefab = Resources.Prefab(BodyPartPrefab);
		snake.arrowSpt = Spr("arrow");
		snake.keySpt = Spr("key");
		snake.crossSpt = Spr("cross");
		snake.crossFullSpt = Spr("cross_full");
		return go;
	}

	static GameObject BodyPartPrefab()
	{
		// The parentless root is itself the Image, and SnakeBodyPart gets that Image and its
		// RectTransform.
		Image image = Img("SnakeBodyPart", null);
		SnakeBodyPart part = image.gameObject.AddComponent<SnakeBodyPart>();
		part.snakeImage = image;
		part.rectTransform = image.rectTransform;
		return image.gameObject;
	}

	static GameObject CrossOverlayPrefab()
	{
		GameObject go = Go("CrossTileOverlay");
		CrossTileOverlay cross = go.AddComponent<CrossTileOverlay>();
		Transform t = go.transform;
		cross.mainBody = Img("MainBody", t);
		cross.cornerLT = Img("CornerLT", t);
		cross.cornerRT = Img("CornerRT", t);
		cross.cornerRB = Img("CornerRB", t);
		cross.cornerLB = Img("CornerLB", t);
		cross.edgeR = Img("EdgeR", t);
		cross.edgeD = Img("EdgeD", t);
		cross.crossSpt = Spr("cross");
		cross.crossFullSpt = Spr("cross_full");
		return go;
	}

	// The editor's and the prototype's tile: a world-space sprite with a collider and a label canvas.
	static GameObject TilePrefab()
	{
		GameObject go = Go("Tile");
		// The tile shows a sprite in world space, and the BoxCollider2D sits on the same object.
		go.AddComponent<SpriteRenderer>().sprite = Spr("tile");
		go.AddComponent<BoxCollider2D>();
		Tile tile = go.AddComponent<Tile>();
		GameObject labels = Go("TileCanvas", go.transform);
		tile.textLabel = Txt("TileLabel", labels.transform);
		tile.innerMechLabel = Txt("InnerMechLabel", labels.transform);
		return go;
	}

	// Helpers: every object has a RectTransform; (x, y) is its local position.
	static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		// Every object gets a RectTransform at creation, so Size and other casts of transform to
		// RectTransform always succeed.
		GameObject go = new GameObject(name, typeof(RectTransform));
		// SetParent with false keeps local values. localPosition is set after parenting, so x and
		// y are measured from the parent, or from the world when there is none.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		// Objects made inactive here stay hidden until a script activates them.
		go.SetActive(active);
		return go;
	}

	// A screen-space canvas: reference size 1500 x 2668 at half scale, centred on the 750 x 1334 screen.
	static Transform MakeCanvas(string name, Transform parent)
	{
		// With a parent, the (375, 667) offset is relative to that parent rather than the screen.
		GameObject go = Go(name, parent, 375, 667);
		go.AddComponent<Canvas>();
		go.transform.localScale = Vector3.one * 0.5f;
		Size(go, 1500, 2668);
		return go.transform;
	}

	static GameObject Page(string name)
	{
		GameObject page = Go(name);
		Size(page, 1500, 2668);
		return page;
	}

	static T Popup<T>(string name, Transform canvas, string clips) where T : MonoBehaviour
	{
		// The object is created inactive, and Anim adds the Animator before T is added. That order
		// lets scripts fetch the Animator with GetComponent.
		GameObject go = Go(name, canvas, 0, 0, false);
		Anim(go, clips);
		return go.AddComponent<T>();
	}

	static void Size(GameObject go, float w, float h) { ((RectTransform)go.transform).sizeDelta = new Vector2(w, h); }

	static Text Txt(string name, Transform parent, float x = 0, float y = 0, string text = "")
	{
		// Every label starts with the given text, empty by default, at font size 60.
		Text t = Go(name, parent, x, y).AddComponent<Text>();
		t.text = text;
		t.fontSize = 60;
		return t;
	}

	static Image Img(string name, Transform parent, float x = 0, float y = 0) { return Go(name, parent, x, y).AddComponent<Image>(); }

	static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick, string label = null)
	{
		// The Button sits on an Img object. A null label makes no child text, while an empty
		// string still makes an empty "Text" child.
		Button b = Img(name, parent, x, y).gameObject.AddComponent<Button>();
		if (onClick != null) b.onClick.AddListener(onClick);
		if (label != null) Txt("Text", b.transform, 0, 0, label);
		return b;
	}

	static Toggle Tgl(string name, Transform parent, float x, float y, UnityAction<bool> onChange)
	{
		GameObject go = Go(name, parent, x, y);
		// The Toggle sits on the root, with a "Background" image as its child.
		Img("Background", go.transform);
		Toggle t = go.AddComponent<Toggle>();
		if (onChange != null) t.onValueChanged.AddListener(onChange);
		return t;
	}

	static InputField Field(string name, Transform parent, float x, float y)
	{
		GameObject go = Go(name, parent, x, y);
		// The input field's object carries an Image of its own next to the InputField.
		go.AddComponent<Image>();
		return go.AddComponent<InputField>();
	}

	static Sprite Spr(string name)
	{
		// A blank 100 x 100 texture at 100 pixels per unit gives a sprite one world unit square,
		// pivoted at its centre.
		Sprite s = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100);
		s.name = name;
		return s;
	}

	// Clips "Name length event@time ..." separated by '|'; an event is "method" or "method:argument".
	static Animator Anim(GameObject go, string clips)
	{
		RuntimeAnimatorController controller = new RuntimeAnimatorController();
		// parts turns true if any event in any clip is named show or hide. It is read only after
		// all clips are parsed, so Parts is added at most once.
		bool parts = false;
		foreach (string clip in clips.Split('|'))
		{
			string[] words = clip.Split(' ');
			AnimationEvent[] events = words.Skip(2).Select(w => {
				// An event without '@' leaves at with one element, and at[1] throws. One with no
				// ':' gets a null string parameter.
				string[] at = w.Split('@'), call = at[0].Split(':');
				parts |= call[0] == "show" || call[0] == "hide";
				return new AnimationEvent { functionName = call[0], stringParameter = call.Length > 1 ? call[1] : null, time = F(at[1]) };
			}).ToArray();
			// words[1] is the clip length, so a clip given only a name throws there.
			controller.AddClip(words[0], F(words[1]), events);
		}
		if (parts) go.AddComponent<Parts>();
		Animator animator = go.AddComponent<Animator>();
		animator.runtimeAnimatorController = controller;
		return animator;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same where the locale uses a comma as decimal
	/// separator. Malformed text throws FormatException.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
