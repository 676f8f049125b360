/*
 * Reacts to the boat's trigger by object name. A wood block is pushed to a fixed point and shrunk
 * away, the first four children of bridge2 are lifted, and gameCollider raises onGameCollider.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class boatCollider : MonoBehaviour
{
    public UnityAction onGameCollider;
   private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.transform.name=="wood")
        {
            AudioPlayer.Instance.PlaySound("blocks", 1f);
            collision.transform.DOMove(new Vector3(26.1f, -6, 0), 1);
            collision.transform.DOScale(0.01f, 2f).OnComplete(() =>
            {
                collision.transform.gameObject.SetActive(false);
            });
        }
        else if(collision.transform.name=="bridge2")
        {
            AudioPlayer.Instance.PlaySound("fly", 1f);
            for (int i = 0; i < 4; i++)
            {
                // bridge2 needs at least four children; each rises to y 7.7 over two seconds.
                collision.transform.GetChild(i).DOMoveY(7.7f,2);
            }
        }
        else if(collision.name=="gameCollider")
        {
            if(onGameCollider!=null)
            {
                onGameCollider();
            }
        }
     
    }
}
