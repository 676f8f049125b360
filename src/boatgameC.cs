/*
 * Runs the boat level. Start frames the orthographic camera on the scene's left edge, picks a
 * random person and dragon, sails the boat in and then allows scrolling. While scrolling is
 * allowed, holding either half of the screen moves the camera, and LateUpdate clamps it and keeps
 * the boat one unit behind. Hitting the game collider shows the choice banner. A right choice
 * starts the fire stage, and putting out six fires completes the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class boatgameC : MonoBehaviour {

    public Transform carTrans;
    public Transform chooseUI;
    public Transform PeopleTrans;
    public Transform roadTrans;
    bool gameBegin = false;
    private float cameraMaxX = 0;
    private float cameraMinX = 0;
    public Transform  camTrans;
    public float MoveSpeed = 10;
    private string peopleName = string.Empty;
    private int succeedNum = 0;
    /// <summary>
    /// 1 or 2, chosen in Start; it picks which help clip repeats.
    /// </summary>
    private int helpsound = 0;
    private float sceneWidth = 16.67f;
	// Use this for initialization
	void Start () {
        AudioPlayer.Instance.PlayVoice("boat");
        helpsound = Random.Range(1, 3);
        AudioPlayer.Instance.PlayBgMusic("bgm_game4");
        AudioPlayer.Instance.PlayMusic("boat1", 1f, true);
        // Repeats every three seconds after a three-second wait, until CancelInvoke runs on a
        // right choice or on destroy.
        InvokeRepeating("PlayHelpSound", 3, 3);
        Camera mainCamera = Camera.main;
        // 计算视野高度
        float cameraHeight = mainCamera.orthographicSize;
        // 计算摄像机的宽高比
        float cameraRatio = (Screen.width*1.0f) / Screen.height;
        // 计算视野宽度
        float cameraWidth = cameraHeight * 2 * cameraRatio;


        // Puts the camera's left edge at the scene's left edge, with the scene centred on x = 0.
        // With orthographicSize 5 at 16:9, the view is 17.78 wide; a scale of 2 makes the scene
        // 33.34 wide, so posX = -(33.34 - 17.78) / 2 = -7.78 and the left edge sits at -16.67.
        float cameraPosX = -(sceneWidth*transform.localScale.x - cameraWidth) / 2;
        mainCamera.transform.position = new Vector3(cameraPosX, 0, -10);
        GeneratePeople();
        // Stops the camera where its right edge meets RightPos.
        cameraMaxX = transform.Find("RightPos").transform.position.x - cameraWidth / 2;
        cameraMinX = cameraPosX;
        // Scrolling stays off until the boat reaches one unit left of the camera.
        carTrans.DOMoveX(cameraPosX-1, 1).OnComplete(()=>
        {
            gameBegin = true;
        });
        carTrans.Find("boatcollider").GetComponent<boatCollider>().onGameCollider += onGameCollider;
        chooseUI.GetComponent<boatgameUI>().OnchooseRight += onChooseRightFun;


    }
    private void onGameCollider()
    {
        gameBegin = false;
        chooseUI.GetComponent<boatgameUI>().ShowBanner();
    }
    private void onChooseRightFun()
    {
        PeopleTrans.Find("lifebuoy1").gameObject.SetActive(true);
        PeopleTrans.Find("lifebuoy2").gameObject.SetActive(true);
        PeopleTrans.Find("water_shadow").gameObject.SetActive(false);
        // peopleName was set in GeneratePeople, so it names the person who was activated.
        PeopleTrans.Find(peopleName).GetComponent<Bones2D.Armature>().animator.CrossFade("happy",0.01f);
        AudioPlayer.Instance.PlaySound("happy", 1);
        CancelInvoke();
        

        ScheduleManager.Schedule(() => {
            PeopleTrans.gameObject.SetActive(false);
            foreach (Transform item in roadTrans.Find("cruise/fire"))
            {
                // Touch is enabled on each fire before their parent is shown at the end of the
                // camera pan.
                item.GetComponent<SpriteTouch>().enabled= true;
            }
            camTrans.DOMoveX(cameraMaxX, 1).OnComplete(()=>
            {
                roadTrans.Find("cruise/fire").gameObject.SetActive(true);
                roadTrans.Find("cruise/smog").gameObject.SetActive(false);
            });
            carTrans.DOMoveX(carTrans.transform.position.x+2, 1).OnComplete(()=>
            {
              
                carTrans.Find("water").gameObject.SetActive(true);
                AudioPlayer.Instance.PlayMusic("water", 1, true);
            });
        }, 2, false);
    }
    // Update is called once per frame
    void Update () {
        if(gameBegin)
        {
            if(Input.GetMouseButton(0))
            {
                if(Input.mousePosition.x< Screen.width * 0.5f)
                {
                    camTrans.position -= Vector3.right * Time.deltaTime * MoveSpeed;
                }
                else
                {
                    camTrans.position += Vector3.right * Time.deltaTime * MoveSpeed;
                }
     
            }
        }

	}
    private void LateUpdate()
    {
        if (gameBegin)
        {
            // Runs after Update has moved the camera, so each frame renders the clamped position.
            CheckCameraPos();
        }
    }
    private void CheckCameraPos()
    {
        float posX = Mathf.Clamp(camTrans.position.x, cameraMinX, cameraMaxX);
        camTrans.position = new Vector3(posX, 0, -10);
        carTrans.position = new Vector3(posX-1, carTrans.position.y, 0);
    }
    private void GeneratePeople()
    {
        string[] peopleArry = new string[] { "boy1", "boy2", "girl" };
        // Integer Range excludes its maximum, so the index is 0, 1 or 2, and dragonIndex is 0 or
        // 1.
        int peopleIndex = Random.Range(0, peopleArry.Length);
        PeopleTrans.Find(peopleArry[peopleIndex]).gameObject.SetActive(true);
        peopleName = peopleArry[peopleIndex];
        int dragonIndex = Random.Range(0, 2);
        carTrans.Find("drgon").GetChild(dragonIndex).gameObject.SetActive(true);
    }
    public void FireBtnClick(SpriteTouch st)
    {
        // Turned off so that each fire is counted only once.
        st.GetComponent<SpriteTouch>().enabled=false;
        AudioPlayer.Instance.PlaySound("fire", 1);
        st.transform.DOScale(0.01f, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            AudioPlayer.Instance.StopSound("fire");
            st.transform.gameObject.SetActive(false);
            succeedNum++;
            // The counter only grows, so this block runs once, when the sixth fire is gone.
            if (succeedNum == 6)
            {
                AudioPlayer.Instance.StopMusicByPath("water");
                AudioPlayer.Instance.PlaySound("success",1f);
                transform.Find("firework").gameObject.SetActive(true);
                chooseUI.Find("NextBtn").gameObject.SetActive(true);
                carTrans.Find("water").gameObject.SetActive(false);
                // 更新车辆状态
                Singleton<GameData>.Instance.currentCar = "boat";
            }

        });

    }
    private void OnDestroy()
    {
        AudioPlayer.Instance.StopMusicByPath("boat1");
        AudioPlayer.Instance.StopMusicByPath("water");
        CancelInvoke();
    }
    private void PlayHelpSound()
    {
        AudioPlayer.Instance.PlaySound("help"+helpsound, 1);
    }
}
