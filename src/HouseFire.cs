/*
 * A single fire the player taps out. Setting TouchCount arms it with a tap count. Each tap on a
 * collider with this object's name plays fire sounds, counts down and raises touchEvent. Taps
 * before the last shrink it to 0.8 of its scale. The last tap restores full scale, hides it and
 * reports to the House above via KillFire.
 */
using UnityEngine;

public class HouseFire : MonoBehaviour
{
    /// <summary>
    /// The count is 5 until TouchCount sets it, and taps are ignored until then.
    /// </summary>
    private int count = 5;

    private bool canTouch;

    public int TouchCount
    {
        set
        {
            canTouch = true;
            count = value;
        }
    }

    public delegate void BeginTouch(HouseFire hf);

    public BeginTouch touchEvent;

    private House house;
    // Start is called before the first frame update
    void Start()
    {
        house = transform.GetComponentInParent<House>();
    }

    // Update is called once per frame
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
                    if (hit.collider.name == name)
                    {
                        AudioPlayer.Instance.PlayMusic("fire", 1, true, false);
                        AudioPlayer.Instance.PlaySound("fire2",1,0);
                        count--;
                        // The event is raised before the count check, so the tool moves even on
                        // the final tap.
                        touchEvent?.Invoke(this);
                        if (count == 0)
                        {
                            AudioPlayer.Instance.StopMusicByPath("fire");
                            transform.localScale = Vector3.one;
                            gameObject.SetActive(false);
                            house.KillFire(this);
                        }
                        else
                        {
                            // Three taps at scale 1 leave it at 0.8 × 0.8 × 0.8 = 0.512.
                            transform.localScale = transform.localScale * 0.8f;
                        }
                    }
                }
            }
        }
    }
}
