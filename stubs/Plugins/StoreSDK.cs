// Stand-in for the device store SDK that IapManager talks to: it answers unpaid. Nothing is bought, restored or redeemed
// and every remote switch is off, unless a test's own call (CompletePurchase, SetSwitch) says otherwise.
// Results reach the game as a device SDK sends them: by SendMessage to the "PluginManager" object.
using System.Collections.Generic;
using UnityEngine;

namespace StoreAdapter
{
    public static class StoreSDK
    {
        private static readonly List<string> bought = new List<string>();
        private static readonly HashSet<string> switches = new HashSet<string>();

        static StoreSDK()
        {
            Host.Resetting += () =>
            {
                bought.Clear();
                switches.Clear();
            };
        }

        /// <summary>Starts a purchase; none is ever paid here, so nothing is bought.</summary>
        public static void Purchase(string productId)
        {
            Debug.Log("StoreSDK: purchase of " + productId + " not completed");
        }

        /// <summary>Answers with the ids bought (comma-separated; "" when none) through PluginManager.OnRestoreQuerySuccess.</summary>
        public static void Restore()
        {
            Send("OnRestoreQuerySuccess", string.Join(",", bought));
        }

        /// <summary>The store refuses every code.</summary>
        public static bool Redeem(string code)
        {
            Debug.Log("StoreSDK: redemption code refused");
            return false;
        }

        /// <summary>Remote switches (gamecenter, pay_estimate, incentive_ad, incentive_ad_2, showMarket, wechat): off unless SetSwitch set them.</summary>
        public static bool GetSwitch(string name)
        {
            return switches.Contains(name);
        }

        public static void OpenWechat()
        {
            Debug.Log("StoreSDK: OpenWechat (no WeChat here)");
        }

        /// <summary>For a test's own call only.</summary>
        public static void SetSwitch(string name, bool on)
        {
            if (on) switches.Add(name);
            else switches.Remove(name);
        }

        /// <summary>For a test's own call only: records the product as bought and reports the purchase.</summary>
        public static void CompletePurchase(string productId)
        {
            if (!bought.Contains(productId)) bought.Add(productId);
            Send("OnPurchaseSuccess", productId);
        }

        private static void Send(string method, string value)
        {
            GameObject receiver = GameObject.Find("PluginManager");
            if (receiver == null)
            {
                Debug.LogWarning("StoreSDK: no PluginManager object to receive " + method);
                return;
            }
            receiver.SendMessage(method, value);
        }
    }
}
