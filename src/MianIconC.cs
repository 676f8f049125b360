/*
 * Sets up the main ad button at start. The parent shows only when the "gamecenter" switch is on.
 * The button takes the sprite for main icon 0 and reports an impression, or the whole parent is
 * hidden when no image loads. A click reports icon 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MianIconC : MonoBehaviour
{
    public string ClickType = "click_home";
    // Use this for initialization
    void Start()
    {
        transform.parent.gameObject.SetActive(IapManager.instance.SwitchState("gamecenter"));
        SetIconTex();
        GetComponent<Button>().onClick.AddListener(()=> {
            Debug.Log("-----------------mainIconCLick");
            LorroFenUtil.Instance.MainIconADClick(0);
        });
    }

    void SetIconTex()
    {
        Sprite temp = LorroFenIconData.Instance.GetMainIconSprite();
        if (temp != null)
        {
            GetComponent<Image>().sprite = temp;
            LorroFenUtil.Instance.ShowGameAD(0);
        }
        else
        {
            transform.parent.gameObject.SetActive(false);
        }
    }
}
