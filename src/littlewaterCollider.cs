using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Water drop appears when sprayed and is wiped away by the rag; waterNum tracks drops currently
/// shown.
/// </summary>
public class littlewaterCollider : MonoBehaviour {
    bool isDry = true;
    UI_cleancar gameC;
	// Use this for initialization
	void Start () {
        gameC = UnityEngine.GameObject.Find("Canvas").GetComponent<UI_cleancar>();
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.transform.name=="rag")
        {
            // isDry true means not yet sprayed, so the rag only removes drops that the spray
            // has shown, and each once.
            if (! isDry)
            {
                isDry = true;
                transform.GetComponent<Image>().DOFade(0, 0.5f).OnComplete(()=>
                {
                    gameObject.SetActive(false);
                });
                gameC.waterNum--;
            }
        }
        else if(collision.transform.name=="spray")
        {
            if (isDry)
            {

                isDry = false;
                gameObject.GetComponent<Image>().DOFade(1, 0.5f);
                gameC.waterNum++;
            }
        }
    }
}
