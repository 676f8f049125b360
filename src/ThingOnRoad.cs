/*
 * A road obstacle. When a collider whose name contains "car" enters its trigger, it plays a hit
 * sound, slides 50 units right to a random height over five seconds with DOTween, then destroys
 * itself.
 */
using UnityEngine;
using DG.Tweening;

public class ThingOnRoad : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name.Contains("car"))
        {
            AudioPlayer.Instance.PlaySound("blocks", 1.0f, 0f);
            // Next(-800, 800) * 0.01 gives a y from -8.00 to 7.99.
            float ypos = new System.Random((int)System.DateTime.Now.Ticks).Next(-800,800) * 0.01f;
            Sequence s = DOTween.Sequence();
            s.Append(transform.DOMove(new Vector3(transform.position.x + 50, ypos), 5.0f, false)); s.AppendCallback(
                () =>
                {
                    Destroy(gameObject);
                }
                );
        }
    }

}
