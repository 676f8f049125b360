/*
 * Shows and animates the mud image only while the object named blow overlaps it. The image starts
 * invisible, turns opaque with its Animator on when blow enters, and goes transparent with the
 * Animator off when blow leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class mudCollider : MonoBehaviour {
    // Use this for initialization
    void Start () {
        GetComponent<Image>().color = new Color32(255, 255, 255, 0);
	}
	private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.transform.name == "blow")
        {
            GetComponent<Image>().color = new Color32(255, 255, 255, 255);
 
            transform.GetComponent<Animator>().enabled = true;
        }

    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.name == "blow")
        {
            GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            transform.GetComponent<Animator>().enabled = false;
        }
    }
}
