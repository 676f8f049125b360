/*
 * Puts out one fire. The passed baby's parent is shown with its water particles below the fire,
 * and the water stops after one second. The fire shrinks to zero over two seconds, after which the
 * sound stops, the parent hides and the enclosing Buiding is told this fire is gone.
 */
using UnityEngine; 
using DG.Tweening;
public class BuildingFire : MonoBehaviour {
    public delegate void BeginTouch(BuildingFire fire);
    public BeginTouch touchEvent;
    public bool CanTouch
    {
        get;set;
    }

	private Buiding house;
    void Start()
    { 
		// KillFire's final callback relies on this lookup, so Start must have run before a fire is
		// tapped.
		house = transform.GetComponentInParent<Buiding>();
    }
    public void KillFire(Transform baby)
	{
		AudioPlayer.Instance.PlaySound("fire");
		baby.parent.gameObject.SetActive(true);
		baby.parent.Find ("water").gameObject.SetActive (true);
		baby.parent.Find ("water").GetComponent<Particle2DSystem> ().Play ();
		baby.parent.position = transform.position+new Vector3(0,-4.3f,0);
		baby.localPosition = new Vector3 (0,1.59f,0);
		baby.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("RunCar/back/longdidipenshui");
		Sequence seq = DG.Tweening.DOTween.Sequence();
        ScheduleManager.Schedule(()=>{
			baby.parent.Find ("water").GetComponent<Particle2DSystem> ().Stop (); 
		},1);
        seq.Append(transform.DOScale(Vector3.zero, 2f));
        seq.AppendCallback(()=> {
            AudioPlayer.Instance.StopSound("fire");
            baby.parent.gameObject.SetActive(false);
			house.KillFire(this);
         });
    }
}
