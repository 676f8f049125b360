/*
 * Popup whose only action is closing itself after a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ADtip : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}


    public void QuitBtnClick(UnityEngine.UI.Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Destroy(gameObject); 
    }
}
