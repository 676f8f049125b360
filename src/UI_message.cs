/*
 * Popup whose picture, text and voice all come from one number. SetTxt(3) plays voice computer3,
 * loads sprite Image/UI/popwindow/computer3 and shows text key computer3; closing stops that same
 * voice.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_message : MonoBehaviour
{
    private int cNum;
    public void SetTxt(int num)
    {
        cNum = num;

        AudioPlayer.Instance.PlayVoice("computer" + num, "");
        transform.Find("main").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/UI/popwindow/computer" + num);
        transform.Find("txt").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("computer" + num);
        transform.Find("txt").GetComponent<Text>().font = LanguageManager.instance.GetFont();

    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AudioPlayer.Instance.StopVoice("computer" + cNum, "");
        Destroy(this.gameObject);
    }
}
