/*
 * Waters a flower when an object whose name contains shuihu reaches OnDrop. The bottle is locked
 * beside the flower and tipped, then it pours with particles and sound. Afterwards it is
 * straightened and sent back to its slot through the shared ThingContainer. A flower whose own
 * name contains shui also swaps its sprite once the watering ends.
 */
using DG.Tweening;
using UnityEngine;

public class Flower : MonoBehaviour {
    public ThingContainer thc;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    private void OnDrop(GameObject bottle) {
        Debug.Log(bottle.name);
        if (bottle.name.Contains("shuihu")) {
            SpriteDrag sd = bottle.GetComponent<SpriteDrag>();
            // Dragging stays off until the return callback at 2.5 s re-enables it just before
            // BackToPosition, so the bottle can't be pulled away mid-pour.
            sd.enabled = false;
            bottle.transform.position = transform.position + new Vector3(1f, 1.5f, 0f);
            bottle.transform.DOLocalRotate(new Vector3(0f, 0f, 50f), 1f).OnComplete(delegate {
                AudioPlayer.Instance.PlaySound("waterplant");
                bottle.transform.Find("water").GetComponent<Particle2DSystem>().Play();
            });

            // This runs alongside the 1 s tilt: water flows from the tilt's end at 1 s until the
            // stop here at 1.5 s, and the bottle goes back at 2.5 s.
            Sequence waterSequence = DOTween.Sequence();
            waterSequence.AppendInterval(1.5f);
            waterSequence.AppendCallback(delegate {
                bottle.transform.Find("water").GetComponent<Particle2DSystem>().Stop();
            });

            TweenCallback returnCallback = null;
            waterSequence.AppendInterval(1f);
            if (transform.name.Contains("shui")) {
                //鲜花，替换贴图
                returnCallback = delegate {
                    AudioPlayer.Instance.PlaySound("flower");
                    sd.enabled = true;
                    bottle.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    thc.BackToPosition(sd);
                    this.transform.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("FireStation/gearlockers/room_hua_1_1");
                };
            } else {
                returnCallback = delegate {
                    sd.enabled = true;
                    bottle.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    thc.BackToPosition(sd);
                };
            }

            waterSequence.AppendCallback(returnCallback);
        }
    }
}
