/*
 * Runs the rescue of one child at a window. The passed baby and its parent are shown below the
 * child and lowered four units over two seconds. The enclosing Buiding is then told of the save,
 * and the child reappears at a random ground x with its happy animation.
 */
using System; 
using UnityEngine;
using DG.Tweening;

public class BuildingBaby : MonoBehaviour {

    void Start () {
		
	}

	internal void SaveBaby(Transform baby)
	{
		AudioPlayer.Instance.PlaySound("happy");
		gameObject.SetActive(false);
		baby.parent.gameObject.SetActive(true); 
		baby.localScale = Vector3.one * 0.7f;
		baby.parent.Find ("water").gameObject.SetActive (false);
		baby.parent.position = transform.position+new Vector3(0,-3.5f,0);
		baby.localPosition = new Vector3 (0,1.59f,0);
		baby.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("RunCar/back/" + transform.name);
		Sequence seq = DG.Tweening.DOTween.Sequence();
        seq.Append(baby.DOMoveY(baby.position.y-4, 2f));
        seq.AppendCallback(()=> { 
			baby.parent.gameObject.SetActive(false);
			transform.GetComponentInParent<Buiding>().SaveOne(this.transform);
			baby.localScale = Vector3.one;
			System.Random random = new System.Random ((int)DateTime.Now.Ticks);
			// Next(-3800, 3800) scaled by 0.001 gives an x from -3.8 up to just under 3.8.
			float x = random.Next(-3800,3800)*0.001f;
			gameObject.SetActive(true);
			transform.localPosition = new Vector3(x,-10.45f, 0);
			transform.GetComponent<Animator>().CrossFade("happy",0); 
		});
    }
}
