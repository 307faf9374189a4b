/*
 * Fills the coming-soon menu page's texts in the current language and hides the more-games object.
 * A click on more games logs an analytics event and then opens a store search URL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ComingSoonPageScript : MonoBehaviour {

    public GameObject moreGameObject;
    public Text comingSoonDesc, moreGamesText;

	// Use this for initialization
	void Start () {
	}

    // Update is called once per frame
    void Update () {
	}

    /// <summary>
    /// Runs on every language refresh, so the more-games object is hidden again each time.
    /// </summary>
    public void languageChanged(){
        comingSoonDesc.text = LocaleHelper.instance.localeString ("Coming Soon");
        moreGamesText.text = LocaleHelper.instance.localeString ("More Games");

        moreGameObject.SetActive (false);
    }

    public void moreGamesClicked(){
        GAHelper.instance.logEvent ("Behaviour", "Click More Games", string.Empty, 0);
        Application.OpenURL("market://search?q=pub:example-games-studio");
    }

}
