/*
 * Plays the helicopter rescue scene. Start aligns the camera to the scene's left side, picks a
 * person to rescue and flies the helicopter in. Once it arrives, holding the mouse pans the
 * camera, and LateUpdate clamps the camera and keeps the helicopter one unit left of it. A
 * collision shows the answer banner, and a right answer plays the ladder rescue and pans to the
 * fire. Tapping the fire sprays water until it shrinks away and the next button appears.
 */
using UnityEngine;
using DG.Tweening;

public class helicoptergameC : MonoBehaviour
{
    private float sceneWidth = 16.67f;
    public float MoveSpeed = 10;
    public Transform carTrans;
    public Transform chooseUI;
    public Transform wrongTrans;
    public Transform PeopleTrans;
    public Transform roadTrans;
    string peopleName = string.Empty;
    bool gameBegin;
    int helpSound = 1;
    void Start()
    {
        AudioPlayer.Instance.PlayVoice("helicopter");
        // Random.Range(1,3) gives 1 or 2, so the repeated cry is help1 or help2, first after 3 s
        // and then every 3 s until CancelInvoke.
        helpSound = Random.Range(1,3);
        InvokeRepeating("PlayHelpSound",3,3);
        AudioPlayer.Instance.PlayBgMusic("bgm_game4");
        AudioPlayer.Instance.PlayMusic("helicopter1");
        //屏幕右移
        Camera cam = Camera.main;
        float w = cam.orthographicSize;
        float dw = Screen.width*1.0f/Screen.height;
        // Visible width is orthographicSize*2*aspect, so size 5 at 16:9 gives about 17.78. With
        // scale.x 2 the scene is 33.34 wide and camPosx = -(33.34-17.78)/2 = -7.78, which puts the
        // view's left edge at -16.67, the left edge of a scene centered on x = 0.
        float width = w*2*dw;
        float camPosx = -(sceneWidth*transform.localScale.x-width)/2;
        cam.transform.position = new Vector3(camPosx,0,-10);
        GeneratePeople();
        // The right limit stops the view's right edge at RightPos, and the left limit is the start
        // position.
        cameraMaxX = transform.Find("RightPos").transform.position.x - width/2;
        cameraMinX = camPosx;

        //卡车向左开
        carTrans.transform.DOMoveX(camPosx-1f,1f).OnComplete(delegate
        {
            // Panning and clamping stay off until the fly-in ends, so CheckCameraPos doesn't
            // override the tween.
            gameBegin = true;
        });

        //监听碰撞
        gameCollider gc = carTrans.Find("collider").GetComponent<gameCollider>();
        gc.OnGameCollicer += onGameCollider;

        //监听点击正确事件
        helicopterUI hcUI = chooseUI.GetComponent<helicopterUI>();
        hcUI.OnchooseRight += onChooseRightFun;
    }

    private void onGameCollider()
    {
        // Clearing gameBegin freezes panning and the clamp while the banner is up.
        gameBegin = false;
        chooseUI.GetComponent<helicopterUI>().ShowBanner();
    }

    private void onChooseRightFun()
    {
        // Stops the repeating help cry once the right answer is picked.
        CancelInvoke();
        carTrans.Find("door").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/helicoptergame/car/helicopter1_door2");
        carTrans.Find("ladder").gameObject.SetActive(true);
        PeopleTrans.gameObject.SetActive(false);
        carTrans.Find("ladder/people").gameObject.SetActive(true);
        carTrans.Find("ladder/people").DOLocalMoveY(-1f,2f).OnComplete(delegate
        {
            AudioPlayer.Instance.PlaySound("happy");
            carTrans.Find("ladder/people").gameObject.SetActive(false);
            roadTrans.Find("smog").gameObject.SetActive(false);
            roadTrans.Find("fire").gameObject.SetActive(true);
            carTrans.Find("door").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/helicoptergame/car/helicopter1_door1");
            carTrans.Find("ladder").gameObject.SetActive(false);
            //摄灭火
            camTrans.DOMoveX(cameraMaxX,1f).OnComplete(delegate
            {
            });
        });
    }
    public Transform camTrans;
    void Update()
    {
        if(gameBegin)
        {
            if(Input.GetMouseButton(0))
            {
                // Holding on the left half of the screen pans left and the right half pans right,
                // at MoveSpeed units per second (10 by default).
                if(Input.mousePosition.x<Screen.width*0.5f)
                {
                    camTrans.position -= Vector3.right*Time.deltaTime*MoveSpeed;
                }else
                {
                    camTrans.position += Vector3.right*Time.deltaTime*MoveSpeed;
                }
            }
        }
    }
    float cameraMaxX;
    float cameraMinX;
    void LateUpdate()
    {
        //限制摄像机范围
        if(gameBegin)
        {
            CheckCameraPos();
        }
    }
    void CheckCameraPos()
    {
        float posX = Mathf.Clamp(camTrans.position.x,cameraMinX,cameraMaxX);
        // Y and Z are pinned, so the camera moves only along X here.
        camTrans.position = new Vector3(posX,0,-10);
        carTrans.position = new Vector3(posX-1f,carTrans.position.y,0);
    }
    //生成小人
    void GeneratePeople()
    {
        string[] peoples = new string[]{"boy1","boy2","girl"};
        int index = Random.Range(0,peoples.Length);
        PeopleTrans.Find(peoples[index]).gameObject.SetActive(true);
        carTrans.Find("ladder/people").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("RunCar/back/"+peoples[index]);
        peopleName = peoples[index];
    }

    public void FireBtnClick(SpriteTouch st)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Disabling the SpriteTouch keeps a second tap from restarting this; the helicopter then
        // flies to one unit left of the fire and three units higher.
        st.GetComponent<SpriteTouch>().enabled = false;
        carTrans.DOMove(new Vector3(st.transform.position.x-1f,carTrans.position.y+3f,0),1f).OnComplete(delegate
        {
            carTrans.Find("waterbag1").gameObject.SetActive(true);
            AudioPlayer.Instance.PlaySound("water2");
            AudioPlayer.Instance.PlaySound("fire");
            st.transform.DOScale(0.01f,2f).SetEase(Ease.Linear).OnComplete(delegate
            {
                AudioPlayer.Instance.StopSound("fire");
                st.transform.gameObject.SetActive(false);
                carTrans.Find("waterbag1").gameObject.SetActive(false);
                transform.Find("firework").gameObject.SetActive(true);
                chooseUI.Find("NextBtn").gameObject.SetActive(true);
                AudioPlayer.Instance.PlaySound("success");
                Singleton<GameData>.Instance.currentCar = "helicopter";
            });
        });
    }
    private void OnDestroy()
    {
        AudioPlayer.Instance.StopMusicByPath("helicopter1");
        CancelInvoke();
    }
    void PlayHelpSound()
    {
        AudioPlayer.Instance.PlaySound("help"+helpSound);
    }
}
