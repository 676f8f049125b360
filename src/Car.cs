/*
 * Drives a physics car. While running, holding the pointer ramps motor speed and push over one
 * second, forward on the right half of the screen and backward on the left. The camera follows at
 * a fixed x offset but never goes left of a bound taken from the canvas width. DoEnd and DoNext
 * lock input, then keep driving forward or stop, and Update halts after three seconds. A sprite
 * copy tracks the car's x, and crossing into or out of the change1 to change2 span swaps which of
 * the two is drawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class Car : MonoBehaviour {
	public Transform forcePoint,spriteCar;
	public WheelJoint2D wheelFront,wheelBack;
	public Transform rigidCar;
	public GameObject[] Characters;
	public Cargame cg;
	public Canvas canvas;
	public Transform change1,change2;
	JointMotor2D motor;
	private float offset;
	private float leftPosX;
	bool isEnd;
	bool removeCar;

	int runType;

	public bool needGoon = true;
	void Start () { 
		float width = canvas.GetComponent<RectTransform> ().rect.width;
		// For example, a canvas width of 1334 gives 6.67 - 8.335 = -1.665.
		leftPosX = width * 0.005f - 8.335f; 
		Camera.main.transform.position = new Vector3(leftPosX,Camera.main.transform.position.y,Camera.main.transform.position.z);
		offset = Camera.main.transform.position.x - rigidCar.position.x;
		motor = new JointMotor2D ();
		motor.maxMotorTorque = 2000;
		spriteCar.gameObject.SetActive (false);
		ChangeCarTexture ();  
		for (int i = 0; i < 2; i++) {
			// Only the character whose index matches the stored choice stays active, so Characters
			// needs at least two entries.
			if (Singleton<GameData>.Instance.GetCarSceneCharacter () != i) {
				Characters [i].SetActive (false);
			}
		}
	}

	int GetRunType(){
		if (change1 == null || change2 == null) {
			return 0;
		} 
		if (rigidCar.position.x >= change1.position.x && rigidCar.position.x <= change2.position.x) {
			return 1;
		}
		return 0;
	}
	float offsetTime ;

	private bool isRigidCar = true;
	void Update () {
		if (removeCar) {
			return;
		}
		if (isEnd) {
			if (needGoon) {
				motor.motorSpeed = 700;
				wheelFront.motor = motor;
				wheelBack.motor = motor; 
				forcePoint.GetComponent<Rigidbody2D> ().AddForce(new Vector2(15000,0));
			} else {
				motor.motorSpeed = 0;
			}
			wheelFront.motor = motor;
			wheelBack.motor = motor; 
		} else {
			if (Input.GetMouseButtonDown (0)) {
				offsetTime = 0;

			} else if (Input.GetMouseButton (0)) {
				offsetTime += Time.deltaTime;
				// Holding for 0.5 seconds gives value 0.5, a motor speed of 500 and a push of
				// (12500, 10000). From one second on, these stay at 1000 and (25000, 10000), with
				// x negated on the left half.
				float value = Mathf.Clamp (offsetTime, 0, 1); 
				if (Input.mousePosition.x < Screen.width * 0.5f) {
					value = -value;
				}
				motor.motorSpeed = 1000 * value;
				wheelFront.motor = motor;
				wheelBack.motor = motor;
				forcePoint.GetComponent<Rigidbody2D> ().AddForce(new Vector2(25000f*value,10000));
			} else if (Input.GetMouseButtonUp (0)) {
				motor.motorSpeed = 0;
				wheelFront.motor = motor;
				wheelBack.motor = motor;
                forcePoint.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,0));
            }

			Camera.main.transform.position = new Vector3(rigidCar.position.x + offset,Camera.main.transform.position.y,Camera.main.transform.position.z);
			if (Camera.main.transform.position.x <= leftPosX) { 
				Camera.main.transform.position = new Vector3(leftPosX,Camera.main.transform.position.y,Camera.main.transform.position.z);
			} 
		} 

		if (GetRunType () != runType) {
			runType = GetRunType ();
			ChangeCarTexture ();
		}

		spriteCar.localPosition = new Vector3(rigidCar.localPosition.x,spriteCar.localPosition.y,0);
	}

	public void DoEnd(){
		isEnd = true; 
		ScheduleManager.Schedule(()=>{
			cg.ShowBanner();
		},1);
		ScheduleManager.Schedule(()=>{
			removeCar = true;
		},3);
	}

	public void DoNext(){
		isEnd = true; 
		ScheduleManager.Schedule(()=>{
			cg.DoNext();
		},0.1f);
		ScheduleManager.Schedule(()=>{
			removeCar = true;
		},3);
	}

	public void ChangeCarTexture(){ 
		if (isRigidCar) {
			spriteCar.gameObject.SetActive (true);
            spriteCar.localPosition = rigidCar.localPosition;
            rigidCar.GetComponent<SpriteRenderer> ().enabled = false;
		} else {
			spriteCar.gameObject.SetActive (false);
			rigidCar.GetComponent<SpriteRenderer> ().enabled = true;
		}
		// isRigidCar flips on every call, so each call swaps the drawn sprite. Start's call shows
		// the sprite copy, and each later run type change swaps back again.
		isRigidCar = !isRigidCar;
	}
}
