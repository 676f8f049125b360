/*
 * Single-item purchase page configured by SetIapID, which picks the item's image, localized title
 * and store price from its IAP id. Buying passes a parental gate and then calls
 * IapManager.BuyItem. The result arrives through PluginManager's purchase success event, which
 * destroys the page and, in the Start scene only, passes the purchased id to UnlockAction. The ad
 * button only plays a click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_shopsingle : MonoBehaviour
{
    private ParentalGate parentalGate;
    private string currentStr=string.Empty;
    private string cIAPID=string.Empty;

    /// <summary>
    /// Assigned by whoever opens the page; it is invoked with the unlocked id, and only while the
    /// active scene is Start.
    /// </summary>
    public Action<string> UnlockAction;
    // Use this for initialization
    void Start ()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent += PurchaseSuccess;
    }

    private void PurchaseSuccess(string iapid)
    {
        // The outer test is implied by the inner one, so the callback runs only in the Start
        // scene. The page is destroyed in every scene and for whatever id the event carries, not
        // only cIAPID.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "cleancar")
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Start")
            {
                if (UnlockAction != null)//½âËø³µÉí»òÕßÆô¶¯½çÃæ
                {
                    UnlockAction(iapid);
                }
            }
        }
        Destroy(this.gameObject);
    }
    private void OnDestroy()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent -= PurchaseSuccess;
    }
    public void SetIapID(string iapID)
    {
        this.cIAPID = iapID;
        currentStr = iapID;
        // An empty id leaves the page's visuals as the prefab holds them.
        if (currentStr ==string.Empty)
        {
            return;
        }
        transform.Find("main").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/UI/shop/" + currentStr);
        transform.Find("txt_title").GetComponent<Text>().text =LanguageManager.instance.GetTargetStr(currentStr);
        transform.Find("btn_ad/txt_ad").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Free Preview");
        transform.Find("btn_ad/txt_ad").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        transform.Find("txt_title").GetComponent<Text>().font = LanguageManager.instance.GetFont();
        // When no price string is available, the price label keeps its prefab text.
        if(IapManager.instance.GetIAPPrice(cIAPID)!=string.Empty)
            transform.Find("btn_buy/txt_price").GetComponent<Text>().text =IapManager.instance.GetIAPPrice(cIAPID);
    }

    public void BuyBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        parentalGate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
        parentalGate.onParentAgree += OnParentAgree;
        parentalGate.onParentNotAgree += OnParentNotAgree;
    }
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }
    private void OnParentAgree()
    {
        // cIAPID is empty unless SetIapID ran with a non-empty id before the gate was opened.
        IapManager.instance.BuyItem(cIAPID);
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
    private void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }

    public void adBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
    }

    private void RewardunLock(string type,double amount)
    {
        // Hides rather than destroys the page, so the purchase subscription stays attached. The
        // stored cIAPID is passed to UnlockAction under the same Start-scene rule as
        // PurchaseSuccess.
        this.gameObject.SetActive(false);
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "cleancar")
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Start")
            {
                if (UnlockAction != null)//½âËø³µÉí»òÕßÆô¶¯½çÃæ
                {
                    UnlockAction(this.cIAPID);
                }
            }
        }
    }

    private void InterstitialunLock()
    {

    }
}
