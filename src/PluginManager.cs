using System;
using UnityEngine;

/// <summary>
/// Receives the native SDK callbacks (sent by name to the "PluginManager" object) and passes them
/// on as events. Created on first use and kept across scene loads.
/// </summary>
public class PluginManager : MonoBehaviour
{
    private static PluginManager _instance;
    public static PluginManager Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a new one is made.
            if (_instance == null)
            {
                GameObject go = new GameObject("PluginManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<PluginManager>();
            }
            return _instance;
        }
    }

    public event Action<string> OnPurchaseSuccessEvent;
    public event Action<string[]> OnRestoreQuerySuccessEvent;
    public event Action OnRateusSuccedEvent;

    /// <summary>
    /// 购买成功: the purchase is kept before the handlers run, so they already see it as bought.
    /// </summary>
    public void OnPurchaseSuccess(string productId)
    {
        IapManager.instance.SaveBuyItem(productId);
        if (OnPurchaseSuccessEvent != null) OnPurchaseSuccessEvent(productId);
    }

    /// <summary>
    /// 恢复购买: ids come comma-separated ("" when nothing was bought).
    /// </summary>
    public void OnRestoreQuerySuccess(string ids)
    {
        string[] idArray = (ids ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string id in idArray)
        {
            IapManager.instance.SaveBuyItem(id.Trim());
        }
        if (OnRestoreQuerySuccessEvent != null) OnRestoreQuerySuccessEvent(idArray);
    }

    public void OnRateusSucced(string msg)
    {
        if (OnRateusSuccedEvent != null) OnRateusSuccedEvent();
    }

    /// <summary>
    /// A native toast on a device; a log line on a desktop player.
    /// </summary>
    public void ShowHint(string text)
    {
        Debug.Log("Hint: " + text);
    }

    /// <summary>
    /// 原生icon广告, in the top right corner of the screen.
    /// </summary>
    public void ShowNativeIconAd()
    {
        ADManager.instance.ShowNativeIconAD(new Rect(Screen.width - 160, 20, 140, 140));
    }
}
