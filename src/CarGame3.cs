/*
 * Ladder truck stage. Start plays its music, truck sound, voice line and the alarm, and DoNext
 * loads the Building scene.
 */
using UnityEngine;
using System; 
using UnityEngine.UI;using UnityEngine.SceneManagement;
public class CarGame3 : Cargame  { 
    int soundNum;
    protected override void Start()
    {
		soundNum = UnityEngine.Random.Range(1, 3);

        AudioPlayer.Instance.PlayBgMusic("bgm_game1");
        AudioPlayer.Instance.PlaySound("truck");
        AudioPlayer.Instance.PlayVoice ("ladder","");
        PlayAlarm();
    }
	public override void DoNext(){
		SceneManager.LoadSceneAsync("Building");
	}
}
