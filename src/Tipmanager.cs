/*
 * Shows one guide arrow loaded from a Resources prefab and animates it with DOTween. It either
 * slides the arrow from a start point to an end point or bobs it up and down over a spot, in world
 * space or under a UI parent. The four Show methods share the static prefab and arrow fields, so
 * at most one arrow made here is on screen at a time. A call while an arrow exists kills its
 * tweens and restarts it at the new spot. Each animation's completion callback destroys the arrow,
 * and the next call instantiates a fresh copy.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// ÌáÊ¾À¶É«¼ýÍ·
/// </summary>

public class Tipmanager : MonoBehaviour
{
    /// <summary>
    /// µ¥Àý
    /// </summary>   
    private static Tipmanager _instance;
    /// <summary>
    /// Created lazily, so every caller gets the same object; because the arrow state is static, any
    /// Tipmanager instance drives the same arrow.
    /// </summary>
    public static Tipmanager instance
    {
        get
        {
            // A Tipmanager made with new compares equal to null, so the reference itself is tested.
            if ((object)_instance == null)
            {
                _instance = new Tipmanager();
            }
            return _instance;
        }

    }

    /// <summary>
    /// Loaded on first use by whichever Show method runs first, then reused by all of them.
    /// </summary>
    private static GameObject tipPrefab;

    /// <summary>
    /// The one live arrow. A destroyed arrow compares equal to null in Unity, which sends the next
    /// call down the instantiate branch.
    /// </summary>
    private static GameObject tipInstance;

    private string PrefabPath = "UIPrefab/tip";
    
    /// <summary>
    /// ÏÔÊ¾ÌáÊ¾Ìå£¨·¢Éú»¬¶¯²Ù×÷£©
    /// </summary>
    /// <param name="beginPos">¿ªÊ¼Î»ÖÃ</param>
    /// <param name="EndPos">½áÊøÎ»ÖÃ</param>
    public void ShowMoveTip(Vector3 beginPos, Vector3 EndPos)
    {
        if (tipPrefab == null)
        {
            // Path is relative to a Resources folder; a missing prefab leaves tipPrefab null and
            // Instantiate then fails.
            tipPrefab = Resources.Load<GameObject>(PrefabPath);
        }
        //Ö»´æÔÚÒ»¸öÌáÊ¾Ìå
        if (tipInstance == null)
        {
            tipInstance = Instantiate(tipPrefab);

            tipInstance.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tipInstance.transform.localScale = Vector3.one;

            // Restart loops run the 1.5 second move twice: the arrow travels from begin to end,
            // jumps back and travels again, 3 seconds in all. The start z is forced to 0, while
            // EndPos keeps its own z.
            tipInstance.transform.DOMove(EndPos, 1.5f).SetLoops(2).OnComplete(() =>
            {
                Destroy(tipInstance);
            });
        }
        else
        {
            // Killing the running tween first stops it fighting the new one and keeps its
            // completion callback from destroying the arrow partway through the restarted
            // animation.
            tipInstance.transform.DOKill();
            tipInstance.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tipInstance.transform.localScale = Vector3.one;
            tipInstance.transform.DOMove(EndPos, 1.5f).SetLoops(2).OnComplete(() =>
            {
                Destroy(tipInstance);
            });
        }
    }
    /// <summary>
    /// »æÖÆÌáÊ¾ÌåUI
    /// </summary>
    public void ShowClickTip(Vector3 beginPos)
    {
        if (tipPrefab == null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);
        }
        if (tipInstance == null)
        {
            tipInstance = Instantiate(tipPrefab);

            tipInstance.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tipInstance.transform.localScale = Vector3.one;

            // Four yoyo loops of one second go up, down, up, down. With beginPos.y 2 the arrow
            // moves from 2 to 2.5 and back twice and ends at 2 after 4 seconds.
            tipInstance.transform.DOMoveY(beginPos.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).
                OnComplete(() =>
                {
                    Destroy(tipInstance);
                });
        }
        else
        {
            tipInstance.transform.DOKill();
            tipInstance.transform.position = new Vector3(beginPos.x, beginPos.y, 0);
            tipInstance.transform.localScale = Vector3.one;
            tipInstance.transform.DOMoveY(beginPos.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).
                OnComplete(() =>
                {
                    Destroy(tipInstance);
                });
        }
    }

    /// <summary>
    /// Same bobbing as the one-argument overload, but offset's x and y are added to the start
    /// position and offset.z is ignored.
    /// </summary>
    public void ShowClickTip(Vector3 beginPos,Vector3 offset)
    {
        if (tipPrefab == null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);
        }
        if (tipInstance == null)
        {
            tipInstance = Instantiate(tipPrefab);

            tipInstance.transform.position = new Vector3(beginPos.x+offset.x, beginPos.y+offset.y, 0);
            tipInstance.transform.localScale = Vector3.one;

            // The arrow bobs 0.5 units above its offset start.
            tipInstance.transform.DOMoveY(beginPos.y + offset.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).
                OnComplete(() =>
                {
                    Destroy(tipInstance);
                });
        }
        else
        {
            tipInstance.transform.DOKill();
            tipInstance.transform.position = new Vector3(beginPos.x + offset.x, beginPos.y + offset.y, 0);
            tipInstance.transform.localScale = Vector3.one;
            tipInstance.transform.DOMoveY(beginPos.y + offset.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).
                OnComplete(() =>
                {
                    Destroy(tipInstance);
                });
        }

    }

    /// <summary>
    /// ÏÔÊ¾UIÌáÊ¾±êÖ¾
    /// </summary>
    public void ShowClickTipUI(Vector3 beginPos,Transform trans=null)
    {
        if (tipPrefab == null)
        {
            tipPrefab = Resources.Load<GameObject>(PrefabPath);
        }
        if (tipInstance == null)
        {
            tipInstance = Instantiate(tipPrefab);
            // SetParent keeps the world position by default, and the position set next is in world
            // space, so the parent changes the hierarchy and how the local scale below applies.
            if (trans != null)
            {
                tipInstance.transform.SetParent(trans);
            }
            // The arrow is placed at z 10 with a local scale of 78 on every axis, unlike the
            // world-space methods, which use z 0 and unit scale.
            tipInstance.transform.position = new Vector3(beginPos.x, beginPos.y, 10);
            tipInstance.transform.localScale = new Vector3(78, 78, 78);
            tipInstance.transform.DOMoveY(beginPos.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).
                OnComplete(() =>
                {
                    Destroy(tipInstance);
                });
        }
        else
        {
            tipInstance.transform.DOKill();
            if (trans != null)
            {
                // A reused arrow is reparented to the new transform and takes the UI scale again.
                tipInstance.transform.SetParent(trans);
            }
            tipInstance.transform.position = new Vector3(beginPos.x, beginPos.y, 10);
            tipInstance.transform.localScale = new Vector3(78, 78, 78);
            tipInstance.transform.DOMoveY(beginPos.y + 0.5f, 1f).SetLoops(4, LoopType.Yoyo).
                OnComplete(() =>
                {
                    Destroy(tipInstance);
                });
        }

    }
}
