/*
 * Announces that a world has been unlocked. setupViews saves progress 1 for that world, fills in
 * localized texts, colors the lock, and one frame later lines up the two title labels. Play Now
 * sends the LevelCompletedPopup to level 1 of the world, while Later tells the responder by
 * SendMessage so the completion chain can finish. Both buttons refresh the menu pages after the
 * dismiss animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UnlockWorldPopup : MonoBehaviour {
	public LevelCompletedPopup lvCompletedPop;
	private AppController appController;
	public Text unlockWorldText;
	public Text unlockedText;
	public Image keyHoleImg;
	public Image lockHandImg;
	public Image lockBodyImg;
	public Image sparkImg;

	public Text playNowText;
	public Text laterText;

	public WorldType unlockWorldType;

	public Animator animator;
	public MonoBehaviour responder;

	// Use this for initialization
	void Awake () {
		appController = GameObject.Find ("AppController").GetComponent<AppController>();
	}

	void Start() {
	}

	// Update is called once per frame
	void Update () {
	}

	public void setupViews() {
		// Progress is saved as soon as the popup is set up, so the world stays unlocked whichever
		// button the player presses.
		Singleton<GameManager>.instance.saveWorldLevelProgress ((int)unlockWorldType, 1);
		unlockWorldText.text = Singleton<LocaleHelper>.instance.localeString ("WORLD") + " " + (int)unlockWorldType;
		unlockedText.text = Singleton<LocaleHelper> .instance.localeString("Unlocked!");

		playNowText.text = Singleton<LocaleHelper> .instance.localeString("Play Now");
		laterText.text = Singleton<LocaleHelper> .instance.localeString("Later");

		keyHoleImg.color = ColorPlatte.colorWithMenuWorldAndKey (unlockWorldType, "UnlockKeyHole");
		lockHandImg.color = ColorPlatte.colorWithMenuWorldAndKey (unlockWorldType, "Lock");
		lockBodyImg.color = ColorPlatte.colorWithMenuWorldAndKey (unlockWorldType, "Lock");
		StartCoroutine (updateTextAlignment ());
	}

	/// <summary>
	/// Waits until the end of the frame so the label sizes reflect the new text. The two labels are
	/// shifted apart by half their width difference plus or minus a gap. For example, widths 300
	/// and 200 give padding 50, so the world label goes to x 30 and the unlocked label to x 70.
	/// </summary>
	IEnumerator updateTextAlignment() {
		yield return new WaitForEndOfFrame();
		float w1 = this.unlockWorldText.GetComponent<RectTransform>().sizeDelta.x;
		float w2 = this.unlockedText.GetComponent<RectTransform>().sizeDelta.x;

		float padding = (w1-w2)/2;
		float gap = 20f;
		Debug.Log ("w1:"+w1+" - w2:"+w2);

		Vector2 newPos1 = new Vector2(padding - gap, this.unlockWorldText.GetComponent<RectTransform>().anchoredPosition.y);
		this.unlockWorldText.GetComponent<RectTransform>().anchoredPosition = newPos1;

		Vector2 newPos2 = new Vector2(padding + gap, this.unlockedText.GetComponent<RectTransform>().anchoredPosition.y);
		this.unlockedText.GetComponent<RectTransform>().anchoredPosition = newPos2;
	}

	public void clickPlayNow () {
		Singleton<GAHelper>.instance.logEvent ("Behaviour", "Go to World","yes");
		// Play Now does not notify the responder, so the chain's next-level step is replaced by
		// jumping straight to level 1 of the unlocked world.
		lvCompletedPop.unlockWorldPopupPlayClicked(unlockWorldType, 1);
		animator.Play("UnlockWorldPopupDismiss");
		animator.setOnCompleted ("UnlockWorldPopupDismiss", delegate {
			appController.dismissTopPopupViewObject(this.gameObject);
			appController.menuContentCS.updateAllPagesViews();
		});
	}

	public void clickBackNow () {
		Singleton<GAHelper>.instance.logEvent ("Behaviour", "Go to World","no");
		animator.Play("UnlockWorldPopupDismiss");
		animator.setOnCompleted ("UnlockWorldPopupDismiss", delegate {
			appController.dismissTopPopupViewObject(this.gameObject);
			unlockWorldDidDismissed();
		});
	}

	public void unlockWorldDidDismissed() {
		// The menu pages are refreshed only when a responder is set.
		if (responder != null) {
			responder.SendMessage ("UnlockWorldDidDismissed", true, SendMessageOptions.DontRequireReceiver);
			appController.menuContentCS.updateAllPagesViews();
		}
	}

	public void playSfxUnlockWorldShow () {
		Singleton<SoundController>.instance.playSfx("sfx_gply_world_lock_show");
	}
	public void playSfxUnlockWorldBreakLock () {
		Singleton<SoundController>.instance.playSfx("sfx_gply_world_lock_unlock");
	}

	public void playSfxShowPopup () {
		Singleton<SoundController>.instance.playSfx("sfx_ui_pop_up_show");
	}

	public void playSfxHidePopup () {
		Singleton<SoundController>.instance.playSfx("sfx_ui_pop_up_hide");
	}
}
