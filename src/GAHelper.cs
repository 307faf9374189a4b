using UnityEngine;

public class GAHelper : Singleton<GAHelper> {

	public GoogleAnalyticsV4 googleAnalytics;

	// Use this for initialization
	void Start () {
			logEvent ("Behaviour", "Launch", string.Empty, 0);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// When no tracker is assigned, the event is dropped and only a console line is written.
	/// </summary>
	public void logEvent(string eventCategory, string eventAction, string eventLabel, long tValue = 0) {
		if (googleAnalytics != null) {
			googleAnalytics.LogEvent (eventCategory, eventAction, eventLabel, tValue);
		} else {
			Debug.Log ("log data fail");
		}
	}
}
