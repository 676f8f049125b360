/*
 * Plays the voice line and alarm on start, and hands the chosen banner button's name to the house
 * to set its fire touch count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class CarGame1 : Cargame  { 
	public House house;
    protected override void Start()
    {
        base.Start();
        AudioPlayer.Instance.PlayVoice("fireengine", "");
        PlayAlarm();
    }
    public override void StartGame(Button btn)
    {
		house.SetFireTouchCount (btn.name);
    }
}
