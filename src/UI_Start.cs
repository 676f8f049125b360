/*
 * Drives the title screen: on start it swaps the ad banners, plays the menu music, localizes the
 * rate button and logo, and runs the rating check. Buttons open the settings panel, the rating
 * flow or the shop, or load the Start scene as a game entry with IsHomeCome set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_Start : MonoBehaviour {

    ParentalGate parentalgate;

    void Start()
    {
        PluginManagerAD.Instance.HideBanner();
        ChangeSign();

        AudioPlayer.Instance.PlayBgMusic("bgm_ui");

        Singleton<GameData>.Instance.isShowEvalute();
        //显示广告
        ADManager.instance.Showbanner();

        //原生icon广告
        PluginManager.Instance.ShowNativeIconAd();
    }
    public void ChangeSign()
    {
        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Rate Us");
        transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        // The logo path is built from the current language name, and SetNativeSize then resizes
        // the image to that sprite's pixel size.
        transform.Find("sign").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/logo/logo_" + LanguageManager.instance.GetLanguageName());
        transform.Find("sign").GetComponent<Image>().SetNativeSize();
    }
    public void ParentBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        // Moves the shared settings panel under the scene Canvas; zero offsets make its rect match
        // its anchors, and normalSetting runs before it is shown.
        GameSettingCon.instance.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
        GameSettingCon.instance.gameObject.transform.localScale  = new Vector3(1,1,1);
      
        GameSettingCon.instance.gameObject.GetComponent<RectTransform>().offsetMax=Vector2.zero;
        GameSettingCon.instance.gameObject.GetComponent<RectTransform>().offsetMin=Vector2.zero;

        GameSettingCon.instance.normalSetting();
        GameSettingCon.instance.gameObject.SetActive(true);

    }
    public void EvaluteBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        AnalyAdapter.getInstance().rateus();
    }
    void OnParentArgee()
    {
        OpenWebPage.instance.OpenEvaluationAppstore();
        // Both handlers are removed before the gate object is destroyed, so the gate keeps no link
        // to this screen.
        parentalgate.onParentAgree -= this.OnParentArgee;
        parentalgate.onParentNotAgree -= this.OnParentNotArgee;
        Destroy(parentalgate.gameObject);
    }
    void OnParentNotArgee()
    {
        parentalgate.onParentAgree -= this.OnParentArgee;
        parentalgate.onParentNotAgree -= this.OnParentNotArgee;
        Destroy(parentalgate.gameObject);
    }
    public void gameBtnClick(Button button)
    {
        // Set before LoadScene so the flag is already in GameData when the Start scene loads.
        Singleton<GameData>.Instance.IsHomeCome = true;
        AudioPlayer.Instance.PlayUIButtonSound();
        AudioPlayer.Instance.PlaySound("button1");
        SceneManager.LoadScene("Start");
    }
    public void shopBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        UIManager.instance.ShowShopPage(transform);
    }
    void OnDestroy()
    {
    }
}
