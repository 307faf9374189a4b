/*
 * Colors the locked-world cover for its world and shows how many more ticks are needed to unlock
 * it. Then, after the frame ends, it centers the count and the tick icon side by side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldPageLockCoverScript : MonoBehaviour {

    public WorldType worldType;
    public Image lockCoverImage;
    public Image lockHand;
    public Image lockImage;
    public Text needTickText;
    public Image tickImage;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setupViews()
    {
        if (this.gameObject.activeSelf == false)
            return;

        this.lockCoverImage.color = ColorPlatte.colorWithMenuWorldAndKey(worldType, "LockBackground");
        this.lockHand.color = ColorPlatte.colorWithMenuWorldAndKey(worldType, "Lock");
        this.lockImage.color = ColorPlatte.colorWithMenuWorldAndKey(worldType, "Lock");
        this.needTickText.color = ColorPlatte.colorWithMenuWorldAndKey(worldType, "LockTick");
        this.tickImage.color = ColorPlatte.colorWithMenuWorldAndKey(worldType, "LockTick");

        int tickNeed = GameManager.instance.unlockWorldTickNeed(worldType);
        int currentTick = GameManager.instance.currentTickCount();
        // Remaining ticks: for example, 120 needed with 95 held shows 25.
        int txTick = tickNeed - currentTick;

        needTickText.text = txTick.ToString();
        // The new text is measured only after the frame ends, once its preferred width reflects
        // it.
        StartCoroutine(updateTextAlignment());
        
    }

    IEnumerator updateTextAlignment()
    {
        yield return new WaitForEndOfFrame();

        float w1 = LayoutUtility.GetPreferredWidth(needTickText.GetComponent<RectTransform>());
        float w2 = LayoutUtility.GetPreferredWidth(tickImage.GetComponent<RectTransform>());

        // Both items are shifted by half the width difference and set 25 on either side of it;
        // with widths 100 and 60, the text lands at x = −5 and the tick at 45.
        float padding = Mathf.Abs(w1 - w2)/2.0f;
        float gap = 25;
        Debug.Log("World:" + worldType + " - w1:" + w1 + " - w2:" + w2);
        Vector2 newPos1 = new Vector2(padding - gap, needTickText.GetComponent<RectTransform>().anchoredPosition.y);
        needTickText.GetComponent<RectTransform>().anchoredPosition = newPos1;

        Vector2 newPos2 = new Vector2(padding + gap, tickImage.GetComponent<RectTransform>().anchoredPosition.y);
        tickImage.GetComponent<RectTransform>().anchoredPosition = newPos2;

    }

}
