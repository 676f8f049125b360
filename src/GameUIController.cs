/*
 * Runs a simpler tool-choice banner. Start gives each button its own material marked Invert 1,
 * hides its tip, wires its click and leaves it enabled. A pick named with "right" disables all
 * buttons and, a second later, hides the banner and calls game.StartGame with it. Any other pick
 * disables only that button, sets its Invert to 0 and shakes its sprite loaded from Resources.
 * ShowBanner and HideBanner only move the banner and never re-enable a button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour
{
    public Transform banner;
    public SpriteRenderer wrong;
    private Button[] choose;
    public Cargame game;

    void Start()
    {
        wrong.gameObject.SetActive(false);
        choose = banner.GetComponentsInChildren<Button>();
        foreach (var btn in choose)
        {
            GameObject star = btn.transform.Find("tip").gameObject;
            Material mat = btn.GetComponent<Image>().material;
            if (mat)
            {
                // Each button gets its own copy, so changing Invert on one button leaves the
                // others unchanged.
                mat = btn.GetComponent<Image>().material = new Material(mat);
                mat.SetInt("Invert", 1);
            }

            star.SetActive(false);
            btn.onClick.AddListener(() => OnChooseBtnClicked(btn));
        }

        transform.Find("BackBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The back button only loads the Start scene, with no sound or ad.
            SceneManager.LoadSceneAsync("Start");
        });
    }

    private void OnChooseBtnClicked(Button btn)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        btn.transform.Find("tip").gameObject.SetActive(true);
        if (btn.name.Contains("right"))
        {
            foreach (var b in choose)
            {
                b.enabled = false;
            }

            ScheduleManager.Schedule(() =>
            {
                
                HideBanner();
               
                game.StartGame(btn);
                
            }, 1.0f,false,1);
        }
        else
        {
            btn.enabled = false;
            btn.GetComponent<Image>().material.SetInt("Invert", 0);
            wrong.sprite = Resources.Load<Sprite>("RunCar/things/" + btn.name);
            wrong.gameObject.SetActive(true);
            var seq = DOTween.Sequence();
            // One second of shake and half a second of pause, so the sprite hides 1.5 seconds
            // after the pick.
            seq.Append(wrong.transform.DOShakePosition(1, 1, 10, 90, false, true));
            seq.AppendInterval(0.5f);
            seq.AppendCallback(() => { wrong.gameObject.SetActive(false); });
        }
    }

    void Update()
    {
    }

    public void ShowBanner()
    {
        banner.DOMoveY(-3.9f,0.5f);
    }

    public void HideBanner()
    {
        banner.DOMoveY(-8.0f, 0.5f);
    }
}
