/*
 * Turns a texture held in GameData into this food's sprite and lets a drag feed it to a dinosaur.
 * Start prefers the hamburg texture over the sandwich one, enables the renderer and collider, and
 * hooks EatAction to the SpriteDrag tween-start event; OnDestroy unhooks it. EatAction looks under
 * the food and acts on the first didi or gege it finds: it plays eat, re-dresses the dinosaur,
 * hides the food and returns the dinosaur to wait one second later.
 */
using UnityEngine;
using DG.Tweening;

public class Food : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Without either texture, no handler is attached and the renderer and collider keep their
        // scene state, so nothing can be eaten.
        if (Singleton<GameData>.Instance.hamburgTex || Singleton<GameData>.Instance.sandwichTex)
        {
            Texture2D handledTex = null;
            if (Singleton<GameData>.Instance.hamburgTex)
            {
                handledTex = Singleton<GameData>.Instance.hamburgTex;
            }
            else
            {
                handledTex = Singleton<GameData>.Instance.sandwichTex;
            }
            transform.GetComponent<SpriteRenderer>().enabled = true;
            transform.GetComponent<SpriteRenderer>().sprite = Sprite.Create(handledTex, new Rect(0, 0, handledTex.width, handledTex.height), new Vector2(0.5f, 0.5f));
            transform.GetComponent<BoxCollider2D>().enabled = true;
            transform.GetComponent<SpriteDrag>().OnTweenStartAction += EatAction;
        }
    }

    private void EatAction(SpriteDrag obj)
    {
        // A zero-length ray with zero direction works as a point test at the food's position,
        // limited to DragThingLayer.
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector2.zero, 0, 1 << LayerMask.NameToLayer("DragThingLayer"));
        if (hits != null && hits.Length > 0)
        {
            foreach (RaycastHit2D hit in hits)
            {
                if ((hit.transform.name == "didi") || (hit.transform.name == "gege"))
                {
                    //去吃东东,播放昆仑动画
                    hit.transform.GetComponent<Dinosaur>().PlayAnimation("eat");
                    // The re-dress keeps whichever outfit isFireCloth says the dinosaur already
                    // wears.
                    if (hit.transform.GetComponent<Dinosaur>().isFireCloth)
                    {
                        hit.transform.GetComponent<Dinosaur>().ChangeClothToFireMan();
                    }
                    else
                    {
                        hit.transform.GetComponent<Dinosaur>().ChangeToNormal();
                    }
                    transform.GetComponent<SpriteRenderer>().enabled = false;
                    transform.GetComponent<BoxCollider2D>().enabled = false;
                    Sequence oneSequence = DOTween.Sequence();
                    oneSequence.AppendInterval(1f);
                    oneSequence.AppendCallback(delegate
                    {
                        hit.transform.GetComponent<Dinosaur>().PlayAnimation("wait");
                    });
                    return;
                }
            }

        }


    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnDestroy()
    {
        transform.GetComponent<SpriteDrag>().OnTweenStartAction -= EatAction;
    }
}
