/*
 * Sizes, tints, fades and turns a snake's tail image. initSize sets the hidden size at once and
 * stores the shown size in orgSize. animateHideTail and animateShowTail tween between the two
 * sizes and set isShowTail, and the show also rotates the tail to face a direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class SnakeTailScript : MonoBehaviour {
	private RectTransform rectTransform;
	public Vector2 orgSize;
    public bool isShowTail = false;
	private Image tailImage;

	// Use this for initialization
	void Awake () {
		rectTransform = gameObject.GetComponent<RectTransform> ();
		tailImage = gameObject.GetComponent<Image> ();
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void setupTail(Color snakeColor){
        tailImage.color = snakeColor;
	}

	public void initSize(Vector2 tileSize){
		float hideCellSizeRatio = 0.33f;
		// The hidden tail is a third of the tile, with its width stretched by 7/6: a 60×60 tile
		// gives about 23.1×19.8.
		Vector2 hideTailSize = new Vector2 (tileSize.x * hideCellSizeRatio * 7.0f / 6.0f, tileSize.y * hideCellSizeRatio);

		float showCellSizeRatio = 0.5f;
		// The shown size is half the tile with the same 7/6 width stretch, 35×30 for a 60×60 tile.
		orgSize = new Vector2 (tileSize.x * showCellSizeRatio * 7.0f / 6.0f, tileSize.y * showCellSizeRatio);

		rectTransform.sizeDelta = hideTailSize;
		isShowTail = false;
	}

	public void animateHideTail(Vector2 tileSize, float aniDur, float delay){
		// This local orgSize is the current size, read at call time; it shadows the field and
		// leaves it unchanged.
		Vector2 orgSize = gameObject.GetComponent<RectTransform> ().sizeDelta;

		float hideCellSizeRatio = 0.33f;
		Vector2 newSize = new Vector2 (tileSize.x * hideCellSizeRatio * 7.0f / 6.0f, tileSize.y * hideCellSizeRatio);

		isShowTail = false;
		LeanTween.value (gameObject, orgSize, newSize, aniDur).setOnUpdate ((Vector2 val) => {
			rectTransform.sizeDelta = val;
		}).setEase (LeanTweenType.easeOutCubic).setDelay(delay)
			.setOnComplete (() => {
				rectTransform.sizeDelta = newSize;
			});
	}

	public void animateShowTail(Vector2 tileSize, Vector2 direction, float aniDur){
		// A hide still waiting on its delay would shrink the tail after this show.
		LeanTween.cancel (gameObject, false);
		Vector2 orgSize = gameObject.GetComponent<RectTransform> ().sizeDelta;

		float showCellSizeRatio = 0.5f;
		Vector2 newSize = new Vector2 (tileSize.x * showCellSizeRatio * 7.0f / 6.0f, tileSize.y * showCellSizeRatio);

		isShowTail = true;
		LeanTween.value (gameObject, orgSize, newSize, aniDur).setOnUpdate ((Vector2 val) => {
			rectTransform.sizeDelta = val;
		}).setEase (LeanTweenType.easeOutCubic)
			.setOnComplete (() => {
				rectTransform.sizeDelta = newSize;
			});

		// Left is the unrotated direction. Up turns -90°, down turns 90°, and any other vector,
		// right or zero, turns 180°.
		if (direction == Vector2.up) {
			gameObject.transform.rotation = Quaternion.Euler (0.0f, 0.0f, -90.0f);
		} else if (direction == Vector2.down) {
			gameObject.transform.rotation = Quaternion.Euler (0.0f, 0.0f, 90.0f);
		} else if (direction == Vector2.left) {
			gameObject.transform.rotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
		} else {
			gameObject.transform.rotation = Quaternion.Euler (0.0f, 0.0f, 180.0f);
        }
	}

	public void changeAlpha(float alphaValue){
		// Only alpha changes; the tint set by setupTail is kept.
		Color color = tailImage.color;
		color.a = alphaValue;
		tailImage.color = color;
	}
}
