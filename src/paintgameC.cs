/*
 * Runs a painting scene with three modes, pen colour, glitter texture and stickers, chosen through
 * toggle callbacks that switch the two scribble canvases between painting and erasing. Stickers
 * are dragged from a UI list: hover callbacks record whether the pointer is over the target
 * sprite, and on release a sprite copy is created under the body's "stickers" node. Placed
 * stickers track through trigger callbacks whether their collider still overlaps, and are
 * destroyed if dropped outside. Update turns on a particle every 15 seconds and moves a drawing
 * particle under the pointer while it is over the target. Ad reward events are subscribed in Start
 * and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;


public class paintgameC : MonoBehaviour
{

    public Transform scribbleNode;
    public Transform barBoxTrans;
    public Transform gameInCanvas;
    public Transform stickerContent;
    public Transform bodyTrans;
    public Transform drawPartical;
    public Transform nextParticle;

    float timer;
    /// <summary>
    /// Byte channels divided by 255 give Unity's 0–1 range, e.g. red (229,0,0,255)/255 becomes
    /// (0.898,0,0,1). Keys must equal the pen toggles' Background sprite names, because OnPenSelect
    /// indexes this dictionary with them.
    /// </summary>
    Dictionary<string, Color> penColors = new Dictionary<string, Color>() 
    {
        { "aqua", new Color (19,234,201,255) / 255 },
        { "beige", new Color (230,218,166,255) / 255 },
        { "black", new Color (0,0,0,255) / 255 },
        { "blue", new Color (3,67,223,255) / 255 },
        { "brown", new Color (101,55,0,255) / 255 },
        { "cyan", new Color (0,255,255,255) / 255 },
        { "green", new Color (21,176,26,255) / 255 },
        { "grey", new Color (146,149,145,255) / 255 },
        { "hotpink", new Color (255,2,141,255) / 255 },
        { "lavender", new Color (199,159,239,255) / 255 },
        { "lime", new Color (170,255,50,255) / 255 },
        { "magenta", new Color (194,0,120,255) / 255 },
        { "orange", new Color (249,115,6,255) / 255 },
        { "peach", new Color (255,176,124,255) / 255 },
        { "pink", new Color (255,129,192,255) / 255 },
        { "purple", new Color (154,14,234,255) / 255 },
        { "red", new Color (229,0,0,255) / 255 },
        { "violet", new Color (126,30,156,255) / 255 },
        { "white", new Color (255,255,255,255) / 255 },
        { "yellow", new Color (255,255,20,255) / 255 },
    };
    /// <summary>
    /// The chosen glitter texture, kept so that switching back to Twinkle mode restores the last
    /// pick; it starts as the red texture.
    /// </summary>
    Texture seledTwinkle;
    Color seledColor;

    /// <summary>
    /// Set by OnHover and cleared by OnHoverOut while a UI sticker is dragged; OnEndDragAction
    /// reads it and then resets it.
    /// </summary>
    bool stickerInPattern;
    bool drawing = true;

    /// <summary>
    /// Added to each new sticker's sortingOrder, so every sticker placed later draws above the
    /// earlier ones.
    /// </summary>
    int addedStickNumber = 0;

    void Start()
    {

        // 3D底板的大小 设置居中
        var temaSp = bodyTrans.Find("target").GetComponent<SpriteRenderer>();
        // Rect is in pixels; dividing by 100 converts it to units. For an 800×600 sprite at scale
        // 1, the corners land at ±4, ±3 from bodyTrans. Only the x scale is used, for both axes.
        Rect temaRect = temaSp.sprite.rect;
        transform.Find("LeftBottom").localPosition = bodyTrans.localPosition + new Vector3(-temaRect.width / 100 / 2, -temaRect.height / 100 / 2, 0) * bodyTrans.localScale.x;
        transform.Find("RightTop").localPosition = bodyTrans.localPosition + new Vector3(temaRect.width / 100 / 2, temaRect.height / 100 / 2, 0) * bodyTrans.localScale.x;

        string pName = "red";
        // The default pen colour; the key must exist in penColors or the lookup throws.
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().penColor = penColors[pName];
        seledTwinkle = Resources.Load<Texture>("Image/paintgame/Twinkle/red");

        scribbleNode.Find("ScribbleColorTest").GetComponent<ScribbleColorPartTest>().Init();
        scribbleNode.Find("ScribbleTextureTest").GetComponent<ScribleTexturePartTest>().Init();
        // Every child of stickerContent must carry UGUIDrag, ScrollRectDragItem and
        // UGUIDragerCheck, since each is fetched without a null check.
        AddStickerDragEvents(stickerContent);

        foreach (Transform child in stickerContent)
        {
            UGUIDragerCheck dragChecker;
            dragChecker = child.GetComponent<UGUIDragerCheck>();
            // Delegate.Combine appends this handler and keeps any handler already assigned.
            dragChecker.onHover = (UnityEngine.Events.UnityAction<GameObject, GameObject, string>)System.Delegate.Combine(dragChecker.onHover, new UnityEngine.Events.UnityAction<GameObject, GameObject, string>(OnHover));
            dragChecker = child.GetComponent<UGUIDragerCheck>();
            dragChecker.onHoverOut = (UnityEngine.Events.UnityAction<GameObject, GameObject, string>)System.Delegate.Combine(dragChecker.onHoverOut, new UnityEngine.Events.UnityAction<GameObject, GameObject, string>(OnHoverOut));
        }

        // The same handler serves both reward kinds, and OnDestroy removes both so the ad
        // singleton keeps no reference to this destroyed scene object.
        PluginManagerAD.Instance.OnAdVideoRewardEvent += SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent += SetUnLock;
    }
    /// <summary>
    /// Hides the given transform and re-enables the UGUIDrag on its parent so that item can be
    /// dragged; a null argument does nothing.
    /// </summary>
    void SetUnLock(Transform chooseTrans)
    {
        if (chooseTrans != null)
        {
            chooseTrans.gameObject.SetActive(false);

            if (chooseTrans.parent.GetComponent<UGUIDrag>() != null)
            {
                chooseTrans.parent.GetComponent<UGUIDrag>().enabled = true;
            }
        }
    }

    private void AddStickerDragEvents(Transform tempstickerContent)
    {
        foreach (Transform child in tempstickerContent)
        {
            child.GetComponent<UGUIDrag>().OnPrevBeginDragAction += OnPrevBeginDragAction;
            child.GetComponent<UGUIDrag>().OnEndDragAction += OnEndDragAction;
            // The click listener is empty, so clicking an item only has effect through
            // ScrollRectDragItem itself.
            child.GetComponent<ScrollRectDragItem>().onToolClick.AddListener(() =>
            {
            });
        }

    }
    public void OnHover(GameObject target, GameObject player, string name)
    {
        // Only hovering the body's "target" child counts; any other collider is ignored.
        if (target.transform == bodyTrans.Find("target"))
        {
            Debug.Log("OnHover: " + target.name);
            stickerInPattern = true;
        }
    }
    public void OnHoverOut(GameObject target, GameObject player, string name)
    {
        // Logs every hover-out, but only leaving the target clears the flag.
        Debug.Log("OnHoverOut: " + target.name);
        if (target.transform == bodyTrans.Find("target"))
        {
            stickerInPattern = false;
        }
    }
    public void OnPrevBeginDragAction(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData pointerEventData)
    {
        AudioManager.Instance.PlaySoundEffect("sticker_selection_sound", 1, 0, true);
    }
    public void OnEndDragAction(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData pointerEventData)
    {

        // True only if the last hover event before release was over the target.
        if (stickerInPattern)
        {
            addedStickNumber++;
            Debug.Log($"{drag.name}-----------");
            // The prefab path is built from the dragged item's name, so each UI item's name must
            // match a prefab "sticker<name>" in Resources.
            var templatePre = Resources.Load<Transform>("prefab/Sticker/sticker" + drag.name);
            Transform t = Instantiate<Transform>(templatePre);
            t.GetComponent<SpriteRenderer>().sprite = drag.GetComponent<Image>().sprite;
            // Template order plus the running count: with a template order of 10, the third
            // sticker gets 13.
            t.GetComponent<SpriteRenderer>().sortingOrder = templatePre.GetComponent<SpriteRenderer>().sortingOrder + addedStickNumber;
            t.GetComponent<SpriteRenderer>().enabled = true;
            t.parent = bodyTrans.Find("stickers");
            t.position = drag.transform.position;
            t.gameObject.SetActive(true);
            t.gameObject.layer = LayerMask.NameToLayer("Share");
            // Dividing by the body's scale keeps the world size at 0.7 whatever the body scale is.
            // With a body scale of 2, the local scale is 0.35 and the world scale is 0.7.
            t.localScale = Vector3.one * 0.7f * (1 / bodyTrans.localScale.x);
            t.GetComponent<SpriteDrag>().OnEndDragAction += OnEndDrag;
            // Putting the collider on "Pattern" makes it a trigger partner for the target and a
            // hit for Update's raycast. Update ignores such hits because it only accepts the
            // target.
            t.Find("collider").gameObject.layer = LayerMask.NameToLayer($"Pattern");
            TriggerEvent te = t.Find("collider").GetComponent<TriggerEvent>();
            te.onTriggerExit2D = (UnityEngine.Events.UnityAction<TriggerEvent, Collider2D>)System.Delegate.Combine(te.onTriggerExit2D, new UnityEngine.Events.UnityAction<TriggerEvent, Collider2D>(OnTriggerExit));
            TriggerEvent te2 = t.Find("collider").GetComponent<TriggerEvent>();
            te2.onTriggerEnter2D = (UnityEngine.Events.UnityAction<TriggerEvent, Collider2D>)System.Delegate.Combine(te2.onTriggerEnter2D, new UnityEngine.Events.UnityAction<TriggerEvent, Collider2D>(OnTriggerEnter));

            AudioPlayer.Instance.PlaySound($"sticker2", 1f, 0f);
            UIManager.instance.ShowParticle3D(transform, drag.transform.position, "Particle/Prefab/boomstar");
        }

        // Runs whether or not a sticker was placed: the UI item always returns to its slot, and
        // the flag is cleared for the next drag.
        drag.BackPosition();
        stickerInPattern = false;
    }
    public void OnTriggerExit(TriggerEvent te, Collider2D co)
    {
        Debug.Log("OnTriggerExit: " + te.transform.parent.name);
        Debug.Log("collider: " + co.transform.parent.gameObject.name);
        // The Sticker component sits on the parent of the collider object that raised the event.
        Sticker s = te.transform.parent.GetComponent<Sticker>();
        if (s != null)
        {
            // Marks the sticker as out as soon as its collider leaves any trigger it was touching;
            // OnEndDrag acts on this flag.
            s.isInPattern = false;
        }
    }
    /// <summary>
    /// Turns dragging on or off for every sticker placed so far. OnToggleChange enables it only in
    /// Sticker mode.
    /// </summary>
    void EnableDragSticker(bool enable)
    {
        foreach (Transform child in bodyTrans.Find("stickers"))
        {

            child.GetComponent<SpriteDrag>().enabled = enable;
        }
    }
    public void OnTriggerEnter(TriggerEvent te, Collider2D co)
    {
        Debug.Log("OnTriggerEnter: " + te.name);
        Debug.Log("collider: " + co.gameObject.name);
        Sticker s = te.transform.parent.GetComponent<Sticker>();
        if (s != null)
        {
            s.isInPattern = true;
        }
    }

    public void OnEndDrag(SpriteDrag sd, bool isIn)
    {
        // The flag reflects the last trigger enter or exit. A sticker released outside is
        // destroyed; one released inside plays a sound.
        if (sd.GetComponent<Sticker>().isInPattern)
        {
            // Range with int arguments excludes the maximum, so the clip is "sticker1" or
            // "sticker2".
            AudioPlayer.Instance.PlaySound($"sticker{UnityEngine.Random.Range(1, 3)}", 1f, 0f);
        }
        else
        {
            Destroy(sd.gameObject);
        }

    }

    void Update()
    {
        // Counts seconds up to 15, then resets and activates nextParticle; this method never
        // deactivates it.
        if (timer < 15)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;
            nextParticle.gameObject.SetActive(true);
        }


        // Only Pen and Twinkle modes leave drawing true, so Sticker mode shows no drawing
        // particle.
        if (drawing)
        {
            if (Input.GetMouseButton(0))
            {
                var clickpos = Input.mousePosition;
                var point = Camera.main.ScreenToWorldPoint(clickpos);

                bool drawInPattern = false;
                // A zero direction and zero distance make RaycastAll a point test against
                // colliders on the Pattern layer only.
                RaycastHit2D[] hits = Physics2D.RaycastAll(point, Vector2.zero, 0, 1 << LayerMask.NameToLayer("Pattern"));
                if (hits != null && hits.Length != 0)
                {
                    foreach (var hit in hits)
                    {
                        Debug.Log("ray hit: " + hit.collider.gameObject.name);
                        // Placed stickers share the Pattern layer, so each hit is checked against
                        // the target itself.
                        if (hit.collider.gameObject.transform == bodyTrans.Find("target"))
                        {
                            drawInPattern = true;
                        }
                    }
                }


                if (drawInPattern)
                {
                    drawPartical.gameObject.SetActive(true);
                    drawPartical.position = point;
                    if (!drawPartical.GetComponent<ParticleSystem>().isPlaying)
                    {
                        drawPartical.GetComponent<ParticleSystem>().Play();
                    }
                }
                else
                {
                    // Off the target the particle stops but its object stays active and in its
                    // last position.
                    drawPartical.GetComponent<ParticleSystem>().Stop();
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                drawPartical.GetComponent<ParticleSystem>().Stop();
            }
        }

    }

    public void OnToggleChange(Toggle toggle)
    {
        // Each toggle's name also names its panel under barBoxTrans, which is shown or hidden to
        // match the toggle's state.
        barBoxTrans.Find(toggle.name).gameObject.SetActive(toggle.isOn);

        if (toggle.isOn)
        {
            AudioPlayer.Instance.PlayUIButtonSound();

            switch (toggle.name)
            {
                case "Pen":
                    scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().enabled = true;
                    scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().enabled = true;
                    // Pen mode: the colour canvas paints and the texture canvas erases, so a
                    // stroke replaces glitter under it. Twinkle mode reverses both flags.
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().isErase = false;
                    scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().isErase = true;

                    AudioPlayer.Instance.PlayEnglishVoice("brush");

                    EnableDragSticker(false);
                    drawing = true;
                    StopBrushSound();
                    break;
                case "Twinkle":
                    scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().enabled = true;
                    scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().enabled = true;
                    scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().isErase = true;
                    scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().isErase = false;
                    // Reapplies the stored glitter choice, because OnTwinkleSelect may have set it
                    // while another mode was active.
                    scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().sourceTexture = seledTwinkle;
                    StopBrushSound();

                    scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().brushPre = "glitter"; //过渡性操作


                    AudioPlayer.Instance.PlayEnglishVoice("glitter");

                    EnableDragSticker(false);
                    drawing = true;
                    break;
                case "Sticker":
                    // Both scribble components are disabled, so touches in Sticker mode go only to
                    // sticker dragging.
                    scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().enabled = false;
                    scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().enabled = false;

                    AudioPlayer.Instance.PlayEnglishVoice("sticker");

                    EnableDragSticker(true);
                    drawing = false;
                    StopBrushSound();
                    break;
                default:
                    break;
            }
        }


    }
    public void OnPenSelect(Toggle toggle)
    {
        if (toggle.isOn)
        {
            (toggle.transform.Find("Background") as RectTransform).anchoredPosition = new Vector2(-20, 0);
            // The sprite name is both the penColors key and the voice clip name, so the three must
            // match.
            var spriteName = toggle.transform.Find("Background").GetComponent<Image>().sprite.name;
            Debug.Log(spriteName);
            // Changes only the colour canvas; the texture canvas is left as it is.
            scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().penColor = penColors[spriteName];

            AudioPlayer.Instance.PlayEnglishVoice(spriteName);
        }
        else
        {
            (toggle.transform.Find("Background") as RectTransform).anchoredPosition = new Vector2(0, 0);
        }


    }
    public void OnTwinkleSelect(Toggle toggle)
    {
        if (toggle.isOn)
        {
            (toggle.transform.Find("Background") as RectTransform).anchoredPosition = new Vector2(-20, 0);
            var spriteName = toggle.transform.Find("Background").GetComponent<Image>().sprite.name;
            Debug.Log("Image/paintgame/Twinkle/" + spriteName);
            // Loaded by sprite name and stored in seledTwinkle, so a later switch back to Twinkle
            // mode restores it.
            seledTwinkle = Resources.Load<Texture>("Image/paintgame/Twinkle/" + spriteName);
            scribbleNode.Find("ScribbleTextureCanvas").GetComponent<ScribblePainter>().sourceTexture = seledTwinkle;
        }
        else
        {
            (toggle.transform.Find("Background") as RectTransform).anchoredPosition = new Vector2(0, 0);
        }
    }
    void StopBrushSound()
    {
        scribbleNode.GetComponentInChildren<ScribbleColorPartTest>().StopBrushSound();
        scribbleNode.GetComponentInChildren<ScribleTexturePartTest>().StopBrushSound();
    }
    public void completeBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();

        // The capture must come before LoadScene, because ShareCamera and the painting belong to
        // this scene.
        Singleton<GameData>.Instance.drawTex = ScreenShotCon.instance.GetCaptureTex(GameObject.Find("ShareCamera").GetComponent<Camera>());

        SceneManager.LoadScene("Start");
    }
    public void eraserBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Reloading the current scene clears every stroke and sticker at once.
        SceneManager.LoadScene("paintgame");
    }

    public void QuitBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // The interstitial is requested first, and then the Start scene loads.
        ADManager.instance.showInterstital("main");
        SceneManager.LoadScene("Start");
    }

    private void OnDestroy()
    {
        PluginManagerAD.Instance.OnAdVideoRewardEvent -= SetUnLock;
        PluginManagerAD.Instance.OnAdIntersitialRewardEvent -= SetUnLock;
    }
}
