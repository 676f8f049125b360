/*
 * Base for the car stages. Awake stores a character index of 0 or 1 in the shared GameData before
 * any Start reads it. Subclasses override StartGame and DoNext, and destroying a stage stops the
 * looping fire alarm.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 

public class Cargame : MonoBehaviour
{

    public CarUIController cc;
    // Use this for initialization
    protected virtual void Awake()
    {
        System.Random random = new System.Random((int)DateTime.Now.Ticks);
        int rnd = random.Next(0, 2);
        Singleton<GameData>.Instance.SetCarSceneCharacter(rnd);
    }
    protected virtual void Start()
    {
    }


    public virtual void StartGame(Button btn)
    {

    }
	internal void ShowBanner(Action action = null)
	{
		cc.ShowBanner(action);
	}

    public virtual void DoNext()
    {

    }

    protected void PlayAlarm()
    {
        AudioPlayer.Instance.PlayMusic("firealarm", 1, true, false);
    }

    protected void StopAlarm()
    {
        AudioPlayer.Instance.StopMusicByPath("firealarm");
    }

    protected virtual void OnDestroy()
    {
        this.StopAlarm();
    }
}
