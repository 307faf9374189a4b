// Stand-in for Unity's Selectable, Button, Toggle and InputField: the host clicks them through OnPointerClick.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		public bool IsInteractable()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && !g.interactable) return false;
			}
			return interactable && gameObject.activeInHierarchy;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			// Any pointer button clicks here; Unity's Button answers only the left button.
			if (IsInteractable()) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;

		public bool isOn
		{
			get { return on; }
			set { if (on != value) { on = value; onValueChanged.Invoke(value); } }
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsInteractable()) isOn = !isOn;
		}
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		/// <summary>
		/// This stub never invokes it, while Unity raises it when editing ends.
		/// </summary>
		public SubmitEvent onEndEdit = new SubmitEvent();
		string value = "";

		public string text
		{
			get { return value; }
			set { if (this.value != value) { this.value = value; onValueChanged.Invoke(value); } }
		}
	}
}
