using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// On a dragged UI item: reports the colliders its trigger touches and leaves as
/// (target, this item, target name).
/// </summary>
public class UGUIDragerCheck : MonoBehaviour
{
    public UnityAction<GameObject, GameObject, string> onHover;
    public UnityAction<GameObject, GameObject, string> onHoverOut;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (onHover != null) onHover(other.gameObject, gameObject, other.name);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (onHoverOut != null) onHoverOut(other.gameObject, gameObject, other.name);
    }
}
