/*
 * Each entry of the object named brush adds one to brushNum and starts fading the image to fully
 * transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class maskCollider : MonoBehaviour {
    public  int brushNum = 0;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "brush")
        {
            Color col = GetComponent<Image>().color;
            brushNum = brushNum + 1;
            GetComponent<Image>().DOFade(0, 0.5f);
        }
    }
}
