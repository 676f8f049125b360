/*
 * Reports 2D trigger contacts to listeners: a "roadblock" tag raises ongameFailed and the name
 * "finalcollider" raises ongameSucceed; both checks run, and an unassigned callback is skipped.
 */
using UnityEngine;
using UnityEngine.Events;

public class carCollider : MonoBehaviour
{
    public UnityAction ongameFailed;
    public UnityAction ongameSucceed;
    void Start()
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "roadblock")
        {
            if (ongameFailed != null)
            {
                ongameFailed();
            }
        }
        if (collision.gameObject.name == "finalcollider")
        {   
            if (ongameSucceed != null)
            {
                ongameSucceed();
            }
        }
    }
}
