/*
 * Drives the hint button's look: it tints the image, icon and count together, fades and scales the
 * whole holder, shows the remaining hint count, and plays a bounce and animator states. Fading and
 * scaling go through changeAlpha and changeScale, which the count show/hide methods and the
 * tweened bounce reuse. Animator clips are played by state name, and the first-show clip is paired
 * with the isFirstShowFinish bool.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintsButtonScript : MonoBehaviour {
    public RectTransform btnHolder;
    public CanvasGroup holderGroup;
    public Image useHintImage, btnImage;
    public Text hintCountText;

    public Animator hintAnimator;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void updateButtonColor(Color color){
        btnImage.color = color;
        useHintImage.color = color;
        hintCountText.color = color;
    }

    /// <summary>
    /// Sets the alpha of the canvas group on the holder, so it fades everything under that group,
    /// not only the count text.
    /// </summary>
    public void changeAlpha(float alpha){
        holderGroup.alpha = alpha;
    }

    public void changeScale(float scaleValue){
        btnHolder.localScale = Vector3.one * scaleValue;
    }

    public void updateHintsCount(int hintRemain){
        // A negative count, for example -1, blanks the label instead of printing a number; zero
        // still shows "0".
        if (hintRemain < 0) {
            hintCountText.text = string.Empty;
        } else {
            hintCountText.text = hintRemain.ToString();
        }
    }

    /* animations */
    public void showHintCount(){
        changeAlpha(1.0f);
    }

    public void hideHintCount(){
        changeAlpha(0.0f);
    }

    /// <summary>
    /// Chains five tweens, each started from the previous one's completion: 1 up to 1.2, down to
    /// 0.85, up to 1.1, down to 0.95 and back to 1, about 0.34 s in all. The final changeScale(1f)
    /// pins the exact resting scale.
    /// </summary>
    public void animateHintAddedBounce(){
        LeanTween.value (gameObject, 1.0f, 1.2f, 0.06f).setEase (LeanTweenType.easeOutCubic).setOnUpdate (
            (float val) => {
                changeScale (val);
            }
        ).setOnComplete (() => {
            LeanTween.value (gameObject, 1.2f, 0.85f, 0.08f).setEase (LeanTweenType.easeInCubic).setOnUpdate (
                (float val) => {
                    changeScale (val);
                }
            ).setOnComplete (() => {
                LeanTween.value (gameObject, 0.85f, 1.1f, 0.08f).setEase (LeanTweenType.easeInCubic).setOnUpdate (
                    (float val) => {
                        changeScale (val);
                    }
                ).setOnComplete (() => {
                    LeanTween.value (gameObject, 1.1f, 0.95f, 0.06f).setEase (LeanTweenType.easeInCubic).setOnUpdate (
                        (float val) => {
                            changeScale (val);
                        }
                    ).setOnComplete (() => {
                        LeanTween.value (gameObject, 0.95f, 1f, 0.06f).setEase (LeanTweenType.easeInCubic).setOnUpdate (
                            (float val) => {
                                changeScale (val);
                            }
                        ).setOnComplete (() => {
                            changeScale (1f);
                        });
                    });
                });
            });
        });
    }

    public void animateUseHint(){
        hintAnimator.Play ("HintBtnUseHint");
    }

    /// <summary>
    /// Clears isFirstShowFinish before playing, so a true value left by stopAnimateFirstShowHint
    /// from an earlier showing does not carry over.
    /// </summary>
    public void animateFirstShowHint(){
        hintAnimator.SetBool ("isFirstShowFinish", false);
        hintAnimator.Play ("HintBtnFirstShow");
    }

    public void stopAnimateFirstShowHint(){
        hintAnimator.SetBool ("isFirstShowFinish", true);
    }

    public void animateSuggestUseHintLight(){
        hintAnimator.Play ("HintBtnSuggestLight");
    }

    public void animateSuggestUseHintDark(){
        hintAnimator.Play ("HintBtnSuggestDark");
    }
}
