/*
 * Removes a bubble the first time the spray touches it, fading it out and lowering the shared
 * bubbleNum on UI_cleancar. Once that count drops below 5, the mud on the main object's first
 * child starts fading.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class bubbleC : MonoBehaviour {
    private bool isCollider = true;
    private UI_cleancar gameC;
	// Use this for initialization
	void Start () {
        gameC = UnityEngine.GameObject.Find("Canvas").GetComponent<UI_cleancar>();
	}
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.name == "spray" && isCollider)
        {
            isCollider = false;
            transform.GetComponent<Image>().DOFade(0, 0.5f);
            gameC.bubbleNum--;
            if (gameC.bubbleNum < 5)
            {
 
                gameC.mainTrans.GetChild(0).Find("mud").GetComponent<Image>().DOFade(0, 0.5f);
            }
        }
    }
   
}
