// Stand-in for the AdAdapter ad SDK: no ads here; every call logs a line and answers plainly (no ad, false, 0 amounts).
// The cross-promotion icon paths come from IconFolder, a folder of icon files that a host names (empty paths when unset).
using System;
using System.IO;
using UnityEngine;

public class AdAdapter
{
    public enum POSITION { TOP_CENTER, BOTTOM_CENTER }

    public enum AdType { NONE, VIDEO, INTERSTITIAL }

    private static AdAdapter instance;

    public static AdAdapter getInstance()
    {
        if (instance == null) instance = new AdAdapter();
        return instance;
    }

    /// <summary>The folder of icon files that the SDK would keep on disk; null: no icons.</summary>
    public static string IconFolder;

    private static string[] IconFiles()
    {
        if (IconFolder == null || !Directory.Exists(IconFolder)) return new string[0];
        string[] files = Directory.GetFiles(IconFolder);
        Array.Sort(files, StringComparer.Ordinal);
        return files;
    }

    private static string IconFile(int n)
    {
        string[] files = IconFiles();
        return n >= 0 && n < files.Length ? files[n] : "";
    }

    private static void Log(string call)
    {
        Debug.Log("AdAdapter." + call + ": no ads here");
    }

    public void showBanner(POSITION position, string eventType) { Log("showBanner(" + position + ", " + eventType + ")"); }
    public void showNativeIconAd(string eventType, int x, int y, int w, int h) { Log("showNativeIconAd(" + eventType + ")"); }
    public void hideNativeIconAd() { Log("hideNativeIconAd"); }
    public void showNativeAd(string eventType) { Log("showNativeAd(" + eventType + ")"); }
    public void showNativeAd2(string eventType, int x, int y, int w, int h) { Log("showNativeAd2(" + eventType + ")"); }
    public void showNativeAd3(string eventType) { Log("showNativeAd3(" + eventType + ")"); }
    public void hideNativeAd() { Log("hideNativeAd"); }
    public void setNativeAdSize(int w, int h) { Log("setNativeAdSize(" + w + ", " + h + ")"); }
    public void showInterstitial(string eventType) { Log("showInterstitial(" + eventType + ")"); }
    public void showInterstitialVideoAd(string eventType) { Log("showInterstitialVideoAd(" + eventType + ")"); }
    public void showRewardAd(string eventType) { Log("showRewardAd(" + eventType + ")"); }
    public void closeAd(string eventType) { Log("closeAd(" + eventType + ")"); }
    public AdType hasRewardAd(string eventType) { Log("hasRewardAd(" + eventType + ")"); return AdType.NONE; }
    public bool includeAd() { Log("includeAd"); return false; }
    public bool adRemoved() { Log("adRemoved"); return false; }
    public bool showAdTip() { Log("showAdTip"); return false; }
    public float getNoAdAmount() { Log("getNoAdAmount"); return 0; }
    public float getPayAmount() { Log("getPayAmount"); return 0; }

    // Cross-promotion icons (LorroFenUtil)
    public void ShowGameAD(int clickNum) { Log("ShowGameAD(" + clickNum + ")"); }
    public void ShowGalleryAD(int clickNum) { Log("ShowGalleryAD(" + clickNum + ")"); }
    public string GetMainADIconPath(int iconNum) { Log("GetMainADIconPath(" + iconNum + ")"); return IconFile(iconNum); }
    public string GetGalleryIconPaths(int iconNum) { Log("GetGalleryIconPaths(" + iconNum + ")"); return IconFile(iconNum); }
    public string GetAllIconPath() { Log("GetAllIconPath"); return string.Join(",", IconFiles()); }
    public void MainIconADClick(int iconNum) { Log("MainIconADClick(" + iconNum + ")"); }
    public void GalleryIconADClick(int iconNum) { Log("GalleryIconADClick(" + iconNum + ")"); }
    public string GetChannelName() { Log("GetChannelName"); return ""; }
}
