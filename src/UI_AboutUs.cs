/*
 * Contact panel: the WeChat button appears only when the "wechat" switch is on, and copying the
 * account opens the bg1 confirm layer, which Confirm closes after opening WeChat and which its
 * background closes. The phone button opens the dialer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UI_AboutUs : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // SwitchState returns a bool that drives the button's visibility directly.
        var resultWechat = IapManager.instance.SwitchState("wechat");

        transform.Find("btn_wechat").gameObject.SetActive(resultWechat);
        
    }
	

    public void WeChatBrnClick(Button button)
    {
       
        AudioPlayer.Instance.PlayUIButtonSound();
        

        IapManager.instance.CopyToClip("example-account");

        transform.Find("bg1").gameObject.SetActive(true);
    }

    public void PhoneBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        string tel = "0000-00000000";

        Application.OpenURL("tel://" + tel);
    }

    /// <summary>
    /// Only plays the click sound; no action follows.
    /// </summary>
    public void MailBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

    }

    public void QuitBrnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        Destroy(gameObject);
    }

    public void ConfirmBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        IapManager.instance.GoWechat();

        transform.Find("bg1").gameObject.SetActive(false);
    }

    public void CloseBgClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        transform.Find("bg1").gameObject.SetActive(false);
    }

}
