using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Horizontal paging: the children of content are the pages, one page width apart, and a swipe
/// longer than a tenth of a page moves one page.
/// </summary>
public class ScrollSnapRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public RectTransform content;

	int currentPage = 0;
	bool isLerping = false;
	Vector2 lerpTo;
	Vector2 contentStartPos;
	Vector2 dragStartPoint;

	// Use this for initialization
	void Start () {
		reorderAllPages ();
		scrollToPage (currentPage, false);
	}

	// Update is called once per frame
	void Update () {
		if (isLerping) {
			content.anchoredPosition = Vector2.Lerp (content.anchoredPosition, lerpTo, 10f * Time.deltaTime);
			if (Vector2.Distance (content.anchoredPosition, lerpTo) < 0.25f) {
				content.anchoredPosition = lerpTo;
				isLerping = false;
			}
		}
	}

	float pageWidth () {
		return GetComponent<RectTransform> ().rect.width;
	}

	public int getCurrentPgaeNo () {
		return currentPage;
	}

	/// <summary>
	/// Inactive pages keep their place, so page numbers never shift.
	/// </summary>
	public void reorderAllPages () {
		float width = pageWidth ();
		for (int i = 0; i < content.childCount; i++) {
			Transform page = content.GetChild (i);
			page.localPosition = new Vector3 (i * width, page.localPosition.y, page.localPosition.z);
		}
	}

	public void scrollToPage (int page, bool animated = true) {
		currentPage = Mathf.Clamp (page, 0, content.childCount - 1);
		lerpTo = new Vector2 (-currentPage * pageWidth (), content.anchoredPosition.y);
		isLerping = animated;
		if (!animated) {
			content.anchoredPosition = lerpTo;
		}
	}

	Vector2 localPoint (PointerEventData eventData) {
		Vector2 point;
		RectTransformUtility.ScreenPointToLocalPointInRectangle (GetComponent<RectTransform> (), eventData.position, eventData.pressEventCamera, out point);
		return point;
	}

	public void OnBeginDrag (PointerEventData eventData) {
		isLerping = false;
		contentStartPos = content.anchoredPosition;
		dragStartPoint = localPoint (eventData);
	}

	public void OnDrag (PointerEventData eventData) {
		content.anchoredPosition = contentStartPos + new Vector2 (localPoint (eventData).x - dragStartPoint.x, 0);
	}

	public void OnEndDrag (PointerEventData eventData) {
		float dragX = localPoint (eventData).x - dragStartPoint.x;
		int page = currentPage;
		if (Mathf.Abs (dragX) > pageWidth () * 0.1f) {
			// Dragging left brings the next page in.
			page = dragX < 0 ? page + 1 : page - 1;
		}
		scrollToPage (page);
	}
}
