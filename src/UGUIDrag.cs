/*
 * Moves a UI object with the pointer from EventSystem drag callbacks. OnBeginDrag saves the local
 * position and raises both begin events in order, then OnDrag places the object at the pointer's
 * world point on its own rect's plane. A drag begun while disabled is ignored until it ends.
 * BackPosition restores the saved spot.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Drags a UI object through the EventSystem drag handlers; it follows the pointer plus
/// dragOffset (screen pixels). BackPosition puts it back where it was before the drag.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event UnityAction<UGUIDrag, PointerEventData> OnPrevBeginDragAction;
    public event UnityAction<UGUIDrag, PointerEventData> OnBeginDragAction;
    public event UnityAction<UGUIDrag, PointerEventData> OnEndDragAction;
    public Vector2 dragOffset;

    bool dragging;
    Vector3 backPos;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!enabled) return;
        dragging = true;
        backPos = transform.localPosition;
        if (OnPrevBeginDragAction != null) OnPrevBeginDragAction(this, eventData);
        if (OnBeginDragAction != null) OnBeginDragAction(this, eventData);
        Follow(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (dragging) Follow(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging) return;
        dragging = false;
        if (OnEndDragAction != null) OnEndDragAction(this, eventData);
    }

    public void BackPosition()
    {
        transform.localPosition = backPos;
    }

    void Follow(PointerEventData eventData)
    {
        Vector3 p;
        // dragOffset is added in screen pixels before mapping; if the point cannot be placed on
        // the plane, the object stays put.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, eventData.position + dragOffset, eventData.pressEventCamera, out p))
        {
            transform.position = p;
        }
    }
}
