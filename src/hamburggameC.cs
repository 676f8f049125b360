/*
 * Runs a burger-building game. Four ingredient panels under chooseUI (meat, cheese, green,
 * vegetable) hold draggable items; a drop near targetTrans puts the item's sprite on the matching
 * dish layer, fades it in, and slides the panel out and back in with the next panel active. After
 * vegetable, the top bread fades in and the complete button slides into view. Complete stores a
 * screenshot in GameData before returning to Start, while quit clears it. Ad reward events hide
 * the transform they pass.
 */
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class hamburggameC : MonoBehaviour
{
    public Transform targetTrans;
    public Transform chooseUI;
    public Transform dishTrans;
    void Start()
    {
        AudioPlayer.Instance.PlayBgMusic("bgm_food");


    Rect spriteRect=dishTrans.Find("meat").GetComponent<SpriteRenderer>().sprite.rect;
    // Pixel size / 100 gives units, halved to either side of posY and scaled by the dish's x
    // scale: a 400×300 sprite at scale 0.5 puts the corners at posY ± (1.0, 0.75).
    transform.Find("LeftBottom").localPosition = transform.Find("posY").localPosition + new Vector3(-spriteRect.width / 100.0f / 2, -spriteRect.height / 100.0f / 2, 0) * dishTrans.localScale.x;
    transform.Find("RightTop").localPosition = transform.Find("posY").localPosition + new Vector3(spriteRect.width / 100.0f / 2, spriteRect.height / 100.0f / 2, 0) * dishTrans.localScale.x;
    chooseUI.GetComponent<RectTransform>().DOAnchorPosX(-115, 0.5f);
    AddDragEvent();


      PluginManagerAD.Instance.OnAdVideoRewardEvent  += SetUnLock ;
      PluginManagerAD.Instance.OnAdIntersitialRewardEvent+=SetUnLock;

    }

  void SetUnLock(Transform chooseTrans) 
    {
        // A null transform from the ad event is ignored.
        if(chooseTrans!=null)
        {
           chooseTrans.gameObject.SetActive(false); 
        }


    }

  void AddDragEvent() 
    {
        // Expects four panels of three items each, twelve UGUIDrag components in all; fewer
        // children make GetChild throw.
        for(int i=0;i<4;i++)
        {
            for(int j=0;j<3;j++)
            {
              chooseUI.GetChild(i).GetChild(j).GetComponent<UGUIDrag>().OnPrevBeginDragAction+=BeginDrag;
              chooseUI.GetChild(i).GetChild(j).GetComponent<UGUIDrag>().OnEndDragAction+=EndDrag;
            }
        }
    }

   void BeginDrag(UGUIDrag sd, UnityEngine.EventSystems.PointerEventData pe)
     {
          AudioPlayer.Instance.PlayUIButtonSound();
         
     }

      void EndDrag(UGUIDrag sd, UnityEngine.EventSystems.PointerEventData pe)
    {


         // Only drops within 3 world units of targetTrans count; the parent panel's name picks the
         // dish layer.
         if (Vector3.Distance(targetTrans.position,sd.transform.position) < 3)
        {
                 AudioPlayer.Instance.PlaySound("put");

               // The dish sprite is loaded by the UI sprite's name from
               // Resources/Image/hamburggame, so both assets must share that name.
               string spriteName= sd.GetComponent<Image>().sprite.name;

                if(sd.transform.parent.name=="meat")
                {
                    dishTrans.Find("meat").GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite>("Image/"+"hamburggame/"+spriteName);
                    dishTrans.Find("meat").GetComponent<SpriteRenderer>().DOFade(1,0.5f);
                    chooseUI.GetComponent<RectTransform>().DOAnchorPosX(115, 0.5f).OnComplete(()=> 
                    {
                        chooseUI.Find("meat").gameObject.SetActive(false);
                        chooseUI.Find("cheese").gameObject.SetActive(true);
                        chooseUI.GetComponent<RectTransform>().DOAnchorPosX(-115, 0.5f);
                    });

                }
                else if(sd.transform.parent.name=="cheese")
                {
                    dishTrans.Find("cheese").GetComponent<SpriteRenderer>().sprite= Resources.Load<Sprite>("Image/"+"hamburggame/"+spriteName);
                    dishTrans.Find("cheese").GetComponent<SpriteRenderer>().DOFade(1,0.5f);
                    chooseUI.GetComponent<RectTransform>().DOAnchorPosX(115, 0.5f).OnComplete(()=> 
                    {
                        chooseUI.Find("cheese").gameObject.SetActive(false);
                        chooseUI.Find("green").gameObject.SetActive(true);
                        chooseUI.GetComponent<RectTransform>().DOAnchorPosX(-115, 0.5f);
                    });
                }
                else if(sd.transform.parent.name=="green")
                {
                   dishTrans.Find("green").GetComponent<SpriteRenderer>().sprite=Resources.Load<Sprite>("Image/"+"hamburggame/"+spriteName);
                    dishTrans.Find("green").GetComponent<SpriteRenderer>().DOFade(1,0.5f);
                    chooseUI.GetComponent<RectTransform>().DOAnchorPosX(115, 0.5f).OnComplete(()=> 
                    {
                        chooseUI.Find("green").gameObject.SetActive(false);
                        chooseUI.Find("vegetable").gameObject.SetActive(true);
                        chooseUI.GetComponent<RectTransform>().DOAnchorPosX(-115, 0.5f);
                    });
                } 
                else if(sd.transform.parent.name=="vegetable")
                {
                    dishTrans.Find("vegetable").GetComponent<SpriteRenderer>().sprite= Resources.Load<Sprite>("Image/"+"hamburggame/"+spriteName);
                    // The last step chains its tweens: layer fade, panel slide-out, success sound,
                    // top bread fade, then the complete button moves to anchored y -80.
                    dishTrans.Find("vegetable").GetComponent<SpriteRenderer>().DOFade(1,0.5f).OnComplete(()=>{
                      chooseUI.GetComponent<RectTransform>().DOAnchorPosX(115, 0.5f).OnComplete(()=> 
                      {

                            AudioPlayer.Instance.PlaySound("success");
                          dishTrans.Find("bread_up").GetComponent<SpriteRenderer>().DOFade(1,0.5f).OnComplete(()=>
                          {
                          
                              GameObject.Find("Canvas/btn_complete").GetComponent<RectTransform>().DOAnchorPosY(-80,0.5f);
                          });
                      });
                    });
                }
            // Every drop, hit or miss, sends the item back to its start.
            sd.BackPosition();

        }
        else
        {

                          sd.BackPosition();

        }
    }

    public void completeBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        // The capture is taken from the ShareCamera before the scene changes.
        Singleton<GameData>.Instance.hamburgTex=ScreenShotCon.instance.GetCaptureTex(GameObject.Find("ShareCamera").GetComponent<Camera>());
        SceneManager.LoadScene("Start");

    }

    public void quitBtnClcik(Button button)
    {
            AudioPlayer.Instance.PlayUIButtonSound();

        Singleton<GameData>.Instance.hamburgTex=null;
ADManager.instance.showInterstital ("main");
        SceneManager.LoadScene("Start");
    }

    private void OnDestroy()
    {
        // Removes the handlers added in Start so the ad events stop calling this object once it is
        // destroyed.
        PluginManagerAD.Instance.OnAdVideoRewardEvent-=SetUnLock;
      PluginManagerAD.Instance.OnAdIntersitialRewardEvent-=SetUnLock;
    }
}
