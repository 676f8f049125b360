/*
 * Receives ad SDK callbacks on a lazily created object kept across scene loads and turns them into
 * events. Callers set currentTrans before asking for an ad, and the reward callback hands that
 * object to every subscriber. Showing and hiding the banner go straight to ADManager.
 */
using System;
using UnityEngine;

/// <summary>
/// 广告回调：横幅的显示/隐藏经 ADManager；广告 SDK 用 SendMessage 调用奖励回调，
/// 回调把 currentTrans（要解锁的物体）交给订阅者。
/// </summary>
public class PluginManagerAD : MonoBehaviour
{
    private static PluginManagerAD _instance = null;

    public static PluginManagerAD Instance
    {
        get
        {
            // 第一次使用或被销毁后重新创建
            if (_instance == null)
            {
                GameObject go = new GameObject("PluginManagerAD");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<PluginManagerAD>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 看完广告后要解锁的物体，由 LockCon / VideoADLcok 在请求广告前设置
    /// </summary>
    public Transform currentTrans;

    /// <summary>
    /// Subscribers get the object to unlock, which is null if no one set currentTrans before the
    /// ad.
    /// </summary>
    public event Action<Transform> OnAdVideoRewardEvent;
    public event Action<Transform> OnAdIntersitialRewardEvent;

    public void ShowBanner()
    {
        ADManager.instance.Showbanner();
    }

    public void HideBanner()
    {
        ADManager.instance.Hidebanner();
    }

    /// <summary>
    /// 激励视频看完（SDK 回调）
    /// </summary>
    public void OnAdVideoReward(string msg)
    {
        // currentTrans is read when the callback arrives, so a value changed between the request
        // and the reward hands the newer object to subscribers.
        if (OnAdVideoRewardEvent != null)
        {
            OnAdVideoRewardEvent(currentTrans);
        }
    }

    /// <summary>
    /// 插屏视频看完（SDK 回调）
    /// </summary>
    public void OnAdIntersitialReward(string msg)
    {
        if (OnAdIntersitialRewardEvent != null)
        {
            OnAdIntersitialRewardEvent(currentTrans);
        }
    }
}
