/*
 * Toggles a child object on and off when this sprite is clicked, and plays or stops sounds chosen
 * by the object's name. On each left click, Update raycasts against TouchThingLayer. When the hit
 * collider's name equals this object's name, Update hands this component to the parent
 * ThingContainer through SetCurActiveableSprite. DoShow is the public toggle.
 */
using UnityEngine;

public class ActiveableSprite : MonoBehaviour {

    /// <summary>
    /// This is the value DoShow passes to SetActive next. Because it starts true, the first DoShow
    /// shows the child that Start hid.
    /// </summary>
    bool isOld = true;

    public GameObject childGo;
    void Start () {
        childGo.SetActive(false);
    }
	
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            int layerValue = 1 << LayerMask.NameToLayer("TouchThingLayer");
            //射线检测
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity, layerValue);
            if(hit.collider != null)
            {
                 // The match is by name, not by reference, so any hit collider with this object's
                 // name counts.
                 if(hit.collider.name == transform.name)
                {
                    GetComponentInParent<ThingContainer>().SetCurActiveableSprite(this);
                }
            }
        }
    }

    public void DoShow() {
        childGo.SetActive(isOld);
        isOld = !isOld;

        if (transform.name.Contains("deng")) {
            AudioPlayer.Instance.PlaySound("light",1, 0);
        }else if(transform.name.Contains("shuilongtou") || transform.name.Contains("xishouchi")) {
            // The check runs after the toggle, so the loop sound starts when the child has just
            // been shown and stops when it has just been hidden.
            if(childGo.gameObject.activeSelf)
                AudioPlayer.Instance.PlaySound("water", 1, 0);
            else
                AudioPlayer.Instance.StopSound("water");
        }
        else if(transform.name.Contains("pentou")) {
            if (childGo.gameObject.activeSelf)
                AudioPlayer.Instance.PlaySound("spray", 1, 0);
            else
                AudioPlayer.Instance.StopSound("spray");
        }
        else if (transform.name.Contains("tv")) {
            if (childGo.gameObject.activeSelf)
                AudioPlayer.Instance.PlaySound("tv", 1, 0);
            else
                AudioPlayer.Instance.StopSound("tv");
        }
        else if (childGo.name.Contains("frig")) {
            AudioPlayer.Instance.PlaySound("fridge", 1, 0);
        }
        else if (childGo.name.Contains("bigui")) {
            AudioPlayer.Instance.PlaySound("cabinet", 1, 0);
        }

    }


    void OnDestroy() {
        AudioPlayer.Instance.StopSound("water");
    }
}
