/*
 * Builds the level grid for the current world and keeps it in step with saved progress. On Start
 * it destroys any old buttons, creates 40 buttons from a prefab and lays them out in rows of four
 * inside the scroll content. It colors each button by comparing its level with the world's
 * progress. updateViews then shows or hides the lock cover and recolors the buttons, and clicking
 * a button opens the game view for that world and level if the level has been reached.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WorldMenuScript : MonoBehaviour
{

    public GameObject scrollContentObject;
    public Text worldLbl;
    public Image bgImage;
    public GameObject worldLockCoverObject;

    public AppController appController;
    WorldPageLockCoverScript lockCoverScript;
    /// <summary>
    /// Numbered from 1, and also cast to WorldType for palette lookups and the lock cover.
    /// </summary>
    public int currentWorldNo = 1;

    List<GameObject> btnObjects = new List<GameObject>();

    void Awake()
    {
        this.appController = GameObject.Find("AppController").GetComponent<AppController>();
        lockCoverScript = worldLockCoverObject.GetComponent<WorldPageLockCoverScript>();
    }

    // Use this for initialization
    void Start()
    {
        // refreshWorlds writes an unlocalized title, so languageChanged must run after it to
        // replace that title with the localized one.
        refreshWorlds();
        languageChanged();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void languageChanged()
    {
        worldLbl.text = LocaleHelper.instance.localeString("WORLD") + " " + this.currentWorldNo;
    }

    void refreshWorlds()
    {
        foreach (var obj in btnObjects)
        {
            Destroy(obj);
        }
        btnObjects.Clear();

        List<string> levelList = new List<string>();
        for (int i = 1; i <= 40; i++)
        {
            // Map numbers run on across worlds: world 2, level 1 gives map41.
            int mapNo = i + (this.currentWorldNo - 1) * 40;
            string mapKey = "map" + (mapNo);
            levelList.Add(mapKey);
        }

        if (levelList == null)
            return;

        worldLbl.text = "WORLD " + this.currentWorldNo;
        this.worldLbl.color = ColorPlatte.colorWithMenuWorldAndKey((WorldType)this.currentWorldNo, "WorldTitle");
        this.bgImage.color = ColorPlatte.colorWithMenuWorldAndKey((WorldType)this.currentWorldNo, "MenuBackground");

        //set scroll content height
        int numOfButtonPerRow = 4;
        int totalNumOfButton = levelList.Count;
        float buttonWidth = 288;
        float buttonHeight = 288;
        RectTransform contentRectTransform = scrollContentObject.GetComponent<RectTransform>();
        // With 40 buttons and 4 per row there are 10 rows: 240 + 288 × 10 = 3120 high, including
        // 120 of margin at the top and bottom.
        float contentHeight = 120 * 2 + buttonHeight * Mathf.Ceil(totalNumOfButton / numOfButtonPerRow);
        contentRectTransform.sizeDelta = new Vector2(0, contentHeight);

        //create each button
        var buttonLoad = Resources.Load("Prefabs_Menu/MenuLevelBtn");
        for (int index = 0; index < levelList.Count; index++)
        {

            string levelKey = levelList[index];
            int levelNo = int.Parse(levelKey.removeString("map"));
            // Turns the global map number back into a level within the world: map41 gives 1, and
            // map80 gives 80 % 40 = 0, which becomes 40.
            levelNo = levelNo % 40;
            if (levelNo == 0)
            {
                levelNo = 40;
            }

            GameObject buttonObject = (GameObject)Instantiate(buttonLoad);
            RectTransform buttonTransform = buttonObject.GetComponent<RectTransform>();
            Text labelText = buttonTransform.Find("Text").GetComponent<Text>();

            labelText.text = levelNo.ToString();

            buttonObject.name = "Btn_" + levelKey;

            // Columns are centered around zero and rows go down from the top. For index 5, column
            // 1 and row 1: x = 288 × (1 − 2) + 144 = −144 and y = 1560 − 144 − 50 − 288 = 1078.
            float buttonX = buttonWidth * (index % numOfButtonPerRow - numOfButtonPerRow / 2.0f) + 0.5f * buttonWidth;
            float buttonY = contentHeight / 2.0f - buttonHeight / 2.0f - 50 - Mathf.Floor(index / numOfButtonPerRow) * buttonHeight;
            buttonTransform.position = new Vector3(buttonX, buttonY, 0);

            // Passing false keeps the coordinates just set, so they act as the position inside the
            // scroll content.
            buttonTransform.SetParent(scrollContentObject.transform, false);

            Button buttonEle = buttonObject.GetComponent<Button>();
            // The lambda captures this iteration's button, so each listener reports its own
            // object.
            buttonEle.onClick.AddListener(() => levelButtonClicked(buttonObject));

            MenuLevelBtnScript scr = buttonObject.GetComponent<MenuLevelBtnScript>();
            scr.worldType = (WorldType)this.currentWorldNo;
            scr.levelNo = levelNo;

            int levelProgress = GameManager.instance.getWorldLevelProgress(this.currentWorldNo);
            if (levelNo > levelProgress)
            {
                scr.setLevelButtonState(MenuLevelBtnState.LevelDisable);
            }
            else if (levelNo == levelProgress)
            {
                scr.setLevelButtonState(MenuLevelBtnState.LevelActive);
            }
            else
            {
                scr.setLevelButtonState(MenuLevelBtnState.LevelCompleted);
            }

            btnObjects.Add(buttonObject);
        }

        updateViews();
    }

    public void updateViews()
    {
        bool isLock = false;

        // A world at or past the next world still to unlock is locked; earlier worlds are open.
        if (this.currentWorldNo >= (int)GameManager.instance.nextWorldToBeUnlock()) {
            isLock = true;
        }
       
        //update lockCover
        if (isLock) {
            this.worldLockCoverObject.SetActive(true);
            lockCoverScript.worldType = (WorldType)currentWorldNo;
            // The cover's views are set up only while this menu is active.
            if (this.gameObject.activeSelf)
            {
                lockCoverScript.setupViews();
            }
        }
        else {
            this.worldLockCoverObject.SetActive(false);
        }
        
        int maxLevelNo = 0;
        foreach (GameObject obj in btnObjects)
        {
            int levelProgress = GameManager.instance.getWorldLevelProgress(this.currentWorldNo);

            MenuLevelBtnScript scr = obj.GetComponent<MenuLevelBtnScript>();
            int levelNo = scr.levelNo;
            if (levelNo > levelProgress)
            {
                scr.setLevelButtonState(MenuLevelBtnState.LevelDisable);
            }
            else if (levelNo == levelProgress)
            {
                scr.setLevelButtonState(MenuLevelBtnState.LevelActive);
                // Only the button equal to the progress is recorded, so maxLevelNo stays 0 when
                // the progress matches no level.
                maxLevelNo = scr.levelNo;
            }
            else
            {
                scr.setLevelButtonState(MenuLevelBtnState.LevelCompleted);
            }
        }

        // When the current level is in rows six to ten (levels 21 to 40), the content is scrolled
        // to 920 so the level is in view.
        if(maxLevelNo > 20)
        {
            RectTransform contentRectTransform = scrollContentObject.GetComponent<RectTransform>();
            contentRectTransform.anchoredPosition = new Vector2(0, 920);
        }
        
    }

    public void updateTextAlignment()
    {
        if (this.gameObject.activeSelf)
        {          
            lockCoverScript.setupViews();
        }
    }

    public void levelButtonClicked(GameObject buttonObject)
    {
        MenuLevelBtnScript scr = buttonObject.GetComponent<MenuLevelBtnScript>();

        int levelNo = scr.levelNo;
        int levelProgress = GameManager.instance.getWorldLevelProgress(this.currentWorldNo);
        // A level past the progress only logs a message; the current and completed levels open the
        // game.
        if (levelNo > levelProgress)
        {
            Debug.Log("Please play previous level first!");
        }
        else
        {
            Debug.Log("play lv:" + levelNo);
            WorldType worldType = scr.worldType;
            int levelNoToPlay = scr.levelNo;
            this.appController.showGameView(worldType, levelNoToPlay);
        }
    }
}
