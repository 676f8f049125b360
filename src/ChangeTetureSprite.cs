/*
 * Swaps this object's sprite between its starting sprite and newTexture on each ChangeTexture
 * call, with sounds chosen by name. On each left click, Update raycasts against TouchThingLayer.
 * When the hit collider is on this very transform, Update passes this component to the parent
 * ThingContainer's SetCurTouchSprite.
 */
using UnityEngine;

public class ChangeTetureSprite : MonoBehaviour {

    void Start () {
        // The starting sprite is cached here so ChangeTexture can switch back to it.
        oldTexture = GetComponent<SpriteRenderer>().sprite;
        if(transform.name == "weight_treadmill")
        {
            GetComponentInChildren<Animator>().CrossFade("stop",0);
        }
    }

    protected bool isOld = true;

    public Sprite newTexture;

    protected Sprite oldTexture;

    public void ChangeTexture() {
        if (isOld)
        {
            GetComponent<SpriteRenderer>().sprite = newTexture;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = oldTexture;
        }
        isOld = !isOld;
        if (transform.name == "dorm_lianzikai")
        {
            AudioPlayer.Instance.PlaySound("bath",1, 0);
            // Replacing the BoxCollider2D lets the new one fit the sprite just set, because a
            // collider added beside a SpriteRenderer sizes itself to the sprite. Destroy is
            // deferred, so both colliders exist until the frame ends.
            Destroy(GetComponent<BoxCollider2D>());
            gameObject.AddComponent<BoxCollider2D>();
        }
        if (transform.name.Contains("deng"))
        {
            AudioPlayer.Instance.PlaySound("light",1, 0);
        }
        else if (transform.name.Contains("men"))
        {
            AudioPlayer.Instance.PlaySound("cabinet", 1, 0);
        }
    }
    void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            int layerValue = 1 << LayerMask.NameToLayer("TouchThingLayer");
            //射线检测
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity, layerValue);
            if(hit.collider != null)
            {
                 if(hit.collider.transform == transform)
                {
                    GetComponentInParent<ThingContainer>().SetCurTouchSprite(this);
                }
            }
        }
	}
}
