/*
 * Rest screen with a time label filled from outside through SetTime. It also has a localized
 * button that opens the shared GameSettingCon panel. In Start, the button label is mirrored for
 * Arabic and its text is read from the UI language JSON under the key Close Now.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Events;

public class UI_relaxpage : MonoBehaviour
{

    private JsonData UIjsondata;
    void Start ()
    {
        UIjsondata = LanguageManager.instance.GetUILanguage();
        // For Arabic the label is turned 180 degrees about Y, which mirrors it; the else branch
        // sets the rotation to identity explicitly.
        if (LanguageManager.instance.GetisArabic())
        {
            transform.Find("btn_setting/txt_setting").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f,180f,0f);
        }
        else
        {
            transform.Find("btn_setting/txt_setting").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
        transform.Find("btn_setting/txt_setting").GetComponent<Text>().font= LanguageManager.instance.GetFont();
        transform.Find("btn_setting/txt_setting").GetComponent<Text>().text = UIjsondata["Close Now"].ToString();
        transform.Find("btn_setting").GetComponent<Button>().onClick.AddListener(() => {
            AudioPlayer.Instance.PlayUIButtonSound();
            // The settings panel is moved under the Canvas and stretched to fill it by zeroing
            // both offsets. KeepEyeSetting is called before the panel is activated.
            GameSettingCon.instance.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
            GameSettingCon.instance.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            GameSettingCon.instance.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            GameSettingCon.instance.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            GameSettingCon.instance.KeepEyeSetting();
            GameSettingCon.instance.gameObject.SetActive(true);
        });
       
    }

    public void SetTime(float time)
    {
        transform.Find("bg_time/txt_time").GetComponent<Text>().text = TransformTimeStyle(time);
    }

    /// <summary>
    /// ×ª»¯¼ÆÊ±ÉèÖÃ
    /// </summary>
    private string TransformTimeStyle(float timef)
    {
        // The cast applies before the division, so fractions are dropped. For example, 125.7 gives
        // 2 minutes and 5 seconds, shown as 2:05, and 600 gives 10:00.
        int min = (int)timef / 60;
        int sec = (int)timef % 60;
    
        if(sec < 10)
        {
            return min + ":0" + sec;
        }
        else
        {
            return min + ":" + sec;
        }
    }
}
