/*
 * Runs the tool-choice banner. Start gives each button its own material marked Invert 1, hides its
 * tip, wires its click and leaves it disabled. ShowBanner slides the banner in and then enables
 * only buttons still marked untried. A pick whose name contains "right" locks all buttons and, a
 * second later, hides the banner and passes the button to game.StartGame. Any other pick disables
 * that button and shakes its sprite, loaded from Resources. The back button and NextBtnClick each
 * load another scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class CarUIController : MonoBehaviour
{
    public Transform banner;
    public SpriteRenderer wrong;
    private Button[] choose;
    public Cargame game;

    public bool isShowAd = true;
    void Start()
    {
        wrong.gameObject.SetActive(false);

        // By default GetComponentsInChildren finds only active buttons, so inactive ones get no
        // listener.
        choose = banner.GetComponentsInChildren<Button>();
        foreach (var btn in choose)
        {
            GameObject star = btn.transform.Find("tip").gameObject;
            Material mat = btn.GetComponent<Image>().material;
            if (mat)
            {
                // Marks every tool as untried on a copy of its own; a wrong pick sets Invert to 0 so
                // the banner never enables it again.
                mat = btn.GetComponent<Image>().material = new Material(mat);
                mat.SetInt("Invert", 1);
            }

            star.SetActive(false);
            btn.onClick.AddListener(() => OnChooseBtnClicked(btn));
            // Buttons stay off until ShowBanner's callback turns them on.
            btn.enabled = false;
        }

        transform.Find("BackBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            // An interstitial for "main" is requested before the Start scene loads.
            ADManager.instance.showInterstital("main");
            SceneManager.LoadSceneAsync("Start");
        });
    }

    private void OnChooseBtnClicked(Button btn)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The tip shows on every pick, right or wrong.
        btn.transform.Find("tip").gameObject.SetActive(true);
        if (btn.name.Contains("right"))
        {
            // Locking every button keeps a second pick from firing during the one-second delay.
            foreach (var b in choose)
            {
                b.enabled = false;
            }

            ScheduleManager.Schedule(() =>
            {
                HideBanner();
                game.StartGame(btn);
            }, 1.0f, false, 1.0f);

            AudioPlayer.Instance.PlaySound("right", 1, 0);
        }
        else
        {
            DOTween.Kill(wrong, true);
            btn.enabled = false;
            AudioPlayer.Instance.PlayWrongButtonSound();
            btn.GetComponent<Image>().material.SetInt("Invert", 0);
            // The path is built from the button's name, so each wrong button needs a sprite of the
            // same name under RunCar/things.
            wrong.sprite = Resources.Load<Sprite>("RunCar/things/" + btn.name);
            wrong.gameObject.SetActive(true);
            var seq = DOTween.Sequence();
            // The renderer is the sequence's target, so the Kill above finds a shake still running.
            seq.SetTarget(wrong);
            seq.Append(wrong.transform.DOShakePosition(1, 1, 10, 90, false, true));
            seq.AppendInterval(0.5f);
            seq.AppendCallback(() => { wrong.gameObject.SetActive(false); });
        }
    }

    void Update()
    {
    }

    public void ShowBanner(Action action = null)
    {
        var seq = DOTween.Sequence();
        // The banner sits at y -3.9 when shown and at y -8.0 when hidden; either move takes half a
        // second.
        seq.Append(banner.DOMoveY(-3.9f,0.5f));
        seq.AppendCallback(() =>
        {
            foreach (var btn in choose)
            {
                if (btn.GetComponent<Image>().material.GetInt("Invert") != 0)
                {
                    btn.enabled = true;
                }
            }

            // The caller's action runs only after the buttons are enabled.
            action?.Invoke();
        });
    }

    public void HideBanner()
    {
        banner.DOMoveY(-8.0f, 0.5f);
    }

    public void NextBtnClick(Button button)
    {
        AudioPlayer.Instance.PlaySound("button1", 1, 0);
        // The button argument is ignored; this always loads "cleancar".
        SceneManager.LoadScene("cleancar");
    }
}
