/*
 * Runs a sandwich-building screen in five fixed steps: bread, meat, cheese, green and vegetable.
 * Start sizes the drop area, slides the choice panel in, hooks each choice's drag events and
 * subscribes to the ad reward events. EndDrag puts a choice dropped near targetTrans onto the dish
 * and moves the panel on to the next group. The button handlers return to the Start scene, either
 * keeping or clearing a captured texture.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class sandwichgameC : MonoBehaviour
{
    public Transform targetTrans;
    public Transform chooseUI;

    public Transform dishTrans;
    void Start()
    {
        AudioPlayer.Instance.PlayBgMusic("bgm_food");
        Sprite temSprite = dishTrans.Find("meat").GetComponent<SpriteRenderer>().sprite;
        Rect temRect = temSprite.rect;
        // The two corners sit around posY at half the meat sprite's pixel size divided by 100,
        // scaled on both axes by the dish's x scale. For example, a 400x200 sprite at scale 0.5
        // gives offsets of (±1, ±0.5).
        transform.Find("LeftBottom").localPosition = transform.Find("posY").localPosition + new Vector3(-temRect.width / 100f / 2, -temRect.height / 100f / 2, 0) * dishTrans.localScale.x;
        transform.Find("RightTop").localPosition = transform.Find("posY").localPosition +  new Vector3(temRect.width / 100f / 2, temRect.height / 100f / 2, 0) * dishTrans.localScale.x;


        // Slides the choice panel into view. EndDrag uses +115 to slide it out and -115 to bring
        // it back.
        chooseUI.GetComponent<RectTransform>().DOAnchorPosX(-115, 0.5f);


        AddDragEvent();

        // These handlers are removed in OnDestroy so the ad manager stops calling into this object
        // after the scene unloads.
        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnLock;
    }


    void SetUnLock(Transform chooseTrans) {
        if(chooseTrans != null) {
            chooseTrans.gameObject.SetActive(false);
        }
    }

    void AddDragEvent() {
        // Covers the first five children of chooseUI and the first three children of each; every
        // one of them needs a UGUIDrag.
        for (int i = 0; i < 5; i++) {
            for(int j = 0; j < 3; j++) {
               chooseUI.GetChild(i).GetChild(j).GetComponent<UGUIDrag>().OnPrevBeginDragAction += BeginDrag;
                chooseUI.GetChild(i).GetChild(j).GetComponent<UGUIDrag>().OnEndDragAction += EndDrag;
            }
        }
    }

    void BeginDrag(UGUIDrag sd, PointerEventData pe) {
        AudioPlayer.Instance.PlayUIButtonSound();
    }

    void EndDrag(UGUIDrag sd, PointerEventData pe) {
        float dis = Vector3.Distance(targetTrans.position, sd.transform.position);
        // A drop counts only within 3 world units of targetTrans. The item's parent name then
        // picks the step, and a parent that matches none of the five names still plays the sound.
        if (dis < 3) {
            AudioPlayer.Instance.PlaySound("put",1,0);
            // The dragged Image's sprite name also serves as the resource name under
            // Image/sandwichgame. The top bread uses the same name with "2" appended.
            string btnName = sd.GetComponent<Image>().sprite.name;
            if (sd.transform.parent.name == "bread") {
                dishTrans.Find("bread_down").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/sandwichgame/" + btnName);
                dishTrans.Find("bread_up").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/sandwichgame/" + btnName + "2");
                dishTrans.Find("bread_down").GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                // The group swap waits for the slide-out to finish, so the panel changes its
                // contents while it is off to the side.
                chooseUI.GetComponent<RectTransform>().DOAnchorPosX(115, 0.5f).OnComplete(() => {
                    chooseUI.Find("bread").gameObject.SetActive(false);
                    chooseUI.Find("meat").gameObject.SetActive(true);
                    chooseUI.GetComponent<RectTransform>().DOAnchorPosX(-115, 0.5f);
                });
            } else if (sd.transform.parent.name == "meat") {
                dishTrans.Find("meat").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/sandwichgame/" + btnName);
                dishTrans.Find("meat").GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                chooseUI.GetComponent<RectTransform>().DOAnchorPosX(115, 0.5f).OnComplete(() => {
                    chooseUI.Find("meat").gameObject.SetActive(false);
                    chooseUI.Find("cheese").gameObject.SetActive(true);
                    chooseUI.GetComponent<RectTransform>().DOAnchorPosX(-115, 0.5f);
                });
            }
            else if (sd.transform.parent.name == "cheese") {
                dishTrans.Find("cheese").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/sandwichgame/" + btnName);
                dishTrans.Find("cheese").GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                chooseUI.GetComponent<RectTransform>().DOAnchorPosX(115, 0.5f).OnComplete(() => {
                    chooseUI.Find("cheese").gameObject.SetActive(false);
                    chooseUI.Find("green").gameObject.SetActive(true);
                    chooseUI.GetComponent<RectTransform>().DOAnchorPosX(-115, 0.5f);
                });
            } else if (sd.transform.parent.name == "green") {
                dishTrans.Find("green").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/sandwichgame/" + btnName);
                dishTrans.Find("green").GetComponent<SpriteRenderer>().DOFade(1, 0.5f);
                chooseUI.GetComponent<RectTransform>().DOAnchorPosX(115, 0.5f).OnComplete(() => {
                    chooseUI.Find("green").gameObject.SetActive(false);
                    chooseUI.Find("vegetable").gameObject.SetActive(true);
                    chooseUI.GetComponent<RectTransform>().DOAnchorPosX(-115, 0.5f);
                });
            } else if (sd.transform.parent.name == "vegetable") {
                dishTrans.Find("vegetable").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/sandwichgame/" + btnName);
                // Nested callbacks set the order of the finale: the vegetable fades in, the panel
                // slides out, the top bread fades in, then the success sound plays and the
                // complete button moves to y -80.
                dishTrans.Find("vegetable").GetComponent<SpriteRenderer>().DOFade(1, 0.5f).OnComplete(() => {
                    chooseUI.GetComponent<RectTransform>().DOAnchorPosX(115, 0.5f).OnComplete(() => {
                        dishTrans.Find("bread_up").GetComponent<SpriteRenderer>().DOFade(1, 0.5f).OnComplete(() => {
                            AudioPlayer.Instance.PlaySound("success", 1f, 0);
                            GameObject.Find("Canvas/btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-80, 0.5f);
                        });
                    });
                });
            } 


            // Both branches send the dragged item back, so choices always return to their slot
            // whether or not they were used.
            sd.BackPosition();
        } else {
            sd.BackPosition();
        }

        
    }


    public void completeBtnClick(Button button) {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The capture happens before LoadScene, so the finished dish seen by ShareCamera is kept
        // in GameData across the scene change.
        Singleton<GameData>.Instance.sandwichTex = ScreenShotCon.instance.GetCaptureTex(GameObject.Find("ShareCamera").GetComponent<Camera>());
        SceneManager.LoadScene("Start");
    }
    public void quitBtnClcik(Button button) {
        AudioPlayer.Instance.PlayUIButtonSound();
        Singleton<GameData>.Instance.sandwichTex = null;
        SceneManager.LoadScene("Start");
        // LoadScene takes effect on the next frame, so the interstitial call after it still runs.
        ADManager.instance.showInterstital("main");
    }

    void OnDestroy() {
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnLock;
    }
}
