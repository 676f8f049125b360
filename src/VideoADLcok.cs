/*
 * Video-ad lock: it stays visible only while the "incentive_ad" switch is on, and then disables
 * any UGUIDrag on its parent. Its child image starts grey and turns white, with the button
 * enabled, only when ads are included, the switch is on and a "free" reward ad is ready. A tap
 * records this lock as currentTrans and asks for the ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class VideoADLcok : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (IapManager.instance.SwitchState("incentive_ad"))
        {
            gameObject.SetActive(true);
            // GetComponent returns null when the parent has no UGUIDrag, hence the check before
            // toggling it.
            if (transform.parent.GetComponent<UGUIDrag>() != null)
            {
                transform.parent.GetComponent<UGUIDrag>().enabled = false;
            }
        }
        else
        {
            gameObject.SetActive(false);
            if (transform.parent.GetComponent<UGUIDrag>() != null)
            {
                transform.parent.GetComponent<UGUIDrag>().enabled = true;
            }
        }

        // A grey of 92 on each channel marks the unavailable state; the white below restores full
        // color.
        transform.GetChild(0).GetComponent<Image>().color = new Color32((byte)92, (byte)92, (byte)92, (byte)255);
        if (ADManager.instance.IncludeAd() && IapManager.instance.SwitchState("incentive_ad") && ADManager.instance.HasRewardAd("free"))
        {
            transform.GetChild(0).GetComponent<Image>().color = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
            // The button is only ever enabled here; whether it starts disabled comes from the
            // scene setup.
            transform.GetComponent<Button>().enabled = true;
        }
    }
	
    public void ADBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        // Stored so reward handlers receive the lock that asked for the ad.
        PluginManagerAD.Instance.currentTrans = transform;
        

        ADManager.instance.showRewardAd("free");
    }
}
