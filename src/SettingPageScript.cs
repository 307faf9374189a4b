using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings page: music and sound switches and the language choice.
/// </summary>
public class SettingPageScript : MonoBehaviour {

	AppController appController;

	public Text titleText, musicText, soundText, languageText, englishText, chineseText;
	public Toggle musicToggle, soundToggle;
	public Button englishButton, chineseButton;

	void Awake () {
		this.appController = GameObject.Find ("AppController").GetComponent<AppController> ();
	}

	// Use this for initialization
	void Start () {
		// The toggles take the saved values before their listeners are added, so nothing fires here.
		musicToggle.isOn = SoundController.instance.musicOnOff;
		soundToggle.isOn = SoundController.instance.sfxOnOff;
		musicToggle.onValueChanged.AddListener ((bool isOn) => {
			SoundController.instance.musicOnOff = isOn;
		});
		soundToggle.onValueChanged.AddListener ((bool isOn) => {
			SoundController.instance.sfxOnOff = isOn;
		});
		englishButton.onClick.AddListener (() => {
			setLanguage ("en");
		});
		chineseButton.onClick.AddListener (() => {
			setLanguage ("zh");
		});
		languageChanged ();
	}

	void setLanguage (string langKey) {
		LocaleHelper.instance.setCurrentLanguageString (langKey);
		appController.languageChanged ();
	}

	/// <summary>
	/// Relabels the page in the current language.
	/// </summary>
	public void languageChanged () {
		titleText.text = LocaleHelper.instance.localeString ("Settings");
		musicText.text = LocaleHelper.instance.localeString ("Music");
		soundText.text = LocaleHelper.instance.localeString ("Sound");
		languageText.text = LocaleHelper.instance.localeString ("Language");
		englishText.text = LocaleHelper.instance.localeString ("English");
		chineseText.text = LocaleHelper.instance.localeString ("Chinese");
	}
}
