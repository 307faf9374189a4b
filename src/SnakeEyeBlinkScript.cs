using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints the blink overlay and plays the "SnakeBlink" state on the given Animator.
/// </summary>
public class SnakeEyeBlinkScript : MonoBehaviour {
  public Animator animator;

  public Image blinkImage;

  // Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

  public void setEyeBlinkColor(Color tColor) {
    blinkImage.color = tColor;
  }

  public void playEyeBlink() {
    animator.Play("SnakeBlink");
  }
}
