/*
 * Flips GameManager's shared mode between PLAY and EDIT on each call and relabels its child Text
 * with the new mode; any value other than PLAY switches to PLAY.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuModeButton : MonoBehaviour {

	// Use this for initialization
	void Awake ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		
	}



	public void changeMode ()
	{
		if (GameManager.instance.currentMode == (int)GameManager.editMode.PLAY) {
			GameManager.instance.currentMode = (int)GameManager.editMode.EDIT;

			gameObject.transform.Find ("Text").GetComponent<Text> ().text = "Edit Mode";
		} else {
			GameManager.instance.currentMode = (int)GameManager.editMode.PLAY;
			gameObject.transform.Find ("Text").GetComponent<Text> ().text = "Play Mode";
		}
	}

}
