/*
 * Takes dropped objects. One over an IapLayer collider goes back through tc. Anything else loses
 * its SpriteDrag and slides into the bin; with removeThing it also shrinks, is dropped from the
 * parent ThingContainer and destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class Dustbin : MonoBehaviour
{
    public ThingContainer tc;
    public bool removeThing = true;

	void OnDrop (GameObject rubbish)
	{
        RaycastHit2D ht = Physics2D.Raycast(rubbish.transform.position,Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("IapLayer"));
        if (ht.collider != null)
        {
            tc.BackToPosition(rubbish.GetComponent<SpriteDrag>());
            return;
        }
        rubbish.GetComponent<SpriteDrag>().enabled = false;
        if (removeThing)
	    {
	        var seq = DOTween.Sequence();
	        // Runs alongside the move, both 0.5 seconds.
	        rubbish.transform.DOScale(new Vector3(0.5f, 0.5f, 0), 0.5f);
	        seq.Append(rubbish.transform.DOLocalMove(transform.localPosition + new Vector3(0,0.4f,0),0.5f));
	        seq.AppendCallback(() =>
	        {
	            GetComponentInParent<ThingContainer>().RemoveOneThing(rubbish);
	            Destroy(rubbish);
	        });
	    }
	    else
	    {
	        rubbish.transform.DOMove(transform.position, 0.5f);
	    }
    }
}
