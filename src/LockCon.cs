/*
 * Lock overlay for one purchasable item: it hides itself once the full version or its own item is
 * bought, and a tap opens one of three shops, or a hint, chosen by two server switches.
 */
using UnityEngine;

public class LockCon : MonoBehaviour {
    public GameData.iapType currentType;
    // Use this for initialization
    void Start () {

        // The enum member's name, via ToString, is used as the purchase item id.
        if (IapManager.instance.isBuyItem("IAPID_FULLVERSION") || IapManager.instance.isBuyItem(currentType.ToString()))
        {
            gameObject.SetActive(false);
        }

        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate ()
        {
            // The body runs after a 0.1 second delay and does nothing if SliderDetect reports a
            // scroll in progress.
            ScheduleManager.Schedule(delegate ()
            {
                if (!SliderDetect.Instance.GetisScroll())
                {
                    // Records this lock and its item type before any shop opens, because the shops
                    // read them later: UI_shop3 reads currentIapType and UI_normalshop logs
                    // currentTrans.
                    PluginManagerAD.Instance.currentTrans = transform;
                    bool normalPay = IapManager.instance.SwitchState("pay_estimate");
                    bool showAD = IapManager.instance.SwitchState("incentive_ad_2");

                    Singleton<GameData>.Instance.currentIapType = currentType;
                    
                    // Both switches on opens shop 1, only the ad switch opens shop 2, only the pay
                    // switch opens shop 3, and with both off a hint is shown.
                    if (normalPay && showAD)
                    {
                        LorroFenUIManager.instance.ShowShop1(GameObject.Find("Canvas").transform);
                    }
                    else if (!normalPay && showAD)
                    {
                        LorroFenUIManager.instance.ShowShop2(GameObject.Find("Canvas").transform);

                    }
                    else if (normalPay && !showAD)
                    {
                        LorroFenUIManager.instance.ShowShop3(GameObject.Find("Canvas").transform);
                    }
                    else if (!normalPay && !showAD)
                    {
                        PluginManager.Instance.ShowHint("即将开放，敬请期待");
                    }
                }
            },0.1f,false,1);           
        });
    }


    /// <summary>
    /// Called from AllLockCon.ReFreshLock; it repeats the Start check and can only hide the lock,
    /// never show it again.
    /// </summary>
    public void RefreshLock()
    {
        if (IapManager.instance.isBuyItem("IAPID_FULLVERSION") || IapManager.instance.isBuyItem(currentType.ToString()))
        {
            gameObject.SetActive(false);
        }
    }
}
