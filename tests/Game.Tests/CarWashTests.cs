using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CarWashTests : GameTest
{
    /// <summary>The wash and paint scenes' canvas is seen by their camera: one world unit is one screen pixel,
    /// so UI objects and the colliders raycast at the pointer share one space.</summary>
    internal static void PixelScene()
    {
        Camera cam = Scene();
        cam.orthographicSize = 540;
        cam.transform.position = new Vector3(960, 540, -10);
        foreach (string p in new[] { "Particle/Prefab/SparkleyellowFullScreen", "Particle/Prefab/boomstar" })
            Host.Register(p, new GameObject(p));
    }

    /// <summary>A UI child at (x, y) of w x h with the given components.</summary>
    internal static RectTransform Rect(Transform parent, string path, float x, float y, float w = 100, float h = 100, params Type[] with)
    {
        RectTransform rt = Ui<RectTransform>(parent, path);
        rt.sizeDelta = new Vector2(w, h);
        rt.anchoredPosition = new Vector2(x, y);
        foreach (Type t in with) rt.gameObject.AddComponent(t);
        return rt;
    }

    /// <summary>A trigger box with a kinematic body: it gets contacts while it moves.</summary>
    internal static Transform Trigger(Transform t)
    {
        t.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        t.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        return t;
    }

    internal static Texture2D Tex(int w, int h, Color c)
    {
        var t = new Texture2D(w, h);
        for (int x = 0; x < w; x++) for (int y = 0; y < h; y++) t.SetPixel(x, y, c);
        return t;
    }

    /// <summary>The dirty layer the hose washes off: 400 x 200 pixels between its LD and RU markers.</summary>
    static DrawTexalpha Water(Transform parent, Color clean)
    {
        RectTransform water = Rect(parent, "water", 0, 0, 400, 200, typeof(Image), typeof(BoxCollider2D), typeof(DrawTexalpha));
        water.tag = "drawimage";
        Rect(water, "LD", -200, -100);
        Rect(water, "RU", 200, 100);
        water.GetComponent<BoxCollider2D>().enabled = false;
        DrawTexalpha draw = water.GetComponent<DrawTexalpha>();
        draw.enabled = false;
        draw.temptex = Tex(400, 200, clean);
        draw.nullTex = new Texture2D(400, 200);
        return draw;
    }

    /// <summary>The car prefabs (600 x 300, centred; drops on its middle line, the brush mask at its left),
    /// the bubble and the car sticker.</summary>
    static void WashPrefabs()
    {
        foreach (string name in new[] { "ambulance", "fireengine" })
        {
            Transform t = new GameObject(name, typeof(RectTransform)).transform;
            Rect(t, "LD", -300, -150);
            Rect(t, "RU", 300, 150);
            Water(t, Color.blue);
            Rect(t, "carcollider", 0, 0, 600, 300, typeof(BoxCollider2D)).gameObject.SetActive(false);
            Rect(t, "bubble", 0, 0);
            Rect(t, "mud", 0, 0, 600, 300, typeof(Image));
            Rect(t, "splash", 0, -120, 200, 50, typeof(Image), typeof(BoxCollider2D), typeof(Animator), typeof(mudCollider)).GetComponent<Animator>().enabled = false;
            foreach (int x in new[] { -100, 0, 100 })
                Rect(t, "drops/" + x, x, 0, 40, 40, typeof(Image), typeof(BoxCollider2D), typeof(littlewaterCollider)).GetComponent<Image>().color = Color.clear;
            Rect(t, "brushMask", -300, 0, 100, 300, typeof(Image), typeof(BoxCollider2D), typeof(maskCollider));
            Rect(t, "mask", 0, 0);
            Host.Register("prefab/allcar/" + name, t.gameObject);
        }
        var bubble = new GameObject("bubble", typeof(RectTransform), typeof(Image), typeof(BoxCollider2D), typeof(bubbleC));
        ((RectTransform)bubble.transform).sizeDelta = new Vector2(40, 40);
        Host.Register("prefab/bubble", bubble);
        Host.Register("prefab/carsticker", new GameObject("carsticker", typeof(RectTransform), typeof(Image)));
    }

    /// <summary>The wash screen: car picker (two pages), step buttons (only water on), the shared tool with
    /// its water/spray/rag parts, the brush, the sticker tray, complete.</summary>
    static UI_cleancar WashScreen()
    {
        PixelScene();
        WashPrefabs();
        Transform canvas = Canvas;
        Ui<Image>(canvas, "bg");
        new GameObject("SliderDetect").AddComponent<SliderDetect>();
        UI_cleancar wash = canvas.gameObject.AddComponent<UI_cleancar>();

        wash.chooseCar = Rect(canvas, "chooseCar", 0, 0, 1920, 1080, typeof(BoxCollider2D));
        Rect(wash.chooseCar, "Content", 2000, 0, 1264, 600);
        foreach ((string car, float x) in new[] { ("ambulance", 0f), ("fireengine", 1264f) })
        {
            Button b = Rect(wash.chooseCar, "Content/" + car, x, 0, 1000, 600, typeof(Image), typeof(Button)).GetComponent<Button>();
            b.onClick.AddListener(() => wash.chooseCarBtnClick(b));
        }
        wash.mainTrans = Rect(canvas, "main", 0, 0);
        RectTransform choose = Rect(canvas, "chooseUI", 0, -300, 1920, 200);
        wash.chooseUI = choose;
        choose.anchorMin = choose.anchorMax = new Vector2(0.5f, 0);
        foreach (string step in new[] { "water", "bubble", "spray", "rag", "brush" })
        {
            Button b = Rect(choose, "allBtn/" + step, 0, 0, 100, 100, typeof(Button)).GetComponent<Button>();
            Action<Button> click = step == "water" ? wash.waterBtnClick : step == "bubble" ? wash.BubbleBtnClick
                : step == "spray" ? wash.sprayBtnClick : step == "rag" ? wash.ragBtnClick : wash.brushBtnClick;
            b.onClick.AddListener(() => click(b));
            b.enabled = step == "water";
            Ui<Image>(b.transform, "right").gameObject.SetActive(false);
        }
        Trigger(Rect(choose, "sticker/Content/star", -600, 0, 100, 100, typeof(Image), typeof(UGUIDrag), typeof(UGUIDragerCheck))).GetComponent<Image>().sprite = Blank();
        choose.Find("sticker").gameObject.SetActive(false);

        wash.targetTrans = Rect(canvas, "tool", 0, 0, 100, 100, typeof(Image), typeof(UGUIDrag));
        Trigger(Rect(wash.targetTrans, "water/blow", 0, -100, 60, 60));
        Trigger(Rect(wash.targetTrans, "spray", 0, 400, 150, 150));
        Ui<Particle2DSystem>(wash.targetTrans, "spray/WaterSpray").playOnAwake = false;
        Trigger(Rect(wash.targetTrans, "rag", 0, 0, 120, 120));
        foreach (Transform part in wash.targetTrans) part.gameObject.SetActive(false);
        wash.targetTrans.gameObject.SetActive(false);

        Trigger(Rect(canvas, "brush", 600, 0));
        Rect(canvas, "btn_complete", 0, 600, 100, 100, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => wash.completeBtnClick(null));
        return wash;
    }

    static Button Step(UI_cleancar wash, string step) => wash.chooseUI.Find("allBtn/" + step).GetComponent<Button>();
    internal static Vector2 At(float x, float y) => new Vector2(960 + x, 540 + y);

    /// <summary>Press, a frame at each point and one more, release, a frame.</summary>
    internal static void Drag(params Vector2[] points)
    {
        Host.Press(points[0]);
        foreach (Vector2 p in points) { Host.Move(p); Host.Frame(); }
        Host.Frame();
        Host.Release();
        Host.Frame();
    }

    [Fact]
    public void J26_CarWash()
    {
        UI_cleancar wash = WashScreen();
        Host.Run(2.1f);
        RectTransform content = (RectTransform)wash.chooseCar.Find("Content");

        // A swipe left on the picker turns one page; the click Unity sends at its end picks nothing.
        Host.DragUI(content.Find("ambulance").gameObject, At(300, 0), At(-100, 0));
        Host.Run(0.6f);
        Assert.Equal(-1264, content.anchoredPosition.x, 1);
        Assert.Equal(0, wash.mainTrans.childCount);
        // A tap picks the car of the page shown.
        Host.ClickButton(content.Find("fireengine").GetComponent<Button>());
        Host.Run(0.7f);
        Transform car = wash.mainTrans.Find("car");
        GameObject tool = wash.targetTrans.gameObject;
        Assert.False(car == null || wash.chooseCar.gameObject.activeSelf);

        // Foam before water is refused; water: a short hose stroke stamps the clean car but is not enough.
        Assert.False(Host.ClickButton(Step(wash, "bubble")));
        Host.ClickButton(Step(wash, "water"));
        DrawTexalpha draw = car.Find("water").GetComponent<DrawTexalpha>();
        Image splash = car.Find("splash").GetComponent<Image>();
        bool? splashed = null;
        tool.GetComponent<UGUIDrag>().OnEndDragAction += (d, e) => splashed ??= splash.color.a == 1 && splash.GetComponent<Animator>().enabled;
        Host.DragUI(tool, At(-160, 0), At(40, 0), 20);
        Assert.True(splashed);
        Assert.Equal(0, splash.color.a);
        Assert.Equal(Color.blue, ((Texture2D)draw.GetComponent<Image>().sprite.texture).GetPixel(160, 110));
        Assert.False(draw.GameSucceed() || Step(wash, "bubble").enabled);
        Host.DragUI(tool, At(-160, 0), At(140, 0), 600);
        Assert.False(tool.activeSelf);
        Assert.True(wash.chooseUI.Find("allBtn/water/right").gameObject.activeSelf);

        // Foam: about 40 bubbles are not enough, more than 80 are.
        Assert.True(Host.ClickButton(Step(wash, "bubble")));
        Host.DragUI(tool, At(-150, 0), At(150, 0), 240);
        Assert.False(Step(wash, "spray").enabled);
        Host.DragUI(tool, At(-150, 0), At(150, 0), 300);
        Assert.Equal(wash.bubbleNum, car.Find("bubble").childCount);
        Assert.True(wash.bubbleNum > 80 && Step(wash, "spray").enabled);

        // Spray (held 400 px under the pointer) bursts every bubble and shows the drops it passes.
        Host.ClickButton(Step(wash, "spray"));
        Host.DragUI(tool, At(-200, 0), At(-50, 0), 10);
        Assert.False(wash.bubbleNum < 5 || Step(wash, "rag").enabled);
        Host.DragUI(tool, At(-200, 0), At(200, 0), 20);
        Host.Run(0.6f);
        Assert.Equal(0, car.Find("mud").GetComponent<Image>().color.a, 2);
        Assert.False(car.Find("bubble").gameObject.activeSelf);
        Assert.Equal(3, wash.waterNum);

        // Rag: passing only two drops leaves the step open; wiping the last one passes it.
        Host.ClickButton(Step(wash, "rag"));
        Host.DragUI(tool, At(-100, 0), At(10, 0), 10);
        Assert.False(wash.waterNum != 1 || Step(wash, "brush").enabled);
        Host.DragUI(tool, At(-100, 0), At(150, 0), 10);
        Host.Run(0.6f);
        Assert.False(car.Find("water").gameObject.activeSelf || car.Find("drops/100").gameObject.activeSelf);

        // Brush: one pass over the mask is not enough, two finish the wash and bring the sticker tray.
        Host.ClickButton(Step(wash, "brush"));
        Host.Run(1.1f);
        Drag(At(163, 0), At(-300, 0));
        Host.Run(2.6f);
        Assert.Equal(1, car.Find("brushMask").GetComponent<maskCollider>().brushNum);
        Assert.True(wash.chooseUI.Find("allBtn").gameObject.activeSelf);
        Drag(At(-300, 0), At(40, 0), At(-300, 0));
        Host.Run(3f);
        Assert.False(wash.chooseUI.Find("allBtn").gameObject.activeSelf);
        Assert.True(wash.chooseUI.Find("sticker").gameObject.activeSelf);
        Assert.Equal(-69, ((RectTransform)wash.transform.Find("btn_complete")).anchoredPosition.y, 1);

        // Stickers: a drop beside the car makes none, a drop on the car sticks a copy under car/mask.
        GameObject star = wash.chooseUI.Find("sticker/Content/star").gameObject;
        Host.DragUI(star, star.transform.position, At(-500, 300));
        Assert.Equal(0, car.Find("mask").childCount);
        Host.DragUI(star, star.transform.position, At(100, 50));
        Transform stuck = car.Find("mask").GetChild(0);
        Assert.Equal(star.GetComponent<Image>().sprite, stuck.GetComponent<Image>().sprite);
        Assert.Equal(At(100, 50), (Vector2)stuck.position);
        Assert.Equal(LayerMask.NameToLayer("carSticker"), stuck.gameObject.layer);

        // Complete captures the car's rectangle and goes back to Start.
        Host.ClickButton(wash.transform.Find("btn_complete").GetComponent<Button>());
        Host.Frame();
        Assert.Equal((600, 300), (Singleton<GameData>.Instance.carTex.width, Singleton<GameData>.Instance.carTex.height));
        Assert.Equal("Start", Host.ActiveScene);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(585, 110, true, false)]  // 585 stamps of the 32 x 32 brush: 599,040 pixels, not yet
    [InlineData(586, 110, true, true)]   // 600,064 pixels: more than 600,000
    [InlineData(600, 400, true, false)]  // rows above the canvas are not stamped and not counted
    [InlineData(600, 110, false, false)] // transparent pixels of the clean image are not counted
    public void DrawTexalpha_SucceedsAfter600000StampedPixels(int stamps, float row, bool opaque, bool succeed)
    {
        PixelScene();
        DrawTexalpha draw = Water(Canvas, opaque ? Color.blue : Color.clear);
        draw.enabled = true;
        Host.Frame();
        var pic = new Texture2D(400, 200);
        for (int i = 0; i < stamps; i++) draw.Draw(new Vector2(200, row), pic);
        Assert.Equal(succeed, draw.GameSucceed());
        Assert.Equal(opaque && row < 200 ? Color.blue : Color.clear, pic.GetPixel(190, 100));
        Assert.Empty(Host.Exceptions);
    }
}
