/*
 * Places a fire at a random localPos point, moves it to another random point after 6 seconds and
 * then at random whole-second delays, and pulses its scale without end.
 */
using UnityEngine;
using DG.Tweening;

public class Fire : MonoBehaviour
{
    public Vector2[] localPos;
    private System.Random rd;
	// Use this for initialization
	void Start ()
	{
        rd = new System.Random((int)System.DateTime.Now.Ticks);
	    transform.localPosition = GetRandomPos();
	    Invoke("ChangePos", 6);

	    var seq = DOTween.Sequence();
        seq.Append(transform.DOScale(0.8f, 1).SetEase(Ease.Linear));
        seq.Append(transform.DOScale(1, 1).SetEase(Ease.Linear));
	    seq.SetLoops(-1);
	}

    public Vector3 GetRandomPos()
    {
        int index = rd.Next(0, localPos.Length);
        return new Vector3(localPos[index].x, localPos[index].y,0);
    }

    void ChangePos()
    {
        transform.localPosition = GetRandomPos();
        // Next's upper bound is exclusive, so the delay is 5 to 8 seconds.
        int time = rd.Next(5, 9);
        Invoke("ChangePos",time);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
