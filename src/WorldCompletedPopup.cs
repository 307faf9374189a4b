/*
 * Shows a world-completed banner colored from that world's menu palette. When dismissed, it
 * removes itself from the popup stack after its animation and then calls
 * WorldCompletedDidDismissed on its responder by SendMessage, which moves LevelCompletedPopup on
 * to the rating check.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldCompletedPopup : MonoBehaviour {
	private AppController appController;

	public Animator animator;

	public Text worldLbl;
	public Text completedDesc;

	public Image background;
	public Image tickBackground;
	public Image tickImage;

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

	/// <summary>
	/// Both labels share the WorldTitle color, and the three images each take their own
	/// world-complete palette key.
	/// </summary>
	public void setupViews(WorldType worldType) {
		worldLbl.text = Singleton<LocaleHelper>.instance.localeString ("WORLD") + " " + (int)worldType;
		completedDesc.text = Singleton<LocaleHelper>.instance.localeString ("Completed");

		worldLbl.color = ColorPlatte.colorWithMenuWorldAndKey (worldType, "WorldTitle");
		completedDesc.color = ColorPlatte.colorWithMenuWorldAndKey (worldType, "WorldTitle");
		background.color = ColorPlatte.colorWithMenuWorldAndKey (worldType, "WorldCompleteBack");
		tickBackground.color = ColorPlatte.colorWithMenuWorldAndKey (worldType, "WorldCompleteTickBack");
		tickImage.color = ColorPlatte.colorWithMenuWorldAndKey (worldType, "WorldCompleteTick");
	}

	public void dismissPopup () {
		animator.Play("WorldCompletedPopupDismiss");
		animator.setOnCompleted ("WorldCompletedPopupDismiss", delegate {
			appController.dismissTopPopupViewObject(this.gameObject);
			worldCompletedDidDismissed();
		});
	}

	public void worldCompletedDidDismissed() {
		if (responder != null) {
			// With DontRequireReceiver, a responder without a method of that name is simply
			// skipped and no error is raised.
			responder.SendMessage ("WorldCompletedDidDismissed", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void playSfxWorldCompleted() {
		Singleton<SoundController>.instance.playSfx ("sfx_gply_world_complete");
	}
}
