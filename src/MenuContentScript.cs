/*
 * Builds the paged main menu in Awake and keeps it in step with the scroll position. Pages are
 * instantiated as children in display order, and the world pages are kept in worldPages. Each
 * frame, Update compares the snapped page number with currentPage; on a change it records the
 * screen flow and last world with GameManager and activates only the world pages near the visible
 * one. Other methods pass language changes and progress refreshes to the pages, add a coming-soon
 * page when needed, and move the scroll rect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Page order is an optional dev page, then settings, shop, worlds 1 to 10, and a coming-soon page.
/// </summary>
public class MenuContentScript : MonoBehaviour {
    /// <summary>
    /// While false, the dev page is not built and firstWorldPageNo stays 2; setting it true adds
    /// the dev page first and shifts the world pages to start at 3.
    /// </summary>
    private bool isDevMode = false;
    private AppController appController;
    public ScrollSnapRect scrollRect;

    public RectTransform contentPanel;
    public GameObject devPagePrefab, settingPagePrefab, shopPagePrefab, comingSoonPagePrefab;
    private SettingPageScript settingPageCS;
    private ShopPageScript shopPageCS;
    private ComingSoonPageScript comingSoonCS;
    private List<WorldMenuScript> worldPages = new List<WorldMenuScript> ();

    /// <summary>
    /// -1 means no page has been seen yet; Update uses it to skip recording a screen flow for the
    /// first page reported.
    /// </summary>
    private int currentPage = -1;
    /// <summary>
    /// Index of the first world page among the children: after settings and shop, or after dev,
    /// settings and shop.
    /// </summary>
    private int firstWorldPageNo = 2;
	
	void Awake () {
        appController = GameObject.Find("AppController").GetComponent<AppController>();

        if (isDevMode) {
            firstWorldPageNo = 3;
        }
        // Runs in Awake, so the pages are already children of this object when Start methods run.
        setupAllPages ();
    }

	// Use this for initialization
	void Start () {
    }

    // Update is called once per frame
    void Update () {
        // Polled every frame; the work below runs only on frames where the snapped page differs
        // from the last one seen.
        int pageNo = scrollRect.getCurrentPgaeNo ();
        if (currentPage != pageNo) {
            bool needUpdateMenuWorld = true;
            if (currentPage == -1) {
                needUpdateMenuWorld = false;
            }
            currentPage = pageNo;

            // With firstWorldPageNo 2, page 2 gives index 0, which is world 1. Settings on page 0 gives
            // -2, and the coming-soon page after the last world gives worldPages.Count.
            int worldPageIndex = currentPage - firstWorldPageNo;
            if (needUpdateMenuWorld) {
                // Only pages holding a world record WorldMenu and the last world (worldPageIndex +
                // 1, level 1); the settings, shop and coming-soon pages record Other.
                if (worldPageIndex >= 0 && worldPageIndex < worldPages.Count) {
                    Debug.Log ("Menu worldPageIndex update");
                    int worldIndex = worldPageIndex + 1;
                    GameManager.instance.updateLastScreenFlow(LastScreenFlow.WorldMenu);
                    GameManager.instance.updateLastPlayedWorldLevel(worldIndex, 1);
                } else {
                    GameManager.instance.updateLastScreenFlow(LastScreenFlow.Other);
                }
            }

            // Keeps active only the worlds numbered worldPageIndex, +1 or +2, that is, the visible
            // world and its neighbours. On page 4 (index 2) worlds 2, 3 and 4 stay active; on the
            // shop page (index -1) only world 1; on settings (index -2) none. Pages that become
            // active refresh their text alignment.
            foreach (WorldMenuScript worldPage in worldPages) {
                GameObject pageObj = worldPage.gameObject;
                if(worldPage.currentWorldNo == (worldPageIndex + 1)){
                    if(pageObj.activeSelf == false){
                        pageObj.SetActive(true);
                        worldPage.updateTextAlignment();
                    }
                }else if(worldPage.currentWorldNo == worldPageIndex){
                    if(pageObj.activeSelf == false){
                        pageObj.SetActive(true);
                        worldPage.updateTextAlignment();
                    }
                }else if(worldPage.currentWorldNo == (worldPageIndex + 2)){
                    if(pageObj.activeSelf == false){
                        pageObj.SetActive(true);
                        worldPage.updateTextAlignment();
                    }
                }else{
                    if(pageObj.activeSelf == true){
                        pageObj.SetActive(false);
                    }
                }

            }
        }
	}

    void setupAllPages(){
        if(isDevMode){
            GameObject devPage = Instantiate(devPagePrefab);
            devPage.transform.SetParent (gameObject.transform, false);

            Button toEditorBtn = devPage.transform.Find("EditorButton").GetComponent<Button>();
            Button resetProgressBtn = devPage.transform.Find("ResetButton").GetComponent<Button>();
            Button MaxProgressBtn = devPage.transform.Find("MaxProgressBtn").GetComponent<Button>();
            Button confirmProgressBtn = devPage.transform.Find("ConfirmProgressBtn").GetComponent<Button>();

            toEditorBtn.onClick.AddListener (() => {
                appController.showEditorMenuView ();
            });

            resetProgressBtn.onClick.AddListener (() => {
                resetAllProgress ();
            });

            MaxProgressBtn.onClick.AddListener (() => {
                maxAllProgress ();
            });

            confirmProgressBtn.onClick.AddListener (() => {
                updateAllPagesViews ();
            });

            Button ratingBtn = devPage.transform.Find("ExBtn1").GetComponent<Button>();
            ratingBtn.onClick.AddListener (() => {
                TimerManager.instance.instantCountingCompleted();
                appController.popRatingObject ();
            });
        }

        // The order of the SetParent calls sets the sibling order, which is the page order:
        // settings, then shop, then the worlds.
        GameObject settingPage = Instantiate (settingPagePrefab);
        settingPage.transform.SetParent (gameObject.transform, false);

        GameObject shopPage = Instantiate (shopPagePrefab);
        shopPage.transform.SetParent (gameObject.transform, false);

        settingPageCS = settingPage.GetComponent<SettingPageScript> ();
        shopPageCS = shopPage.GetComponent<ShopPageScript> ();

        // Builds one page per WorldType value from World1 to World10, each from the WorldPage
        // prefab in Resources. Each page is named WORLD plus its number and stores that number in
        // currentWorldNo.
        for (int worldNo = (int)WorldType.World1; worldNo <= (int)WorldType.World10; worldNo++) {
            GameObject worldPageObj = (GameObject)Instantiate (Resources.Load ("Prefabs_Menu/WorldPage"));
            WorldMenuScript worldPageCS = worldPageObj.GetComponent<WorldMenuScript> ();
            worldPageCS.currentWorldNo = worldNo;

            worldPageObj.transform.SetParent (gameObject.transform, false);
            worldPageObj.name = "WORLD" + worldNo;
            worldPages.Add (worldPageCS);
            worldPageObj.SetActive (true);
        }
        // The coming-soon page is added only once World10 is completed; the null check keeps it to
        // one instance.
        if (GameManager.instance.isWorldCompleted (WorldType.World10)){
            if (comingSoonCS == null) {
                GameObject comingSoonPage = Instantiate (comingSoonPagePrefab);
                comingSoonPage.transform.SetParent (gameObject.transform, false);

                comingSoonCS = comingSoonPage.GetComponent<ComingSoonPageScript> ();
                comingSoonCS.languageChanged();
            }
        }
    }

    public void languageChanged(){
        settingPageCS.languageChanged ();
        shopPageCS.languageChanged ();
        foreach (WorldMenuScript worldPage in worldPages) {
            worldPage.languageChanged ();
        }

        if (comingSoonCS != null) {
            comingSoonCS.languageChanged();
        }
    }

    public void updateAllPagesViews(){
        foreach (WorldMenuScript worldPage in worldPages) {
            worldPage.updateViews ();
        }
    }

    public void backToMenuUpdate(){
        int lastPlayedWorld = GameManager.instance.lastPlayedWorld;
        foreach (WorldMenuScript worldPage in worldPages) {
            // Refreshes only the last played world and its direct neighbours: with last world 5,
            // worlds 4, 5 and 6 (diff 1, 0, 1) update and the rest keep their views.
            float diff = Mathf.Abs (worldPage.currentWorldNo - lastPlayedWorld);
            if (diff < 2) {
                worldPage.updateViews ();
            }
        }

        // Finishing World10 during play adds the coming-soon page here, after the worlds.
        if (GameManager.instance.isWorldCompleted (WorldType.World10)){
            if (comingSoonCS == null) {
                GameObject comingSoonPage = Instantiate (comingSoonPagePrefab);
                comingSoonPage.transform.SetParent (gameObject.transform, false);

                comingSoonCS = comingSoonPage.GetComponent<ComingSoonPageScript> ();
                comingSoonCS.languageChanged();

                // The page is added as a new child at this point, so the scroll rect is told to
                // reorder its pages to take it in.
                scrollRect.reorderAllPages ();
            }
        }
    }

    public void tapToStartClicked(){
        scrollToPage (firstWorldPageNo);
    }

    public void resetAllProgress(){
        GameManager.instance.resetAllProgress ();
        updateAllPagesViews ();
    }

    public void maxAllProgress(){
        GameManager.instance.maxAllProgress ();
        updateAllPagesViews ();
    }

    public void scrollToPage(int pageNo){
        Debug.Log ("main manu clicked");
        scrollRect.scrollToPage (pageNo);
    }

    public void setToWorld(WorldType worldType){
        int worldNo = (int)worldType;
        // Treats (int)worldType as a 1-based world number, like worldIndex in Update. A value of 3
        // with firstWorldPageNo 2 gives page 4.
        int pagePosition = worldNo + firstWorldPageNo - 1;
        if (currentPage != pagePosition) {
            scrollRect.scrollToPage (pagePosition, false);
        }
    }
}
