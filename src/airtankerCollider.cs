/*
 * Watches trigger contacts on the vehicle and turns each of three named target colliders into a
 * one-time event: the touched object is deactivated and the matching callback, if one is
 * subscribed, is raised.
 */
using UnityEngine;
using UnityEngine.Events;

public class airtankerCollider : MonoBehaviour
{
    public UnityAction OnFire1Enter;
    public UnityAction OnFire2Enter;
    public UnityAction OnFire3Enter;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.name == "collider1")
        {
            // Deactivating before invoking means the same collider can't raise its event again on
            // a later contact.
            collision.transform.gameObject.SetActive(false);
            if (OnFire1Enter != null)
            {
                OnFire1Enter();
            }
        }
        else if (collision.transform.name == "collider2")
        {
            collision.transform.gameObject.SetActive(false);
            if (OnFire2Enter != null)
            {
                OnFire2Enter();
            }
        }
        else if (collision.transform.name == "collider3")
        {
            collision.transform.gameObject.SetActive(false);
            if (OnFire3Enter != null)
            {
                OnFire3Enter();
            }
        }
    }
}
