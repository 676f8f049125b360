/*
 * Runs a fire-truck scene on top of Cargame. Start plays the music and truck sounds and hides the
 * foam pieces and the final piece. DoNext freezes the car, pans the camera right and only then
 * allows taps. Update waits for one tap on a TouchThingLayer collider whose name contains "fire".
 * It then grows the foam pieces one after another and shrinks the fire over two seconds.
 * Afterwards it destroys the fire, shows the final piece, records "firetruck" as the current car
 * and shows the firework and next button.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Random = System.Random;

public class CarGame8 : Cargame
{
    protected override void Start()
    {
        base.Start();
        AudioPlayer.Instance.PlayBgMusic("bgm_game2");
        AudioPlayer.Instance.PlaySound("truck", 1, 0);
        AudioPlayer.Instance.PlayVoice("firetruck", "", 1, 0);
        foreach (var forth in forthes)
        {
            forth.gameObject.SetActive(false);
        }

        forth.gameObject.SetActive(false);
    }

    public override void DoNext()
    {
        // A static body is no longer moved by physics, so the car stays put while the camera pans.
        car.bodyType = RigidbodyType2D.Static;

        var seq = DOTween.Sequence();
        // The pan distance follows the object's x scale, so at scale 2 the camera moves 9 units
        // right in half a second.
        seq.Append(Camera.main.transform.DOMoveX(Camera.main.transform.position.x + 4.5f * transform.localScale.x,
            0.5f));

        // Taps only count once the pan has finished.
        seq.AppendCallback(() => { canTouch = true; });
    }

    private bool canTouch;
    public Rigidbody2D car;
    public Transform[] forthes;
    public Transform forth;
    public Transform fire;

    void Update()
    {
        if (canTouch)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("TouchThingLayer"));
                if (hit.collider != null)
                {
                    if (hit.transform.name.Contains("fire"))
                    {
                        // Cleared at once, so a second tap during the animation cannot start it
                        // again.
                        canTouch = false;
                        float delay = 0.5f;
                        int i = 0;
                        foreach (Transform fo in forthes)
                        {
                            // delay * i++ staggers the pieces: they appear at 0, 0.5, 1.0 seconds
                            // and so on, each growing to full scale in half a second.
                            ScheduleManager.Schedule(() =>
                            {
                                fo.gameObject.SetActive(true);
                                fo.DOScale(1, 0.5f);
                            }, delay * i++, false, 1.0f);
                        }

                        AudioPlayer.Instance.PlaySound("fire", 1, 0);
                        AudioPlayer.Instance.PlaySound("foam", 1, 0);

                        var seq = DOTween.Sequence();
                        seq.Append(fire.DOScale(0, 2));
                        seq.AppendCallback(() =>
                        {
                            Destroy(fire.gameObject);
                            forth.gameObject.SetActive(true);
                            forth.DOScale(1, 0.5f);
                            // Ends the "fire" sound that was started on the tap.
                            AudioPlayer.Instance.StopSound("fire");
                            Singleton<GameData>.Instance.currentCar = "firetruck";
                            AudioPlayer.Instance.PlaySound("success", 1, 0);
                            transform.Find("firework").gameObject.SetActive(true);
                            cc.transform.Find("NextBtn").gameObject.SetActive(true);
                        });
                    }
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Stops the fire sound as well when the scene object goes away, including midway through
        // the animation.
        AudioPlayer.Instance.StopSound("fire");
    }
}
