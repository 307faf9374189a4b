/*
 * Shows a hint-tutorial bubble each time the object is enabled. The bubble grows in and its text
 * fades in; six seconds later, or on a tap, the HUD is asked to dismiss it, and only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintsDescPopup : MonoBehaviour {
    public GameHUD gameHUD;

    public GameObject hintsDescBubble;
    public Text hintsDescText;
    private Color textColor;
    /// <summary>
    /// Starts true so dismissClicked does nothing until OnEnable arms it; it is set to false after
    /// each showing starts.
    /// </summary>
    private bool didClicked = true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnEnable(){
        hintsDescBubble.GetComponent<RectTransform> ().localScale = new Vector3 (1.0f, 0.0f, 1.0f);
        textColor = hintsDescText.color;
        textColor.a = 0.0f;
        hintsDescText.color = textColor;
        startAnimate ();
        didClicked = false;
    }

    /// <summary>
    /// Repeats the reset from OnEnable so it can also be called on its own. The sequence takes
    /// about 0.3 + 0.25 + 6 = 6.55 s before the automatic dismiss.
    /// </summary>
    public void startAnimate(){
        hintsDescBubble.GetComponent<RectTransform> ().localScale = new Vector3 (1.0f, 0.0f, 1.0f);
        textColor.a = 0.0f;
        hintsDescText.color = textColor;
        hintsDescText.text = LocaleHelper.instance.localeString("Use Hints to get some help when you get stuck!");
        LeanTween.scale (hintsDescBubble, Vector3.one, 0.30f).setEase (LeanTweenType.easeOutBack).setOnComplete (() => {
            LeanTween.textAlpha (hintsDescText.rectTransform, 1.0f, 0.25f).setOnComplete (() => {
                CommonUtils.performActionWithDelay(6.0f, () => {
                    dismissClicked();
                });
            }); 
        });
    }

    public void dismissClicked(){
        // The guard makes sure the tap and the delayed auto-dismiss call the HUD only once per
        // showing.
        if (!didClicked) {        
            didClicked = true;
            gameHUD.dismissHintsDescPopup ();
        }
    }
}
