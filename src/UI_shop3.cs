/*
 * Shop offering the full version or the single item in GameData.currentIapType. Start loads that
 * item's image, sets the price text and shows the ad tip as the normal shop does. Each buy button
 * records btnType and opens a parental gate, and OnParentAgree reads btnType to choose the
 * purchase. Purchase success is reported to analytics and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_shop3 : MonoBehaviour
{
    ParentalGate parentalGate;

    /// <summary>
    /// Set by the button before the gate opens; any value other than 1, including the default 0,
    /// leads OnParentAgree to buy the single item.
    /// </summary>
    int btnType;//1全部下载 2单独下载
    // Use this for initialization
    void Start()
    {
        // The sprite path is "Image/shop/shop1/" plus the id from GetIAPID; if no such sprite
        // exists, Resources.Load returns null and the image shows no sprite.
        transform.Find("single").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/shop/shop1/" + IapManager.instance.GetIAPID(Singleton<GameData>.Instance.currentIapType.ToString()));
        transform.Find("main/txt_info").GetComponent<Text>().text = "付费" + ADManager.instance.GetNoAdAmount().ToString() + "元移除强制广告";

        if (IapManager.instance.isBuyFullversion())
        {
            transform.Find("buyImg").gameObject.SetActive(true);
        }

        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSucceed;

        if (ADManager.instance.AdRemoved())
        {
            if (ADManager.instance.ShowAdTip())
            {
                transform.Find("main/txt_info").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("main/txt_info").gameObject.SetActive(false);
            }
        }
        else
        {
            transform.Find("main/txt_info").gameObject.SetActive(false);
        }
    }

    public void BuyAllBtnClick(UnityEngine.UI.Button button)
    {
        // Must be set before the gate opens, because the gate's answer arrives later and reads it
        // then.
        btnType = 1;
        AudioPlayer.Instance.PlayUIButtonSound();

        if (IapManager.instance.SwitchState("pay_estimate"))
        {
            parentalGate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
            parentalGate.onParentAgree += OnParentAgree;
            parentalGate.onParentNotAgree += OnParentNotAgree;
        }
        else
        {
            PluginManager.Instance.ShowHint("该计费暂不可用");
        }
    }

    public void QuitBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject);
    }

    /// <summary>
    /// currentIapType is read here at agreement time, not at Start, so the item bought is whatever
    /// the last tapped lock stored.
    /// </summary>
    void OnParentAgree()
    {
        if (btnType == 1)
        {
            IapManager.instance.BuyFullVersion();
        }
        else
        {
            IapManager.instance.BuyItem(Singleton<GameData>.Instance.currentIapType.ToString());
        }

        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;

        Destroy(parentalGate.gameObject);
    }
    void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;

        Destroy(parentalGate.gameObject);
    }

    void OnPurchaseSucceed(string iapid)
    {
        // The id "1" is reported with one pair of fixed arguments, and any other id with another
        // pair.
        if (iapid == "1")
        {
            AnalyAdapter.getInstance().payProp(24, iapid, 1, 24);
        }
        else
        {
            AnalyAdapter.getInstance().payProp(6, iapid, 1, 6);
        }
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    /// <summary>
    /// Only the purchase event is subscribed in this shop, so only that one is removed.
    /// </summary>
    private void OnDestroy()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSucceed;
    }

    /// <summary>
    /// Same flow as BuyAllBtnClick, except btnType 2 selects the single-item purchase.
    /// </summary>
    public void BuySingleBtnClick(UnityEngine.UI.Button button)
    {
        btnType = 2;
        AudioPlayer.Instance.PlayUIButtonSound();

        AudioPlayer.Instance.PlayUIButtonSound();

        if (IapManager.instance.SwitchState("pay_estimate"))
        {
            parentalGate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
            parentalGate.onParentAgree += OnParentAgree;
            parentalGate.onParentNotAgree += OnParentNotAgree;
        }
        else
        {
            PluginManager.Instance.ShowHint("该计费暂不可用");
        }
    }
}
