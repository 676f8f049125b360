/*
 * Runs a rescue scene. Start picks one of three people at random, hides the others, repeats a help
 * call every three seconds and moves the scene up and back down before showing the banner.
 * StartGame lowers the rope, raises the view and then calls SaveChild, which turns on winding.
 * Update turns a drag around the wheel into a signed angle. Each frame of turning in the lifting
 * direction raises the child and rope and lowers the scene. At local y 8.5, SaveAnimation finishes
 * the rescue and records "ambulance".
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HoleGame : Cargame
{
    public Transform[] people;
    public Transform wheel;
    public Transform rope;

    public GameObject outRope;

    private Transform curChild;

    private bool canSave, isControl;

    private float scale;
    private Vector3 oldVec;

    private int soundNum = 0;
    void PlayHelpSound()
    {
        AudioPlayer.Instance.PlaySound("help"+soundNum, 1,0);
    }

    protected override void Start()
    {
        // Next(0, 3) gives 0, 1 or 2. Index 2 calls "help2"; 0 and 1 call "help1".
        int childIndex = new System.Random((int)System.DateTime.Now.Ticks).Next(0, 3);
        if (childIndex == 2)
        {
            soundNum = 2;
        }
        else
        {
            soundNum = 1;
        }
        // Only the first three entries of people are used, and exactly one stays active as
        // curChild.
        for (int i = 0; i < 3; i++)
        {
            if (i != childIndex)
            {
                people[i].gameObject.SetActive(false);
            }
            else
            {
                curChild = people[i];
            }
        }

        // Called by name every three seconds until SaveChild cancels it.
        InvokeRepeating("PlayHelpSound", 0.0f, 3.0f);

        outRope.SetActive(false);

        // Vertical moves use the x scale, so at scale 1 the scene rises 9 units and at 0.5 it
        // rises 4.5.
        scale = transform.localScale.x;
        
        var seq = DOTween.Sequence();
        seq.AppendInterval(1.0f);
        seq.Append(transform.DOMoveY(transform.position.y + 9 * scale, 4.0f));
        seq.AppendInterval(1.0f);
        // transform.position.y is read when the sequence is built, so this returns to the starting
        // height.
        seq.Append(transform.DOMoveY(transform.position.y, 4.0f));
        seq.AppendCallback(() => { cc.ShowBanner(); });
    }

    public override void StartGame(Button btn)
    {
        // The rope takes 5 seconds to reach world y 4*scale. MoveCamera runs at 1.3 seconds and
        // SaveChild at 5.3 seconds.
        rope.DOMoveY(4 * scale, 5.0f);
        var seq = DOTween.Sequence();
        seq.AppendInterval(1.3f);
        seq.AppendCallback(MoveCamera);
        seq.AppendInterval(4.0f);
        seq.AppendCallback(SaveChild);
    }
    private void Update()
    {
        if (canSave)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("TouchThingLayer"));
                if (hit.collider != null)
                {
                    if (hit.transform == wheel)
                    {
                        // The press point becomes the start of the first drag segment.
                        oldVec = Input.mousePosition;

                        isControl = true;
                    }
                }
            }
            else if (Input.GetMouseButton(0))
            {
                if (isControl)
                {
                    // v1 and v2 point from the old and new pointer positions to the wheel on
                    // screen. The sign of their cross product tells the turn direction, and
                    // Vector2.Angle gives the size, from 0 to 180 degrees.
                    var v1 = Camera.main.WorldToScreenPoint(wheel.position) - oldVec;
                    var v2 = Camera.main.WorldToScreenPoint(wheel.position) - Input.mousePosition;
                    oldVec = Input.mousePosition;
                    Vector3 axis = Vector3.Cross(v1, v2);
                    float angle = Vector2.Angle(v1, v2);
                    // A clockwise drag gives a negative axis.z, so the angle stays positive and
                    // lifts. A counter-clockwise drag gives a negative angle, which only turns the
                    // wheel.
                    angle = axis.z > 0 ? -angle : angle;
                    AudioPlayer.Instance.PlayMusic("wheel", 1, true, false);
                    if (angle > 0)
                    {
                        // Each lifting frame moves by a fixed 0.01 whatever the angle, so drag
                        // speed does not change the climb per frame.
                        curChild.localPosition += new Vector3(0, 0.01f, 0);
                        rope.localPosition += new Vector3(0, 0.01f, 0);
                        transform.localPosition += new Vector3(0, -0.01f, 0);
                        // The scene starts its descent at local y 8.5 and stops it there.
                        if (transform.localPosition.y <= 8.5f)
                        {
                            canSave=false;
                            isControl = false;
                            AudioPlayer.Instance.StopMusicByPath("wheel");
                            SaveAnimation();
                        }
                    }

                    // The wheel turns in the drag's direction at half the drag angle: a 10 degree
                    // clockwise drag turns it 5 degrees.
                    wheel.localEulerAngles -= new Vector3(0, 0, angle * 0.5f);
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                isControl = false;
            }
        }
    }

    private void SaveAnimation()
    {
        curChild.DOMoveY(curChild.position.y, 2.0f);
        rope.DOMoveY(rope.position.y, 2.0f);
        // The scene returns to world y 0 over two seconds.
        transform.DOMoveY(0, 2.0f);
        var seq = DOTween.Sequence();
        seq.AppendInterval(2.5f);
        // The happy sound plays right away; only the callback below waits the 2.5 seconds.
        AudioPlayer.Instance.PlaySound("happy", 1, 0);
        seq.AppendCallback(() =>
        {
            rope.gameObject.SetActive(false);
            // The child is placed at a fixed world position once the rope is hidden.
            curChild.position = new Vector3(4.08f, -0.74f, 1);
            curChild.GetComponent<Animator>().CrossFade("happy", 0);
            Singleton<GameData>.Instance.currentCar = "ambulance";
            AudioPlayer.Instance.PlaySound("success", 1, 0);
            transform.Find("firework").gameObject.SetActive(true);
            cc.transform.Find("NextBtn").gameObject.SetActive(true);
        });
    }

    private void SaveChild()
    {
        outRope.SetActive(true);
        curChild.GetComponent<Animator>().CrossFade("smile", 0);
        canSave = true;
        // Rescue has begun, so the repeating help call stops.
        CancelInvoke("PlayHelpSound");
    }

    void MoveCamera()
    {
        // The wheel appears at the same time the view starts rising.
        wheel.gameObject.SetActive(true);
        transform.DOMoveY(transform.position.y + 9 * scale, 4.0f);
    }
}
