/*
 * Localizes a rate-the-app prompt and, on Yes, puts a parental gate in front of it. Only after the
 * parent agrees does it open the store evaluation page, call GameManager.SetisShowEvalute and
 * close both the gate and the prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_EvaluteCon : MonoBehaviour
{
    private ParentalGate parentalGate;
    private void Start()
    {
        transform.Find("bg/txt_msg").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Evalute");
        transform.Find("bg/txt_msg").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        transform.Find("bg/bg_yes/txt_yes").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("OK");
        transform.Find("bg/bg_yes/txt_yes").GetComponent<Text>().font = LanguageManager.instance.GetFont();

        transform.Find("bg/bg_no/txt_no").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("No");
        transform.Find("bg/bg_no/txt_no").GetComponent<Text>().font = LanguageManager.instance.GetFont();

    }
    public void YesBtnClcik(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The gate is created under this prompt's parent, so it sits beside the prompt rather than
        // inside it.
        parentalGate = UIManager.instance.ShowParentalGate(this.transform.parent);
        parentalGate.onParentAgree += OnParentAgree;
        parentalGate.onParentNotAgree += OnParentNotAgree;
    }
    public void QuitBtnClcik(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(this.gameObject);
    }
    private void OnParentAgree()
    {
        OpenWebPage.instance.OpenEvaluationAppstore();
        GameManager.instance.SetisShowEvalute();
        // Handlers are removed before the gate is destroyed, so the gate keeps no references to
        // the closing prompt.
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// A refusal removes only the gate; the prompt stays open for another try or Quit.
    /// </summary>
    private void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }

    private void OnDestroy()
    {
       
    }
}
