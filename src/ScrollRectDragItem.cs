using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// An item of a scroll list: a click that is not a drag raises onToolClick.
/// </summary>
public class ScrollRectDragItem : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent onToolClick = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!eventData.dragging) onToolClick.Invoke();
    }
}
