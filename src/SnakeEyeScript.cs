/*
 * Shows a snake's length on its eye in the snake's colour and sizes the eye base to the grid
 * scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnakeEyeScript : MonoBehaviour {
    public Image eyeBaseImage;

    public Text eyeText;
    public Image eyeImage;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

  public void setupEye(Color snakeColor, int initLength) {
    eyeText.color = snakeColor;
    eyeImage.color = snakeColor;

    string lenStr = initLength.ToString();
    eyeText.text = lenStr;

    // Single-character lengths get font size 176 and longer ones 160, e.g. 7 → 176 and 12 → 160.
    if (lenStr.Length <= 1) {
      eyeText.fontSize = 176;
    }
    else {
      eyeText.fontSize = 160;
    }
  }

  /// <summary>
  /// The base is 220×220 at scale 1, e.g. gridScale 0.5 gives 110×110.
  /// </summary>
  public void scaleWithGridScale(float gridScale) {
    
    eyeBaseImage.GetComponent<RectTransform>().sizeDelta = new Vector2(220f, 220f) * gridScale;    
  }

  public void changeImage(TileContentType contentType) {

  }

  public void changeAlpha(float alphaValue) {
    
  }
}
