/*
 * Rating prompt: Yes asks AnalyAdapter to start a rating, and the PluginManager success event
 * stores "Evalute" = 1, which AllLockCon and unlockEvalute read to hide their rating entries, then
 * closes the prompt.
 */
using UnityEngine;
using UnityEngine.UI;
public class LorroFen_Evalute : MonoBehaviour
{
    ParentalGate parentalGate;
    // Use this for initialization
    void Start()
    {
       
        PluginManager.Instance.OnRateusSuccedEvent += RateSucceed;

    }

    public void YesBtnClcik(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        AnalyAdapter.getInstance().rateus();
    }

    public void QuitBtnClcik(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        Destroy(gameObject);
    }


    void RateSucceed()
    {
        PlayerPrefs.SetInt("Evalute", 1);
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        // Removes the handler so the singleton's event keeps no reference to this destroyed
        // prompt.
        PluginManager.Instance.OnRateusSuccedEvent -= RateSucceed;
    }

}
