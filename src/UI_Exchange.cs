/*
 * Redemption-code popup: Confirm reads the child InputField's text and passes it to
 * IapManager.UseRedemptionCode, and Quit closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Exchange : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void QuitBrnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject);
    }

    public void ConfirmBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The text is passed as typed, with no trimming or empty check, so an empty field is sent
        // too.
        string input = transform.Find("InputField").GetComponent<InputField>().text;
        IapManager.instance.UseRedemptionCode(input);
    }

}
