// Stand-in for the analytics SDKs (AnalyAdapter, Umeng.Analytics) and the SSCInternalAdapter settings SDK: nothing is sent; calls are logged, ids are empty.
using UnityEngine;

public class AnalyAdapter
{
    private static AnalyAdapter instance;

    public static AnalyAdapter getInstance()
    {
        if (instance == null) instance = new AnalyAdapter();
        return instance;
    }

    public void rateus()
    {
        Debug.Log("AnalyAdapter.rateus");
    }

    public void payProp(double amount, string item, int number, double price)
    {
        Debug.Log("AnalyAdapter.payProp(" + amount + ", " + item + ", " + number + ", " + price + ")");
    }
}

public class SSCInternalAdapter
{
    private static SSCInternalAdapter instance;

    public static SSCInternalAdapter getInstance()
    {
        if (instance == null) instance = new SSCInternalAdapter();
        return instance;
    }

    private static string Log(string call)
    {
        Debug.Log("SSCInternalAdapter." + call);
        return "";
    }

    public bool EnableTestAD() { Log("EnableTestAD"); return false; }
    public string GetAdAppId() { return Log("GetAdAppId"); }
    public string GetAdBannerId() { return Log("GetAdBannerId"); }
    public string GetAdInterstitialId() { return Log("GetAdInterstitialId"); }
    public string GetAdRewardId() { return Log("GetAdRewardId"); }
    public string GetTestAdDeviceID() { return Log("GetTestAdDeviceID"); }
}

namespace Umeng
{
    public static class Analytics
    {
        public static void onPause() { Debug.Log("Umeng.Analytics.onPause"); }
        public static void onResume() { Debug.Log("Umeng.Analytics.onResume"); }
        public static void onKillProcess() { Debug.Log("Umeng.Analytics.onKillProcess"); }
    }
}
