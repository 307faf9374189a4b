/*
 * Keeps the current language, saved in PlayerPrefs, and translates keys through a JSON table
 * loaded from Resources at Locale/LocaleString. Start restores the saved language, falling back to
 * "en", and then loads the table. localeString looks up a key and then the current language inside
 * that key's entry.
 */
using UnityEngine;
using SimpleJSON;

[SerializePrivateVariables]
public class LocaleHelper : Singleton<LocaleHelper> {
    private JSONClass localeJSONNode;
    string currentLanguage = "en";
	private string kCurrentLanguageSaveKey = "kCurrentLanguageSaveKey";

	// Use this for initialization
	void Start () {  
		string savedLang = UnityEngine.PlayerPrefs.GetString (kCurrentLanguageSaveKey);
		if (string.IsNullOrEmpty (savedLang)) {
			savedLang = "en";
		}
		setCurrentLanguageString (savedLang);
        loadJSONFile ();
    }

	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Only stores and saves the code; visible texts change only when callers run their own
    /// languageChanged methods.
    /// </summary>
    public void setCurrentLanguageString(string langKey){
        currentLanguage = langKey;
		UnityEngine.PlayerPrefs.SetString (kCurrentLanguageSaveKey, langKey);
    }

    public string getCurrentLanguageString(){
        return currentLanguage;
    }

    void loadJSONFile(){
        string fileName = "LocaleString";
        TextAsset targetFile = Resources.Load ("Locale/" + fileName) as TextAsset;
        string text = targetFile.text;

        if(text != null){
            localeJSONNode = JSON.Parse(text) as JSONClass;
        } else {
            Debug.Log("file not found");
        }
    }

    public string localeString(string keyStr){
        string localeString = null;
        var stringItem = localeJSONNode [keyStr];
        if (stringItem != null) {
            localeString = stringItem [currentLanguage];
        }

        // A missing key, or a key with no entry for the current language, returns the key itself,
        // so localeString("Snakes") with no entry shows "Snakes" untranslated.
        if (localeString == null) {
            return keyStr;
        } else {
            return localeString;
        }
    }
}
