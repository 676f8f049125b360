/*
 * Drives the building rescue stage. After an intro pan down and back up, a banner button picks the
 * ladder or water tool. Taps on the touch layer shift this transform toward the tapped fire or
 * child and then hand off to BuildingFire.KillFire or BuildingBaby.SaveBaby. Buiding reports back
 * through FireDone or SaveDone with what remains. That either restores control, shows a banner
 * switching to the other tool, or ends the game once both lists are empty.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
//营救
public class BuildingGame : Cargame {

    /// <summary>
    /// canControll gates all input in Update. It is cleared when a rescue starts and set again only
    /// by StartGame, FireDone or SaveDone.
    /// </summary>
    bool canControll, isWater, waterDone, saveDone;
	public Button ladderBtn,waterBtn;

    public Transform baby;
	private Vector3 oldVec = Vector3.zero;
	protected override void Start()
    {
        base.Start();
        AudioPlayer.Instance.PlayBgMusic("bgm_game1");
		// The scroll limits and pan targets are multiplied by this starting x scale so they keep
		// the same relative range.
		scale = transform.localScale.x;
		ScheduleManager.Schedule(GameStart,1);
    }
	float scale;
	void GameStart(){
		Sequence seq = DOTween.Sequence();
		seq.Append(transform.DOMoveY(-13*scale,5));
		seq.AppendInterval(1);
		seq.Append(transform.DOMoveY(0.5f*scale,5));
    	seq.AppendCallback(()=>{ShowBanner();});
	}

    public override void StartGame(Button btn)
    {
        canControll = true;
        if (btn.name.Contains("ladder"))
        {
            isWater = false;
        }
        else if (btn.name.Contains("water"))
        { 
            isWater = true;
        }
    }
	float curPosY;
    bool isScroll;
	void Update () {
        if (canControll) {
			
			if (Input.GetMouseButtonDown (0)) {
				Vector2 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				RaycastHit2D hit = Physics2D.Raycast (pos, Vector2.zero, Mathf.Infinity, 1 << LayerMask.NameToLayer ("TouchThingLayer"));
				if (hit.collider != null) { 
					if (hit.collider.name.Contains ("fire")) {
						if (isWater) {
							canControll = false;
							Sequence seq = DOTween.Sequence ();
							// The new y is the current y minus the fire's y, so everything under
							// this transform moves down by the fire's height before the water
							// starts.
							seq.Append (transform.DOMoveY (transform.position.y - hit.transform.position.y, 0.5f));
							seq.AppendCallback (() => {
								hit.transform.GetComponent<BuildingFire> ().KillFire (baby);
							});
						}
					} else {
						if (!isWater) {
							canControll = false;
							Sequence seq = DOTween.Sequence ();
							seq.Append (transform.DOMoveY (transform.position.y - hit.transform.position.y, 0.5f));
							seq.AppendCallback (() => {
								hit.transform.GetComponent<BuildingBaby> ().SaveBaby (baby);
							});
						}
					}
				}
				else{
					isScroll = true; 
					oldVec = Input.mousePosition;
				}
			}else if(Input.GetMouseButton(0)){
				if (isScroll) {
					// A drag moves 0.01 world units per screen pixel, so a 50-pixel drag up adds
					// 0.5. A step that would leave the range between -14.5 and 0.5 times scale is
					// dropped whole.
					float offset = (Input.mousePosition - oldVec).y*0.01f;
					oldVec = Input.mousePosition;
					float curY = transform.position.y + offset;
					if(curY <0.5f*scale && curY>-14.5f*scale){
						transform.position +=  new Vector3(0,offset,0);
					}
				}
			}else if(Input.GetMouseButtonUp(0)){
				isScroll = false;
			}
		}
	}
	internal void FireDone(List<Transform> fires)
	{
		if (fires.Count > 0)
		{
			canControll = true;  
		}
		else{
			waterDone = true;
			if (!saveDone)
			{
				ShowBanner(() =>
				{
					ladderBtn.enabled = true;
					waterBtn.enabled = false;
				});
			}else{
				EndGame();
			}
		}
	}

	internal void SaveDone(List<Transform> children)
	{
		if (children.Count > 0)
		{
			canControll = true;  
		}else{
			saveDone = true;
			if (!waterDone) { 
				ShowBanner(()=>{ 
					waterBtn.enabled = true;
					ladderBtn.enabled = false;
				});
			}
			else{
				EndGame();
			}
		}
	}

	private void EndGame()
    {
		Sequence seq = DOTween.Sequence();
		seq.Append(transform.DOMoveY(0.5f*scale,1));
    	seq.AppendCallback(()=>{
			Singleton<GameData>.Instance.currentCar = "ladder";
	        AudioPlayer.Instance.PlaySound("success");
        	transform.Find("firework").gameObject.SetActive(true);
			cc.transform.Find("NextBtn").gameObject.SetActive(true);
		}); 
    }


}
