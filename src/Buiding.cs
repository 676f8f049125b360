using System.Collections.Generic;
using System; 
using UnityEngine;

public class Buiding : MonoBehaviour {

	 
	private List<Window> windows = new List<Window>();

	private List<Transform> children = new List<Transform>();
	private List<Transform> fires = new List<Transform>();

	void Start () {
		 
		// Windows are filled half a second after Start.
		ScheduleManager.Schedule(DelayToCreate,0.5f,false,1);
	}
	void DelayToCreate(){
		DateTime now = DateTime.Now;
		 
		System.Random random = new System.Random ((int)now.Ticks);
		Window[] ws = transform.GetComponentsInChildren<Window>();

		foreach (var w in ws) {
			windows.Add (w);
			// A window has a one in three chance of hiding its tree; otherwise a one in two chance
			// of a child, capped at three children in total.
			int rnd = random.Next(0,3);
			if (rnd == 0) {
				w.HideTree();
			}else if (random.Next(0,2) == 1) {
				int num = children.Count;
				if (num != 3) {
					w.GenChildren(childrens[num]); 
					children.Add(childrens[num]);
				}
				 
			}
		}
		// With no child or no fire one of the two tasks could never end, so the first window takes
		// a child and the first free window a fire when the rolls gave none.
		if (children.Count == 0) {
			ws[0].GenChildren(childrens[0]);
			children.Add(childrens[0]);
		}
		// A second pass sets fire to about one in four windows not already in use.
		foreach (Window w in ws) {
			int rnd = random.Next(0, 4);
            if (rnd == 0 && !w.IsUse) {
                Transform fire = w.OnFire();
                fires.Add(fire);
            } 
        }
		Window free = Array.Find(ws, x => !x.IsUse);
		if (fires.Count == 0 && free != null) {
			fires.Add(free.OnFire());
		}
	}
	 
	internal void SaveOne(Transform btransform)
	{
		// The game is told of the remaining children each time, so it can end when none are left.
		children.Remove(btransform);
		buildingGame.SaveDone(children);
	}

	internal void KillFire(BuildingFire buildingFire) {
		fires.Remove(buildingFire.transform);
		buildingGame.FireDone(fires);
		Destroy(buildingFire);
    }

    public Transform[] childrens;

	public BuildingGame buildingGame;
	 
	void Update () {
		
	}
}
