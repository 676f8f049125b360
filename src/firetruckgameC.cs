/*
 * Runs a three-lane driving game: Start fits the camera, places random road blocks under the
 * segment transforms, hooks the car collider's fail and success events, then drives the car in and
 * starts the road after a red-then-green light sequence that sets gameBegin. The up and down
 * buttons call moveCar, which tweens the car between lanes tracked in posNum. Failure and success
 * both pause the road and wheel tweens and, 2 seconds later, load the firetruckgame or Start
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class firetruckgameC : MonoBehaviour
{

    /// <summary>
    /// Set when the green light comes on and cleared on failure; moveCar returns early while it is
    /// false.
    /// </summary>
    private bool gameBegin = false;
    private const float sceneWidth = 16.67f;
    public Transform carTrans;
    public Transform startTrans;
    public Transform firstTrans;
    public Transform secondTrans;
    public Transform thirdTrans;
    public Transform fourthTrans;
    public Transform endTrans;
    /// <summary>
    /// Loaded from Resources on the first GenerateRoadBlock call and reused afterwards.
    /// </summary>
    private  GameObject roadBlocksPres;

    void Start()
    {
        AudioPlayer.Instance.PlayBgMusic("bgm_game2");
        AudioPlayer.Instance.PlayVoice("tapup", "", 1, 0);

        Camera camera= Camera.main;
        float cameraHeight = camera.orthographicSize;
         float aspectRatio = Screen.width * 1.0f / Screen.height;
         // Visible width is twice the orthographic half-height times the aspect ratio: size 5 at
         // 16:9 gives 5 × 2 × 1.778 ≈ 17.78 units.
         float cameraWidth = cameraHeight * 2.0f * aspectRatio;

        // Moves the camera left by half the amount the scaled scene is wider than the view, so
        // that for a scene centred on x = 0 the left edges meet: with scale 1.2, the scene is ≈
        // 20.0 wide, so posX ≈ -1.11 and the left edge is ≈ -10.0.
        float posX = -(sceneWidth * transform.localScale.x - cameraWidth) / 2;
         camera.transform.position = new Vector3(posX, 0, -10);

        GenerateGame();

        carTrans.Find("collider").GetComponent<carCollider>().ongameFailed += OnGameFailed;
        carTrans.Find("collider").GetComponent<carCollider>().ongameSucceed += OnGameSucceed;

        // Input opens about 4 seconds in: 2 seconds for the car to reach local x -6.31, then the
        // red light tween, then 2 more seconds before the green light.
        carTrans.DOLocalMoveX(-6.31f, 2).SetEase(Ease.Linear).OnComplete(() => 
        {

            startTrans.Find("light/light_red").GetComponent<DOTweenAnimation>().DOPlay();

            ScheduleManager.Schedule(() => 
            {
                
                startTrans.Find("light/light_green").gameObject.SetActive(true);
                gameBegin = true;
                AudioPlayer.Instance.PlaySound("carengine");
                transform.Find("road").GetComponent<DOTweenAnimation>().DOPlay();
                AudioPlayer.Instance.PlayMusic("carrun", 1f, true);


            }, 2);

        });
    }

    void OnGameFailed() 
    {
        AudioPlayer.Instance.PlaySound("carcrash");

        AudioPlayer.Instance.StopMusicByPath("carrun");

        Debug.Log("gamefailed!!!!");
        // Clearing gameBegin makes moveCar ignore taps while the crash plays out; the tweens are
        // paused, not killed.
        gameBegin = false;
        transform.Find("road").GetComponent<DOTweenAnimation>().DOPause();
        carTrans.Find("wheel1").GetComponent<DOTweenAnimation>().DOPause();
        carTrans.Find("wheel2").GetComponent<DOTweenAnimation>().DOPause();
        carTrans.Find("wheel3").GetComponent<DOTweenAnimation>().DOPause();

        ScheduleManager.Schedule(() => 
        {
            AudioPlayer.Instance.PlaySound("refresh");

            SceneManager.LoadScene("firetruckgame");

        }, 2);
    }

    void OnGameSucceed()
    {
         AudioPlayer.Instance.PlaySound("carwin");


        AudioPlayer.Instance.StopMusicByPath("carrun");
        carTrans.Find("wheel1").GetComponent<DOTweenAnimation>().DOPause();
        carTrans.Find("wheel2").GetComponent<DOTweenAnimation>().DOPause();
        carTrans.Find("wheel3").GetComponent<DOTweenAnimation>().DOPause();
        transform.Find("road").GetComponent<DOTweenAnimation>().DOPause();
        transform.Find("road/end/firework").gameObject.SetActive(true); 
        ScheduleManager.Schedule(() => 
        {
            SceneManager.LoadScene("Start");

        }, 2);
        
        Debug.Log("GameSucceed!!!!");
    }

    // Update is called once per frame   
    void Update()
    {
      

    }

       public void UpBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        moveCar(0);
    }

    public void DownbtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        moveCar(1);
    }

    /// <summary>
    /// Lane index: 0 bottom (local y -0.6), 1 middle (0.5), 2 top (1.7). It changes only when the
    /// 0.2 s lane tween completes, so a tap mid-move still sees the old lane.
    /// </summary>
    int  posNum  = 1;

    void moveCar(int moveType)
    {
        Vector3 pos = carTrans.localPosition;
        if (!gameBegin)
            return;
        // moveType 0 moves up one lane and 1 moves down; at the top or bottom lane no branch
        // matches and the tap does nothing.
        if (moveType == 0)
        {
            if (posNum == 0)
            {
                AudioPlayer.Instance.PlaySound("carhorn");

                carTrans.DOLocalMoveY(0.5f, 0.2f).OnComplete(()=> 
                {
                    posNum = 1;
                });
                // Car orders sit one above the blocks of the target lane (10 top, 20 middle, 30
                // bottom) with the dragon below and the wheels above, so the car draws over its
                // own lane's blocks and under those of lower lanes.
                carTrans.GetComponent<SpriteRenderer>().sortingOrder =21;
                carTrans.Find("drgon").GetComponent<Bones2D.Armature>().sortingOrder =20;
                carTrans.Find("wheel1").GetComponent<SpriteRenderer>().sortingOrder = 22;
                carTrans.Find("wheel2").GetComponent<SpriteRenderer>().sortingOrder = 22;
                carTrans.Find("wheel3").GetComponent<SpriteRenderer>().sortingOrder = 22;

            }
            else if (posNum == 1)
            {
                AudioPlayer.Instance.PlaySound("carhorn");

                carTrans.DOLocalMoveY(1.7f, 0.2f).OnComplete(()=> 
                {
                    posNum = 2;
                });
                carTrans.GetComponent<SpriteRenderer>().sortingOrder =11;
                carTrans.Find("drgon").GetComponent<Bones2D.Armature>().sortingOrder =10;
                carTrans.Find("wheel1").GetComponent<SpriteRenderer>().sortingOrder = 12;
                carTrans.Find("wheel2").GetComponent<SpriteRenderer>().sortingOrder = 12;
                carTrans.Find("wheel3").GetComponent<SpriteRenderer>().sortingOrder = 12;
            }
        }
        else
        {
            if (posNum == 2)
            {
                AudioPlayer.Instance.PlaySound("carhorn");

                carTrans.DOLocalMoveY(0.5f, 0.2f).OnComplete(()=> 
                {
                    posNum = 1;
                });
                
                carTrans.GetComponent<SpriteRenderer>().sortingOrder =21;
                carTrans.Find("drgon").GetComponent<Bones2D.Armature>().sortingOrder =20;
                carTrans.Find("wheel1").GetComponent<SpriteRenderer>().sortingOrder = 22;
                carTrans.Find("wheel2").GetComponent<SpriteRenderer>().sortingOrder = 22;
                carTrans.Find("wheel3").GetComponent<SpriteRenderer>().sortingOrder = 22;
            }
            else if (posNum == 1)
            {
                AudioPlayer.Instance.PlaySound("carhorn");

                carTrans.DOLocalMoveY(-0.6f, 0.2f).OnComplete(()=> 
                {
                    posNum = 0;
                });
                
                carTrans.GetComponent<SpriteRenderer>().sortingOrder =31;
                carTrans.Find("drgon").GetComponent<Bones2D.Armature>().sortingOrder =29;
                carTrans.Find("wheel1").GetComponent<SpriteRenderer>().sortingOrder = 32;
                carTrans.Find("wheel2").GetComponent<SpriteRenderer>().sortingOrder = 32;
                carTrans.Find("wheel3").GetComponent<SpriteRenderer>().sortingOrder = 32;
            }
        }
    }

    Transform GenerateRoadBlock()
    {
        if (roadBlocksPres==null)
        {
            roadBlocksPres = Resources.Load<GameObject>("prefab/roadblock");
        }
        GameObject roadblock = GameObject.Instantiate(roadBlocksPres);
        // Scale is reset before the caller's SetParent, which keeps world transforms, so the block
        // keeps a world scale of one under a scaled segment.
        roadblock.transform.localScale = Vector3.one;
        return roadblock.transform;
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

		SceneManager.LoadScene("Start");
ADManager.instance.showInterstital ("main");

    }

    void GenerateGame()
    {

        // One block in the start segment and two in each of the other four, nine in all; endTrans
        // gets none.
        RandomBlockPos(1,startTrans);
        RandomBlockPos(2,firstTrans);
        RandomBlockPos(2,secondTrans);
        RandomBlockPos(2,thirdTrans);
        RandomBlockPos(2,fourthTrans);
    }

    /// <summary>
    /// 随机障碍物造型
    /// </summary>
    /// <param name="blockNum">要生成的障碍物数量，start处的blocknum为1，其余为2</param>
    void RandomBlockPos(int blockNum,Transform parentTrans) 
    {
        float[] lanes = { 1.1f, 0f, -1f };
        List<float> yList =new List<float>{ 1.1f, 0f, -1f };

        if (blockNum == 1)
        {
            // The int Random.Range excludes its maximum, so the lane index is 0, 1 or 2.
            float x = UnityEngine.Random.Range(3f, 7.5f);
            int y = UnityEngine.Random.Range(0, 3);
            Transform roadBlock = GenerateRoadBlock();
            roadBlock.SetParent(parentTrans);
            roadBlock.localPosition = new Vector2(x, yList[y]);
            // Lane index 0, 1, 2 (y 1.1, 0, -1) maps to sorting order 10, 20, 30, matching the
            // car's per-lane orders.
            roadBlock.GetComponent<SpriteRenderer>().sortingOrder = (y + 1) * 10;
        }
        else if(blockNum==2)
        {
            // The first block takes the left half (x -7.5 to 0) and the second the right half (0
            // to 7.5); removing the first lane from yList keeps the two in different lanes.
            float x = UnityEngine.Random.Range(-7.5f, 0f);
            int y = UnityEngine.Random.Range(0, 3);
            Transform roadBlock = GenerateRoadBlock();
            roadBlock.SetParent(parentTrans);
            roadBlock.localPosition = new Vector2(x, yList[y]);
            roadBlock.GetComponent<SpriteRenderer>().sortingOrder = (y + 1) * 10;
            yList.Remove(yList[y]);

            x = UnityEngine.Random.Range(0f, 7.5f);
            y = UnityEngine.Random.Range(0, 2);
            Transform roadBlock1 = GenerateRoadBlock();
            roadBlock1.SetParent(parentTrans);
            roadBlock1.localPosition = new Vector2(x, yList[y]);
            // yList no longer lines up with lanes, so the order comes from lanes: after 1.1 is
            // taken, yList is {0, -1}, and y = 1 picks -1, index 2, order 30.
            roadBlock1.GetComponent<SpriteRenderer>().sortingOrder = (Array.IndexOf(lanes, yList[y]) + 1) * 10;
            yList.Remove(yList[y]);
        }
    }
}
