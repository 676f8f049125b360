/*
 * Relays each 2D trigger and collision callback on this object to the matching public UnityAction.
 * Each relay passes itself as the first argument, so one handler can serve several relays. An
 * action left null is skipped.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour {

	/// <summary>
	/// Assign these, or combine with +=, before contacts occur; callbacks that fire while an action
	/// is null are lost.
	/// </summary>
	public UnityAction<TriggerEvent,Collider2D> onTriggerEnter2D;
	public UnityAction<TriggerEvent,Collider2D> onTriggerStay2D;
	public UnityAction<TriggerEvent,Collider2D> onTriggerExit2D;
	public UnityAction<TriggerEvent,Collision2D> onCollisionEnter2D;
	public UnityAction<TriggerEvent,Collision2D> onCollisionStay2D;
	public UnityAction<TriggerEvent,Collision2D> onCollisionExit2D;

	void Start () {
		
	}
	void Update () {
		
	}
	void OnCollisionEnter2D(Collision2D coll) {
		if( null != onCollisionEnter2D){
			onCollisionEnter2D(this,coll);
		}
	}

	void OnCollisionStay2D(Collision2D coll) {
		if( null != onCollisionStay2D){
			onCollisionStay2D(this,coll);
		}
	}

	void OnCollisionExit2D(Collision2D coll) {
		if( null != onCollisionExit2D){
			onCollisionExit2D(this,coll);
		}
	}

	void OnTriggerEnter2D(Collider2D collider) {
		// Only trigger entry is logged; the other five callbacks forward silently.
		Debug.Log("OnTriggerEnter2D: "+ collider.name);
		if( null != onTriggerEnter2D){
			onTriggerEnter2D(this,collider);
		}
	}
	void OnTriggerExit2D(Collider2D collider) {
		if( null != onTriggerExit2D){
			onTriggerExit2D(this,collider);
		}
	}
	void OnTriggerStay2D(Collider2D collider) {
		if( null != onTriggerStay2D){
			onTriggerStay2D(this,collider);
		}
	}
}
