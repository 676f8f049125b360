/*
 * Plays piano keys as toggles. Switching a key on plays its note and makes the egg of the same
 * name squash and hop, and EggCollider.canJump blocks a new hop until the current one ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏核心组件
/// </summary>
public class painogameC : MonoBehaviour 
{
    public Transform EggTrans;
    void Start ()
    {
    }
	void Update ()
    {

	}
    public void ToggleValueChange(Toggle toggle)
    {
        if(toggle.isOn)
        {
            AudioPlayer.Instance.PlaySound("piano"+toggle.name);
            Transform tempTrans = EggTrans.Find(toggle.name);
            // The hop squashes to 0.8 in 0.3 s, then rises to anchored y 300 and yo-yos back over
            // 1 s before canJump is restored.
            if(tempTrans.GetComponent<EggCollider>().canJump)
            {
                  tempTrans.GetComponent<EggCollider>().canJump = false;
                  tempTrans.DOScaleY(0.8f,0.3f).OnComplete(delegate
                  {
                      tempTrans.DOScaleY(1,0.5f);
                      tempTrans.GetComponent<RectTransform>().DOAnchorPosY(300,0.5f).SetLoops(2,LoopType.Yoyo).OnComplete(delegate
                      {
                          //解锁
                          tempTrans.GetComponent<EggCollider>().canJump = true;
                      });
                  });
            }
        }
    }
  
    //退出按钮点击事件
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showInterstital("main");
        SceneManager.LoadScene ("Start");
    }
}
