/*
 * Shows a snake's ID on the attached Text component and colours it with the same A-to-F palette
 * LevelFactory uses for snakes, or black for any other ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnakeIDLabelScript : MonoBehaviour {

	public SnakeIDLabelScript () {}

	void Start () {
		
	}
	
	void Update () {
		
	}

	public void updateSnakeID (string snakeID) {
		Text snakeIDLabel = GetComponent<Text> ();
		// An empty ID keeps the old text but still turns it black.
		if (snakeID.Length > 0) {
			snakeIDLabel.text = snakeID;
		}
		switch(snakeID) {
		case "A": snakeIDLabel.color = Color.red; break;
		case "B": snakeIDLabel.color = Color.green; break;
		case "C": snakeIDLabel.color = Color.blue; break;
		case "D": snakeIDLabel.color = Color.yellow; break;
		case "E": snakeIDLabel.color = Color.cyan; break;
		case "F": snakeIDLabel.color = Color.magenta; break;
		default: snakeIDLabel.color = Color.black; break;
		}
	}
}
