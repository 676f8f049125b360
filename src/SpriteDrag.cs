/*
 * Runs a sprite's whole drag from mouse state in Update. A press that hits this object's own
 * Collider2D begins a drag if no SpriteDrag holds the static current. While the button is held,
 * the sprite follows the pointer and reports objects it has left, and the first frame without the
 * button ends the drag. Objects under the sprite come from a zero-length 2D raycast at its
 * position, kept if a behaviour declares the named method.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Drags a world sprite by its Collider2D. On release the object under it with an OnDrop method
/// gets OnDrop(gameObject); one it was over and has left gets OnHoverOut(gameObject). Without
/// isIntercepted the sprite tweens back to where the drag began.
/// </summary>
public class SpriteDrag : MonoBehaviour
{
    public event UnityAction<SpriteDrag> OnBeginDragAction;
    public event UnityAction<SpriteDrag> OnDragAction;
    public event UnityAction<SpriteDrag, bool> OnEndDragAction;
    public event UnityAction<SpriteDrag> OnTweenStartAction;
    //为true时由外部决定放下后的位置，不自动回去
    public bool isIntercepted;

    // Only one sprite is dragged at a time.
    static SpriteDrag current;
    bool dragging;
    Vector3 startPos;
    Vector3 grabOffset;
    List<GameObject> hovered = new List<GameObject>();

    void Update()
    {
        if (dragging)
        {
            Vector3 p = PointerWorld() + grabOffset;
            // The sprite keeps its own z, so its depth does not change.
            transform.position = new Vector3(p.x, p.y, transform.position.z);
            CheckHoverOut();
            if (OnDragAction != null) OnDragAction(this);
            if (!Input.GetMouseButton(0)) EndDrag();
        }
        else if (Input.GetMouseButtonDown(0) && current == null && Camera.main != null && IsUnder(PointerWorld()))
        {
            // Of several sprites under one press, the first whose Update runs takes the drag,
            // because it sets current before the others check.
            BeginDrag();
        }
    }

    void OnDisable()
    {
        dragging = false;
        if (current == this) current = null;
    }

    Vector3 PointerWorld()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    bool IsUnder(Vector3 point)
    {
        foreach (RaycastHit2D hit in Physics2D.RaycastAll(point, Vector2.zero))
        {
            if (hit.collider.gameObject == gameObject) return true;
        }
        return false;
    }

    void BeginDrag()
    {
        current = this;
        dragging = true;
        // Stops a return tween that may still be running; startPos is wherever that tween left the
        // sprite.
        transform.DOKill();
        startPos = transform.position;
        grabOffset = transform.position - PointerWorld();
        grabOffset.z = 0;
        // Seeds the list with objects already under the sprite, so leaving them sends OnHoverOut.
        hovered = FindUnder("OnHoverOut");
        if (OnBeginDragAction != null) OnBeginDragAction(this);
    }

    void EndDrag()
    {
        dragging = false;
        if (current == this) current = null;
        hovered.Clear();
        bool isIn = false;
        // Only the first receiver in raycast order gets OnDrop; isIn tells listeners whether one
        // did.
        List<GameObject> receivers = FindUnder("OnDrop");
        if (receivers.Count > 0)
        {
            isIn = true;
            receivers[0].SendMessage("OnDrop", gameObject);
        }
        if (OnEndDragAction != null) OnEndDragAction(this, isIn);
        if (OnTweenStartAction != null) OnTweenStartAction(this);
        // Listeners can set isIntercepted in OnEndDragAction to stop this return, since the flag
        // is read after they run.
        if (!isIntercepted)
        {
            transform.DOMove(startPos, 0.2f);
        }
    }

    //拖出去的物体通知 OnHoverOut
    void CheckHoverOut()
    {
        List<GameObject> now = FindUnder("OnHoverOut");
        foreach (GameObject go in hovered)
        {
            if (go != null && !now.Contains(go)) go.SendMessage("OnHoverOut", gameObject);
        }
        hovered = now;
    }

    /// <summary>
    /// Other objects under this one's position whose behaviours have the named method.
    /// </summary>
    List<GameObject> FindUnder(string method)
    {
        List<GameObject> list = new List<GameObject>();
        // Probes at the sprite's pivot, not at the pointer.
        foreach (RaycastHit2D hit in Physics2D.RaycastAll(transform.position, Vector2.zero))
        {
            GameObject go = hit.collider.gameObject;
            if (go != gameObject && !list.Contains(go) && HasMethod(go, method)) list.Add(go);
        }
        return list;
    }

    static bool HasMethod(GameObject go, string method)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            // Walks up to MonoBehaviour, excluding it, so methods from user base classes count but
            // Unity's own do not.
            for (System.Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null) return true;
            }
        }
        return false;
    }
}
