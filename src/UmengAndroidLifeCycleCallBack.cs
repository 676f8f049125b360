using UnityEngine;

/// <summary>
/// Keeps Umeng session reporting alive across scene loads by forwarding the app's pause and resume
/// to Umeng.Analytics.
/// </summary>
public class UmengAndroidLifeCycleCallBack : MonoBehaviour {


    /** Unity is C# script that is based on MonoBehaviour Class,
        and MonoBehaviour Class's parent class is Object. Therefore,
        "DontDestroyOnLoad" is a funcation of the parent class Object.
        If U3d load a new scene, object newly created will be cached;
        the old ones will be destoryed and never come back; When your
        function need to be called even U3d's scene change, you
        can use the function "DontDestroyOnLoad" to prevent being destory.
        就是说我们可以有另外一个gameobject或者component来处理这类的生命周期回调，而不依赖Unity中的任何其他生命回调来进行相关友盟交互。*/
    void Awake()
    {
        // Without this, the first scene change would destroy the object and stop the pause and
        // resume reports.
        DontDestroyOnLoad(this.transform.gameObject);
    }

    // iOS平台没有对应的方法需要重写
    void OnApplicationPause(bool isPause)
    {
    	// Pause ends the Umeng session and resume starts a new one.
    	if( isPause ) {
		    Umeng.Analytics.onPause();
		} else {
		    Umeng.Analytics.onResume();
		}

    }

    /// <summary>
    /// 用于处理应用退出。为了保证正常统计日活，请不要调用该方法。
    /// </summary>
    void OnApplicationQuit() {

        Umeng.Analytics.onKillProcess();
    }
}
