/*
 * Positions and animates a tutorial's pointing finger and message text with LeanTween, storing the
 * id of each started tween so the next reset, move or fade on the same object cancels it first.
 * tutorialInit resets both: the finger to a fixed spot, the text to empty and invisible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialScript: MonoBehaviour
{
    public GameObject fingerObject, mainTextObject;

    /// <summary>
    /// Ids of the latest finger and text tweens, starting at -1 before any tween has run.
    /// </summary>
    private int fingerDescrID = -1, textDescrID = -1;
    
    void Awake ()
    {
    
    }
    
	// Use this for initialization
	void Start ()
    {
	
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void tutorialInit()
    {
        Vector3 fingerPos = new Vector3(900f, -1500f);

        initFingerPos(fingerPos);
        initMainText("", Vector3.zero);
    }

    public void initFingerPos(Vector3 targetPos)
    {
        LeanTween.cancel(fingerDescrID);
        // Jumps the finger by anchoredPosition at once; moveFingerToPos instead tweens its local
        // position.
        fingerObject. GetComponent <RectTransform>().anchoredPosition = targetPos;
    }

    public void initMainText(string msg, Vector3 targetPos)
    {
        LeanTween.cancel(textDescrID);
        Text textComp = mainTextObject.GetComponent <Text>();
        textComp.text = string.Format(msg);
        textComp.GetComponent<RectTransform >().anchoredPosition = targetPos;

        Color clr = ColorPlatte.colorWithWorldAndKey(WorldType.World1, "UI");
        // Alpha 0 keeps the text hidden until fadeInTextWithDuration tweens it up to 1.
        clr.a = 0;
        textComp.color = clr;
    }

    public void fadeInTextWithDuration(float duration)
    {
        LeanTween.cancel(textDescrID);
        LTDescr descr = LeanTween.textAlpha(mainTextObject.GetComponent <RectTransform>(), 1f, duration);

        // Kept so the next init or fade on the text cancels this tween.
        textDescrID = descr.id;
    }

    public void moveFingerToPos(Vector3 targetPos, float duration, System.Action completedAction)
    {
        LeanTween.cancel(fingerDescrID);
        // completedAction runs when the move ends, unless a later reset or move cancels it first.
        LTDescr descr =  LeanTween.moveLocal(fingerObject, targetPos, duration).setEase(LeanTweenType.easeOutSine).setOnComplete(completedAction);

        fingerDescrID = descr.id;
    }
}
