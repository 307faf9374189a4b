/*
 * Runs the launch screen: it sets the localized title and starts the launch animation once the
 * splash screen is gone. It also offers scene loading and sound-effect methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LaunchAppController : MonoBehaviour {
    public Text titleText;
    public Animator animator;
	// Use this for initialization
	void Start () {
        titleText.text = LocaleHelper.instance.localeString ("Snakes");
    }
	
	// Update is called once per frame
	void Update () {
        if (!Application.isShowingSplashScreen) {
            // Checked every frame, so the state is played as soon as the splash ends, and it is
            // played again whenever layer 0 is in any other state.
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("LaunchApp")) {
                animator.Play ("LaunchApp");
            }
        }
	}

    public void loadMainGameScene(){
        SceneManager.LoadScene("GameScn");
    }

    public void playSfxSnakeExtend(){
        SoundController.instance.playSfx ("sfx_launch_extend");
    }

    public void playSfxSnakeShake(){
        SoundController.instance.playSfx ("sfx_launch_rotate");
    }

    public void playSfxSnakeBlink(){
        SoundController.instance.playSfx ("sfx_launch_blink");
    }
}
