/*
 * Opens this app's rating page through a lazily created singleton: an iPhone player builds the
 * address from a store prefix and the id from UNInterFace.sharePlugin, and any other platform from
 * a second prefix and Application.identifier.
 */
using UnityEngine;

/// <summary>
/// 打开商店里本应用的评价页
/// </summary>
public class OpenWebPage
{
    private static OpenWebPage _instance = null;
    public static OpenWebPage instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OpenWebPage();
            }
            return _instance;
        }
    }

    private const string AppStoreURL = "https://itunes.apple.com/cn/app/id";
    private const string GooglePlayURL = "https://play.google.com/store/apps/details?id=";

    public void OpenEvaluationAppstore()
    {
        // Every platform that is not an iPhone player, the editor included, takes the second
        // address.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(AppStoreURL + UNInterFace.sharePlugin.GetAppID());
        }
        else
        {
            Application.OpenURL(GooglePlayURL + Application.identifier);
        }
    }
}
