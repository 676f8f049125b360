/*
 * A window a scene can fill. Start finds its "shu" and "glass" children. OnFire and GenChildren
 * both mark it used and hide the glass. OnFire spawns a fire prefab under the grandparent, 0.45
 * below the window with a collider, and returns it. GenChildren places a given child just left of
 * the window. HideTree hides the "shu" child.
 */
using UnityEngine;

public class Window : MonoBehaviour
{
    GameObject tree;
    GameObject glass;
    public bool IsUse { get; set; }
    // Start is called before the first frame update
    void Start()
    {
        tree = transform.Find("shu").gameObject;
        glass = transform.Find("glass").gameObject;
    }

    public Transform OnFire()
    {
        IsUse = true;
        glass.SetActive(false);
        var fire = Instantiate(Resources.Load<Transform>("prefab/fire"));
        fire.parent = transform.parent.parent;
        fire.position = transform.position + new Vector3(0f, -0.45f, 0);
        fire.localScale = Vector3.one;
        fire.gameObject.AddComponent<BoxCollider2D>();
        return fire;
    }

    public void HideTree()
    {
        tree.SetActive(false);
    }

    public void GenChildren(Transform child)
    {
        IsUse = true;
        glass.SetActive(false);
        child.position = this.transform.position + new Vector3(-0.05f, 0, 0);
    }
}
