/*
 * Reports a tap on this object: both the press and the release must hit its own Collider2D, found
 * by a zero-length raycast at the pointer's world point. Pressing here and releasing elsewhere, or
 * the reverse, does nothing. pressed is reset on each release and on disable.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// While enabled, a tap (press and release) on its own collider invokes onTouch with itself.
/// </summary>
public class SpriteTouch : MonoBehaviour
{
    [System.Serializable]
    public class TouchEvent : UnityEvent<SpriteTouch> { }

    public TouchEvent onTouch = new TouchEvent();
    bool pressed;

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) pressed = IsUnderPointer();
        if (Input.GetMouseButtonUp(0))
        {
            if (pressed && IsUnderPointer()) onTouch.Invoke(this);
            pressed = false;
        }
    }

    void OnDisable()
    {
        pressed = false;
    }

    bool IsUnderPointer()
    {
        if (Camera.main == null) return false;
        foreach (RaycastHit2D hit in Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero))
        {
            if (hit.collider.gameObject == gameObject) return true;
        }
        return false;
    }
}
