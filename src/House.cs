/*
 * Sets up a house fire. Start plays sounds, turns some HouseFire children off at random, gives the
 * rest trigger colliders and subscribes TouchFire to each. SetFireTouchCount, given the chosen
 * tool's name, shows the pipe or bottle and arms each remaining fire with a tap count. Each tap
 * moves the tool beside the tapped fire. KillFire drops put-out fires until none are left, then
 * hides the tools, shows the firework and next button, and records "fireengine".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Random = System.Random;

public class House : MonoBehaviour
{
    public GameObject pipe;
    public GameObject bottle;

    public Transform UITrans;

    private List<HouseFire> fires = new List<HouseFire>();

    private bool ispipe;

    // Start is called before the first frame update
    void Start()
    {
        AudioPlayer.Instance.PlaySound("truck", 1, 0);
        AudioPlayer.Instance.PlayBgMusic("bgm_game1");
        // The generator is seeded from the clock ticks cast to int.
        Random random = new Random((int)DateTime.Now.Ticks);
        var childrens = transform.GetComponentsInChildren<HouseFire>();
        for (int i = 0; i < childrens.Length; i++)
        {
            // Next(0, 3) == 2 turns a fire off with chance one in three, but the last fire stays
            // when all the others are off; the kept fires get a trigger collider so taps can hit them.
            if (random.Next(0, 3) == 2 && (fires.Count > 0 || i < childrens.Length - 1))
            {
                childrens[i].gameObject.SetActive(false);
            }
            else
            {
                var col = childrens[i].gameObject.AddComponent<BoxCollider2D>();
                col.isTrigger = true;
                fires.Add(childrens[i]);
            }
        }

        foreach (var hf in fires)
        {
            hf.touchEvent += TouchFire;
        }
    }

    private void TouchFire(HouseFire hf)
    {
        if (ispipe)
        {
            // The pipe goes 1.5 below the fire; the bottle goes 2.5 left and 0.5 below it.
            pipe.transform.position = hf.transform.position + new Vector3(0f, -1.5f, 0);
        }
        else
        {
            bottle.transform.position = hf.transform.position + new Vector3(-2.5f, -0.5f, 0);
        }
    }

    internal void KillFire(HouseFire houseFire)
    {
        fires.Remove(houseFire);
        if (fires.Count == 0)
        {
            // The pipe is hidden through its parent, because SetFireTouchCount shows that parent.
            pipe.transform.parent.gameObject.SetActive(false);
            bottle.SetActive(false);
            AudioPlayer.Instance.PlaySound("success", 1, 0);
            transform.Find("firework").gameObject.SetActive(true);
            UITrans.Find("NextBtn").gameObject.SetActive(true);
            Singleton<GameData>.Instance.currentCar = "fireengine";
        }
    }
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// "pipe" is checked first. A name with neither word keeps 3 taps, shows no tool and leaves
    /// ispipe false.
    /// </summary>
    public void SetFireTouchCount(string name)
    {
        int count = 3;
        if (name.Contains("pipe"))
        {
            ispipe = true;
            count = 3;
            pipe.transform.parent.gameObject.SetActive(true);
        }
        else if (name.Contains("bottle"))
        {
            count = 5;
            bottle.SetActive(true);
        }

        foreach (var hf in fires)
        {
            hf.TouchCount = count;
        }
    }
}
