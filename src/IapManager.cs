using System;
using System.Collections.Generic;
using UnityEngine;
using StoreAdapter;

/// <summary>
/// In-app purchases: product table, purchases kept in PlayerPrefs, and the store calls. Nothing
/// counts as bought until the store reports it through PluginManager.
/// </summary>
public class IapManager
{
    private static IapManager _instance;
    public static IapManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IapManager();
            }
            return _instance;
        }
    }

    private const string FullVersionID = "1";

    /// <summary>
    /// 内购商品表: name (GameData.allIap / GameData.iapType, any case) -> product id and price.
    /// </summary>
    private static readonly Dictionary<string, string[]> products = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
    {
        { "IAPID_Fullversion", new[] { FullVersionID, "¥24" } },
        { "IAPID_Airplane", new[] { "2", "¥6" } },
        { "IAPID_Ambulance", new[] { "3", "¥6" } },
        { "IAPID_Helicopter", new[] { "4", "¥6" } },
        { "IAPID_Boat", new[] { "5", "¥6" } },
        { "IAPID_Study", new[] { "6", "¥6" } },
        { "IAPID_Dorm", new[] { "7", "¥6" } },
        { "IAPID_Bath", new[] { "8", "¥6" } },
        { "IAPID_Airporttruck", new[] { "9", "¥6" } },
    };

    /// <summary>
    /// Product id of a name or of an id; string.Empty when neither is in the table.
    /// </summary>
    private string ToID(string nameOrId)
    {
        if (string.IsNullOrEmpty(nameOrId)) return string.Empty;
        if (products.ContainsKey(nameOrId)) return products[nameOrId][0];
        foreach (string[] product in products.Values)
        {
            if (product[0] == nameOrId) return nameOrId;
        }
        return string.Empty;
    }

    private string BuyKey(string nameOrId)
    {
        string id = ToID(nameOrId);
        return "iap_" + (id == string.Empty ? nameOrId : id);
    }

    public string GetIAPID(string name)
    {
        return ToID(name);
    }

    public string GetIAPPrice(string id)
    {
        string pid = ToID(id);
        foreach (string[] product in products.Values)
        {
            if (product[0] == pid) return product[1];
        }
        return string.Empty;
    }

    public bool isBuyFullversion()
    {
        return PlayerPrefs.GetInt(BuyKey(FullVersionID)) == 1;
    }

    /// <summary>
    /// The full version counts for every item.
    /// </summary>
    public bool isBuyItem(string name)
    {
        return isBuyFullversion() || PlayerPrefs.GetInt(BuyKey(name)) == 1;
    }

    /// <summary>
    /// Called by PluginManager when the store reports a purchase or a restore.
    /// </summary>
    public void SaveBuyItem(string productId)
    {
        if (string.IsNullOrEmpty(productId)) return;
        PlayerPrefs.SetInt(BuyKey(productId), 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The result arrives later through PluginManager.OnPurchaseSuccess.
    /// </summary>
    public void BuyItem(string nameOrId)
    {
        string id = ToID(nameOrId);
        if (id == string.Empty)
        {
            Debug.LogWarning("Unknown IAP item: " + nameOrId);
            return;
        }
        // The store answers by message to the PluginManager object, so it must exist first.
        PluginManager receiver = PluginManager.Instance;
        StoreSDK.Purchase(id);
    }

    public void BuyFullVersion()
    {
        BuyItem(FullVersionID);
    }

    public void Restore()
    {
        PluginManager receiver = PluginManager.Instance;
        StoreSDK.Restore();
    }

    /// <summary>
    /// 启动时查询已购买项目: the restored ids are kept by PluginManager.OnRestoreQuerySuccess.
    /// </summary>
    public void CheckIAP()
    {
        Restore();
    }

    public bool SwitchState(string name)
    {
        return StoreSDK.GetSwitch(name);
    }

    /// <summary>
    /// 兑换码: what a code grants is reported by the store as a purchase.
    /// </summary>
    public void UseRedemptionCode(string code)
    {
        if (string.IsNullOrEmpty(code) || code.Trim() == string.Empty)
        {
            PluginManager.Instance.ShowHint("请输入兑换码");
        }
        else if (!StoreSDK.Redeem(code.Trim()))
        {
            PluginManager.Instance.ShowHint("兑换码无效");
        }
    }

    public void CopyToClip(string text)
    {
        GUIUtility.systemCopyBuffer = text;
    }

    public void GoWechat()
    {
        StoreSDK.OpenWechat();
    }
}
