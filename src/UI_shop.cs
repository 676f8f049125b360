/*
 * Full-version shop page. Start localizes its labels and listens for PluginManager's restore
 * result, and a successful restore hides the page. Buying goes through a parental gate to
 * IapManager.BuyFullVersion, while restoring calls IapManager.Restore directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_shop : MonoBehaviour
{
    private ParentalGate parentalGate;
    void Start ()
    {
        PluginManager.Instance.OnRestoreQuerySuccessEvent += RestoreSuccess;

        transform.Find("txt_ad").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("No Ads");
        transform.Find("txt_ad").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        transform.Find("txt_title").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Full version");
        transform.Find("txt_title").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        transform.Find("btn_restore/txt_restore").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Restore");
        transform.Find("btn_restore/txt_restore").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }

    private void OnDestroy()
    {
        // Unsubscribing here keeps the PluginManager event from calling into a destroyed page; the
        // subscription made in Start stays live while the page is only hidden.
        PluginManager.Instance.OnRestoreQuerySuccessEvent -= RestoreSuccess;
    }

    private void RestoreSuccess(string[] obj)
    {
        this.gameObject.SetActive(false);
    }

    public void BuyBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The gate is shown only when IapManager.SwitchState returns true for pay_estimate;
        // otherwise a hint is displayed and no purchase starts.
        if (IapManager.instance.SwitchState("pay_estimate"))
        {
            parentalGate = UIManager.instance.ShowParentalGate(GameObject.Find("Canvas").transform);
            parentalGate.onParentAgree += OnParentAgree;
            parentalGate.onParentNotAgree += OnParentNotAgree;
        }
        else
        {
            PluginManager.Instance.ShowHint("该计费暂不可用");
        }
    }
    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }
    private void OnParentAgree()
    {
        // The purchase is requested and the gate removed, but the shop page itself stays open.
        IapManager.instance.BuyFullVersion();
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
    private void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }

    public void RestoreBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Restore skips the parental gate; a successful result comes back through RestoreSuccess.
        IapManager.instance.Restore();
    }
}
