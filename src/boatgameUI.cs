/*
 * Drives the choice banner; each button under banner has a hidden tip and its own material copy. A
 * click on a button whose name contains "right" locks all buttons, hides the banner and raises
 * OnchooseRight. A wrong click locks only that button, clears its Invert flag and shakes a sprite
 * loaded by its name. The navigation buttons load the next scene or return to Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class boatgameUI : MonoBehaviour {

    public Transform banner;
    public SpriteRenderer wrong;
    public boatgameC game;

    private Button[] choose;
    public UnityAction OnchooseRight;
	// Use this for initialization
	void Start () {

        wrong.gameObject.SetActive(false);

        //获取choose下的所有按钮
        choose = banner.GetComponentsInChildren<Button>();

        // The lambda captures the foreach variable, which is fresh on each iteration, so each
        // listener gets its own button.
        foreach (var btn in choose)
        {
            GameObject tipObj = btn.transform.Find("tip").gameObject;
            // The material may be shared by every image using it, so each button gets a copy of its
            // own before Invert is set.
            Material mat = btn.GetComponent<Image>().material;
            if(mat)
            {
                mat = btn.GetComponent<Image>().material = new Material(mat);
                mat.SetInt("Invert", 1);
            }
            tipObj.SetActive(false);
            btn.onClick.AddListener(() =>
            {
                OnChooseBtnClicked(btn);
            });
        }

	}


    /// <summary>
    /// 选择按钮点击事件
    /// </summary>
    void OnChooseBtnClicked(Button btn)
    {

        btn.transform.Find("tip").gameObject.SetActive(true);

       


        if (btn.name.Contains("right"))
        {
            //禁用所有按钮
            foreach (Button b in choose)
            {
                // A disabled Button component stops handling clicks, so no second choice can be
                // made while the banner hides.
                b.enabled = false;
            }

            //这是个延迟方法，它允许您安排要在一段时间后执行的任务，而不需要使用协程
            ScheduleManager.Schedule(()=>
            {
                HideBanner();
                if (OnchooseRight != null)
                {
                    OnchooseRight();
                }

            },1f,false,1f);
     

        }
        else
        {
            btn.enabled = false;
            //选择错误按钮音效
            AudioPlayer.Instance.PlayWrongButtonSound();
            btn.GetComponent<Image>().material.SetInt("Invert",0);

            // Needs a sprite under Resources/RunCar/things whose name matches the button.
            wrong.sprite = Resources.Load<Sprite>("RunCar/things/" + btn.name);
            wrong.gameObject.SetActive(true);
            Sequence seq = DOTween.Sequence();

            seq.Append(wrong.transform.DOShakePosition(1, 1, 10, 90, false, true));
            seq.AppendInterval(0.5f);
            seq.AppendCallback(() =>
            {
                wrong.gameObject.SetActive(false);
            });

        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    //将banner上升
    public void ShowBanner()
    {
        // -3.9 is the shown height and -8 the hidden one, each reached in half a second.
        banner.DOMoveY(-3.9f, 0.5f);
    }

    //将banner下降
    public void HideBanner()
    {
      
        banner.DOMoveY(-8f, 0.5f);
    }
    public void NextBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AudioPlayer.Instance.PlaySound("button1", 1f); 
        SceneManager.LoadScene("cleancar");
    }
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showInterstital("main");
        SceneManager.LoadScene("Start");
    }

}
