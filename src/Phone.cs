/*
 * Makes the phone ring at intervals while it is on screen. Update adds up time only while the
 * phone's screen x lies within the screen width, and resets it when the phone is off screen. The
 * first ring comes after 1 s in view. Each ring plays the sound twice, shows fire_btn and the
 * phone animation, and PutDown hides them 5 s later. The button bobs 0.2 up and back forever from
 * Start.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Phone : MonoBehaviour
{
    private float onScreenTime;
    private float randTime;
    System.Random random = new System.Random((int)DateTime.Now.Ticks);
    // Use this for initialization
    void Start()
    {
        Transform btn = transform.Find("fire_btn");
        Sequence s = DOTween.Sequence();
        s.Append(btn.DOLocalMoveY(btn.localPosition.y + 0.2f, 0.5f));
        s.Append(btn.DOLocalMoveY(btn.localPosition.y - 0.2f, 0.5f));
        s.SetLoops(-1);
        randTime = 1f;
        // fire_btn's DoEventSprite is enabled only when the Evalute pref is 1 or the showMarket
        // switch is off; otherwise it keeps its scene state.
        if (PlayerPrefs.GetInt("Evalute") == 1 || !IapManager.instance.SwitchState("showMarket"))
        {
            btn.GetComponent<DoEventSprite>().enabled = true;
        }
    }

    private void PhoneRing()
    {
        PlaySound();
        Invoke("PlaySound", 0.95f);
        transform.Find("fire_btn").gameObject.SetActive(true);
        transform.GetComponent<Animator>().CrossFade("phone", 0);
        Invoke("PutDown", 5f);
    }

    private void PlaySound()
    {
        AudioPlayer.Instance.PlaySound("phone");
    }

    private void PutDown()
    {
        transform.Find("fire_btn").gameObject.SetActive(false);
        transform.GetComponent<Animator>().CrossFade("none", 0);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
        if (screenPos.x >= 0 && screenPos.x <= Screen.width)
        {
            onScreenTime += Time.deltaTime;
            if (onScreenTime >= randTime)
            {
                PhoneRing();
                // The next ring comes 6 to 10 seconds later, after this one is put down.
                randTime = random.Next(6, 11);
                onScreenTime = 0f;
            }
        }
        else
        {
            if (onScreenTime > 0f)
            {
                onScreenTime = 0f;
            }
        }
    }
}
