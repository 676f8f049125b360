/*
 * Runs the cat rescue. A cat sound repeats every three seconds until Save is called, and the
 * banner button shows the ladder and starts the cat. Save raises the fireman 3.5 units, puts the
 * cat in his hands, lowers him, then shows the chosen character's fireman with the cat animation,
 * the firework and the next button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 
using DG.Tweening;

public class CarGame2 : Cargame
{ 
	public Transform[] firemen;
    public Transform fireman;
    public GameObject ladder,catInHand;
	public Cat cat;
    protected override void Start()
    {
        base.Start();
		InvokeRepeating ("playCatSound", 0, 3);
        AudioPlayer.Instance.PlayBgMusic("bgm_game2");
    	AudioPlayer.Instance.PlaySound("truck");
		AudioPlayer.Instance.PlayVoice("fireengine","");
		PlayAlarm();
		// Character index 1 swaps in another fireman sprite, while index 0 keeps the one set in
		// the scene.
		int rnd = Singleton<GameData>.Instance.GetCarSceneCharacter();
		if (rnd == 1) {
			fireman.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("RunCar/back/longgegpatizi");
		}
    }
	public override void StartGame(Button btn){ 
		ladder.SetActive (true);
		cat.StartGame ();
    }

	public void Save(){
		CancelInvoke ("playCatSound");
		Sequence seq = DOTween.Sequence();
		seq.Append(fireman.DOMoveY(fireman.position.y + 3.5f,3));
		seq.AppendCallback(()=>{ 
			AudioPlayer.Instance.PlaySound("cat2");
			catInHand.SetActive(true);
			cat.gameObject.SetActive(false);
			}); 
		// fireman.position.y is read when Save builds the sequence, so he returns to his starting
		// height.
		seq.Append(fireman.DOMoveY(fireman.position.y,3));
	    seq.AppendCallback(()=>{ 
			fireman.gameObject.SetActive(false);
			firemen[Singleton<GameData>.Instance.GetCarSceneCharacter()].gameObject.SetActive(true);
			firemen[Singleton<GameData>.Instance.GetCarSceneCharacter()].GetComponent<Animator>().CrossFade("cat",0);
			Singleton<GameData>.Instance.currentCar = "fireengine";
			AudioPlayer.Instance.PlaySound("success");
			transform.Find("firework").gameObject.SetActive(true);
			cc.transform.Find("NextBtn").gameObject.SetActive(true);
		}); 
	}

	void playCatSound(){ 
        AudioPlayer.Instance.PlaySound("cat1");
	}

	protected override void OnDestroy()
    {
        base.OnDestroy();
		CancelInvoke ("playCatSound");
    }
}
