/*
 * Reward-ad prompt: both buttons close it, and the ad button first asks ADManager for a "free"
 * reward ad, shown only on a device with one ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardAD : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}


    public void QuitBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject);
    }

    public void ADBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        ADManager.instance.showRewardAd();
        Destroy(gameObject);
    }
    private void OnDestroy()
    {
        
    }

}
