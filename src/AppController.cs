/*
 * Drives screen navigation with a stack of full-screen view objects and a separate list of popups.
 * Forward navigation hides or animates out the current top and pushes the new view; back
 * navigation pops, re-activates the view beneath, and, on reaching the menu, restores its world,
 * music and the last-screen record in GameManager. On the first Update, startScreenFlow uses the
 * stored last screen flow either to resume a level or to place the menu on a world. Popups are
 * activated with entrance animations, configured, and removed through dismissTopPopupViewObject.
 * It also opens editor and FTP tool screens and passes language changes to the menu and gameplay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[SerializePrivateVariables]
public class AppController : MonoBehaviour {
	/// <summary>
	/// Replaced with a new client by connectFtpServer each time the FTP view opens.
	/// </summary>
	public ftp ftpClient = null;

	public GameObject editorMenuObject;

	public GameObject editorLevelObject;
	public GameObject editorWorldsEditViewObject;
	public GameObject editorWorldsViewObject;

	public GameObject ftpViewObject;

	public GameObject gamePlayObject;
	public GameObject gameMenuObject;
	public MenuContentScript menuContentCS;


	public GameObject hintsPopObject;
	public GameObject levelCompletedPopObject;
	public GameObject unlockWorldPopObject;
	public GameObject ratingPopObject;
	public GameObject worldCompletedPopObject;
	public GameObject getHintsPopObject;

	/// <summary>
	/// The menu is pushed first in Start and sits at the bottom; back navigation pops the top and
	/// then reads the entry beneath, so it needs at least two entries.
	/// </summary>
	private List<GameObject> viewControllerNavStack = new List<GameObject>();
	/// <summary>
	/// Popups are tracked apart from screens, so opening or closing one never changes the screen
	/// stack.
	/// </summary>
	private List<GameObject> viewPopupStack = new List<GameObject>();

	private bool backToWorldsView = false;

	/// <summary>
	/// False until the first Update, so startScreenFlow runs once, after Start has set up the stack
	/// and menu.
	/// </summary>
	bool isFirstUpdate;
	void Awake () {

	}

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;

		LeanTween.init (maxSimultaneousTweens: 500);

		viewControllerNavStack.Clear ();
		viewPopupStack.Clear ();
		
		// The menu is the stack's base entry.
		viewControllerNavStack.Add (gameMenuObject);
		gameMenuObject.SetActive (true);

		// Only single-touch input is used.
		Input.multiTouchEnabled = false;
	}

	void Update ()
	{
		// Bypass update
		if (!isFirstUpdate)
		{
			isFirstUpdate = true;
			startScreenFlow ();
		}
	}

    void OnDestroy()
    {

    }

	/// <summary>
	/// InGame resumes the last level; WorldMenu keeps the last played world unless a jump is
	/// needed; any other value shows the first world not yet completed.
	/// </summary>
	private void startScreenFlow() {
		switch (Singleton<GameManager>.instance.getLastScreenFlow())
        {
           case LastScreenFlow.InGame:
			{
					WorldType lWorldType = (WorldType)Singleton<GameManager>.instance.lastPlayedWorld;
					int lLevelNo = Singleton<GameManager>.instance.lastPlayedLevel;
				launchAppOnGameView (lWorldType, lLevelNo);
			}
			break;
		case LastScreenFlow.WorldMenu:
			{
					WorldType lWorldType = (WorldType)Singleton<GameManager>.instance.lastPlayedWorld;

				if (Singleton<GameManager>.instance.isWorldCompleted(lWorldType)) {
					bool allWorldsCompleted = true;
						// When any world is still unfinished, the menu jumps to the newest unlocked
						// world.
						for (WorldType aWorldType = WorldType.World1; aWorldType < WorldType.WorldMax; aWorldType++) {
							if (Singleton<GameManager> .instance.isWorldCompleted(aWorldType) == false) {
								allWorldsCompleted = false;
							}
						}

					// If every world is completed, the menu stays on the last played world.
					if (allWorldsCompleted == false) {
						lWorldType = getLatestWorldType ();
					}
				} else {
						int lWorldTypeIndex = (int)lWorldType;
						int lCurrentUnlockedIndex = (int)Singleton<GameManager>.instance.currentUnlockedWorld;

						// Example: last played index 3 with unlocked index 2 moves the menu to the
						// first world not yet completed.
						if (lWorldTypeIndex > lCurrentUnlockedIndex)
                        {
							lWorldType = getNearestNotCompletedWorldType();
						}
				}

				menuContentCS.setToWorld (lWorldType);
			}
			break;
		default:
			{
					WorldType lWorldType = getNearestNotCompletedWorldType();
				menuContentCS.setToWorld (lWorldType);
			}
			break;
        }
	}

	private WorldType getLatestWorldType() {
		return Singleton<GameManager>.instance.currentUnlockedWorld;
	}

	/// <summary>
	/// Returns the lowest world from World1 upward that is not completed, or World0 when all of
	/// them are.
	/// </summary>
	private WorldType getNearestNotCompletedWorldType() {
		WorldType lWorldType = WorldType.World0;
		for (WorldType aWorldType = WorldType.World1; aWorldType < WorldType.WorldMax; aWorldType++)
        {
			if (Singleton<GameManager>.instance.isWorldCompleted(aWorldType) == false)
            {
				lWorldType = aWorldType;
				break;
			}
		}

		return lWorldType;
	}

	public void backButtonClicked() {
		navBackToViewObject();
	}

	/// <summary>
	/// Pops like navBackToViewObject, but when the menu surfaces it is placed with
	/// WorldType.WorldMax rather than the last played world.
	/// </summary>
	public void goToComingSoon() {
		
		if (viewControllerNavStack.Count > 0) {
			int lViewControllerStackIndex = viewControllerNavStack.Count - 1;
			GameObject lTopViewObject = viewControllerNavStack[lViewControllerStackIndex];
			if (lTopViewObject == gamePlayObject)
            {
				gamePlayObject.GetComponent<Animator>().Play("GamePlayViewToMenu");
				// clearLevel waits for the slide-out animation to finish so the level stays
				// visible while it plays.
				gamePlayObject.GetComponent<Animator>().setOnCompleted("GamePlayViewToMenu", () =>
				{
					gamePlayObject.GetComponent<GamePlayScript>().clearLevel();
				});
			} else {
				lTopViewObject.SetActive(false);
			}
			viewControllerNavStack.Remove(lTopViewObject);
		}

		int lNewtopIndex = viewControllerNavStack.Count - 1;
		GameObject lNewTopViewObject = viewControllerNavStack[lNewtopIndex];
		lNewTopViewObject.SetActive(true);

		if (lNewTopViewObject == gameMenuObject)
        {
			Singleton<GameManager>.instance.updateLastScreenFlow(LastScreenFlow.WorldMenu);

			gameMenuObject.GetComponent<Animator>().Play("GameMenuFromPlayView");
			menuContentCS.backToMenuUpdate();

			Singleton<SoundController>.instance.playMenuBgm();
			Singleton<SoundController>.instance.playSfx("sfx_tran_menu");
			menuContentCS.setToWorld(WorldType.WorldMax);
		}
	}

	public void showEditorMenuView() {
		// Already on the stack (after a save): go back to it instead of pushing it again.
		if (viewControllerNavStack.Contains (editorMenuObject)) {
			while (viewControllerNavStack[viewControllerNavStack.Count - 1] != editorMenuObject) navBackToViewObject ();
		} else {
			navToViewObject (editorMenuObject);
		}

        // The layout is rebuilt each time, whether the view was pushed or returned to;
        // Transform.Find returns null if the Canvas/Panel path is absent, and the next line would
        // then throw.
        Transform lCanvasTransform = editorMenuObject.transform.Find("Canvas");
        Transform lPanelTransform = lCanvasTransform.transform.Find("Panel");
        MainMenu lMainMenu = lPanelTransform.GetComponent<MainMenu>();
        lMainMenu.createMenuLayout();
	}	

	/// <summary>
	/// Used when resuming into a level at launch: pushes the play view directly without
	/// navToViewObject, so no transition music or sound plays, and the menu jumps to its instant
	/// state.
	/// </summary>
	public void launchAppOnGameView(WorldType worldType, int levelNo) {
        Debug.Log("launchAppOnGameView");
		viewControllerNavStack.Add (gamePlayObject);
		gamePlayObject.SetActive (true);
		gameMenuObject.GetComponent<Animator>().Play("GameMenuInstantPlayView");

		gamePlayObject.GetComponent<GamePlayScript> ().createLevelNow (worldType, levelNo);
		Singleton<GameManager>.instance.updateLastScreenFlow(LastScreenFlow.InGame);
	}

	public void showGameView(WorldType worldType, int levelNo) {
		navToViewObject (gamePlayObject);
		gamePlayObject.GetComponent<GamePlayScript> ().createLevelFromMenu (worldType, levelNo);
		Singleton<GameManager>.instance.updateLastScreenFlow(LastScreenFlow.InGame);
	}

    /// <summary>
    /// Maps a 1-based flat level number at 40 levels per world; for example, 85 gives world index
    /// (84 / 40) + 1 = 3 and level 84 % 40 + 1 = 5. Unlike the other overload, it leaves the last
    /// screen flow unchanged.
    /// </summary>
    public void showGameView(int levelNo)
    {
        navToViewObject(gamePlayObject);
        gamePlayObject.GetComponent<GamePlayScript>().createLevelNow((WorldType)((levelNo - 1) / 40 + 1), (levelNo - 1) % 40 + 1);
    }

	public void showEditorView(int levelNo) {
		navToViewObject (editorLevelObject);
        editorLevelObject.GetComponent<LevelEditorScript>().showEditorWithLevelNo(levelNo);
	}

	/// <summary>
	/// Connects and prints the directory listing before the FTP view loads its own content.
	/// </summary>
	public void showFTPView() {
		navToViewObject (ftpViewObject);
		connectFtpServer ();
		FtpView lFtpViewScript = ftpViewObject.GetComponent<FtpView> ();
		lFtpViewScript.loadFtpServer ();
	}

	public void showWorldsEditView() {
        navToViewObject(editorWorldsEditViewObject);
		WorldsEditViewScript lScript = editorWorldsEditViewObject.GetComponent<WorldsEditViewScript> ();
		lScript.updateToggleStatus ();
	}

	public void showWorldsView() {
		navToViewObject(editorWorldsViewObject);
		WorldsViewScript lWorldsViewScript = editorWorldsViewObject.GetComponent<WorldsViewScript>();
		lWorldsViewScript.refreshWorlds();
	}

	/// <summary>
	/// Creates a new client on each call and prints each name the levels/ listing returns to the
	/// console.
	/// </summary>
	public void connectFtpServer () {
		ftpClient = new ftp ("ftp://ftp.example/Studio/Project/G0015%20Snakes/", "dev", "YOUR_FTP_PASSWORD");

		// show fast ListNames item into console.
		string[] directories = ftpClient.directoryListSimple("levels/");
		for (int i = 0; i < directories.Length; i++)
		{
			MonoBehaviour.print(directories[i]);
		}
	}

	public void loadLevelFiles () {
	}

	public void showGameMenu() {
	}

	#region core nav stack functions
	/// <summary>
	/// When the menu is on top it is animated out but left active and the in-game music starts, for
	/// any view pushed over it, editor views included; any other top is deactivated.
	/// </summary>
	private void navToViewObject(GameObject viewObject) {
		if (viewControllerNavStack.Count > 0) {
			int lViewControllerStackIndex = viewControllerNavStack.Count - 1;
			GameObject lTopViewObject = viewControllerNavStack[lViewControllerStackIndex];
			if (lTopViewObject == gameMenuObject)
            {
				gameMenuObject.GetComponent<Animator>().Play("GameMenuToPlayView");
				gameMenuObject.GetComponent<Animator>().setOnCompleted("GameMenuToPlayView", () =>
				{
					
				});

				Singleton<SoundController>.instance.playInGameBgm();
				Singleton<SoundController>.instance.playSfx("sfx_tran_in_game");
			} else {
				lTopViewObject.SetActive(false);
			}
		}

		// No duplicate check, so pushing a view that is already on the stack adds it twice.
		viewControllerNavStack.Add (viewObject);
		viewObject.SetActive (true);
	}

	private void navBackToViewObject() {
		if (viewControllerNavStack.Count > 0) {
			int lViewControllerStackIndex = viewControllerNavStack.Count - 1;
			GameObject lTopViewObject = viewControllerNavStack[lViewControllerStackIndex];
			if (lTopViewObject == gamePlayObject)
            {
				gamePlayObject.GetComponent<Animator>().Play("GamePlayViewToMenu");
				gamePlayObject.GetComponent<Animator>().setOnCompleted("GamePlayViewToMenu", () =>
				{
					gamePlayObject.GetComponent<GamePlayScript>().clearLevel();
				});
			} else {
				lTopViewObject.SetActive(false);
			}
			viewControllerNavStack.Remove(lTopViewObject);
		}

		int lNewtopIndex = viewControllerNavStack.Count - 1;
		GameObject lNewTopViewObject = viewControllerNavStack[lNewtopIndex];
		lNewTopViewObject.SetActive(true);

		if (lNewTopViewObject == gameMenuObject)
        {
			// The stored int is cast back to WorldType to place the menu on the last played world.
			int aWorldTypeIndex = Singleton<GameManager>.instance.lastPlayedWorld;
			menuContentCS.setToWorld((WorldType)aWorldTypeIndex);
			Singleton<GameManager>.instance.updateLastScreenFlow(LastScreenFlow.WorldMenu);

			gameMenuObject.GetComponent<Animator>().Play("GameMenuFromPlayView");
			menuContentCS.backToMenuUpdate();

			Singleton<SoundController>.instance.playMenuBgm();
			Singleton<SoundController>.instance.playSfx("sfx_tran_menu");
		}
	}
    #endregion

    #region popup stack functions
    /// <summary>
    /// Plays an entrance animation for the hints, unlock-world, world-completed and rating popups;
    /// the level-completed and get-hints popups are animated by their own callers.
    /// </summary>
    private void popupViewObject(GameObject viewObject) {
		viewPopupStack.Add (viewObject);
		viewObject.SetActive (true);

		if (viewObject == hintsPopObject)
        {
			hintsPopObject.GetComponent<Animator>().Play("ShopPopup");
		}
		else if (viewObject == unlockWorldPopObject)
        {
			unlockWorldPopObject.GetComponent<Animator>().Play("UnlockWorldPopup");
		}
        else if (viewObject == worldCompletedPopObject)
        {
			worldCompletedPopObject.GetComponent<Animator>().Play("WorldCompletedPopup");
		}
        else if (viewObject == ratingPopObject)
        {
			RatingPopup lScript = ratingPopObject.GetComponent<RatingPopup>();
			lScript.setupViews();

			ratingPopObject.GetComponent<Animator>().Play("RatingPopup");
		}
	}

    /// <summary>
    /// Does nothing when no popup is tracked; List.Remove ignores an object that is not in the
    /// list, and the level-completed popup leaves the list but stays active.
    /// </summary>
    public void dismissTopPopupViewObject(GameObject dismissObject) {
		if (viewPopupStack.Count > 0) {
			if (dismissObject == levelCompletedPopObject)
            {
				// levelCompletedPopObject stays active for the world completed popup
			}
            else
            {
				dismissObject.SetActive (false);
			}
			viewPopupStack.Remove(dismissObject);
		}
	}

    public void popHintsObject() {
		NoMoreHintsPopup lScript = hintsPopObject.GetComponent<NoMoreHintsPopup>();
		lScript.setupViews ();

		popupViewObject(hintsPopObject);
	}

	/// <summary>
	/// Refreshes the menu content before opening the popup, which the tutorial variant below does
	/// not do.
	/// </summary>
	public void popLevelCompletedObject(int worldIndex, int levelIndex) {
		menuContentCS.backToMenuUpdate();
		popupViewObject(levelCompletedPopObject);
		levelCompletedPopObject.GetComponent<LevelCompletedPopup>().startAnimate(worldIndex, levelIndex);
	}

    public void popTutorialLevelCompletedObject(int worldIndex, int levelIndex)
    {
        popupViewObject(levelCompletedPopObject);
        levelCompletedPopObject.GetComponent<LevelCompletedPopup>().startAnimateTutorialCompleted(worldIndex, levelIndex);
    }

    /// <summary>
    /// The popup is activated before it is configured, and setupViews runs before the responder is
    /// assigned.
    /// </summary>
    public void popUnlockWorldObject(WorldType unlockWorldType, MonoBehaviour responder) {
		popupViewObject(unlockWorldPopObject);

		UnlockWorldPopup lScript = unlockWorldPopObject.GetComponent<UnlockWorldPopup>();
		lScript.unlockWorldType = unlockWorldType;
		lScript.setupViews ();
		lScript.responder = responder;
	}

	public void popRatingObject(MonoBehaviour responder = null) {
			ratingPopObject.GetComponent<RatingPopup>().responder = responder;
			popupViewObject(ratingPopObject);
	}

	/// <summary>
	/// Configured before activation, the reverse of the unlock-world order.
	/// </summary>
	public void popWorldCompletedObject(WorldType worldType, MonoBehaviour responder) {
		worldCompletedPopObject.GetComponent<WorldCompletedPopup>().setupViews(worldType);
		worldCompletedPopObject.GetComponent<WorldCompletedPopup>().responder = responder;
		popupViewObject(worldCompletedPopObject);
	}

    public void showGetHintsPopup(int addValue, bool fromAds)
    {
		this.showGetHintsPopupWithMsg (addValue, String.Empty, fromAds);
    }

	public void showGetHintsPopup(int addValue) {
		this.showGetHintsPopupWithMsg (addValue, String.Empty, false);
	}

	/// <summary>
	/// Activates the popup, sets its count, message and ads flag, then starts its own animation and
	/// the bounce; both showGetHintsPopup overloads pass an empty message.
	/// </summary>
	public void showGetHintsPopupWithMsg(int addValue, String msgText, bool isFromAds) {
		popupViewObject(getHintsPopObject);

		GetHintsPopup lGetHintsPopup = getHintsPopObject.GetComponent<GetHintsPopup>();
		lGetHintsPopup.isAdsRewards = isFromAds;
		lGetHintsPopup.setGetHintNo (addValue);
		lGetHintsPopup.setGiftText (msgText);
		
		lGetHintsPopup.startAnimate ();

		getHintsPopObject.GetComponent<Animator> ().Play ("GetHintsBouncePopup");
	}
	#endregion
	
	#region lanuage 
	public void languageChanged() {
		menuContentCS.languageChanged();
		gamePlayObject.GetComponent<GamePlayScript>().languageChanged();
	}
	#endregion
}
