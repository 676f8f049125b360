/*
 * Runs the answer banner of the helicopter game, giving each button under the banner its own
 * material copy and a click handler. A button whose name contains "right" locks all choices and,
 * one second later, hides the banner and raises OnchooseRight, which helicoptergameC listens to.
 * Any other button is disabled and un-inverted, and a sprite of the same name shakes and then
 * hides.
 */
using UnityEngine;
using DG.Tweening;

public class helicopterUI : MonoBehaviour
{
    public Transform banner;
    public SpriteRenderer wrong;
    public helicoptergameC game;
    UnityEngine.UI.Button[] choose;
    public UnityEngine.Events.UnityAction OnchooseRight;
    void Start()
    {
        wrong.gameObject.SetActive(false);
        choose = banner.GetComponentsInChildren<UnityEngine.UI.Button>();
        foreach (var item in choose)
        {
            // Copied to a local so each listener closure keeps its own button.
            UnityEngine.UI.Button btn = item;
            GameObject tip = btn.transform.Find("tip").gameObject;
            //黑色轮廓
            Material mat = btn.GetComponent<UnityEngine.UI.Image>().material;
            if (mat)
            {
                // Copying the material lets each button change Invert without affecting other
                // buttons that share it.
                mat = btn.GetComponent<UnityEngine.UI.Image>().material = new Material(mat);
                mat.SetInt("Invert", 1);
            }
            tip.SetActive(false);
            btn.onClick.AddListener(delegate
            {
                OnChooseBtnClicked(btn);
            });
        }
    }

    //点击了Btn按钮
    void OnChooseBtnClicked(UnityEngine.UI.Button btn)
    {
        btn.transform.Find("tip").gameObject.SetActive(true);
        if(btn.name.Contains("right"))
        {
            foreach (var item in choose)
            {
                item.enabled = false;
            }
            ScheduleManager.Schedule(delegate
            {
                //关闭banel
                HideBanner();
                if(OnchooseRight!=null)
                {
                    OnchooseRight();
                }
            },1f);
        }
        else
        {
            //关闭无法选择再次点击
            btn.enabled = false;
            AudioPlayer.Instance.PlayWrongButtonSound();
            btn.GetComponent<UnityEngine.UI.Image>().material.SetInt("Invert",0);
            //出现错误界面
            wrong.sprite = Resources.Load<Sprite>("RunCar/things/"+btn.name);
            wrong.gameObject.SetActive(true);
            //摇晃到没不见
            Sequence mySequence = DOTween.Sequence();
            // The shake lasts 1 s, then 0.5 s more pass before the sprite hides, 1.5 s in total.
            mySequence.Append(wrong.transform.DOShakePosition(1,1,10,90,false, true));
            mySequence.AppendInterval(0.5f);
            mySequence.AppendCallback(delegate
            {
                wrong.gameObject.SetActive(false);
            });
        }
    }
    void Update()
    {
        
    }
    public void ShowBanner()
    {
        // The banner slides up to y = -3.9 in 0.5 s; HideBanner sends it back down to y = -8.
        banner.DOMoveY(-3.9f,0.5f);
    }
    public void HideBanner()
    {
        banner.DOMoveY(-8,0.5f);
    }
    public void NextBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AudioPlayer.Instance.PlaySound("button1");
        UnityEngine.SceneManagement.SceneManager.LoadScene("cleancar");
    }
    public void QuitBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showInterstital("main");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
    }
}
