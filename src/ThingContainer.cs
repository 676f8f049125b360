/*
 * Manages the draggable items in one container. Start gathers every SpriteDrag below it, including
 * inactive ones, and subscribes to their drag events. Begin-drag lifts the item and records the
 * BoxLayer cell under it in curPc; drag updates curPc and scrolls the container near the screen
 * edges. End-drag restores the item, then either applies a special drop (clothes onto dinosaurs or
 * hooks, yaling or juzhong onto a dinosaur) or snaps it into curPc. curPc and oldLayer are shared,
 * so a begin-drag must come first.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
public class ThingContainer : MonoBehaviour
{
    //每个容器都包含几个定位器(将容器内分成几个区域）
    private PositionController[] pcs;
    public Transform colliderContainer;
    /// <summary>
    /// This is the cell an item snaps into. It stays null until a begin-drag lands over a BoxLayer
    /// cell, which BackToPosition and OnEndDrag rely on.
    /// </summary>
    private PositionController curPc;
    public ContainerControl cc;
    public Canvas mainCanvas;
    /// <summary>
    /// Sorting order of the item being dragged, saved on begin and restored on end; one value is
    /// shared by all items.
    /// </summary>
    private int oldLayer;
    public Transform tempParent;

    private List<SpriteDrag> drags = new List<SpriteDrag>();

    // Use this for initialization
    void Start()
    {
        // pcs is indexed by cell name: a BoxLayer collider named "3" maps to pcs[2], so the
        // colliders must be named 1 to n in the order these controllers are found.
        pcs = colliderContainer.GetComponentsInChildren<PositionController>();
        //寻找下面所有的SpriteDrag组件
        var sds = transform.GetComponentsInChildren<SpriteDrag>(true);
        foreach (var sd in sds)
        {
            drags.Add(sd);
            sd.OnEndDragAction += OnEndDrag;
            sd.OnBeginDragAction += OnBeginDrag;
            sd.OnDragAction += OnDrag;
            sd.isIntercepted = true;
        }
    }
    private void OnDrag(SpriteDrag obj)
    {
        //看是否落到地面上，如果落到地面上，根据地面坐标
        RaycastHit2D tempHit = Physics2D.Raycast(obj.transform.position, Vector2.zero, float.PositiveInfinity,
            1 << LayerMask.NameToLayer("BoxLayer"));
        // When the item moves over a different cell, curPc changes only if no IapLayer collider is
        // also under it, so a spot covered by IapLayer never becomes the target.
        if (tempHit.collider != null)
        {
            PositionController tempPc = pcs[int.Parse(tempHit.collider.name) - 1];
            if (tempPc.name != curPc.name)
            {
                tempHit = Physics2D.Raycast(obj.transform.position, Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("IapLayer"));
                if (tempHit.collider == null)
                {
                    curPc = tempPc;
                }
            }
        }
        float posX = obj.transform.position.x;
        // Edge scrolling works within one collider width of a screen edge: near the right edge
        // cc.MoveLeft is called, and near the left edge cc.MoveRight. For example, with screen
        // width 20 and a 2-wide item, scrolling starts at x ≥ 8.
        if (posX >= Native2dScreenUtil.GetScreenWidth() * 0.5f - obj.GetComponent<Collider2D>().bounds.size.x)
        {
            cc.MoveLeft();
        }
        else if (posX <= -Native2dScreenUtil.GetScreenWidth() * 0.5f + obj.GetComponent<Collider2D>().bounds.size.x)
        {
            cc.MoveRight();
        }
    }

    /// <summary>
    /// Snaps an item into curPc without the end-drag special cases, rescaling it to 0.7 for juzhong
    /// or 1 otherwise.
    /// </summary>
    public void BackToPosition(SpriteDrag obj)
    {
        if (obj.name == "juzhong")
        {
            obj.transform.DOScale(0.7f, 0.2f);
        }
        else
        {
            obj.transform.DOScale(1f, 0.2f);
        }
        Vector3 lbPos = curPc.transform.position;
        // The offset from the cell origin is divided by the canvas scale times 100 before
        // GetAdaptPosition and multiplied back after; at scale 0.01 the factor is 1, so world
        // units pass through unchanged.
        Vector4 relativePos = curPc.GetAdaptPosition((obj.transform.position - lbPos) / (mainCanvas.transform.localScale.x * 100f));
        Vector3 fixedPos = new Vector3(relativePos.x * (mainCanvas.transform.localScale.x * 100f), relativePos.y * (mainCanvas.transform.localScale.x * 100f)
              , 0f) + new Vector3(lbPos.x, lbPos.y, 0f);
        obj.transform.DOMove(fixedPos, 0.2f);
    }

    /// <summary>
    /// Scale, sorting order and particles are reset on every end, but the placement logic runs only
    /// when isIn is false.
    /// </summary>
    private void OnEndDrag(SpriteDrag obj, bool isIn)
    {
        if (obj.name == "juzhong" || obj.name == "didi" || obj.name == "gege")
        {
            obj.transform.DOScale(0.7f, 0.2f);
        }
        else if (obj.name == "eatTemp")
        {
            obj.transform.DOScale(0.1f, 0.2f);
        }
        else
        {
            obj.transform.DOScale(1f, 0.2f);
        }
        SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
        // Items without a SpriteRenderer, such as the armature-drawn dinosaurs, keep the order set
        // in OnBeginDrag.
        if (sr != null)
        {
            sr.sortingOrder = oldLayer;
        }
        if (obj.name == "dorm_xishouye" || obj.name == "dorm_muyulu")
        {
            obj.transform.GetChild(0).GetComponent<Particle2DSystem>().Stop();
        }
        if (!isIn)
        {
            if (obj.name.Contains("yifu"))
            {
                //如果是衣服，那么还要检查下方有没有恐龙
                RaycastHit2D[] hits = Physics2D.RaycastAll(obj.transform.position, Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("DragThingLayer") | 1 << LayerMask.NameToLayer("GouLayer"));
                // With one hit or none, the item counts as dropped on nothing, and the else branch
                // restores its loose sprite and calls XiaGou.
                if ((hits != null) && (hits.Length > 1))
                {
                    foreach (RaycastHit2D hit in hits)
                    {
                        // Hits are checked in RaycastAll order, so whichever comes first wins. A
                        // dinosaur hit breaks out and falls through to snapping; a hook hit
                        // returns.
                        if (hit.collider.name == "didi" || hit.collider.name == "gege")
                        {
                            // The outfits swap: fireyifu puts the fire outfit on and the item
                            // becomes putongyifu, and putongyifu does the reverse. Dropping an
                            // outfit the dinosaur already wears changes nothing but still runs
                            // XiaGou.
                            if (obj.name.Contains("fireyifu") && !hit.transform.GetComponent<Dinosaur>().isFireCloth)
                            {
                                // The sound is for putting the outfit on, not for the re-dressing
                                // that loads and animations do.
                                AudioPlayer.Instance.PlaySound("clothes");
                                hit.transform.GetComponent<Dinosaur>().ChangeClothToFireMan();
                                obj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("FireStation/gearlockers/yifu2_1");
                                obj.name = "putongyifu";
                            }
                            else if (obj.name.Contains("putongyifu") && hit.transform.GetComponent<Dinosaur>().isFireCloth)
                            {
                                hit.transform.GetComponent<Dinosaur>().ChangeToNormal();
                                obj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("FireStation/gearlockers/yifu1_1");
                                obj.name = "fireyifu";
                            }

                            obj.GetComponent<ClothScrip>().XiaGou();
                            // The collider is rebuilt after the sprite change so that a fresh
                            // PolygonCollider2D takes the new sprite's outline.
                            Destroy(obj.GetComponent<PolygonCollider2D>());
                            obj.gameObject.AddComponent<PolygonCollider2D>();
                            break;
                        }
                        else if (hit.collider.name.Contains("gou"))
                        {
                            if (obj.name.Contains("fireyifu"))
                            {
                                obj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("FireStation/gearlockers/yifu");
                            }
                            else if (obj.name.Contains("putongyifu"))
                            {
                                obj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("FireStation/gearlockers/yifu2");
                            }
                            if (hit.collider.name == "gou1")
                            {
                                obj.transform.localPosition = new Vector3(2.01f, 0.94f, 0f);
                            }
                            else if (hit.collider.name == "gou2")
                            {
                                obj.transform.localPosition = new Vector3(3.66f, 0.21f, 0f);
                            }

                            obj.GetComponent<ClothScrip>().ShangGou(hit.collider);
                            Destroy(obj.GetComponent<PolygonCollider2D>());
                            obj.gameObject.AddComponent<PolygonCollider2D>();
                            return;
                        }
                    }
                }
                else
                {
                    if (obj.name.Contains("fireyifu"))
                    {
                        obj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("FireStation/gearlockers/yifu1_1");
                    }
                    else if (obj.name.Contains("putongyifu"))
                    {
                        obj.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("FireStation/gearlockers/yifu2_1");
                    }
                    obj.GetComponent<ClothScrip>().XiaGou();
                    Destroy(obj.GetComponent<PolygonCollider2D>());
                    obj.gameObject.AddComponent<PolygonCollider2D>();
                }
            }
            else if (obj.name == "yaling" || obj.name == "juzhong")
            {
                //如果是Iap，那么还要检查下方有没有恐龙
                RaycastHit2D[] hits = Physics2D.RaycastAll(obj.transform.position, Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("DragThingLayer"));
                if ((hits != null) && (hits.Length > 1))
                {
                    foreach (RaycastHit2D hit in hits)
                    {
                        if (hit.collider.name == "didi" || hit.collider.name == "gege")
                        {
                            Dinosaur dinor = hit.transform.GetComponent<Dinosaur>();
                            // A dinosaur that is running, sleeping or already exercising refuses
                            // the item. Otherwise the item hides and the dinosaur plays the
                            // animation named after it for 2 s. Then the item reappears and snaps
                            // back.
                            if (!dinor.IsOnMachine && !dinor.IsSleep && !dinor.IsPractise)
                            {
                                //正常恐龙去执行动作
                                obj.gameObject.SetActive(false);
                                dinor.IsPractise = true;
                                dinor.PlayAnimation(obj.name);
                                ScheduleManager.Schedule(delegate
                                {
                                    dinor.IsPractise = false;
                                    dinor.PlayAnimation("wait");
                                    obj.gameObject.SetActive(true);
                                    BackToPosition(obj);

                                }, 2f, false);
                            }
                            else
                            {
                                BackToPosition(obj);
                            }
                            // Both outcomes return, so the item is snapped only once; yaling or
                            // juzhong with no dinosaur under it falls through to normal snapping.
                            return;
                        }
                    }
                }
            }
            //不是，老方案，回到格子左下角
            Vector3 lbPos = curPc.transform.position;
            Vector4 relativePos = curPc.GetAdaptPosition((obj.transform.position - lbPos) / (mainCanvas.transform.localScale.x * 100f));
            Vector3 fixedPos = new Vector3(relativePos.x * (mainCanvas.transform.localScale.x * 100f), relativePos.y * (mainCanvas.transform.localScale.x * 100f)
                , 0f) + new Vector3(lbPos.x, lbPos.y, 0f);
            // Dinosaurs get an extra offset, so a cell spot at (3, 1) becomes (2.2, 3).
            if (obj.name == "didi" || obj.name == "gege")
            {
                fixedPos += new Vector3(-0.8f, 2.0f, 0f);
            }
            obj.transform.DOMove(fixedPos, 0.2f);

        }
    }
    void Update()
    {

    }
    /// <summary>
    /// An item without a SpriteRenderer is treated as a dinosaur. It gets sorting order 12 for didi
    /// or 13 otherwise, an upright rotation, DownMachine if it is on the treadmill, and the wait
    /// animation. Any other item saves its order in oldLayer and rises to 20.
    /// </summary>
    private void OnBeginDrag(SpriteDrag obj)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
        if (sr == null)
        {
            if (obj.name == "didi")
            {
                obj.GetComponent<Bones2D.Armature>().sortingOrder = 12;
            }
            else
            {
                obj.GetComponent<Bones2D.Armature>().sortingOrder = 13;
            }
            obj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            //如果是恐龙，有个放置安排时的恐龙偏小,所有恐龙回原位置
            Dinosaur di = obj.GetComponent<Dinosaur>();
            if (di.IsOnMachine)
            {
                di.DownMachine();
            }
            di.PlayAnimation("wait");
        }
        else
        {
            oldLayer = sr.sortingOrder;
            sr.sortingOrder = 20;
        }
        // Picked-up items grow to 1.2 times the resting scale OnEndDrag restores, for example 0.7
        // to 0.84.
        if (obj.name == "juzhong" || obj.name == "didi" || obj.name == "gege")
        {
            obj.transform.DOScale(0.84f, 0.2f);
        }
        else if (obj.name == "eatTemp")
        {
            obj.transform.DOScale(0.12f, 0.2f);
        }
        else
        {
            obj.transform.DOScale(1.2f, 0.2f);
        }
        if (obj.name == "dorm_xishouye" || obj.name == "dorm_muyulu")
        {
            obj.transform.GetChild(0).GetComponent<Particle2DSystem>().Play();
        }
        //找到当前位置对应的格子
        RaycastHit2D hit = Physics2D.Raycast(obj.transform.position, Vector2.zero, float.PositiveInfinity,
            1 << LayerMask.NameToLayer("BoxLayer"));
        // With no BoxLayer cell under the item, curPc keeps the previous drag's cell, so the item
        // can return there.
        if (hit.collider != null)
        {
            curPc = pcs[int.Parse(hit.collider.name) - 1];
        }

        DragExSprite tts = obj.GetComponent<DragExSprite>();
        // The parent-name check keeps an item that is already under tempParent from being
        // re-parented on each drag.
        if ((tts != null) && (tts.isChangeParent) && (tts.transform.parent.name != tempParent.name))
        {
            tts.transform.SetParent(tempParent);

        }
    }

    private void OnDestroy()
    {
        foreach (SpriteDrag sd in drags)
        {
            sd.OnEndDragAction -= OnEndDrag;
            sd.OnBeginDragAction -= OnBeginDrag;
            sd.OnDragAction -= OnDrag;
        }
        drags.Clear();
    }

    /// <summary>
    /// Detaches one item from the three handlers and from drags, so OnDestroy won't touch it later;
    /// go must carry a SpriteDrag.
    /// </summary>
    public void RemoveOneThing(GameObject go)
    {
        SpriteDrag sd = go.GetComponent<SpriteDrag>();
        sd.OnEndDragAction -= OnEndDrag;
        sd.OnBeginDragAction -= OnBeginDrag;
        sd.OnDragAction -= OnDrag;
        drags.Remove(sd);
    }

    public void SetCurTouchSprite(ChangeTetureSprite cts)
    {
        cc.SetCurTouchSprite(cts);
    }
    public void SetCurActiveableSprite(ActiveableSprite avs)
    {
        cc.SetCurActiveableSprite(avs);
    }
    public void SetCurEventSprite(DoEventSprite des)
    {
        cc.SetCurEventSprite(des);
    }
}
