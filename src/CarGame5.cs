/*
 * Ambulance stage. Start adds a looping ambulance track alongside the alarm and music, DoNext
 * loads the SavePeople scene, and OnDestroy stops the ambulance track after the base class stops
 * the alarm.
 */
using UnityEngine;
using System;  
using UnityEngine.UI;using UnityEngine.SceneManagement;

public class CarGame5 : Cargame  {

	int soundNum;
    protected override void Start()
    {
		soundNum = UnityEngine.Random.Range(1, 3);

        AudioPlayer.Instance.PlayBgMusic("bgm_cave");
        AudioPlayer.Instance.PlayMusic("ambulance", 1, true, false);
        AudioPlayer.Instance.PlaySound("truck");
        AudioPlayer.Instance.PlayVoice ("ambulance","");
        PlayAlarm();
    }
	public override void DoNext(){
		SceneManager.LoadSceneAsync("SavePeople");
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        AudioPlayer.Instance.StopMusicByPath("ambulance");
    }
}
