/*
 * Runs the map screen. Start lists stage scenes with marker positions, three always and one more
 * for each bought item, then picks the next in turn and moves the pulsing fire marker there.
 * ToGame shows the alarm and arms the next tap, which shows an interstitial ad and loads the
 * picked scene once. The other buttons go home or to the car wash.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class UIController : MonoBehaviour {
	public Transform alarm;
	public Transform fire;
	public Transform alarmBtn;

	struct MapData
	{
		public string name;
		public Vector3 pos;  
	}

	Dictionary<int,MapData> map = new Dictionary<int, MapData>();

	string curName = "";

    private void Start () {
		int index = 0;
		MapData data = new MapData();
		data.name = "RunCar1";data.pos = new Vector3 (128, -230, 0);
		map.Add(index++,data);
		data.name = "RunCar2";data.pos = new Vector3 (-361,-207, 0);
		map.Add(index++,data);
		data.name = "RunCar3";data.pos = new Vector3 (315,-37, 0);
		map.Add(index++,data);
		// index only advances when an entry is added, so the keys stay 0 to Count - 1, which the
		// lookup by i below relies on.
		if(IapManager.instance.isBuyItem("IAPID_Airplane")){
			data.name = "airtanker";data.pos = new Vector3 (386,-192, 0);
			map.Add(index++,data);
		}
		if (IapManager.instance.isBuyItem("IAPID_Ambulance"))
		{
			data.name = "RunCar5";data.pos = new Vector3 (-361,-207, 0);
			map.Add(index++, data);
		}
		if (IapManager.instance.isBuyItem("IAPID_Helicopter"))
		{ 
			data.name = "helicoptergame"; data.pos = new Vector3(-354f, -33, 0);
			map.Add(index++, data);
		}
		if (IapManager.instance.isBuyItem("IAPID_Boat")) {
			data.name = "boatgame"; data.pos = new Vector3(147f, -81, 0);
			map.Add(index++, data);
        }
		if (IapManager.instance.isBuyItem("IAPID_Airporttruck"))
		{
			data.name = "RunCar8"; data.pos = new Vector3(-69, -156, 0);
			map.Add(index++, data);
		}
		// CurSceneIndex is read, then incremented, so each visit advances one stage. With five
		// stages, a stored 7 picks index 2 and leaves 8 behind.
		index = Singleton<GameData>.Instance.CurSceneIndex++ % map.Count; 
		Debug.Log(index);
		for (int i = 0; i < map.Count; i++)
		{
			if (index == i)
			{
				fire.localPosition = map[i].pos;
				curName = map[i].name; 
			}
		}
		AudioPlayer.Instance.PlayBgMusic("bgm_room");
		alarm.gameObject.SetActive(false);
		Sequence seq = DOTween.Sequence();
		seq.Append(fire.DOScale(0.8f, 1f));
		seq.Append(fire.DOScale(1, 1f));
		// SetLoops(-1) repeats both pulses forever, and the alarm button waits five seconds
		// between its beats.
		seq.SetLoops(-1);
		Sequence seq1 = DOTween.Sequence();
		seq1.Append(alarmBtn.DOScale(0.8f, 0.5f));
		seq1.Append(alarmBtn.DOScale(1, 0.5f));
		seq1.AppendInterval(5);
		seq1.SetLoops(-1);
	}
	 
	void ChangeScene() {
		ADManager.instance.showInterstital("categorypage");
		SceneManager.LoadSceneAsync(curName);
	}

    public void BackHome()
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        SceneManager.LoadSceneAsync("main");
    }

    public void ToWashCar()
    {
        AudioPlayer.Instance.PlaySound("button1");
        Singleton<GameData>.Instance.currentCar = string.Empty;
        SceneManager.LoadSceneAsync("cleancar");
	} 
	bool isGaming;

    public void ToGame()
    {
		isGaming = true;
		alarm.gameObject.SetActive(true);
		AudioPlayer.Instance.PlaySound("gamealarm");
    }

	bool isTouched;

	void Update(){
		// isTouched limits ChangeScene to one call even though later taps still arrive.
		if (isTouched)
		{
			return;
		}
		if (isGaming && Input.GetMouseButtonDown(0)) {
			isTouched = true;
			ChangeScene();
		} 
	}
	void OnDestroy(){
		PluginManagerAD.Instance.ShowBanner();
	}
	float deltaTime;
}
