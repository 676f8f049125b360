/*
 * Runs a treadmill for one dinosaur at a time. OnDrop seats the first dinosaur dropped on it,
 * starts the run music and the belt animation, and marks the dinosaur IsOnMachine. While the belt
 * is taken, any other drop is sent back through ThingContainer. OnHoverOut or MachineClose frees
 * the belt and restores the rider's sorting order.
 */
using UnityEngine;

public class Machine : MonoBehaviour {
    public SpriteRenderer button;
    public Animator machine;
    public ThingContainer tc;
    GameObject curDino;
    int oldLayer;

    private void OnDrop(GameObject dino)
    {
        if (curDino == null)
        {
            curDino = dino;
            Animator dinoAnimator = dino.GetComponent<Animator>();
            Bones2D.Armature arr = dino.GetComponent<Bones2D.Armature>();
            AudioPlayer.Instance.PlayMusic("run",1f,true);
            // The saved order is 12 for didi and 13 for anything else, the same values
            // ThingContainer.OnBeginDrag assigns; the runner is drawn at order 9 until it leaves.
            if (dino.name == "didi") oldLayer = 12; else oldLayer = 13;
            arr.sortingOrder = 9;
            dino.transform.position = this.transform.position + new Vector3(-0.8f, 1.0f, 0);
            machine.CrossFade("machine", 0.01f);
            button.sprite = Resources.Load<Sprite>("FireStation/weightroom/weight_treadmill_0");

            Dinosaur d = curDino.GetComponent<Dinosaur>();
            d.IsOnMachine = true;
            d.PlayAnimation("run");

        }
        else
        {
            tc.BackToPosition(dino.GetComponent<SpriteDrag>());
        }
    }

    private void OnHoverOut(GameObject dino)
    {
        // Only the current runner leaving frees the belt, and the run music keeps playing until
        // MachineClose or OnDestroy.
        if ((curDino != null) && (curDino == dino))
        {
            curDino.GetComponent<Dinosaur>().IsOnMachine = false;
            dino.GetComponent<Bones2D.Armature>().sortingOrder = oldLayer;
            machine.CrossFade("stop", 0.01f);
            button.sprite = Resources.Load<Sprite>("FireStation/weightroom/weight_treadmill");
            curDino = null;
        }
    }

    public void MachineClose()
    {
        machine.CrossFade("stop", 0.01f);
        AudioPlayer.Instance.StopMusicByPath("run");
        button.sprite = Resources.Load<Sprite>("FireStation/weightroom/weight_treadmill");
        // A runner still on the belt gets off as on a drag away.
        if (curDino != null)
        {
            curDino.GetComponent<Dinosaur>().IsOnMachine = false;
            curDino.GetComponent<Bones2D.Armature>().sortingOrder = oldLayer;
        }
        curDino = null;
    }

    private void OnDestroy()
    {
        AudioPlayer.Instance.StopMusicByPath("run");
    }
}
