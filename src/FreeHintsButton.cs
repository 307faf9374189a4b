/*
 * Styles the free-hints label and background for a given world. The label gets localized text and
 * a font size and line spacing chosen by language, and both colors are looked up per world.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeHintsButton : MonoBehaviour {
    public Image background;
    public Text freeHintLbl;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

    public void setupViews(WorldType worldType){
        freeHintLbl.text = LocaleHelper.instance.localeString("Free Hints");
        // Only the exact language code "en" gets the larger font with tighter spacing; every other
        // code takes the else branch.
        if (LocaleHelper.instance.getCurrentLanguageString() == "en") {
            freeHintLbl.fontSize = 48;
            freeHintLbl.lineSpacing = 0.68f;
        } else { 
            freeHintLbl.fontSize = 40;
            freeHintLbl.lineSpacing = 0.85f;
        }

        background.color = ColorPlatte.colorWithMenuWorldAndKey (worldType, "FreeHintNoticeBack");
        freeHintLbl.color = ColorPlatte.colorWithMenuWorldAndKey (worldType, "FreeHintNoticeText");
    }
}
