/*
 * Runs the splash screen. Start prepares the settings object and calls IapManager.CheckIAP. A
 * coroutine then waits two seconds and loads the "main" scene asynchronously. OnDestroy stops the
 * splash sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
/// <summary>
/// UI开始动画.
/// </summary>
public class UI_startAnimation : MonoBehaviour
{

    void Start()
    {
        // The GameSetting object is switched on before its RefreshText call and switched off again
        // right after, so it ends up hidden.
        GameManager.instance.transform.Find("GameSetting").gameObject.SetActive(true);
        GameSettingCon.instance.RefreshText();
        GameSettingCon.instance.gameObject.SetActive(false);
        IapManager.instance.CheckIAP();
        StartCoroutine(LoadMainAfterSplash());
    }

    System.Collections.IEnumerator LoadMainAfterSplash() {
        yield return new WaitForSeconds(2);

        SceneManager.LoadSceneAsync("main");
    }

    void OnDestroy() {
        AudioPlayer.Instance.StopSound("pass_ball1");
        AudioPlayer.Instance.StopSound("pass_ball2");

        AudioPlayer.Instance.StopSound("loading");

        AudioPlayer.Instance.StopSound("girl_laugh");
        AudioPlayer.Instance.StopSound("boy_laugh");
    }
}
