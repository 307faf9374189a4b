/*
 * Shows the popup that announces gained hints and fills in the count and gift message. When
 * dismissed, it plays its closing animation once. After the reverse animation ends, it tells the
 * HUD and the app controller so the popup is removed, and for ad rewards it then asks for
 * notification permission.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetHintsPopup : MonoBehaviour {

    public GameHUD gameHUD;
    public Text hintText;
    public Text addHintNoText;
    public Text littleGiftDesc;

    AppController appController;

    /// <summary>
    /// Starts true, so dismiss taps are ignored until startAnimate arms the popup. The first tap
    /// sets it back to true, so repeated taps cannot replay the closing animation.
    /// </summary>
    bool isDismissClicked = true;

    public bool isAdsRewards = false;
    void Awake() {
        this.appController = GameObject.Find("AppController").GetComponent<AppController>();
    }
    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void setGetHintNo(int addHintNo) {
        addHintNoText.text = "+" + addHintNo;
    }

    public void setGiftText(string msgText) {
        hintText.text = LocaleHelper.instance.localeString("Hints");
        littleGiftDesc.text = msgText;
    }

    public void startAnimate() {
        isDismissClicked = false;
        SoundController.instance.playSfx("sfx_gply_hint_introduce_gift");
    }

    public void dismissClicked() {
        if (isDismissClicked == false)
        {
            isDismissClicked = true;
            var anim = GetComponent<Animator>();
            anim.Play("GetHintsPopupRev");
            anim.setOnCompleted("GetHintsPopupRev", () =>
            {
                gameHUD.dismissGetHintPopup();
                appController.dismissTopPopupViewObject(gameObject);

                if (isAdsRewards)
                {
                    LocalNotificationManager.instance.RequestNotificationAuth();
                }
            });
        }
    }
}
