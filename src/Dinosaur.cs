/*
 * Drives one dinosaur: its outfit, a timed food order and state kept across scenes. Start restores
 * the fire-suit flag and local position that OnDestroy saved for objects named didi or gege. On a
 * fresh game, or when IsHomeCome is set, it resets to the normal outfit instead. While the
 * dinosaur stands over the BoxLayer collider named "3", ten seconds bring up the order child with
 * one of three food sprites, and OrderType records which one for DoEventSprite on that child to
 * read. The two outfit methods flip the same slot children to opposite states.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Dinosaur : MonoBehaviour
{
    /// <summary>
    /// True while an order bubble is up; it halts the timer so only one order is made per visit.
    /// </summary>
    private bool isOrdering;
    /// <summary>
    /// Seconds spent over collider "3" without an order; reset on leaving.
    /// </summary>
    private float dTime;
    private Transform order;
    public Machine machine;

    public bool isFireCloth { get; private set; }

    public bool IsOnMachine { get; set; }

    public bool IsSleep { get; set; }

    public bool IsPractise { get; set; }

    /// <summary>
    /// 0 drink, 1 hamburger, 2 sandwich, matching the sprite MakeOrder shows.
    /// </summary>
    public int OrderType { get; private set; }

    void Start()
    {
        if (!Singleton<GameData>.Instance.IsHomeCome)
        {
            if (Singleton<GameData>.Instance.IsFirstInGame)
            {
                ChangeToNormal();
            }
            else
            {
                // Names other than didi and gege keep their built slot states here, with
                // isFireCloth false.
                if (transform.name == "didi")
                {
                    if (Singleton<GameData>.Instance.DidiIsInFireCloth)
                    {
                        ChangeClothToFireMan();
                    }
                    else
                    {
                        ChangeToNormal();
                    }
                    // Position is restored after the outfit, in local coordinates as OnDestroy
                    // saved it.
                    transform.localPosition = Singleton<GameData>.Instance.DidiPosition;
                }
                else if (transform.name == "gege")
                {
                    if (Singleton<GameData>.Instance.GegeIsInFireCloth)
                    {
                        ChangeClothToFireMan();
                    }
                    else
                    {
                        ChangeToNormal();
                    }
                    transform.localPosition = Singleton<GameData>.Instance.GegePosition;
                }
            }
            
        }
        else
        {
            ChangeToNormal();
        }

        order = transform.Find("order");
        var seq = DOTween.Sequence();
        // Tagging the pulse with this component lets DOTween.Kill(this) in OnDestroy find it.
        seq.SetTarget(this);
        // Pulses the order bubble between scale 1 and 1.2, half a second each way.
        seq.Append(order.DOScale(1, 0.5f));
        seq.Append(order.DOScale(1.2f, 0.5f));
        seq.SetLoops(-1);

        // The bubble starts hidden; MakeOrder shows it.
        order.gameObject.SetActive(false);
    }

    void Update()
    {
        if (IsInKitchen())
        {
            if (!isOrdering)
            {
                dTime += Time.deltaTime;
                // The count stops at 10 or just past it, since the order then blocks further
                // counting until the dinosaur leaves.
                if (dTime >= 10)
                {
                    MakeOrder();

                }
            }
        }
        else
        {
            // dTime is above zero only after time over collider "3", so this reset runs once per
            // departure.
            if (dTime > 0)
            {
                order.gameObject.SetActive(false);
                isOrdering = false;
                dTime = 0;
            }
           
        }
    }

    private void MakeOrder()
    {
        isOrdering = true;
        order.gameObject.SetActive(true);
        // A fresh generator seeded from the clock each call; Next(0, 3) yields 0, 1 or 2.
        int orderType = new System.Random((int) DateTime.Now.Ticks).Next(0, 3);
        if (orderType == 0)
        {
            order.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/UI/Start/pop_drink");
        }
        else if (orderType == 1)
        {
            order.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/UI/Start/pop_hambuger");
        }
        else if (orderType == 2)
        {
            order.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/UI/Start/pop_sandwich");
        }

        OrderType = orderType;
    }

    /// <summary>
    /// A zero-direction raycast tests the dinosaur's own position on BoxLayer; true only when the
    /// collider hit is named "3".
    /// </summary>
    private bool IsInKitchen()
    {
        RaycastHit2D ht = Physics2D.Raycast(transform.position, Vector2.zero,
            float.PositiveInfinity, 1 << LayerMask.NameToLayer("BoxLayer"));
        if (ht.collider != null)
        {
            if (ht.collider.name == "3")
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clears IsOnMachine, then closes the machine field, which must be assigned.
    /// </summary>
    public void DownMachine()
    {
        IsOnMachine = false;
        machine.MachineClose();
    }

    /// <summary>
    /// 换消防服衣服
    /// </summary>
    public void ChangeClothToFireMan()
    {

        // Most slots swap a pair of children, normal piece off and suit piece on; t_z_shou1_1 and
        // t_y_shou1_1 only gain an extra piece. Every path must exist, since Find returns null and
        // the .gameObject access then throws.
        isFireCloth = true;
        transform.Find("slots/firehat1/longgegezhengmian_maozi").gameObject.SetActive(
            false);
        transform.Find("slots/firehat1/longgegezhengmian_firehat1").gameObject.SetActive(
            true);
        transform.Find("slots/t_top/longgegezhengmian_t_top").gameObject.SetActive(
            false);
        transform.Find("slots/t_top/longgegezhengmian_t_top_1")
            .gameObject.SetActive(true);
        transform.Find("slots/t_z_shou2/longgegezhengmian_t_z_shou2").gameObject.SetActive(false);
        transform.Find("slots/t_z_shou2/longgegezhengmian_t_z_shou2_2").gameObject.SetActive(true);
        transform.Find("slots/t_z_shou1_1/longgegezhengmian_t_z_shou1_1")
            .gameObject.SetActive(true);
        transform.Find("slots/t_y_shou1_1/longgegezhengmian_t_y_shou1_1")
            .gameObject.SetActive(true);
        transform.Find("slots/t_y_shou2_2/longgegezhengmian_t_y_shou2_").gameObject.SetActive(
            false);
        transform.Find("slots/t_y_shou2_2/longgegezhengmian_t_y_shou2_2")
            .gameObject.SetActive(true);
        transform.Find("slots/bh_1/longgegezhengmian_bh_1")
            .gameObject.SetActive(false);
        transform.Find("slots/bh_1/longgegezhengmian_bh_1_0")
            .gameObject.SetActive(true);
        transform.Find("slots/bh_2/longgegezhengmian_bh_2")
            .gameObject.SetActive(false);
        transform.Find("slots/bh_2/longgegezhengmian_bh_2_1")
            .gameObject.SetActive(true);
        transform.Find("slots/shose_2/longgegezhengmian_shose_2")
            .gameObject.SetActive(false);
        transform.Find("slots/shose_2/longgegezhengmian_shose_2_1")
            .gameObject.SetActive(true);
        transform.Find("slots/shose_1/longgegezhengmian_shose_1")
            .gameObject.SetActive(false);
        transform.Find("slots/shose_1/longgegezhengmian_shose_1_1")
            .gameObject.SetActive(true);
    }

    /// <summary>
    /// 还原恐龙
    /// </summary>
    public void ChangeToNormal()
    {
        // Exact reverse of ChangeClothToFireMan, slot for slot, so the two must change together.
        isFireCloth = false;
        transform.Find("slots/firehat1/longgegezhengmian_maozi").gameObject.SetActive(
            true);
        transform.Find("slots/firehat1/longgegezhengmian_firehat1").gameObject.SetActive(
            false);
        transform.Find("slots/t_top/longgegezhengmian_t_top").gameObject.SetActive(
            true);
        transform.Find("slots/t_top/longgegezhengmian_t_top_1")
            .gameObject.SetActive(false);
        transform.Find("slots/t_z_shou2/longgegezhengmian_t_z_shou2").gameObject.SetActive(true);
        transform.Find("slots/t_z_shou2/longgegezhengmian_t_z_shou2_2").gameObject.SetActive(false);
        transform.Find("slots/t_z_shou1_1/longgegezhengmian_t_z_shou1_1")
            .gameObject.SetActive(false);
        transform.Find("slots/t_y_shou1_1/longgegezhengmian_t_y_shou1_1")
            .gameObject.SetActive(false);
        transform.Find("slots/t_y_shou2_2/longgegezhengmian_t_y_shou2_").gameObject.SetActive(
            true);
        transform.Find("slots/t_y_shou2_2/longgegezhengmian_t_y_shou2_2")
            .gameObject.SetActive(false);
        transform.Find("slots/bh_1/longgegezhengmian_bh_1")
            .gameObject.SetActive(true);
        transform.Find("slots/bh_1/longgegezhengmian_bh_1_0")
            .gameObject.SetActive(false);
        transform.Find("slots/bh_2/longgegezhengmian_bh_2")
            .gameObject.SetActive(true);
        transform.Find("slots/bh_2/longgegezhengmian_bh_2_1")
            .gameObject.SetActive(false);
        transform.Find("slots/shose_2/longgegezhengmian_shose_2")
            .gameObject.SetActive(true);
        transform.Find("slots/shose_2/longgegezhengmian_shose_2_1")
            .gameObject.SetActive(false);
        transform.Find("slots/shose_1/longgegezhengmian_shose_1")
            .gameObject.SetActive(true);
        transform.Find("slots/shose_1/longgegezhengmian_shose_1_1")
            .gameObject.SetActive(false);
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayAnimation(string name)
    {
        Debug.Log(name + "---------------------");
        // Only these three names get a sound; the clip switch below runs for every name.
        if (name == "juzhong")
        {
            AudioPlayer.Instance.PlaySound("lift");
        }
        else if (name == "yaling")
        {
            AudioPlayer.Instance.PlaySound("dumpbell");
        }
        else if (name == "sheep")
        {
            AudioPlayer.Instance.PlaySound("sleep");
        }
        // A zero-length crossfade switches to the named state at once.
        transform.GetComponent<Animator>().CrossFade(name, 0);
        // The callback handed to ScheduleManager.Schedule sets the slot children again from
        // isFireCloth, so they match the flag after the clip switch.
        ScheduleManager.Schedule(() =>
        {
            if (isFireCloth)
            {
                ChangeClothToFireMan();
            }
            else
            {
                ChangeToNormal();
            }
        }, 0.01f, false, 1);
    }

    void OnDestroy()
    {
        // The pulse loops forever, so it ends here with its dinosaur.
        DOTween.Kill(this);
        // Saved under the object's name for Start to restore on the next load.
        if (transform.name == "didi")
        {
            Singleton<GameData>.Instance.DidiIsInFireCloth = isFireCloth;
            Singleton<GameData>.Instance.DidiPosition = transform.localPosition;
        }
        else if (transform.name == "gege")
        {
            Singleton<GameData>.Instance.GegeIsInFireCloth = isFireCloth;
            Singleton<GameData>.Instance.GegePosition = transform.localPosition;
        }
    }
}
