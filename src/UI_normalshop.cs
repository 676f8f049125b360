/*
 * Full-version shop: Start fills the price text and shows the bought marker and ad tip as needed,
 * then subscribes to purchase success and both ad-reward events, any of which closes the panel.
 * Buying goes through a parental gate when the "pay_estimate" switch is on, and OnDestroy drops
 * all three subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_normalshop : MonoBehaviour {

    ParentalGate parentalGate;
    // Use this for initialization
    void Start () {
        // Off a device GetNoAdAmount returns 0, so the text then shows a price of 0.
        transform.Find("main/txt_info").GetComponent<Text>().text = "付费" + ADManager.instance.GetNoAdAmount().ToString() +"元移除强制广告";

        if (IapManager.instance.isBuyFullversion())
        {
            transform.Find("buyImg").gameObject.SetActive(true);
        }

        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSucceed;

        // txt_info is visible only when AdRemoved and ShowAdTip are both true; off a device both
        // return false, so it stays hidden.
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

        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnLock;
    }

    /// <summary>
    /// The Transform argument is ignored: any reward, from whichever lock started it, closes this
    /// shop.
    /// </summary>
    private void SetUnLock(Transform Trans)
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void BuyBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        if (IapManager.instance.SwitchState("pay_estimate"))
        {
            // A new gate is created on the Canvas for each click, and this panel subscribes to its
            // answer.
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
    /// Each answer unsubscribes both handlers before destroying the gate; the purchase result
    /// arrives later through OnPurchaseSucceed.
    /// </summary>
    void OnParentAgree()
    {
        IapManager.instance.BuyFullVersion();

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
        // Reports the purchase to analytics with fixed arguments, whatever id arrives.
        AnalyAdapter.getInstance().payProp(24, iapid, 1, 24);
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    /// <summary>
    /// Unsubscribes from both singletons so neither keeps calling this destroyed panel.
    /// </summary>
    private void OnDestroy()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSucceed;
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnLock;
    }

    public void ADBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Relies on currentTrans having been set, as LockCon does before opening a shop.
        Debug.Log(PluginManagerAD.Instance.currentTrans.name);
        ADManager.instance.showRewardAd();
    }
}
