/*
 * Relays 2D trigger entries from objects named GameCollicer: hides the touched object, then
 * invokes OnGameCollicer if subscribed.
 */
using UnityEngine;
using UnityEngine.Events;

public class gameCollider : MonoBehaviour
{


   public UnityAction OnGameCollicer;
    private void OnTriggerEnter2D(Collider2D collision)
    {
      
       if(collision.transform.name=="GameCollicer")
        {
            collision.gameObject.SetActive(false);
            if(OnGameCollicer!=null)
                OnGameCollicer();
        }
    }
}
