/*
 * Runs a level where holding the left or right half of the screen pans the camera, and the vehicle
 * trails one unit behind it. Start fits the camera to the level, slides the vehicle in and
 * subscribes to the collider's three events; gameBegin gates panning and clamping. Each event
 * halts the vehicle and enables touch on its target group. The group's click handlers shrink
 * targets and count them: three targets resume driving, except in the third group, which shows the
 * next button instead.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class airtankergameC : MonoBehaviour {
	/// <summary>
	/// Level art width in world units before the root's x scale; Start uses it to align the
	/// camera's left edge.
	/// </summary>
	float sceneWidth = 16.67f;
	public float MoveSpeed = 10;
	public Transform carTrans;
	public Transform roadTrans;
	public Transform NextBtnTrans;
	bool gameBegin = false;
	float cameraMaxX;
	float cameraMinX;
	public Transform camTrans;

	/// <summary>
	/// Targets shrunk in the current group; the handlers for groups one and two reset it after the
	/// third.
	/// </summary>
	private int succeedNum=0;
	// Use this for initialization
	void Start () {
		AudioPlayer.Instance.PlayVoice("airtanker");
		AudioPlayer.Instance.PlayBgMusic("bgm_game1");
		AudioPlayer.Instance.PlayMusic("plane");
		Camera cam = Camera.main;
		// Visible world width: orthographic height is twice orthographicSize, times the aspect
		// ratio; size 5 at 1920x1080 gives 10 * 1.778 ≈ 17.78.
		float height = cam.orthographicSize * 2;
		float percent = ((float)Screen.width / Screen.height);
		float width = height * percent;

		// Puts the camera's left edge on the level's left edge; with scale 2 and width 17.78, posX
		// = -(33.34 - 17.78) / 2 = -7.78.
		float posX = -(sceneWidth * transform.localScale.x - width) / 2;
		cam.transform.position = new Vector3(posX, 0, -10);

		GeneratePeople();
		// The camera centre stops half a screen before RightPos, so its right edge never passes
		// it.
		cameraMaxX = transform.Find("RightPos").transform.position.x - width / 2;
		cameraMinX = posX;

		//调整车到能使用的位置
		carTrans.DOMoveX(posX - 1, 1f).OnComplete(()=> {
			gameBegin = true;
		});


		airtankerCollider collider= carTrans.Find("gameCollider").GetComponent<airtankerCollider>();

		collider.OnFire1Enter += onfire1Enter;

		airtankerCollider collider2 = carTrans.Find("gameCollider").GetComponent<airtankerCollider>();
		collider2.OnFire2Enter += onfire2Enter;

		airtankerCollider collider3 = carTrans.Find("gameCollider").GetComponent<airtankerCollider>();
		collider3.OnFire3Enter += onfire3Enter;
	}

	/// <summary>
	/// 第一个火碰到后 打开第一个火的确认按钮
	/// </summary>
	void onfire1Enter() {
		// Panning and clamping stay off until the group's three targets are shrunk.
		gameBegin = false;
		carTrans.Find("wheel").gameObject.SetActive(false);
		AudioPlayer.Instance.PlayMusic("water1");
		carTrans.Find("door").gameObject.SetActive(true);
		foreach (Transform item in roadTrans.Find("fire1"))
		{
			item.GetComponent<SpriteTouch>().enabled = true;
		}
	}

	void onfire2Enter() {
		gameBegin = false;
		carTrans.Find("wheel").gameObject.SetActive(false);
		carTrans.Find("door").gameObject.SetActive(true);
		AudioPlayer.Instance.PlayMusic("water1");
		foreach (Transform item in roadTrans.Find("fire2"))
		{
			item.GetComponent<SpriteTouch>().enabled = true;
		}
	}

	void onfire3Enter() {
		gameBegin = false;
		carTrans.Find("wheel").gameObject.SetActive(false);
		carTrans.Find("door").gameObject.SetActive(true);
		AudioPlayer.Instance.PlayMusic("water1");
		foreach (Transform item in roadTrans.Find("fire3"))
		{
			item.GetComponent<SpriteTouch>().enabled = true;
		}
	}

	void Update () {
		if (gameBegin&&Input.GetMouseButton(0)) {
			// The left half of the screen pans left, anywhere else pans right, at MoveSpeed units
			// per second.
			if (Input.mousePosition.x < Screen.width * 0.5f) {
				camTrans.position -= Vector3.right * Time.deltaTime * MoveSpeed;
			} else {
				camTrans.position += Vector3.right * Time.deltaTime * MoveSpeed;
			}
		}
	}

	void LateUpdate() {
		if (gameBegin) {
			// Runs after Update's panning, so each frame renders the clamped position.
			CheckCameraPos();
		}
	}

	void CheckCameraPos() {
		float x = Mathf.Clamp(camTrans.position.x, cameraMinX, cameraMaxX);
		camTrans.position = new Vector3(x, 0, -10);
		carTrans.position = new Vector3(x-1, carTrans.position.y, 0);
	}

	void GeneratePeople() {
		// Random.Range with ints excludes the max, so this picks child 0 or 1.
		int num = Random.Range(0, 2);

		carTrans.Find("drgon").GetChild(num).gameObject.SetActive(true);
	}

	/// <summary>
	/// 第一个火确认按钮
	/// </summary>
	public void Fire1BtnClick(SpriteTouch st) {
		// Disabling touch first keeps a repeat click from starting another tween and counting the
		// target twice.
		st.GetComponent<SpriteTouch>().enabled = false;
		AudioPlayer.Instance.PlaySound("fire");

		st.transform.DOScale(0.01f, 1).SetEase(Ease.Linear).OnComplete(() => {
			AudioPlayer.Instance.StopSound("fire");
			st.transform.gameObject.SetActive(false);
			succeedNum++;
			if (succeedNum == 3) {
				AudioPlayer.Instance.StopMusicByPath("water1");
				succeedNum = 0;
				carTrans.Find("door").gameObject.SetActive(false);
				carTrans.Find("wheel").gameObject.SetActive(true);
				gameBegin = true;

			}
		});
	}

	public void Fire2BtnClick(SpriteTouch st) {
		st.GetComponent<SpriteTouch>().enabled = false;
		AudioPlayer.Instance.PlaySound("fire");
		st.transform.DOScale(0.01f, 1).SetEase(Ease.Linear).OnComplete(() => {
			AudioPlayer.Instance.StopSound("fire");
			st.transform.gameObject.SetActive(false);
			succeedNum++;
			if (succeedNum == 3)
			{
				AudioPlayer.Instance.StopMusicByPath("water1");
				succeedNum = 0;
				carTrans.Find("door").gameObject.SetActive(false);
				carTrans.Find("wheel").gameObject.SetActive(true);
				gameBegin = true;

			}
		});
	}

	public void Fire3BtnClick(SpriteTouch st) {
		st.GetComponent<SpriteTouch>().enabled = false;
		AudioPlayer.Instance.PlaySound("fire");
		st.transform.DOScale(0.01f, 1).SetEase(Ease.Linear).OnComplete(() => {
			AudioPlayer.Instance.StopSound("fire");
			st.transform.gameObject.SetActive(false);
			succeedNum++;
			if (succeedNum == 3)
			{
				AudioPlayer.Instance.StopMusicByPath("water1");
				// Clearing the last group ends the level: driving stays off, the next button
				// appears and the vehicle is stored in the shared game data.
				AudioPlayer.Instance.PlaySound("success");
				roadTrans.Find("firework").gameObject.SetActive(true);
				carTrans.Find("door").gameObject.SetActive(false);
				carTrans.Find("wheel").gameObject.SetActive(true);
				NextBtnTrans.gameObject.SetActive(true);

				Singleton<GameData>.Instance.currentCar = "airtanker";

			}
		});
	}
	
	/// <summary>
	/// 退出
	/// </summary>
	public void QuitBtnClick(Button button)
	{
		AudioPlayer.Instance.PlayUIButtonSound();
		ADManager.instance.showInterstital("main");
		SceneManager.LoadScene("Start");
	}
	
	/// <summary>
	/// 下一步
	/// </summary>
	public void NextBtnClick(Button button)
	{
		AudioPlayer.Instance.PlayUIButtonSound();
		AudioPlayer.Instance.PlaySound("button1");
		SceneManager.LoadScene("cleancar");
	}

	void OnDestroy() {
		AudioPlayer.Instance.StopMusicByPath("plane");
		AudioPlayer.Instance.StopMusicByPath("water1");
	}
}
