/*
 * Lets one dragged dinosaur lie on the bed. OnDrop accepts or rejects the dinosaur, and OnHoverOut
 * undoes the pose when that same dinosaur leaves.
 */
using UnityEngine;

public class Bed : MonoBehaviour {

    public ThingContainer tc;
    GameObject curDino;
    int oldLayer;

    void OnDrop(GameObject dino)
    {
        int layerValue = 1 << LayerMask.NameToLayer("IapLayer");
        //射线检测
        RaycastHit2D hit = Physics2D.Raycast(dino.transform.position, Vector2.zero, Mathf.Infinity, layerValue);
        // A dinosaur dropped over anything on IapLayer is sent back to its position by the
        // ThingContainer instead of being placed.
        if(hit.collider != null)
        {
            tc.BackToPosition(dino.GetComponent<SpriteDrag>());
            return;
        }

        Dinosaur dinoS = dino.GetComponent<Dinosaur>();
        // Only one sleeper is allowed at a time. A second dinosaur, or one whose IsPractise is
        // set, is also sent back.
        if(curDino != null || dinoS.IsPractise)
        {
            tc.BackToPosition(dino.GetComponent<SpriteDrag>());
            return;
        }
        curDino = dino;
        curDino.transform.localRotation = Quaternion.Euler(0, 0, 80);
        Animator ani = dino.GetComponent<Animator>();
        Bones2D.Armature armature = dino.GetComponent<Bones2D.Armature>();

        // The sorting order restored in OnHoverOut is not read from the armature. It is fixed by
        // name: 12 for "didi" and 13 for any other dinosaur.
        if(dino.name == "didi")
            oldLayer = 12;
        else
            oldLayer = 13;
        armature.sortingOrder = 9;
        dino.transform.position = transform.position + new Vector3(-1.5f, -0.3f,0);
        dinoS.IsSleep = true;
        dinoS.PlayAnimation("sheep");
    }

    void OnHoverOut(GameObject dino)
    {
        if(curDino != null && curDino == dino)
        {
            curDino.transform.localRotation = Quaternion.Euler(0, 0, 0);
            curDino.GetComponent<Dinosaur>().IsSleep = false;
            dino.GetComponent<Bones2D.Armature>().sortingOrder = oldLayer;
            curDino = null;
        }
    }
}
