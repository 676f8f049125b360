/*
 * Rating button shown only while the "showMarket" switch is on and no rating has been stored; a
 * successful rating hides it and stores "Evalute" = 1.
 */
using UnityEngine;

public class unlockEvalute : MonoBehaviour {

	// Use this for initialization
	void Start () {
        gameObject.SetActive(IapManager.instance.SwitchState("showMarket"));
        PluginManager.Instance.OnRateusSuccedEvent += RateSucceed;

        // GetInt returns 0 for a missing key, so the button stays visible until a rating succeeds.
        if(PlayerPrefs.GetInt("Evalute") == 1)
        {
            gameObject.SetActive(false);
        }
    }

    public void EvaluteBtnClick()
    {
        Debug.Log("rate");
        AudioPlayer.Instance.PlayUIButtonSound();
        AnalyAdapter.getInstance().rateus();
    }

    void RateSucceed()
    {
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("Evalute", 1);
        // Removing the handler again in OnDestroy does no harm, since removing a delegate that is
        // not subscribed leaves the event unchanged.
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;

    }

    private void OnDestroy()
    {
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
    }

}
