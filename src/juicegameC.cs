/*
 * Runs the juice-making screen, where fruit icons in chooseUI are dragged onto the machine. A
 * valid drop spawns a fruit prefab named after the icon's sprite and tweens it into a numbered
 * slot, and once the third fruit lands the complete button slides in. Completing hides the fruit,
 * plays one of three random juice animations and stores its texture in GameData. The result shows
 * after 2 s, and the Start scene loads after 4 s. Ad reward events hide the transform they pass.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class juicegameC : MonoBehaviour
{
    public Transform chooseUI;
    public Transform mainTrans;
    void Start()
    {
        AudioPlayer.Instance.PlayBgMusic("bgm_food");
        //选择页面横向移入
        chooseUI.GetComponent<RectTransform>().DOAnchorPosX (-94, 0.5f);
        //添加Drag
        AddDragEvent ();

        //添加看完广告解锁相关动画的监听事件
        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnLock;
    }

    //设置相关转换器解锁
    private void SetUnLock(Transform chooseTrans)
    {
        if (chooseTrans != null)
            chooseTrans.gameObject.SetActive(false);
    }

    void Update()
    {
        
    }
    //添加拖移事件
    void AddDragEvent()
    {
        // Every direct child of chooseUI must carry a UGUIDrag, or GetComponent returns null and
        // subscribing throws.
        foreach(Transform traUI in chooseUI)
        {
            traUI.GetComponent<UGUIDrag>().OnPrevBeginDragAction+=BeginDrag;
            traUI.GetComponent<UGUIDrag>().OnEndDragAction+=EndDrag;
        }
    }

    void BeginDrag(UGUIDrag sd, UnityEngine.EventSystems.PointerEventData pe)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
    }

    void EndDrag(UGUIDrag sd, UnityEngine.EventSystems.PointerEventData pe)
    {
        // A drop counts only within 5 units of the machine and above its center.
        if(Vector3.Distance(sd.transform.position,mainTrans.position)<5
        && sd.transform.position.y>mainTrans.position.y)
        {
            AudioPlayer.Instance.PlaySound("put");
            string fruitName = sd.GetComponent<UnityEngine.UI.Image>().sprite.name;
            Transform fruitTrans = GenerateFruit(fruitName);
            fruitTrans.position = sd.transform.position;
            // Read after GenerateFruit parents the new fruit, so the count includes it: with an
            // empty container the first fruit goes to fruitpos/1. From 12 children on,
            // Random.Range(1,12) picks a slot from 1 to 11.
            int childCount = fruitTrans.parent.childCount;
            Vector3 targetPos = Vector3.zero;
            if(childCount<12)
            {
                targetPos = mainTrans.Find("fruitpos/"+(childCount)).position;
            }else
            {
                int randomNum = Random.Range(1,12);
                targetPos = mainTrans.Find("fruitpos/"+randomNum).position;
            }
           
            fruitTrans.DOMove(targetPos,0.5f).OnComplete(delegate
            {
                // The count at the drop, exactly 3 for the third fruit, so the button tween runs
                // once, not on each later fruit, even when a fourth lands before this one arrives.
                if(childCount==3)
                {
                    transform.Find("btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-75f, 0.5f);
                }
            });
        }
        // The dragged icon always returns to its place; only the spawned copy stays on the
        // machine.
        sd.BackPosition();
    }
   
    public void completeBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AudioPlayer.Instance.PlaySound("drinkmachine");
        mainTrans.Find("cover").gameObject.SetActive(true);
        mainTrans.Find("fruit").gameObject.SetActive(false);
        chooseUI.gameObject.SetActive(false);
        // Gives 1, 2 or 3, and the number names both the Animator state and the juice{n}s sprite,
        // which is also kept as a Texture2D in GameData.
        int juiceRandomIndex = Random.Range(1,4);
        mainTrans.Find("juice").GetComponent<Animator>().CrossFade(juiceRandomIndex+"",0.01f);
        transform.Find("complete/juice").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Image/juicegame/juice"+juiceRandomIndex+"s");
        Singleton<GameData>.Instance.juiceTex = Resources.Load<Texture2D>("Image/juicegame/juice"+juiceRandomIndex+"s");

        mainTrans.Find("juice").GetComponent<UnityEngine.UI.Image>().DOFade(1,0.5f).OnComplete(delegate
        {
            mainTrans.Find("Animation").gameObject.SetActive(true);
        });
        ScheduleManager.Schedule(delegate
        {
            AudioPlayer.Instance.PlaySound("success");
            transform.Find("complete").gameObject.SetActive(true);
        },2f);
        ScheduleManager.Schedule(delegate
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
        },4f);
    }
    public void QuitBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Clearing juiceTex on quit leaves no juice from this visit in GameData.
        Singleton<GameData>.Instance.juiceTex = null;
        ADManager.instance.showInterstital("main");
        SceneManager.LoadScene ("Start");
    }
    Transform GenerateFruit(string fruitName)
    {
        // The prefab path comes from the icon's sprite name, so each icon needs a matching prefab
        // under prefab/juicegame.
        Transform fruitTrans = GameObject.Instantiate(Resources.Load<GameObject>("prefab/juicegame/"+fruitName)).transform;
        fruitTrans.SetParent(mainTrans.Find("fruit"));
        fruitTrans.localScale = Vector3.one;
        return fruitTrans;
    }
    void OnDestroy()
    {
        // Unsubscribing keeps the ad singleton from calling SetUnLock on this destroyed screen.
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnLock;
    }
}
