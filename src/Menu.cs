/*
 * Shows or hides a menu panel through its Animator's IsOpen bool, and lets the panel take input
 * only while the animator's first layer is in the Open state, which is checked every frame.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	private Animator _animator;
	private CanvasGroup _canvasGroup;

	public bool IsOpen
	{
		get { return _animator.GetBool("IsOpen"); }
		set { _animator.SetBool("IsOpen", value); }
	}
	
	void Awake ()
	{
		_animator = GetComponent<Animator>();
		_canvasGroup = GetComponent<CanvasGroup>();


		RectTransform rectTransform = GetComponent<RectTransform> ();
		// Zero offsets make the rect fill its anchors exactly.
		rectTransform.offsetMax = rectTransform.offsetMin = Vector2.zero;	
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Prevent control when not open
		if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Open")) {
			_canvasGroup.interactable = _canvasGroup.blocksRaycasts = false;
		} else {
			_canvasGroup.interactable = _canvasGroup.blocksRaycasts = true; 
		}
	}
}
