/*
 * Colors one level button in the world menu from the palette, picking the background and number
 * colors by the button's world and by whether the level is locked, current or completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLevelBtnScript : MonoBehaviour
{

    public Image bgImage;
    public Text lvText;

    /// <summary>
    /// Must be set before setLevelButtonState, since every palette lookup is keyed by it; the world
    /// menu assigns it right after instantiating the button.
    /// </summary>
    public WorldType worldType;
    public int levelNo;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setLevelButtonState(MenuLevelBtnState btnState)
    {
        switch (btnState)
        {

            case MenuLevelBtnState.LevelDisable:
                this.bgImage.color = ColorPlatte.colorWithMenuWorldAndKey(this.worldType, "LevelDisableBase");
                this.lvText.color = ColorPlatte.colorWithMenuWorldAndKey(this.worldType, "LevelDisableNum");
                break;

            case MenuLevelBtnState.LevelActive:
                this.bgImage.color = ColorPlatte.colorWithMenuWorldAndKey(this.worldType, "LevelActiveBase");
                this.lvText.color = ColorPlatte.colorWithMenuWorldAndKey(this.worldType, "LevelActiveNum");
                break;

            case MenuLevelBtnState.LevelCompleted:
                this.bgImage.color = ColorPlatte.colorWithMenuWorldAndKey(this.worldType, "LevelCompletedBase");
                this.lvText.color = ColorPlatte.colorWithMenuWorldAndKey(this.worldType, "LevelCompletedNum");
                break;

            // Any other state leaves both colors as they were.
            default:
                break;
        }
    }
}
