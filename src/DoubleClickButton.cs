using UnityEngine;
using UnityEngine.EventSystems;

public class DoubleClickButton : MonoBehaviour, IPointerClickHandler 
{
    public GameObject activiateObject;

    int tap = 0;
    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {

        // Touch input is polled every frame. The handler fires once, on the frame where the second
        // tap of a double tap begins.
        foreach(Touch touch in Input.touches){
            if(touch.tapCount == 2 && touch.phase == TouchPhase.Began){
                Debug.Log("double tapped");
                captureAllMapNow();
            }
        }
    }

    /// <summary>
    /// clickCount comes from the EventSystem, so only a second click close enough to the first
    /// counts.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData) 
    {
        tap = eventData.clickCount;
        if(tap == 2 ){
            Debug.Log("double clicked");
            captureAllMapNow();
        }
    }

    /// <summary>
    /// Does nothing unless activiateObject is set and carries a LevelEditorScript.
    /// </summary>
    public void captureAllMapNow()
    {
        if(activiateObject != null)
        {
            LevelEditorScript levelEditorScript = activiateObject.GetComponent<LevelEditorScript>();
            if(levelEditorScript != null)
            {
                levelEditorScript.captureAllMapImages();
            }
        }
    }
}
