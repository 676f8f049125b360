/*
 * Wraps a native advertising adapter behind a lazily created singleton: on iOS and Android the ad
 * methods forward to SSCInternalAdapter.getInstance(), and on any other platform they return false
 * or an empty string without touching the adapter. The name of the object meant to receive
 * callbacks is stored when the singleton is created and can be replaced later. Release always
 * reports true and GetAppID always returns an empty string.
 */
using UnityEngine;

public class UNInterFace
{

    /// <summary>
    /// Created on first access to sharePlugin; it is a plain class, not a component, so it is not
    /// tied to any scene.
    /// </summary>
    private static UNInterFace m_sharePlugin = null;

    private string _gameObjectName = null;

    /// <summary>
    /// Gets the share plugin.
    /// </summary>
    /// <value>The share plugin.</value>
    public static UNInterFace sharePlugin
    {
        get
        {
            if (m_sharePlugin == null)
            {
                // Callers that need callbacks on a particular object replace the name set here by
                // calling SetGameObjectNameForUN afterwards.
                m_sharePlugin = new UNInterFace();
                m_sharePlugin.SetGameObjectNameForUN("");
            }

            return m_sharePlugin;
        }
    }


    /// <summary>
    /// 设置物体
    /// </summary>
    /// <param name="name">name 传入接受回调的GameObject 物体</param>
    public void SetGameObjectNameForUN(string name)
    {
        _gameObjectName = name;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
        }
    }

    /// <summary>
    /// 设置并开启广告测试模式
    /// </summary>
    /// <returns></returns>
    public bool EnableTestAD()
    {
        // Only iOS and Android reach the adapter; in the editor and on desktop this returns false.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return SSCInternalAdapter.getInstance().EnableTestAD();
        }
        return false;
    }
    /// <summary>
    /// 解约退出游戏
    /// </summary>
    /// <returns></returns>
    public bool Release()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
        }

        // Returns true on every platform.
        return true;
    }

    ////////////////// SDK 参数配置 begin/////////////////

    /// <summary>
    /// 获取广告应用ID 
    /// </summary>
    /// <returns></returns>
    public string GetAdAppID()
    {
        // Returns the adapter's value on iOS or Android and an empty string on any other platform.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return SSCInternalAdapter.getInstance().GetAdAppId();
        }
        return "";
    }

    /// <summary>
    /// 获取广告应用 BannerID
    /// </summary>
    /// <returns></returns>
    public string GetAdBannerID()
    {
        // Same platform rule as GetAdAppID.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return SSCInternalAdapter.getInstance().GetAdBannerId();
        }
        return "";
    }
    /// <summary>
    /// 获取广告插屏ID
    /// </summary>
    /// <returns></returns>
    public string GetAdInterstitialID()
    {
        // Same platform rule as GetAdAppID.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return SSCInternalAdapter.getInstance().GetAdInterstitialId();
        }
        return "";
    }
    /// <summary>
    /// 获取广告激励ID
    /// </summary>
    /// <returns></returns>
    public string GetAdRewardID()
    {
        // Same platform rule as GetAdAppID.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return SSCInternalAdapter.getInstance().GetAdRewardId();
        }
        return "";
    }
    /// <summary>
    /// 获取应用ID
    /// </summary>
    /// <returns></returns>
    public string GetAppID()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
        }
        // Returns an empty string on every platform.
        return "";
    }
    /// <summary>
    /// 弹出提示框
    /// </summary>
    /// <param name="message"></param>
    public void PopAlert(string message)
    {
    }

    /// <summary>
    /// 暂时没用到
    /// </summary>
    public void AddLocalNotice()
    {
    }


    /// <summary>
    /// 移除所有的提醒
    /// </summary>
    public void RemoveAllNotification()
    {
    }

    ////////////////// SDK 参数配置 end//////////////////


    //返回测试广告 硬件ID 
    /// <returns>The test device ID.</returns>
    public string GetTestDeviceID()
    {
        // Same platform rule as the ad id getters: the adapter's value on mobile, an empty string
        // elsewhere.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            return SSCInternalAdapter.getInstance().GetTestAdDeviceID();
        }
        return "";
    }

    //////////////////////////alert////////////////////////

    public void OpenView(string name, string text, string yes, string no)
    {
    }

}
