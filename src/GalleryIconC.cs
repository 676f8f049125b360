/*
 * Sets up one gallery ad button at start. Its parent is shown only when the "gamecenter" switch is
 * on. The button shows the icon loaded for ButtonNum and reports an impression, or hides itself
 * when no image loads. A click reports ButtonNum.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GalleryIconC : MonoBehaviour
{

    /// <summary>
    /// Index used for the icon lookup, the impression report and the click report.
    /// </summary>
    public int ButtonNum;
    // Use this for initialization
    void Start()
    {
        transform.parent.gameObject.SetActive(IapManager.instance.SwitchState("gamecenter"));
        SetIconTex();
        GetComponent<Button>().onClick.AddListener(()=> {
            LorroFenUtil.Instance.GalleryIconADClick(ButtonNum);
        });
    }

    void SetIconTex()
    {
        Sprite tempSprite = LorroFenIconData.Instance.GetSingleGalleryIcon(ButtonNum);
        if (tempSprite != null)
        {
            GetComponent<Image>().sprite = tempSprite;
            LorroFenUtil.Instance.ShowGalleryAD(ButtonNum);
        }
        else
        {
            transform.gameObject.SetActive(false);
        }
    }
}
