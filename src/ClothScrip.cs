/*
 * Holds one Collider2D: Start and ShangGou disable it, ShangGou first taking the given collider,
 * and XiaGou enables it again.
 */
using UnityEngine;

public class ClothScrip : MonoBehaviour {

    public Collider2D gouCollider;
    void Start () {
        gouCollider.enabled = false;
	}
	

    public void ShangGou(Collider2D collider)
    {
        gouCollider = collider;
        gouCollider.enabled = false;
    }

    public void XiaGou()
    {
        gouCollider.enabled = true;
    }
}
