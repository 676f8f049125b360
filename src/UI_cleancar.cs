/*
 * Runs the car-washing scene: the player picks a car, or reuses the one stored in GameData, cleans
 * it in a fixed order of steps, then places stickers and saves a screenshot. The step buttons set
 * targetType and reconfigure the single shared tool targetTrans. BeginDrag and EndDrag branch on
 * that string to start each step's effect and to test whether it is finished, unlocking the next
 * button when it is. The brush step bypasses UGUIDrag and is driven from Update with raycasts.
 * When the brush is done, a tween chain swaps the button bar for the sticker panel and shows the
 * completion button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;

public class UI_cleancar : MonoBehaviour
{
    /// <summary>
    /// Tool chosen by the step buttons: "water", "bubble", "spray" or "rag". While it is empty, a
    /// drag only returns the tool to its place and stops the wash sounds.
    /// </summary>
    string targetType = string.Empty;
    public Transform chooseUI;
    public Transform mainTrans;
    public Transform targetTrans;
    /// <summary>
    /// Car name used to load the prefab "prefab/allcar/&lt;name&gt;" and the clean sprite
    /// "Image/Cleancar/car/&lt;name&gt;3".
    /// </summary>
    string currentCar = string.Empty;
    /// <summary>
    /// Gates the brush handling in Update; it is cleared once the brush step passes, so Update does
    /// nothing afterwards.
    /// </summary>
    bool gameBegin = true;
    Vector2 firstPos = Vector2.zero;
    Vector2 tempPos = Vector2.zero;
    /// <summary>
    /// Raised by GenerateBubble. The bubble step passes above 80, and the spray step passes only
    /// below 5.
    /// </summary>
    public int bubbleNum;
    public int waterNum;
    /// <summary>
    /// Loaded lazily on the first bubble and reused for every later one.
    /// </summary>
    GameObject bubblePrefab;//预设
    public Transform chooseCar;

    void Start()
    {
        ADManager.instance.showInterstital("detailpage");
        // A car already stored in GameData skips the selection screen. Otherwise the selector
        // slides in over 2 s, and swiping stays disabled until that slide ends.
        if (Singleton<GameData>.Instance.currentCar!=string.Empty)
        {
            currentCar = Singleton<GameData>.Instance.currentCar;
            GenerateCar();
            // The LD and RU markers inside the car prefab give the capture area in screen pixels.
            // For example, LD at (100,50) and RU at (900,450) give Rect(100,50,800,400) for
            // completeBtnClick.
            Vector3 leftDown = Camera.main.WorldToScreenPoint(mainTrans.Find("car/LD").position);
            Vector3 rightUp = Camera.main.WorldToScreenPoint(mainTrans.Find("car/RU").position);
            shotRect = new Rect(leftDown.x, leftDown.y, rightUp.x - leftDown.x, rightUp.y - leftDown.y);
            // The tool's drag handlers are attached only once a car exists; chooseCarBtnClick
            // attaches them on the other path.
            targetTrans.GetComponent<UGUIDrag>().OnBeginDragAction += BeginDrag;
            targetTrans.GetComponent<UGUIDrag>().OnEndDragAction += EndDrag;
            chooseUI.GetComponent<RectTransform>().DOAnchorPosY(195, 0.5f);
            chooseCar.gameObject.SetActive(false);
        }
        else
        {
            chooseCar.Find("Content").GetComponent<RectTransform>().DOAnchorPosX(0, 2f).OnComplete(() =>{ canMoveslide = true; });
        }
        // Every sticker gets hover callbacks, which set stickerInPattern, and drag callbacks,
        // which read it on release.
        foreach (Transform item in chooseUI.Find("sticker/Content"))
        {
            UGUIDragerCheck carSticker = item.GetComponent<UGUIDragerCheck>();
            carSticker.onHover += OnHover;
            carSticker.onHoverOut += OnHoverOut;
            item.GetComponent<UGUIDrag>().OnPrevBeginDragAction += OnStickerBeginDragAction;
            item.GetComponent<UGUIDrag>().OnEndDragAction += OnStickerEndDragAction;
        }
        SliderDetect.Instance.onSlideLeftEvent += OnSlideLeft;
        SliderDetect.Instance.onSlideRightEvent += OnSlideRight;
        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnLock;
        PluginManager.Instance.OnPurchaseSuccessEvent += PurchaseSuccess;
    }
    /// <summary>
    /// Hides the lock object passed by the ad reward event; a null argument is ignored.
    /// </summary>
    void SetUnLock(Transform chooseTrans)
    {
        if (chooseTrans != null)
        {
            chooseTrans.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The product id is not checked: every LockCon under Content/ADLock is told to refresh.
    /// </summary>
    void PurchaseSuccess(string iapid)
    {
        foreach (Transform item in chooseCar.Find("Content/ADLock"))
        {
            item.GetComponent<LockCon>().RefreshLock();
        }
    }
    /// <summary>
    /// canMoveslide blocks a new swipe while a page tween runs. CurrentNum is the page index, from
    /// 0 to 6.
    /// </summary>
    bool canMoveslide = false;
    int CurrentNum = 0;
    /// <summary>
    /// Each swipe moves the content one page, 1264 units, to the left. CurrentNum changes only when
    /// the tween completes. For example, x=0 on page 0 becomes x=-1264 on page 1, and no swipe is
    /// accepted once page 6 is reached.
    /// </summary>
    void OnSlideLeft()
    {
        if (canMoveslide && CurrentNum < 6)
        {
            canMoveslide = false;
            float x = chooseCar.Find("Content").GetComponent<RectTransform>().anchoredPosition.x;
            chooseCar.Find("Content").GetComponent<RectTransform>().DOAnchorPosX(x - 1264, 0.5f).SetEase(Ease.Linear).OnComplete(() => { CurrentNum += 1; canMoveslide = true; });
        }
    }
    /// <summary>
    /// Mirror of OnSlideLeft: it moves 1264 units right and stops at page 0.
    /// </summary>
    void OnSlideRight()
    {
        if (canMoveslide && CurrentNum > 0)
        {
            canMoveslide = false;
            float x = chooseCar.Find("Content").GetComponent<RectTransform>().anchoredPosition.x;
            chooseCar.Find("Content").GetComponent<RectTransform>().DOAnchorPosX(x + 1264, 0.5f).SetEase(Ease.Linear).OnComplete(() => { CurrentNum -= 1; canMoveslide = true; });
        }
    }

    /// <summary>
    /// True while a dragged sticker hovers over car/carcollider; it is reset after every sticker
    /// drop.
    /// </summary>
    bool stickerInPattern = false;

    void OnStickerBeginDragAction(UGUIDrag sd, PointerEventData pe)
    {
        AudioManager.Instance.PlaySoundEffect("sticker_selection_sound", 1f, 0f, true);
    }

    /// <summary>
    /// A sticker released over the car leaves a copy on the car. The original always snaps back to
    /// its slot and is re-enabled.
    /// </summary>
    void OnStickerEndDragAction(UGUIDrag drag, PointerEventData pe)
    {
        if (stickerInPattern)
        {
            drag.GetComponent<UGUIDrag>().enabled = false;
            // The copy takes the sprite of the dragged sticker and is placed at the drop point,
            // under car/mask.
            Transform sticker = Instantiate<Transform>(Resources.Load<Transform>("prefab/carsticker"));
            sticker.GetComponent<Image>().sprite = drag.GetComponent<Image>().sprite;
            sticker.parent = mainTrans.Find("car/mask");
            sticker.position = drag.transform.position;
            sticker.gameObject.SetActive(true);
            sticker.gameObject.layer = LayerMask.NameToLayer("carSticker");
            // Setting Transform.parent keeps the world scale, so the local scale is reset to match
            // the sticker's own size.
            sticker.localScale = Vector3.one;
            AudioPlayer.Instance.PlaySound("sticker2");
            UIManager.instance.ShowParticle3D(null, drag.transform.position, "Particle/Prefab/boomstar");
           
        }
        drag.BackPosition();
        drag.GetComponent<UGUIDrag>().enabled = true;
        stickerInPattern = false;
    }

    /// <summary>
    /// Each branch starts that tool's looping sound and effect. Water enables painting on
    /// car/water. Bubble spawns bubbles every 0.1 s and enables car/carcollider, which
    /// GenerateBubble raycasts against. Spray plays the particle system, and rag shows the rag
    /// image.
    /// </summary>
    void BeginDrag(UGUIDrag sd, PointerEventData pe)
    {       
        if (targetType=="water")
        {
            AudioPlayer.Instance.PlayMusic("wash_1");
            mainTrans.Find("car/water").GetComponent<BoxCollider2D>().enabled = true;
            mainTrans.Find("car/water").GetComponent<DrawTexalpha>().enabled = true;
            sd.transform.Find("water").gameObject.SetActive(true);
        }
        else if(targetType=="bubble")
        {
            AudioPlayer.Instance.PlayMusic("wash_2");
            InvokeRepeating("GenerateBubble", 0, 0.1f);
            mainTrans.Find("car/carcollider").gameObject.SetActive(true);
        }
        else if(targetType=="spray")
        {
            AudioPlayer.Instance.PlayMusic("wash_3");
            targetTrans.Find("spray").gameObject.SetActive(true);
            targetTrans.Find("spray/WaterSpray").GetComponent<Particle2DSystem>().Play();

        }
        else if(targetType=="rag")
        {
            AudioPlayer.Instance.PlayMusic("wash_4");
            targetTrans.Find("rag").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Returns the tool, stops its effect and tests the step. On success it shows the step's
    /// "right" mark and enables the next button, in the order water, bubble, spray, rag, brush. On
    /// failure the tool stays available for another drag.
    /// </summary>
    void EndDrag(UGUIDrag sd, PointerEventData pe)
    {
        sd.BackPosition();
        if (targetType=="water")
        {
            sd.transform.Find("water").gameObject.SetActive(false);
            mainTrans.Find("car/water").GetComponent<BoxCollider2D>().enabled = false;
            mainTrans.Find("car/water").GetComponent<DrawTexalpha>().enabled = false;
            // The DrawTexalpha component decides success. The water layer then switches to the
            // clean sprite "<car>3".
            if (mainTrans.Find("car/water").GetComponent<DrawTexalpha>().GameSucceed())
            {
                AudioPlayer.Instance.PlaySound("right");
                mainTrans.GetChild(0).Find("water").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Cleancar/car/" + currentCar+"3");
                sd.gameObject.SetActive(false);
                chooseUI.Find("allBtn/water/right").gameObject.SetActive(true);
                chooseUI.Find("allBtn/water").GetComponent<Button>().enabled = false;
                chooseUI.Find("allBtn/bubble").GetComponent<Button>().enabled = true;
                UIManager.instance.ShowParticle3D(null, Vector3.zero, "Particle/Prefab/SparkleyellowFullScreen");
            }
        }
        else if (targetType=="bubble")
        {
            // Stops the repeating GenerateBubble call, and any other Invoke pending on this
            // component.
            CancelInvoke();
            // More than 80 bubbles are needed. For example, 81 passes and 80 does not.
            if (bubbleNum>80)
            {
                AudioPlayer.Instance.PlaySound("right");
                targetTrans.gameObject.SetActive(false);
                chooseUI.Find("allBtn/bubble/right").gameObject.SetActive(true);
                chooseUI.Find("allBtn/spray").GetComponent<Button>().enabled = true;
                mainTrans.Find("car/carcollider").gameObject.SetActive(false);
                UIManager.instance.ShowParticle3D(null, Vector3.zero, "Particle/Prefab/SparkleyellowFullScreen");

            }
        }
        else if (targetType=="spray")
        {
            targetTrans.Find("spray/WaterSpray").GetComponent<Particle2DSystem>().Stop(false);
            if (bubbleNum<5)
            {
                AudioPlayer.Instance.PlaySound("right");
                mainTrans.Find("car/bubble").gameObject.SetActive(false);
                targetTrans.Find("spray").gameObject.SetActive(false);
                targetTrans.gameObject.SetActive(false);
                chooseUI.Find("allBtn/spray/right").gameObject.SetActive(true);
                chooseUI.Find("allBtn/rag").GetComponent<Button>().enabled = true;
                UIManager.instance.ShowParticle3D(null, Vector3.zero, "Particle/Prefab/SparkleyellowFullScreen");
            }
        }
        else if (targetType == "rag")
        {
            targetTrans.Find("rag").gameObject.SetActive(false);
            // The rag passes only when waterNum is exactly 0.
            if(waterNum==0)
            {
                AudioPlayer.Instance.PlaySound("right");
                mainTrans.Find("car/water").gameObject.SetActive(false);
                chooseUI.Find("allBtn/rag/right").gameObject.SetActive(true);
                chooseUI.Find("allBtn/rag").GetComponent<Button>().enabled = false;
                chooseUI.Find("allBtn/brush").GetComponent<Button>().enabled = true;
                targetTrans.gameObject.SetActive(false);
                UIManager.instance.ShowParticle3D(null, Vector3.zero, "Particle/Prefab/SparkleyellowFullScreen");

            }
        }
        // All four loops are stopped whichever one was playing, so a wrong targetType cannot leave
        // a sound running.
        AudioPlayer.Instance.StopMusicByPath("wash_1");
        AudioPlayer.Instance.StopMusicByPath("wash_2");
        AudioPlayer.Instance.StopMusicByPath("wash_3");
        AudioPlayer.Instance.StopMusicByPath("wash_4");
    }

    /// <summary>
    /// The brush is moved with raw mouse input. A press on a collider named "brush" captures it,
    /// holding moves it along x only, and releasing checks coverage.
    /// </summary>
    private void Update()
    {
        if (gameBegin)
        {
            if (Input.GetMouseButtonDown(0))
            {
                
                // A zero direction makes this a point test under the cursor.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null)
                {
                    if (hit.collider.gameObject.name == "brush")
                    {
                        AudioPlayer.Instance.PlayMusic("wash_5");
                        currentTrans = hit.collider.transform;
                    }
                }
               
            }
            if (Input.GetMouseButton(0))
            {
                if (currentTrans != null)
                {
                    currentTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // After the world position follows the pointer, the anchored y and z are
                    // forced to 0. This keeps the brush on a horizontal line.
                    tempPos = currentTrans.GetComponent<RectTransform>().anchoredPosition;
                    currentTrans.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(tempPos.x, 0, 0);
                    
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (currentTrans != null)
                {
                    if(currentTrans.name == "brush")
                    {
                        AudioPlayer.Instance.StopMusicByPath("wash_5");
                        // Two or more counted on brushMask completes the brush step. Clearing
                        // gameBegin stops all further Update handling.
                        if(mainTrans.GetChild(0).Find("brushMask").GetComponent<maskCollider>().brushNum >= 2)
                        {
                            gameBegin = false;
                            UIManager.instance.ShowParticle3D(null, new Vector3(0, 0, 10), "Particle/Prefab/SparkleyellowFullScreen");
                            AudioPlayer.Instance.PlaySound("right");
                            // The brush slides out to x -477 and the check mark fades in. The bar
                            // then drops to -124, switches to the sticker panel and rises back to
                            // 195. carcollider is re-enabled for sticker hovering, and the
                            // complete button slides in.
                            currentTrans.GetComponent<RectTransform>().DOAnchorPosX(-477, 1f).OnComplete(() =>
                            {
                                UIManager.instance.ShowParticle3D(null, Vector3.zero, "Particle/Prefab/SparkleyellowFullScreen");
                                chooseUI.Find("allBtn/brush/right").gameObject.SetActive(true);
                                chooseUI.Find("allBtn/brush/right").GetComponent<Image>().DOFade(1, 0.5f).OnComplete(() =>
                                {
                                    chooseUI.GetComponent<RectTransform>().DOAnchorPosY(-124, 0.5f).OnComplete(() => {
                                        chooseUI.SetParent(transform);
                                        chooseUI.Find("allBtn").gameObject.SetActive(false);
                                        chooseUI.Find("sticker").gameObject.SetActive(true);
                                        chooseUI.GetComponent<RectTransform>().DOAnchorPosY(195, 0.5f);
                                        mainTrans.Find("car/carcollider").gameObject.SetActive(true);
                                        transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-69, 0.5f);
                                    });
                                });

                            });
                            currentTrans = null;
                        }
                        
                    }
                }
            }
        }

    }


   


    #region 清洗、刷子、退出按钮
    /// <summary>
    /// Unlike the other step buttons, this one stays enabled here; EndDrag disables it only after
    /// the water step succeeds.
    /// </summary>
    public void waterBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        targetType = "water";
        targetTrans.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Cleancar/UI/ui_penhu");
        targetTrans.GetComponent<Image>().SetNativeSize();
        targetTrans.gameObject.SetActive(true);

    }
    public void BubbleBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        targetType = "bubble";
        button.GetComponent<Button>().enabled = false;

        targetTrans.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Cleancar/UI/ui_paomo");
        targetTrans.GetComponent<Image>().SetNativeSize();
        targetTrans.gameObject.SetActive(true);

    }
    public void sprayBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        targetType = "spray";
        button.GetComponent<Button>().enabled = false;

        // targetTrans is shared by all tools. Spray moves it and sets a drag offset of (0,-400),
        // and ragBtnClick sets both back to zero.
        targetTrans.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Cleancar/UI/p");
        targetTrans.GetComponent<Image>().SetNativeSize();
        targetTrans.gameObject.SetActive(true);
        targetTrans.GetComponent<UGUIDrag>().dragOffset = new Vector2(0,-400);
        targetTrans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -200);
       
    }
    public void ragBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        button.GetComponent<Button>().enabled = false;
        targetTrans.GetComponent<UGUIDrag>().dragOffset = new Vector2(0, 0);
        targetTrans.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        targetTrans.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Cleancar/UI/bu_1");
        targetTrans.GetComponent<Image>().SetNativeSize();
        targetType = "rag";
        targetTrans.gameObject.SetActive(true);
       
    }
    public void brushBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        button.GetComponent<Button>().enabled = false;
        // Only slides the brush into view at x 163; the brushing itself happens in Update.
        transform.Find("brush").GetComponent<RectTransform>().DOAnchorPosX(163, 1f);
        


    }
    /// <summary>
    /// Shows the "main" interstitial, then loads the Start scene.
    /// </summary>
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showInterstital("main");
        SceneManager.LoadScene("Start");
    }
    #endregion
    /// <summary>
    /// 生成泡沫
    /// </summary>
    void GenerateBubble()
    {
        
        // Runs every 0.1 s while the bubble tool is dragged. It spawns nothing if bubbleNum is
        // above 200, so at most 201 bubbles exist. It also spawns nothing if the cursor is off
        // every collider or over one not named carcollider.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (bubbleNum>200 ||hit.collider==null)
        {
            return;
        }
        if (hit.collider.transform.name == "carcollider")
        {
            if (bubblePrefab == null)
            {
                bubblePrefab = Resources.Load<GameObject>("prefab/bubble");
            }
            Transform temp = Instantiate<GameObject>(bubblePrefab).transform;
            temp.SetParent(mainTrans.Find("car/bubble"));
            temp.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The anchored z is flattened to 0 so the bubble sits in the UI plane. The bubble then
            // grows from 0.1 to full size over 0.3 s.
            Vector3 bubblePos = temp.GetComponent<RectTransform>().anchoredPosition;
            temp.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(bubblePos.x, bubblePos.y, 0);
            temp.localScale = Vector3.one*0.1f;
            temp.DOScale(Vector3.one, 0.3f);
            bubbleNum++;
        }
        

    }
    /// <summary>
    /// Screen-pixel area captured by completeBtnClick, set when the car is generated.
    /// </summary>
    private Rect shotRect;

    /// <summary>
    /// Only hovering car/carcollider counts; the player and name arguments are not used.
    /// </summary>
    public void OnHover(GameObject target, GameObject player, string name)
    {
        if (target.transform == mainTrans.Find("car/carcollider"))
        {
            Debug.Log("OnHover: " + target.name);
            stickerInPattern = true;
        }

    }

    public void OnHoverOut(GameObject target, GameObject player, string name)
    {
        Debug.Log("OnHoverOut: " + target.name);
        if (target.transform == mainTrans.Find("car/carcollider"))
        {
            stickerInPattern = false;
        }

    }
    /// <summary>
    /// Instantiates the chosen car under mainTrans. It is renamed "car" because every lookup such
    /// as "car/water" or "car/LD" depends on that name.
    /// </summary>
    void GenerateCar()
    {
        GameObject temp = Instantiate<GameObject>(Resources.Load<GameObject>("prefab/allcar/" + currentCar));
        // The anchored position is read before SetParent, which keeps world position by default,
        // and is reapplied afterwards with z set to 0.
        Vector2 carPos = temp.GetComponent<RectTransform>().anchoredPosition;
        temp.transform.SetParent(mainTrans);
        temp.transform.localScale = Vector3.one;
        temp.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(carPos.x, carPos.y, 0);
        temp.name = "car";
    }

    /// <summary>
    /// Brush currently held in Update; it is cleared when the brush step succeeds.
    /// </summary>
    private Transform currentTrans;

    #region 完成按钮,截图并返回开始场景
    /// <summary>
    /// The background image is hidden only during the capture, so the stored texture shows the car
    /// area without it. The result goes to GameData.carTex before returning to Start.
    /// </summary>
    public void completeBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        transform.Find("bg").GetComponent<Image>().enabled = false;
        Singleton<GameData>.Instance.carTex= ScreenShotCon.instance.CaptureByCamera(Camera.main, shotRect);
        transform.Find("bg").GetComponent<Image>().enabled = true;
        SceneManager.LoadScene("Start");
    }
    #endregion

    /// <summary>
    /// Stops the wash sounds and detaches the ad and purchase handlers attached in Start.
    /// </summary>
    private void OnDestroy()
    {
        AudioPlayer.Instance.StopMusicByPath("wash_1");
        AudioPlayer.Instance.StopMusicByPath("wash_2");
        AudioPlayer.Instance.StopMusicByPath("wash_3");
        AudioPlayer.Instance.StopMusicByPath("wash_4");

        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnLock;
        PluginManager.Instance.OnPurchaseSuccessEvent -= PurchaseSuccess;
    }
    public void chooseCarBtnClick(Button button)
    {
        // The selection is deferred through ScheduleManager, and it is dropped if SliderDetect
        // reports a scroll, so a swipe that ends on a car does not pick it. The button's name is
        // the car name.
        ScheduleManager.Schedule(() =>
        {
            if (!SliderDetect.Instance.GetisScroll())
            {
                AudioPlayer.Instance.PlayVoice(button.name);
                AudioPlayer.Instance.PlayUIButtonSound();
                currentCar = button.name;
                GenerateCar();
                Vector3 leftDown = Camera.main.WorldToScreenPoint(mainTrans.Find("car/LD").position);
                Vector3 rightUp = Camera.main.WorldToScreenPoint(mainTrans.Find("car/RU").position);
                shotRect = new Rect(leftDown.x, leftDown.y, rightUp.x - leftDown.x, rightUp.y - leftDown.y);
                targetTrans.GetComponent<UGUIDrag>().OnBeginDragAction += BeginDrag;
                targetTrans.GetComponent<UGUIDrag>().OnEndDragAction += EndDrag;
                chooseUI.GetComponent<RectTransform>().DOAnchorPosY(195, 0.5f);
                chooseCar.gameObject.SetActive(false);
            }
         
        }, 0.1f, false, 1);

    }
}
