/*
 * Gives each touchable scene object its reaction, chosen by the object's own name. A press whose
 * TouchThingLayer hit bears this object's name registers it with the parent ThingContainer.
 * DoEvent then plays sounds and animations, moves the object, toggles parts or loads another
 * scene. isOn flips at the end of every call and drives the on/off speakers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DoEventSprite : MonoBehaviour
{
    /// <summary>
    /// Starts false, so the first speaker call takes the stop branch and the second starts the
    /// sound.
    /// </summary>
    private bool isOn;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D ht = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero,
                float.PositiveInfinity, 1 << LayerMask.NameToLayer("TouchThingLayer"));
            if (ht.collider != null)
            {
                // Matched by name, so every object sharing the hit collider's name registers.
                if (ht.collider.name == transform.name)
                {
                    GetComponentInParent<ThingContainer>().SetCurEventSprite(this);
                }
            }
        }
    }

    public void DoEvent()
    {
        if (transform.name == "weight_a")
        {
            AudioPlayer.Instance.PlaySound("bounce");
            transform.GetComponent<Animator>().CrossFade("boxingglove", 0.01f);
            var seq = DOTween.Sequence();
            // The glove state runs 3.1 seconds before the callback returns the animator to "none".
            seq.AppendInterval(3.1f);
            seq.AppendCallback(() => { transform.GetComponent<Animator>().CrossFade("none", 0.01f); });
        }
        else if (transform.name == "alarm")
        {
            AudioPlayer.Instance.PlaySound("button1");
            var seq = DOTween.Sequence();
            seq.AppendInterval(0.5f);
            seq.AppendCallback(() =>
            {
                Singleton<GameData>.Instance.currentCar = string.Empty;
                SceneManager.LoadSceneAsync(2);
            });
        }
        else if (transform.name == "phone")
        {
            // The collider stays off until the jump ends, so presses can't restart it mid-tween.
            transform.GetComponent<PolygonCollider2D>().enabled = false;
            var seq = DOTween.Sequence();
            // Two jumps of height 1 over 0.7 seconds, landing at the current x and y with z set to
            // 0.
            seq.Append(transform.DOJump(new Vector3(transform.position.x, transform.position.y,0), 1f, 2, .7f));
            seq.AppendCallback(() =>
            {
                transform.GetComponent<PolygonCollider2D>().enabled = true;
            });
        }
        else if (transform.name == "yinshuiji")
        {
            // Off while the bubbles play; the callback handed to Schedule turns it back on and
            // stops them.
            transform.GetComponent<PolygonCollider2D>().enabled = false;
            transform.Find("qipao1").GetComponent<Animator>().CrossFade("bubble1", 0);
            transform.Find("qipao2").GetComponent<Animator>().CrossFade("bubble2", 0);
            ScheduleManager.Schedule(() =>
            {
                transform.GetComponent<PolygonCollider2D>().enabled = true;
                transform.Find("qipao1").GetComponent<Animator>().CrossFade("none", 0);
                transform.Find("qipao2").GetComponent<Animator>().CrossFade("none", 0);
            }, 5, false, 1);
        }
        else if (transform.name == "fire_btn")
        {
            ADManager.instance.showInterstital("categorypage");
            SceneManager.LoadSceneAsync("firetruckgame");
        }
        else if (transform.name == "guozhi")
        {

        }
        else if (transform.name == "gangqing")
        {
            SceneManager.LoadSceneAsync("painogame");
        }
        else if (transform.name == "huajia")
        {
            SceneManager.LoadSceneAsync("paintgame");
        }
        else if (transform.name.Contains("guangbo"))
        {
            if (isOn)
            {
                transform.Find("music").gameObject.SetActive(true);
                AudioPlayer.Instance.PlaySound("loudspeaker");
            }
            else
            {
                transform.Find("music").gameObject.SetActive(false);
                AudioPlayer.Instance.StopSound("loudspeaker");
            }
        }
        else if (transform.name == "laba")
        {
            if (isOn)
            {
                transform.Find("music").gameObject.SetActive(true);
                AudioPlayer.Instance.PlaySound("loud");
            }
            else
            {
                transform.Find("music").gameObject.SetActive(false);
                AudioPlayer.Instance.StopSound("loud");
            }
        }
        else if (transform.name.Contains("computer"))
        {
            // Finds the scene's Canvas by name on each call and shows the message under it.
            UIManager.instance.showMessage(GameObject.Find("Canvas").transform);
        }
        else if (transform.name == "robbot")
        {
            AudioPlayer.Instance.PlaySound("robot");
            transform.GetComponent<PolygonCollider2D>().enabled = false;
            var seq = DOTween.Sequence();
            // Both targets are computed when the sequence is built, so the second move returns to
            // the starting x after the first.
            seq.Append(transform.DOLocalMoveX(transform.localPosition.x + .5f, 1f));
            seq.Append(transform.DOLocalMoveX(transform.localPosition.x, 1f));
            seq.AppendCallback(() => { transform.GetComponent<PolygonCollider2D>().enabled = true; });
        }

        else if (transform.name == "dorm_xiyiji")
        {

            // The Animator's object name is the on/off flag: only the exact name "stop" starts the
            // wash, and any other name stops it and becomes "stop".
            var anim = transform.GetComponentInChildren<Animator>();
            if (anim.name == "stop")
            {
                anim.CrossFade("xiyiji", 0.01f);
                anim.name = "start";
                AudioPlayer.Instance.PlaySound("washing");
            }
            else
            {
                anim.CrossFade("none", 0.01f);
                AudioPlayer.Instance.StopSound("washing");
                anim.name = "stop";
            }
        }
        else if (transform.name == "matong")
        {
            AudioPlayer.Instance.PlaySound("toilet");
            SpriteRenderer sr = transform.Find("matong1").GetComponent<SpriteRenderer>();
            SpriteRenderer sr1 = transform.Find("matong2").GetComponent<SpriteRenderer>();
            // sr1 takes the opposite of sr's new state, so exactly one of the two renderers shows
            // after each press.
            sr.enabled = !sr.enabled;
            sr1.enabled = !sr.enabled;
        }
        else if (transform.name == "order")
        {
            // Reads the order Dinosaur.MakeOrder placed on the parent; 0, 1 and 2 select the
            // juice, hamburger and sandwich scenes.
            int orderType = transform.parent.GetComponent<Dinosaur>().OrderType;
            string scene = "";
            switch (orderType)
            {
                case 0:
                    scene = "juicegame";
                    break;
                case 1:
                    scene = "hamburggame";
                    break;
                case 2:
                    scene = "sandwichgame";
                    break;
                default:
                    break;
            }
            ADManager.instance.showInterstital("categorypage");
            SceneManager.LoadSceneAsync(scene);
        }
        // Flipped after every branch, not only the speaker ones.
        isOn = !isOn;
    }

    void OnDestroy()
    {
        // Runs for every instance, whatever its name.
        AudioPlayer.Instance.StopSound("loudspeaker");
    }
}
