/*
 * Drives the fire station scene through a simulated host. Station builds the scrolling map with
 * three snap zones, the locked room and two dinosaurs, and the builders below add lamps, things
 * and clothes under the same ThingContainer. Drag and Drop turn world positions into screen
 * pointer strokes, with one Host.Frame per step, so interactions go through the game's own input
 * handling. Tests then check map scrolling and flicks, tap objects, drop targets, dinosaur orders
 * and the phone, often restarting the "Start" scene to see what carries over. The fields map,
 * things, didi, gege and phone are filled by Station or PhoneStation, which must run before the
 * other helpers use them.
 */
using System.Collections.Generic;
using StoreAdapter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StationTests : GameTest
{
    const float Left = -80 / 9f;   // leftPosX: half the visible world width at 1920x1080
    const float Right = Left - 4;  // a 12500 px map canvas leaves 129 - 125 = 4 units of scroll
    /// <summary>
    /// Each space-separated entry is slot:part, and Dino builds it as
    /// "slots/&lt;slot&gt;/longgegezhengmian_&lt;part&gt;", so "firehat1:maozi" gives
    /// slots/firehat1/longgegezhengmian_maozi. A slot listed twice gets two children under one
    /// parent.
    /// </summary>
    const string Slots = "firehat1:maozi firehat1:firehat1 t_top:t_top t_top:t_top_1 t_z_shou2:t_z_shou2 t_z_shou2:t_z_shou2_2 " +
        "t_z_shou1_1:t_z_shou1_1 t_y_shou1_1:t_y_shou1_1 t_y_shou2_2:t_y_shou2_ t_y_shou2_2:t_y_shou2_2 bh_1:bh_1 bh_1:bh_1_0 " +
        "bh_2:bh_2 bh_2:bh_2_1 shose_2:shose_2 shose_2:shose_2_1 shose_1:shose_1 shose_1:shose_1_1";
    /// <summary>
    /// Screen point in pixels where the map tests press to scroll. At 108 px a unit (960 px over
    /// 80/9 units) it is about 2.2 units below the centre.
    /// </summary>
    static readonly Vector2 Empty = new Vector2(960, 300);
    /// <summary>
    /// The scrolling map; its x, read through X, is what the scroll tests assert, running from Left
    /// down to Right.
    /// </summary>
    ContainerControl map;
    ThingContainer things;
    Dinosaur didi, gege;
    GameObject phone;
    float X => map.transform.position.x;

    /// <summary>The station of the "Start" scene: the map (ContainerControl) at its left edge holding a ThingContainer with
    /// three 6-unit zones (BoxLayer "1".."3", "3" the kitchen; check points (1,2), (3,2), (5,2) from each zone's corner),
    /// the locked room "6" (IapLayer) with its IapContainer, didi and gege.</summary>
    void Station()
    {
        Scene();
        var world = new GameObject("MapCanvas").AddComponent<Canvas>();
        // At 0.01 scale the 12500 x 1080 px background below is 125 x 10.8 world units.
        world.transform.localScale = Vector3.one * 0.01f;
        map = new GameObject("map").AddComponent<ContainerControl>();
        map.transform.position = new Vector3(Left, 0, 0);
        map.IsSpriteContainer = true;
        map.canvas = Ui<RectTransform>(world.transform, "bg");
        ((RectTransform)map.canvas).sizeDelta = new Vector2(12500, 1080);
        things = new GameObject("things").AddComponent<ThingContainer>();
        things.transform.SetParent(map.transform);
        // The container is wired back to the map and the world canvas, and tempParent is itself,
        // so anything reparented there is still a child of the map and scrolls with it.
        things.cc = map;
        things.mainCanvas = world;
        things.tempParent = things.transform;
        // Zone colliders get their own child under things, so they move with the map.
        things.colliderContainer = new GameObject("colliders").transform;
        things.colliderContainer.SetParent(things.transform);
        for (int i = 0; i < 3; i++)
        {
            var zone = new GameObject((i + 1).ToString()) { layer = LayerMask.NameToLayer("BoxLayer") };
            // The zone stays inactive while its collider and PositionController are added, so
            // checkData is already set when Unity runs the controller's Awake and OnEnable on
            // SetActive(true) below.
            zone.SetActive(false);
            zone.transform.SetParent(things.colliderContainer);
            // Corners fall at x -8.9, -2.9 and 3.1 with y -5. With size 6x10 and offset (3,5),
            // each box covers x from its corner to corner+6 and y from -5 to 5. Check points are
            // relative to the corner, so zone 2's (3,2) is world (0.1,-3) and (5,2) is (2.1,-3):
            // the spots the drop tests expect.
            zone.transform.position = new Vector3(-8.9f + 6 * i, -5, 0);
            var box = zone.AddComponent<BoxCollider2D>();
            box.size = new Vector2(6, 10);
            box.offset = new Vector2(3, 5);
            var data = ScriptableObject.CreateInstance<ScribbleCheckData>();
            data.checkPoints.AddRange(new[] { new Vector2(1, 2), new Vector2(3, 2), new Vector2(5, 2) });
            zone.AddComponent<PositionController>().checkData = data;
            zone.SetActive(true);
        }
        // Room "6" sits at (6,3), inside zone 3's x range. Drops aimed at it leave a thing in its
        // current zone, as J9 and the rubbish test expect.
        Sprite("6", new Vector3(6, 3, 0), 2, 2, "IapLayer", things.transform);
        var iap = new GameObject("iap").AddComponent<IapContainer>();
        iap.transform.SetParent(map.transform);
        iap.canvas = Canvas;
        // didi and gege start in zone 1; J11 checks that didi is back at (-7,-1) after a fresh
        // start.
        didi = Dino("didi", new Vector3(-7, -1, 0));
        gege = Dino("gege", new Vector3(-4.5f, -1, 0));
    }

    /// <summary>A dinosaur: armature, animator, drag, the outfit slots and the hidden order bubble above its head.</summary>
    Dinosaur Dino(string name, Vector3 at)
    {
        // DragThingLayer and a 1.5x2.5 box let a press pick the dinosaur up.
        var go = new GameObject(name) { layer = LayerMask.NameToLayer("DragThingLayer") };
        go.transform.SetParent(things.transform);
        go.transform.position = at;
        go.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2.5f);
        go.AddComponent<Animator>();
        go.AddComponent<Bones2D.Armature>();
        go.AddComponent<SpriteDrag>();
        // Builds one transform per Slots entry; Fire later reads the firehat1 child.
        foreach (string slot in Slots.Split(' '))
            Ui<Transform>(go.transform, "slots/" + slot.Replace(":", "/longgegezhengmian_"));
        // The order bubble sits 2 units above the dinosaur on TouchThingLayer with a
        // DoEventSprite, so a tap reaches it; J11 taps it to start a food game.
        Sprite("order", at + Vector3.up * 2, 1, 1, "TouchThingLayer", go.transform).AddComponent<DoEventSprite>();
        // Dinosaur is added last, so its Animator, Armature, SpriteDrag and slot children already
        // exist when its Awake runs.
        return go.AddComponent<Dinosaur>();
    }

    /// <summary>
    /// A thing with a blank sprite and a PolygonCollider2D, placed under things at (x, y, 0).
    /// Hooks, bins and other targets pass a different layer name.
    /// </summary>
    GameObject Thing(string name, float x, float y, string layer = "DragThingLayer")
    {
        var go = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
        go.transform.SetParent(things.transform);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<SpriteRenderer>().sprite = Blank();
        go.AddComponent<PolygonCollider2D>();
        return go;
    }

    /// <summary>The fire outfit hanging on hook gou1.</summary>
    GameObject Cloth(float x, float y)
    {
        var cloth = Thing("fireyifu", x, y);
        cloth.AddComponent<SpriteDrag>();
        // ClothScrip gets the collider of a separate GouLayer hook at the same spot. J10 expects
        // that collider to be enabled again once the cloth leaves it.
        cloth.AddComponent<ClothScrip>().gouCollider = Thing("gou1", x, y, "GouLayer").GetComponent<Collider2D>();
        return cloth;
    }

    GameObject Lamp()
    {
        // Lamp at (-8,3) on TouchThingLayer. ChangeTetureSprite holds the blank sprite it swaps
        // in; a second tap swaps back.
        var lamp = Sprite("dorm_deng", new Vector3(-8, 3, 0), 1, 1, "TouchThingLayer", things.transform);
        lamp.AddComponent<ChangeTetureSprite>().newTexture = Blank();
        return lamp;
    }

    /// <summary>
    /// Presses at from and runs a frame. It then moves to `to` in steps equal slices, with a frame
    /// after each, and finally releases. With fling, the last slice is a SetMouse with the button
    /// up, so the release comes while the pointer is still moving and no separate Release frame
    /// follows.
    /// </summary>
    static void Drag(Vector2 from, Vector2 to, int steps = 4, bool fling = false)
    {
        Host.Press(from);
        Host.Frame();
        for (int i = 1; i <= steps; i++)
        {
            // i / steps runs from 1/steps to 1, so the last point is exactly `to`; with steps = 1
            // it jumps there in one move.
            Vector2 p = Vector2.Lerp(from, to, i / (float)steps);
            if (fling && i == steps) Host.SetMouse(p, false); else Host.Move(p);
            Host.Frame();
        }
        if (!fling) { Host.Release(); Host.Frame(); }
    }

    /// <summary>
    /// Presses on the item where it currently stands and drags to the screen position of `to`.
    /// </summary>
    static void Drop(GameObject item, Vector3 to, int steps = 4) => Drag(ScreenOf(item.transform.position), ScreenOf(to), steps);
    static void Drop(Component item, Vector3 to, int steps = 4) => Drop(item.gameObject, to, steps);

    /// <summary>
    /// True when the firehat1 slot's longgegezhengmian_firehat1 child is active; the tests use it
    /// to tell whether the fire outfit is worn.
    /// </summary>
    static bool Fire(Dinosaur d) => d.transform.Find("slots/firehat1/longgegezhengmian_firehat1").gameObject.activeSelf;

    /// <summary>
    /// Reads layer 0's current state only, not a state it is transitioning to.
    /// </summary>
    static bool Is(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    /// <summary>
    /// Compares x and y to two decimals and ignores z.
    /// </summary>
    static void At(float x, float y, Component c)
    {
        Assert.Equal(x, c.transform.position.x, 2);
        Assert.Equal(y, c.transform.position.y, 2);
    }

    [Fact]
    public void J7_StationMap()
    {
        ShopTests.Pages();
        // Registering Station as the "Start" scene lets StartScene rebuild it, which the end of
        // the test uses to check that the scroll carries over.
        Host.Scenes["Start"] = Station;
        Host.StartScene("Start");
        var lamp = Lamp().GetComponent<SpriteRenderer>();
        // off is the lamp's starting sprite; on is the blank sprite it changes to.
        Sprite off = lamp.sprite, on = lamp.GetComponent<ChangeTetureSprite>().newTexture;
        Ui<Image>(Canvas, "banner").rectTransform.sizeDelta = new Vector2(400, 200); // UI at the screen centre
        Host.Frame();
        Assert.Equal(Left, X, 4);

        Drag(Empty, Empty + new Vector2(200, 0));      // at the left edge already
        Assert.Equal(Left, X, 4);
        Drag(Empty, Empty - new Vector2(200, 0));      // half the pointer delta, 100 px a unit
        Assert.Equal(Left - 1, X, 3);
        Drag(new Vector2(960, 540), new Vector2(560, 540)); // pressed on the UI: no scroll
        Assert.Equal(Left - 1, X, 3);
        Drag(Empty, Empty - new Vector2(90, 0), 3, true);   // flicked: goes on, slows, stops
        var steps = new List<float>();
        // steps holds how far X moved left in each frame. The asserts need it to shrink, still be
        // moving at frame 8 and be zero by frame 30, with the map stopping between 0.1 short of
        // Right and 2.5 units in.
        for (int i = 0; i < 30; i++) { float x = X; Host.Frame(); steps.Add(x - X); }
        Assert.True(steps[0] > steps[8] && steps[8] > 0);
        Assert.Equal(0, steps[29]);
        Assert.InRange(X, Right + 0.1f, Left - 2.5f);
        Drag(Empty, Empty - new Vector2(160, 0), 4, true);  // a faster flick stops at the far edge
        // Half a second is enough for the map to come to rest at Right.
        Host.Run(0.5f);
        Assert.Equal(Right, X, 4);
        // 1000 px would be 5 units, more than the 4 available, so the map clamps at Left.
        Drag(Empty, Empty + new Vector2(1000, 0));
        Assert.Equal(Left, X, 4);

        // Tapping the lamp changes it and tapping 1.5 units below it does not; a second tap on it
        // restores off.
        Host.TapWorld(lamp.transform.position);
        Assert.Same(on, lamp.sprite);
        Host.TapWorld(lamp.transform.position + Vector3.down * 1.5f); // beside it
        Assert.Same(on, lamp.sprite);
        Host.TapWorld(lamp.transform.position);
        Assert.Same(off, lamp.sprite);
        Host.TapWorld(new Vector3(6, 3, 0));            // the locked room opens its shop
        Assert.NotNull(Canvas.Find("shop").GetComponent<UI_shopsingle>());

        // A 300 px drag is 1.5 units, the offset asserted after the restart.
        Drag(Empty, Empty - new Vector2(300, 0));
        Host.StartScene("Start");                        // the next visit starts where this one ended
        Host.Frame();
        Assert.Equal(Left - 1.5f, X, 3);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(4, true)]
    [InlineData(5, false)]
    public void TapTurnsIntoScrollFromFivePixels(int px, bool toggled)
    {
        Station();
        var lamp = Lamp().GetComponent<SpriteRenderer>();
        Sprite off = lamp.sprite;
        Host.Frame();
        // At 108 px a unit around the centre (960,540), world (-8,3) is screen (960-864, 540+324)
        // = (96,864).
        Vector2 p = new Vector2(96, 864); // the lamp at (-8, 3)
        // One move of px pixels, then release. At 4 px it stays a tap and toggles the lamp; at 5
        // px it becomes a scroll of 5 * 0.005 = 0.025 units and leaves the lamp alone.
        Drag(p, p - new Vector2(px, 0), 1);
        Assert.Equal(toggled, lamp.sprite != off);
        Assert.Equal(toggled ? Left : Left - px * 0.005f, X, 4);
    }

    [Fact]
    public void J8_TouchObjects()
    {
        // A UI_message prefab with main and txt children is registered so the computer's message
        // has something to instantiate.
        var message = new GameObject("UI_message", typeof(RectTransform));
        Ui<Image>(message.transform, "main");
        Ui<Text>(message.transform, "txt");
        message.AddComponent<UI_message>();
        Host.Register("UIPrefab/UI_message", message);
        Station();
        // Touch objects stand in a row at y = 3 on TouchThingLayer.
        GameObject Touch(string name, float x) => Sprite(name, new Vector3(x, 3, 0), 1, 1, "TouchThingLayer", things.transform);
        GameObject Child(GameObject parent, string name)
        {
            var c = new GameObject(name);
            c.transform.SetParent(parent.transform, false);
            return c;
        }
        var tv = Touch("dorm_tv", -8);
        var screen = Child(tv, "tv_on");
        tv.AddComponent<ActiveableSprite>().childGo = screen;
        GameObject computer = Touch("computer", -6), washer = Touch("dorm_xiyiji", -4), toilet = Touch("matong", -2),
            speaker = Touch("guangbo", 2), piano = Touch("gangqing", 4);
        foreach (var go in new[] { computer, washer, toilet, speaker, piano }) go.AddComponent<DoEventSprite>();
        // The washer child starts named "stop". The first tap should rename it "start" and play
        // "xiyiji"; the second brings back "stop" and "none".
        var drum = Child(washer, "stop").AddComponent<Animator>();
        var bowl = Child(toilet, "matong1").AddComponent<SpriteRenderer>();
        var lid = Child(toilet, "matong2").AddComponent<SpriteRenderer>();
        // The toilet starts with the bowl shown and the lid hidden; one tap swaps them.
        lid.enabled = false;
        var music = Child(speaker, "music");
        Host.Frame();
        void Tap(GameObject go) => Host.TapWorld(go.transform.position);

        Assert.False(screen.activeSelf);
        Tap(tv);
        Assert.True(screen.activeSelf);
        Tap(tv);
        Assert.False(screen.activeSelf);
        // Seven taps cycle through six tips, showing tip (n-1)%6+1, so the seventh shows tip 1
        // again. Each message is closed and a frame is run so the next Find sees the new one.
        for (int n = 1; n <= 7; n++)
        {
            Tap(computer);
            Transform shown = Canvas.Find("message");
            Assert.Equal("Fire safety tip " + ((n - 1) % 6 + 1), shown.Find("txt").GetComponent<Text>().text);
            shown.GetComponent<UI_message>().QuitBtnClick(null);
            Host.Frame();
        }
        Host.TapWorld(computer.transform.position + Vector3.down * 1.5f); // beside it
        Assert.Null(Canvas.Find("message"));
        Tap(washer);
        Assert.True(drum.name == "start" && Is(drum, "xiyiji"));
        Tap(washer);
        Assert.True(drum.name == "stop" && Is(drum, "none"));
        Tap(toilet);
        Assert.True(!bowl.enabled && lid.enabled);
        Tap(speaker);
        // The music child starts active, so the first speaker tap turns it off.
        Assert.False(music.activeSelf);
        Tap(speaker);
        Assert.True(music.activeSelf);
        // The missing sound is only logged as a warning, so Host.Exceptions stays empty.
        Assert.Contains("Warning: Sound not found: Sound/Effect/loudspeaker", Host.Log);
        Tap(piano);
        Assert.Equal("painogame", Host.ActiveScene);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void J9_DraggingInStation()
    {
        Station();
        var quilt = Sprite("dorm_beizi", new Vector3(-2, 3, 0), 1, 1, "DragThingLayer", things.transform);
        var sr = quilt.GetComponent<SpriteRenderer>();
        sr.sortingOrder = 5;
        quilt.AddComponent<SpriteDrag>();
        Host.Frame();

        // Holding the quilt for 0.3 s lifts it to scale 1.2 and sorting order 20.
        Host.Press(ScreenOf(quilt.transform.position));
        Host.Run(0.3f);
        Assert.Equal(1.2f, quilt.transform.localScale.x, 3);
        Assert.Equal(20, sr.sortingOrder);
        Host.Move(ScreenOf(new Vector3(0.6f, -2.6f, 0)));   // in zone 2 nearest its point (3, 2)
        Host.Frame();
        // On release the quilt snaps to (0.1,-3), zone 2's point (3,2), and returns to scale 1 and
        // sorting order 5. The map must not have scrolled.
        Host.Release();
        Host.Run(0.3f);
        At(0.1f, -3, quilt.transform);
        Assert.Equal(1, quilt.transform.localScale.x, 3);
        Assert.Equal(5, sr.sortingOrder);
        Assert.Equal(Left, X, 4);
        Drop(quilt, new Vector3(6, 3, 0), 1);              // over the locked room: zone 2 is kept
        Host.Run(0.3f);
        // (2.1,-3) is zone 2's point (5,2), the one nearest (6,3).
        At(2.1f, -3, quilt.transform);

        Host.Press(ScreenOf(quilt.transform.position));    // held at the right edge: the map scrolls
        Host.Frame();
        Host.Move(ScreenOf(new Vector3(8.5f, -3, 0)));
        // Holding at x 8.5 for 0.1 s scrolls the map 1.2 units; another second reaches Right and
        // holds it there.
        Host.Run(0.1f);
        Assert.Equal(Left - 1.2f, X, 3);
        Host.Run(1);
        Assert.Equal(Right, X, 4);
        Host.Move(ScreenOf(new Vector3(-8.5f, -3, 0)));    // and back at the left edge
        Host.Run(1);
        Assert.Equal(Left, X, 4);
        Host.Release();
        Host.Run(0.3f);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void J10_DropTargets()
    {
        Station();
        var watered = Blank();
        // The flower is expected to show this sprite once it has been watered.
        Host.Register("FireStation/gearlockers/room_hua_1_1", watered);
        Singleton<GameData>.Instance.hamburgTex = new Texture2D(100, 100);
        var rubbish = Thing("zhixiang", -8, 4);
        var bin = Thing("dustbin", -6, 4, "Default");
        bin.AddComponent<Dustbin>().tc = things;
        var can = Thing("shuihu", -8, 2);
        var water = new GameObject("water").AddComponent<Particle2DSystem>();
        // The water does not start by itself; the can is expected to start it when dropped on the
        // flower.
        water.playOnAwake = false;
        water.transform.SetParent(can.transform);
        var flower = Thing("hua_shui", -4, 2, "Default");
        flower.AddComponent<Flower>().thc = things;
        // The 4x2 bed at (0,-3.5) lies inside zone 2.
        var bed = Sprite("bed", new Vector3(0, -3.5f, 0), 4, 2, null, things.transform);
        bed.AddComponent<Bed>().tc = things;
        var mill = Sprite("treadmill", new Vector3(0, 2.5f, 0), 3, 3, null, things.transform);
        var machine = mill.AddComponent<Machine>();
        machine.tc = things;
        machine.button = Thing("button", 0, 2.5f, "Default").GetComponent<SpriteRenderer>();
        machine.machine = Thing("belt", 0, 2.5f, "Default").AddComponent<Animator>();
        gege.machine = machine;
        var cloth = Cloth(7, -4);
        var hook = Thing("gou2", 4.5f, 0, "GouLayer").GetComponent<Collider2D>();
        GameObject yaling = Thing("yaling", 4, -4), juzhong = Thing("juzhong", 5, -4);
        var food = Sprite("eatTemp", new Vector3(2, 0, 0), 1, 1, "DragThingLayer", things.transform);
        // The food starts with its sprite hidden and its box collider off.
        food.GetComponent<SpriteRenderer>().enabled = false;
        food.GetComponent<BoxCollider2D>().enabled = false;
        foreach (var go in new[] { rubbish, can, yaling, juzhong, food }) go.AddComponent<SpriteDrag>();
        food.AddComponent<Food>();
        Host.Frame();

        Drop(rubbish, bin.transform.position);
        // 0.6 s lets the bin remove the rubbish; Unity's overloaded == reports a destroyed object
        // as null.
        Host.Run(0.6f);
        Assert.True(rubbish == null);
        Drop(can, flower.transform.position);
        // About 1.2 s in, the water plays and the can cannot be dragged. By 2.6 s the water has
        // stopped, the can drags again and the flower has changed.
        Host.Run(1.2f);
        Assert.True(water.isPlaying && !can.GetComponent<SpriteDrag>().enabled);
        Host.Run(1.4f);
        Assert.True(!water.isPlaying && can.GetComponent<SpriteDrag>().enabled);
        Assert.Same(watered, flower.GetComponent<SpriteRenderer>().sprite);

        Drop(didi, bed.transform.position);
        Assert.True(didi.IsSleep && Is(didi, "sheep"));
        Assert.Equal(9, didi.GetComponent<Bones2D.Armature>().sortingOrder);
        Drop(gege, bed.transform.position);                // the bed is taken
        Host.Run(0.3f);
        Assert.False(gege.IsSleep);
        // Refused by the bed, gege snaps to (0.1,-3), zone 2's point nearest the bed.
        At(0.1f, -3, gege);
        Drop(gege, mill.transform.position);
        Assert.True(gege.IsOnMachine && Is(gege, "run") && Is(machine.machine, "machine"));
        // Taking gege off the treadmill ends IsOnMachine and sets the belt's state to "stop".
        Drop(gege, new Vector3(-5, -1, 0));
        Host.Run(0.3f);
        Assert.True(!gege.IsOnMachine && Is(machine.machine, "stop"));

        Drop(cloth, gege.transform.position);
        Host.Run(0.3f);
        // Dropped on gege, the cloth turns on her firehat1 slot and is renamed putongyifu, and the
        // first hook's collider is enabled again.
        Assert.True(Fire(gege) && cloth.name == "putongyifu");
        Assert.True(cloth.GetComponent<ClothScrip>().gouCollider.enabled);
        // Hanging the cloth on gou2 puts it at a fixed local position and disables that hook's
        // collider.
        Drop(cloth, hook.transform.position);
        Assert.Equal(new Vector3(3.66f, 0.21f, 0), cloth.transform.localPosition);
        Assert.False(hook.enabled);

        // yaling is hidden while gege practises. While she is busy, juzhong stays out. After 2 s
        // yaling is back and gege waits.
        Drop(yaling, gege.transform.position);
        Assert.True(!yaling.activeSelf && gege.IsPractise && Is(gege, "yaling"));
        Drop(juzhong, gege.transform.position);            // busy: the second weight goes back
        Assert.True(juzhong.activeSelf && Is(gege, "yaling"));
        Host.Run(2);
        Assert.True(yaling.activeSelf && !gege.IsPractise && Is(gege, "wait"));

        Host.Run(0.3f);
        // Eating plays "eat" for about a second, keeps the food renderer off and does not take off
        // the fire outfit.
        Drop(food, gege.transform.position);
        Assert.True(Is(gege, "eat") && !food.GetComponent<SpriteRenderer>().enabled && Fire(gege));
        Host.Run(1.1f);
        Assert.True(Is(gege, "wait"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void J11_Dinosaurs()
    {
        // The lambda runs on every StartScene, so both eatTemp objects are built again on each
        // visit.
        Host.Scenes["Start"] = () =>
        {
            Station();
            var food = new GameObject("eatTemp");                // drag before food, as a prefab may hold them
            food.AddComponent<SpriteDrag>();
            food.AddComponent<Food>();
            new GameObject("eatTemp").AddComponent<Food>().gameObject.AddComponent<SpriteDrag>();
        };
        Host.StartScene("Start");
        // The cloth is dressed on didi, then didi is moved to (-1,1); spot saves the local
        // position reached after snapping.
        var cloth = Cloth(-2, 3);
        Host.Frame();
        Drop(cloth, didi.transform.position);
        Drop(didi, new Vector3(-1, 1, 0));
        Host.Run(0.3f);
        Vector3 spot = didi.transform.localPosition;
        Drop(gege, new Vector3(6, -2, 0));                 // into the kitchen
        // In the kitchen, gege's bubble is still hidden at 9.5 s and shown by 10.5 s, while didi's
        // never appears.
        Host.Run(9.5f);
        Transform order = gege.transform.Find("order");
        Assert.False(order.gameObject.activeSelf);
        Host.Run(1);
        Assert.True(order.gameObject.activeSelf);
        Assert.False(didi.transform.Find("order").gameObject.activeSelf);
        Host.TapWorld(order.position);
        // OrderType indexes the three food games; tapping the bubble loads the matching scene.
        Assert.Equal(new[] { "juicegame", "hamburggame", "sandwichgame" }[gege.OrderType], Host.ActiveScene);

        Host.StartScene("Start");                          // back from the food game
        Host.Frame();
        // Back from the game, didi keeps the outfit and spot, and gege, who never wore it, has
        // none.
        Assert.True(Fire(didi) && !Fire(gege));
        Assert.Equal(spot, didi.transform.localPosition);
        Host.StartScene("main");                           // home, whose game button starts afresh
        // IsHomeCome is set before returning, so the station starts over: outfit off, didi at its
        // start and the map at Left.
        Singleton<GameData>.Instance.IsHomeCome = true;
        Host.StartScene("Start");
        Host.Frame();
        Assert.False(Fire(didi));
        At(-7, -1, didi);
        Assert.Equal(Left, X, 4);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LeavingTheKitchenCancelsTheOrder()
    {
        Station();
        Host.Frame();
        Drop(gege, new Vector3(6, -2, 0));
        Host.Run(10.5f);
        Transform order = gege.transform.Find("order");
        Assert.True(order.gameObject.activeSelf);
        // Leaving the kitchen hides the bubble at once. Back in, 9 s is again too short, so the
        // wait starts over.
        Drop(gege, new Vector3(-5, -1, 0));
        Assert.False(order.gameObject.activeSelf);
        Drop(gege, new Vector3(6, -2, 0));
        Host.Run(9);
        Assert.False(order.gameObject.activeSelf);
    }

    [Fact]
    public void LeavingTheBedWakesTheDino()
    {
        Station();
        Sprite("bed", new Vector3(0, -3.5f, 0), 4, 2, null, things.transform).AddComponent<Bed>().tc = things;
        Host.Frame();
        Drop(didi, new Vector3(0, -3.5f, 0));
        Assert.True(didi.IsSleep);
        Drop(didi, new Vector3(-5, -1, 0));
        Assert.False(didi.IsSleep);
        // Leaving the bed clears any tilt and sets the armature's sorting order to 12.
        Assert.Equal(0, didi.transform.eulerAngles.z, 3);
        Assert.Equal(12, didi.GetComponent<Bones2D.Armature>().sortingOrder);
    }

    [Fact]
    public void RubbishOnABinInALockedRoomGoesBack()
    {
        Station();
        var rubbish = Thing("zhixiang", 0, 0);
        rubbish.AddComponent<SpriteDrag>();
        Thing("dustbin", 6, 3, "Default").AddComponent<Dustbin>().tc = things;
        Host.Frame();
        // The bin at (6,3) is inside the locked room, so the rubbish is not taken. It stays
        // draggable and snaps to (2.1,-3) in zone 2.
        Drop(rubbish, new Vector3(6, 3, 0), 1);
        Host.Run(0.6f);
        Assert.True(rubbish != null && rubbish.GetComponent<SpriteDrag>().enabled);
        At(2.1f, -3, rubbish.transform);
    }

    /// <summary>The phone just right of the screen, its fire button hidden and dead until Phone.Start decides.</summary>
    void PhoneStation()
    {
        Station();
        // At x = 10 the phone is past the visible edge at 80/9; a 400 px scroll (2 units) brings
        // it on screen at x 8.
        phone = Sprite("phone", new Vector3(10, 3, 0), 1, 1, null, things.transform);
        phone.AddComponent<Animator>();
        var btn = Sprite("fire_btn", new Vector3(10, 1.5f, 0), 1, 1, "TouchThingLayer", phone.transform);
        btn.AddComponent<DoEventSprite>().enabled = false;
        btn.SetActive(false);
        phone.AddComponent<Phone>();
    }

    [Fact]
    public void J12_Phone()
    {
        StoreSDK.SetSwitch("showMarket", true);             // market on, not rated: the button stays dead
        Host.Scenes["Start"] = PhoneStation;
        Host.StartScene("Start");
        Transform btn = phone.transform.Find("fire_btn");
        Host.Run(2);
        Assert.False(btn.gameObject.activeSelf);             // off screen: silent
        // Once scrolled into view, the phone rings within 1.1 s, shows its button and plays its
        // "phone" state.
        Drag(Empty, Empty - new Vector2(400, 0));
        Host.Run(1.1f);
        Assert.True(btn.gameObject.activeSelf && Is(phone.transform, "phone"));
        Assert.Contains("Warning: Sound not found: Sound/Effect/phone", Host.Log);
        Host.TapWorld(btn.position);
        Assert.Equal("Start", Host.ActiveScene);
        // Scrolled back off screen, the button stays up until between 4.5 and 5.1 s later, then
        // the phone returns to "none".
        Drag(Empty, Empty + new Vector2(400, 0));
        Host.Run(4.5f);
        Assert.True(btn.gameObject.activeSelf);
        Host.Run(0.6f);
        Assert.True(!btn.gameObject.activeSelf && Is(phone.transform, "none"));

        // With market off, restarting the scene and ringing again lets the tap open firetruckgame.
        StoreSDK.SetSwitch("showMarket", false);
        Host.StartScene("Start");
        btn = phone.transform.Find("fire_btn");
        Host.Frame();
        Drag(Empty, Empty - new Vector2(400, 0));
        Host.Run(1.1f);
        Host.TapWorld(btn.position);
        Assert.Equal("firetruckgame", Host.ActiveScene);
        Assert.Empty(Host.Exceptions);
    }
}
