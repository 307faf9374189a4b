/*
 * Limits where a UI element accepts pointer raycasts to the box of its BoxCollider2D; with no
 * collider, every point is accepted.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaycastFilter : MonoBehaviour, ICanvasRaycastFilter {
    private RectTransform rectTransform;
    private BoxCollider2D collider2D;

    public void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        collider2D = GetComponent<BoxCollider2D>();
    }

    public bool IsRaycastLocationValid(Vector2 screenPosition, Camera raycastEventCamera) {
        if (collider2D == null) {
          return true;
        }

        Vector2 localPosition;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPosition, raycastEventCamera, out localPosition);
        // The local point is measured from the pivot, so it is shifted by size × (pivot − 0.5) to
        // be relative to the rect centre. For example, pivot (0,0) on a 100×100 rect turns (10,10)
        // into (−40,−40). It is then tested against the box spanning offset ± size/2.
        Vector2 centeredPivot = rectTransform.pivot - new Vector2(0.5f, 0.5f);
        Vector2 offset = Vector2.Scale(rectTransform.rect.size, centeredPivot);
        
        Vector2 pos = localPosition + offset;

        var rect =                  
          new Rect(collider2D.offset.x - collider2D.size.x / 2, collider2D.offset.y - collider2D.size.y / 2,
          collider2D.size.x, collider2D.size.y);

        return rect.Contains(pos);
    }
}
