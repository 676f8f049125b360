/*
 * Tests for the vehicle mini-games: the airtanker, boat and helicopter side-scrolling rescues, the
 * firetruck lane race and the piano eggs. The helpers build each level by hand: Level makes the
 * car and the level markers, Part and Trigger make paths and trigger sprites, and ChooseUI makes
 * the tool banner. The game component's fields are then wired the way a scene would wire them.
 * Input goes through Host: Drive holds the pointer to scroll, Pick plays the tool choice, and Race
 * steers the car lane by lane toward or around road blocks. Every test ends with Clean, which
 * checks for no caught exceptions and no error log lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class VehicleGamesTests : GameTest
{
    [Fact]
    public void J22_Airtanker()
    {
        Transform level = Level("gameCollider", out Transform car);
        // The car's trigger child carries the airtanker collider component.
        car.Find("gameCollider").gameObject.AddComponent<airtankerCollider>();
        Part(car, "wheel");
        Part(car, "door", false);
        Transform road = new GameObject("road").transform;
        Part(road, "firework", false);
        Button next = Ui<Button>(Canvas, "NextBtn");
        next.gameObject.SetActive(false);
        var game = level.gameObject.AddComponent<airtankergameC>();
        game.carTrans = car; game.roadTrans = road; game.NextBtnTrans = next.transform; game.camTrans = Camera.main.transform;
        next.onClick.AddListener(() => game.NextBtnClick(next));
        // Indexed by stop - 1, so the fires at each stop call that stop's handler.
        var clicks = new UnityAction<SpriteTouch>[] { game.Fire1BtnClick, game.Fire2BtnClick, game.Fire3BtnClick };
        for (int stop = 1; stop <= 3; stop++)
        {
            // Stop triggers sit at x 10, 20 and 30. Each stop's three fires sit at x 10*stop + 2,
            // + 4 and + 6 (for stop 2: 22, 24 and 26) under road/fire{stop}, which Part reuses
            // after the first call.
            Trigger("collider" + stop, road, 10 * stop, -1);
            for (int i = 0; i < 3; i++)
            {
                var touch = Sprite("fire", new Vector3(10 * stop + 2 + 2 * i, 2, 0), 1, 1, null, Part(road, "fire" + stop)).AddComponent<SpriteTouch>();
                // The touches start disabled.
                touch.enabled = false;
                touch.onTouch.AddListener(clicks[stop - 1]);
            }
        }

        Host.Frame();
        Host.Run(1.1f);
        // Pressing at screen x 100, on the left, for 20 frames shows the car cannot scroll past
        // the left edge.
        Drive(() => false, 20, 100);
        Assert.Equal(-0.44f, car.position.x, 1);     // held left: the camera stays at its left limit
        for (int stop = 1; stop <= 3; stop++)
        {
            // Scrolls right until the door shows, which marks the car stopping at the next fire
            // group.
            Drive(() => car.Find("door").gameObject.activeSelf);
            Assert.False(car.Find("wheel").gameObject.activeSelf);
            Transform[] fires = road.Find("fire" + stop).Cast<Transform>().ToArray();
            // Two of the three fires leave the door up; the third clears it and brings the wheel
            // back.
            Host.TapWorld(fires[0].position);
            Host.TapWorld(fires[0].position);    // a second tap while it shrinks does not count
            Host.TapWorld(fires[1].position);
            Host.Run(1.1f);
            Assert.True(car.Find("door").gameObject.activeSelf);
            Host.TapWorld(fires[2].position);
            Host.Run(1.1f);
            Assert.All(fires, f => Assert.False(f.gameObject.activeSelf));
            Assert.False(car.Find("door").gameObject.activeSelf);
            Assert.True(car.Find("wheel").gameObject.activeSelf);
            // Only the last stop shows the firework and the Next button.
            Assert.Equal(stop == 3, road.Find("firework").gameObject.activeSelf);
            Assert.Equal(stop == 3, next.gameObject.activeSelf);
        }
        Assert.Equal("airtanker", Singleton<GameData>.Instance.currentCar);
        // Next leads to the "cleancar" scene.
        Host.ClickButton(next);
        Host.Frame();
        Assert.Equal("cleancar", Host.ActiveScene);
        Clean();
    }

    [Fact]
    public void J23_Boat()
    {
        Transform level = Level("boatcollider", out Transform car);
        car.Find("boatcollider").gameObject.AddComponent<boatCollider>();
        Part(car, "water", false);
        // The banner starts at y -8, below the screen, and rises to -3.9 when the choice comes up.
        Transform ui = ChooseUI(out Transform banner, out SpriteRenderer wrong);
        Transform people = new GameObject("people").transform;
        foreach (string p in new[] { "boy1", "boy2", "girl" })
            Part(people, p, false).gameObject.AddComponent<Animator>().gameObject.AddComponent<Bones2D.Armature>();
        Part(people, "lifebuoy1", false);
        Part(people, "lifebuoy2", false);
        Part(people, "water_shadow");
        Transform road = new GameObject("road").transform;
        // The wood at x 4, the four-part bridge at x 7 and the game trigger at x 10 all lie on the
        // road.
        GameObject wood = Trigger("wood", road, 4, -1);
        Transform bridge = Trigger("bridge2", road, 7, -1).transform;
        for (int i = 0; i < 4; i++) Part(bridge, "part" + i);
        Trigger("gameCollider", road, 10, -1);
        Part(road, "cruise/smog");
        Transform fire = Part(road, "cruise/fire", false);
        // Six fires at x 25 to 35, under a hidden cruise/fire parent.
        for (int i = 0; i < 6; i++)
            Sprite("fire", new Vector3(25 + 2 * i, 2, 0), 1, 1, null, fire).AddComponent<SpriteTouch>().enabled = false;
        var choose = ui.gameObject.AddComponent<boatgameUI>();
        choose.banner = banner; choose.wrong = wrong;
        var game = level.gameObject.AddComponent<boatgameC>();
        game.carTrans = car; game.chooseUI = ui; game.PeopleTrans = people; game.roadTrans = road; game.camTrans = Camera.main.transform;
        choose.game = game;
        // true includes the inactive fires, so every touch gets the handler.
        foreach (SpriteTouch st in fire.GetComponentsInChildren<SpriteTouch>(true)) st.onTouch.AddListener(game.FireBtnClick);
        Button next = ui.Find("NextBtn").GetComponent<Button>();
        next.onClick.AddListener(() => choose.NextBtnClick(next));

        Host.Frame();
        Host.Run(1.1f);
        // Drives until the banner starts to rise; after 0.6 s it has settled at -3.9.
        Drive(() => banner.position.y > -8);
        Host.Run(0.6f);
        Assert.Equal(-3.9f, banner.position.y, 2);
        float camX = Camera.main.transform.position.x;
        // Pressing right for 20 frames leaves the camera where it was.
        Drive(() => false, 20);
        Assert.Equal(camX, Camera.main.transform.position.x);    // no scrolling while choosing
        Pick(banner, wrong);
        Host.Run(1.1f);
        // Single asserts that exactly one rescued person is active, and that person is playing
        // "happy".
        Transform person = people.Cast<Transform>().Single(p => p.GetComponent<Animator>() && p.gameObject.activeSelf);
        Assert.True(person.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("happy"));
        Assert.True(people.Find("lifebuoy1").gameObject.activeSelf && people.Find("lifebuoy2").gameObject.activeSelf);
        Assert.False(people.Find("water_shadow").gameObject.activeSelf);
        // After 3 s the people are gone and the camera sits at 31.11, which is RightPos 40 minus
        // 8.89.
        Host.Run(3f);
        Assert.False(people.gameObject.activeSelf);
        Assert.Equal(31.11f, Camera.main.transform.position.x, 1);
        Assert.True(fire.gameObject.activeSelf);
        Assert.False(road.Find("cruise/smog").gameObject.activeSelf);
        Assert.True(car.Find("water").gameObject.activeSelf);
        Transform[] fires = fire.Cast<Transform>().ToArray();
        // Five of the six fires leave Next hidden; the sixth finishes the level.
        foreach (Transform f in fires.Take(5)) Host.TapWorld(f.position);
        Host.Run(1.1f);
        Assert.False(next.gameObject.activeSelf);
        Host.TapWorld(fires[5].position);
        Host.Run(1.1f);
        Assert.All(fires, f => Assert.False(f.gameObject.activeSelf));
        Assert.True(level.Find("firework").gameObject.activeSelf);
        Assert.True(next.gameObject.activeSelf);
        Assert.False(car.Find("water").gameObject.activeSelf);
        Assert.False(wood.activeSelf);
        // All four bridge parts end at y 7.7.
        Assert.All(bridge.Cast<Transform>(), p => Assert.Equal(7.7f, p.position.y, 2));
        Assert.Equal("boat", Singleton<GameData>.Instance.currentCar);
        Host.ClickButton(next);
        Host.Frame();
        Assert.Equal("cleancar", Host.ActiveScene);
        Clean();
    }

    [Fact]
    public void J24_Helicopter()
    {
        Transform level = Level("collider", out Transform car);
        car.Find("collider").gameObject.AddComponent<gameCollider>();
        Part(car, "door").gameObject.AddComponent<SpriteRenderer>();
        Transform lifted = Part(car, "ladder/people");
        lifted.gameObject.AddComponent<SpriteRenderer>();
        Part(car, "ladder", false);
        Part(car, "waterbag1", false);
        Transform ui = ChooseUI(out Transform banner, out SpriteRenderer wrong);
        Transform people = new GameObject("people").transform;
        foreach (string p in new[] { "boy1", "boy2", "girl" }) Part(people, p, false);
        Transform road = new GameObject("road").transform;
        // The name is kept as the scene spells it; the trigger is off once the banner is up.
        Trigger("GameCollicer", road, 10, -1);
        Part(road, "smog");
        // The SpriteTouch is added before the fire is hidden, so the handler is in place when the
        // fire shows.
        GameObject fire = Sprite("fire", new Vector3(34, 2, 0), 1, 1, null, road);
        var touch = fire.AddComponent<SpriteTouch>();
        fire.SetActive(false);
        var choose = ui.gameObject.AddComponent<helicopterUI>();
        choose.banner = banner; choose.wrong = wrong;
        var game = level.gameObject.AddComponent<helicoptergameC>();
        game.carTrans = car; game.chooseUI = ui; game.PeopleTrans = people; game.roadTrans = road; game.camTrans = Camera.main.transform;
        choose.game = game;
        touch.onTouch.AddListener(game.FireBtnClick);
        Button next = ui.Find("NextBtn").GetComponent<Button>();
        next.onClick.AddListener(() => choose.NextBtnClick(next));

        Host.Frame();
        Host.Run(1.1f);
        Drive(() => banner.position.y > -8);
        Assert.False(road.Find("GameCollicer").gameObject.activeSelf);
        Pick(banner, wrong);
        Host.Run(1.1f);
        Assert.False(people.gameObject.activeSelf);
        Assert.True(lifted.gameObject.activeInHierarchy);
        // Over 2.1 s the person on the ladder drops to local y -1, then the ladder hides and the
        // fire shows.
        Host.Run(2.1f);
        Assert.Equal(-1f, lifted.localPosition.y, 2);
        Assert.False(car.Find("ladder").gameObject.activeSelf);
        Assert.False(road.Find("smog").gameObject.activeSelf);
        Assert.True(fire.activeSelf);
        Host.Run(1.1f);
        Assert.Equal(31.11f, Camera.main.transform.position.x, 1);
        Vector3 parked = car.position;
        // A tap three units left of the fire does not move the helicopter.
        Host.TapWorld(fire.transform.position + Vector3.left * 3);    // beside the fire
        Host.Run(0.5f);
        Assert.Equal(parked, car.position);
        Host.TapWorld(fire.transform.position);
        Host.Run(1.1f);
        // A tap on the fire at x 34 brings the helicopter to x 33 and 3 units higher.
        Assert.Equal(new Vector3(33, parked.y + 3, 0), car.position);
        Assert.True(car.Find("waterbag1").gameObject.activeSelf);
        Assert.False(next.gameObject.activeSelf);
        // About 2 s of water put the fire out.
        Host.Run(2.1f);
        Assert.False(fire.activeSelf);
        Assert.False(car.Find("waterbag1").gameObject.activeSelf);
        Assert.True(level.Find("firework").gameObject.activeSelf);
        Assert.True(next.gameObject.activeSelf);
        Assert.Equal("helicopter", Singleton<GameData>.Instance.currentCar);
        Host.ClickButton(next);
        Host.Frame();
        Assert.Equal("cleancar", Host.ActiveScene);
        Clean();
    }

    [Fact]
    public void J25_LaneRace()
    {
        RoadBlockPrefab();
        // A factory, so that loading the scene again rebuilds every object.
        Host.Scenes["firetruckgame"] = LaneRace;
        Host.StartScene("firetruckgame");
        Host.Run(3f);
        Transform car = GameObject.Find("car").transform;
        Click("UpBtn");                     // the lights are still red
        Host.Run(0.5f);
        // The car is still at y 0.5, its middle lane, so the press was ignored.
        Assert.Equal(0.5f, car.localPosition.y, 2);
        Host.Run(1.2f);
        // Steers into the blocks until the failure line is logged.
        Race(true, () => Host.Log.Contains("gamefailed!!!!"));
        Transform road = GameObject.Find("road").transform;
        float roadX = road.position.x;
        // After the crash the road stops and the up button does nothing.
        Click("UpBtn");
        Host.Run(1f);
        Assert.Equal(roadX, road.position.x);
        Assert.Equal("firetruckgame", Host.ActiveScene);
        Host.Run(1.1f);
        // 1.1 s later the scene is loaded again, which destroys the old car.
        Assert.True(car == null, "the scene was loaded again");

        Host.Run(4.2f);
        // Green again after 4.2 s; this time the car steers around every block up to the finish.
        Race(false, () => GameObject.Find("firework") != null);
        Host.Run(2.1f);
        Assert.Equal("Start", Host.ActiveScene);
        // Only one failure was logged, from the first run.
        Assert.Single(Host.Log, l => l == "gamefailed!!!!");
        Clean();
    }

    [Fact]
    public void J30_Piano()
    {
        Scene();
        var game = new GameObject("PianoGame").AddComponent<painogameC>();
        game.EggTrans = Ui<RectTransform>(Canvas, "eggs");
        var group = Ui<ToggleGroup>(Canvas, "keys");
        var keys = new Dictionary<string, Toggle>();
        foreach (string note in new[] { "1", "2", "3" })
        {
            Ui<RectTransform>(game.EggTrans, note).gameObject.AddComponent<EggCollider>();
            // Each note's clip is registered under its resource path.
            Host.Register("Sound/Effect/piano" + note, AudioClip.Create("piano" + note, 44100, 1, 44100, false));
            Toggle key = keys[note] = Ui<Toggle>(group.transform, note);
            key.group = group;
            // onValueChanged fires both on and off; the handler gets the toggle and reads its
            // state.
            key.onValueChanged.AddListener(on => game.ToggleValueChange(key));
        }
        Host.Frame();
        Transform egg1 = game.EggTrans.Find("1");
        EggCollider lock1 = egg1.GetComponent<EggCollider>(), lock2 = game.EggTrans.Find("2").GetComponent<EggCollider>();

        // Note 1 plays once, the egg squashes below 0.95 within 0.15 s, and it cannot jump again.
        Host.SetToggle(keys["1"], true);
        Assert.Equal(1, Playing("piano1"));
        Host.Run(0.15f);
        Assert.True(egg1.localScale.y < 0.95f);
        Assert.False(lock1.canJump);
        Host.SetToggle(keys["2"], true);    // key 1 goes up without a note
        Assert.False(keys["1"].isOn);
        Assert.Equal(1, Playing("piano1"));
        Assert.Equal(1, Playing("piano2"));
        // Worked timing: key 1 at 0 s, key 2 at 0.15 s, key 1 again at 0.5 s; the check comes at
        // 1.35 s.
        Host.Run(0.35f);
        Host.SetToggle(keys["1"], true);    // the note again, but the egg is mid-jump
        Assert.Equal(2, Playing("piano1"));
        Assert.True(egg1.GetComponent<RectTransform>().anchoredPosition.y > 0);
        Host.Run(0.85f);                    // 1.35 s: the one jump of egg 1 is over, egg 2 (0.15 s later) is not
        Assert.True(lock1.canJump);
        Assert.Equal(0f, egg1.GetComponent<RectTransform>().anchoredPosition.y, 1);
        Assert.Equal(1f, egg1.localScale.y, 2);
        Assert.False(lock2.canJump);
        Assert.True(game.EggTrans.Find("3").GetComponent<EggCollider>().canJump);
        // 0.2 s later egg 2 has landed as well.
        Host.Run(0.2f);
        Assert.True(lock2.canJump);
        Host.SetToggle(keys["2"], true);
        Host.SetToggle(keys["1"], true);
        Assert.False(lock1.canJump);        // jumps again once it has landed
        Clean();
    }

    [Fact]
    public void LaneRace_OneLaneAStep_StopsAtTheEdges()
    {
        RoadBlockPrefab();
        LaneRace();
        // By 4.3 s the light is green and the car can change lanes.
        Host.Run(4.3f);
        Transform car = GameObject.Find("car").transform;
        // Each case gives the buttons pressed, the expected car y and the car's sortingOrder.
        // Lanes at y 1.7, 0.5 and -0.6 map to orders 11, 21 and 31, and pressing past the top or
        // bottom lane changes nothing.
        foreach (var (buttons, y, order) in new[] { ("UpBtn", 1.7f, 11), ("UpBtn", 1.7f, 11), ("DownBtn DownBtn", 0.5f, 21), ("DownBtn", -0.6f, 31), ("DownBtn", -0.6f, 31) })
        {
            foreach (string b in buttons.Split(' ')) Click(b);    // a second press during the move counts from the old lane
            Host.Run(0.3f);
            Assert.Equal(y, car.localPosition.y, 2);
            Assert.Equal(order, car.GetComponent<SpriteRenderer>().sortingOrder);
            // The armature sits one order below the car, or two below in the bottom lane; wheel2
            // sits one above.
            Assert.Equal(order - (order == 31 ? 2 : 1), car.Find("drgon").GetComponent<Bones2D.Armature>().sortingOrder);
            Assert.Equal(order + 1, car.Find("wheel2").GetComponent<SpriteRenderer>().sortingOrder);
        }
        Clean();
    }

    [Fact]
    public void LaneRace_BlocksLeaveAFreeLaneInEachSection()
    {
        RoadBlockPrefab();
        Host.Scenes["firetruckgame"] = LaneRace;
        // Ten loads, so that any variation in how the blocks are placed gets checked.
        for (int run = 0; run < 10; run++)
        {
            Host.StartScene("firetruckgame");
            Host.Frame();
            var game = GameObject.Find("firetruckgame").GetComponent<firetruckgameC>();
            Transform[] sections = { game.startTrans, game.firstTrans, game.secondTrans, game.thirdTrans, game.fourthTrans };
            for (int i = 0; i < 5; i++)
            {
                var blocks = sections[i].GetComponentsInChildren<SpriteRenderer>().Where(r => r.CompareTag("roadblock")).OrderBy(r => r.transform.localPosition.x).ToArray();
                // Section 0 holds one block at x 3 to 7.5. Every other section holds two: one at x
                // -7.5 to 0 and one at x 0 to 7.5.
                Assert.Equal(i == 0 ? 1 : 2, blocks.Length);
                Assert.InRange(blocks[0].transform.localPosition.x, i == 0 ? 3 : -7.5f, i == 0 ? 7.5f : 0);
                Assert.InRange(blocks.Last().transform.localPosition.x, i == 0 ? 3 : 0, 7.5f);
                foreach (SpriteRenderer block in blocks)
                {
                    int lane = BlockLane(block.transform);
                    // Block y by lane: -1, 0, 1.1. The order is (3 - lane) * 10, so lane 0 gives
                    // 30.
                    Assert.Equal(new[] { -1f, 0f, 1.1f }[lane], block.transform.localPosition.y, 3);
                    Assert.Equal((3 - lane) * 10, block.sortingOrder);    // top lane 10, middle 20, bottom 30
                }
                // The blocks in a section take distinct lanes, so at least one lane stays free.
                Assert.Equal(blocks.Length, blocks.Select(b => BlockLane(b.transform)).Distinct().Count());
            }
        }
        Clean();
    }

    // ---- set-up ----

    static void Clean()
    {
        // Shared closing check for every test.
        Assert.Empty(Host.Exceptions);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error") || l.StartsWith("Exception"));
    }

    /// <summary>A plain child path under parent (parts made as needed); the last part active or not.</summary>
    static Transform Part(Transform parent, string path, bool active = true)
    {
        // Existing children are reused. Only the last segment is set active or inactive;
        // intermediate parts keep their state.
        foreach (string name in path.Split('/'))
        {
            Transform child = parent.Find(name);
            // SetParent with false keeps the new child's local position at zero under the parent.
            if (child == null) { child = new GameObject(name).transform; child.SetParent(parent, false); }
            parent = child;
        }
        parent.gameObject.SetActive(active);
        return parent;
    }

    static GameObject Trigger(string name, Transform parent, float x, float y, float w = 1, float h = 1, bool body = false)
    {
        GameObject go = Sprite(name, new Vector3(x, y, 0), w, h, null, parent);
        // Sprite is relied on to add a BoxCollider2D, which is made a trigger here.
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        // Unity only raises trigger events when at least one side has a Rigidbody2D, so moving
        // objects get a kinematic body.
        if (body) go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        return go;
    }

    /// <summary>A side-scrolling level: RightPos at x 40 (camera limit 40 - 8.89), firework, and a car left of
    /// the screen with a trigger child and two hidden dragons.</summary>
    static Transform Level(string colliderName, out Transform car)
    {
        Scene();
        Transform level = new GameObject("level").transform;
        Part(level, "RightPos").position = new Vector3(40, 0, 0);
        Part(level, "firework", false);
        car = new GameObject("car").transform;
        car.position = new Vector3(-12, -1, 0);
        // The car's trigger has its own body, so it can meet the level's static triggers.
        Trigger(colliderName, car, -12, -1, 1, 1, true);
        Part(car, "drgon/a", false);
        Part(car, "drgon/b", false);
        return level;
    }

    /// <summary>The choice banner below the screen with a wrong tool "axe" and "hose_right", the wrong sprite, an inactive NextBtn.</summary>
    static Transform ChooseUI(out Transform banner, out SpriteRenderer wrong)
    {
        Transform ui = new GameObject("chooseUI").transform;
        banner = Part(ui, "banner");
        banner.position = new Vector3(0, -8, 0);
        foreach (string name in new[] { "axe", "hose_right" })
        {
            Ui<Image>(banner, name + "/tip");
            // Each tool is a Button with an Image of its own and a tip image under it.
            Ui<Button>(banner, name).gameObject.AddComponent<Image>();
        }
        Ui<Button>(ui, "NextBtn").gameObject.SetActive(false);
        wrong = new GameObject("wrong").AddComponent<SpriteRenderer>();
        return ui;
    }

    /// <summary>The wrong tool shakes and stays off; then the right one, after which no choice is taken.</summary>
    static void Pick(Transform banner, SpriteRenderer wrong)
    {
        Button axe = banner.Find("axe").GetComponent<Button>(), right = banner.Find("hose_right").GetComponent<Button>();
        Assert.True(Host.ClickButton(axe));
        Assert.True(wrong.gameObject.activeSelf);
        Assert.True(axe.transform.Find("tip").gameObject.activeSelf);
        Assert.False(Host.ClickButton(axe));
        Host.Run(1.6f);
        Assert.False(wrong.gameObject.activeSelf);
        Assert.Equal(-3.9f, banner.position.y, 2);
        Assert.True(Host.ClickButton(right));
        Assert.False(Host.ClickButton(right));
    }

    /// <summary>Holds the pointer (right half: scroll right) until done, at most the given frames.</summary>
    static void Drive(Func<bool> done, int frames = 300, float x = 1800)
    {
        // Screen x 1800 is the right half, which scrolls right; the loop stops early once done
        // returns true.
        Host.Press(new Vector2(x, 100));
        for (int i = 0; i < frames && !done(); i++) Host.Frame();
        Host.Release();
        // One more frame lets the game see the release.
        Host.Frame();
    }

    /// <summary>
    /// Counts the AudioSources under AudioManager that are playing a clip with the given name.
    /// </summary>
    static int Playing(string clip) =>
        AudioManager.Instance.GetComponentsInChildren<AudioSource>().Count(s => s.isPlaying && s.clip.name == clip);

    static void Click(string button) => Assert.True(Host.ClickButton(GameObject.Find(button).GetComponent<Button>()));

    static void RoadBlockPrefab()
    {
        // The tag is how Race and the section test find the blocks. The sprite is 1 by 0.6.
        var block = new GameObject("roadblock") { tag = "roadblock" };
        block.AddComponent<SpriteRenderer>().sprite = Blank(1, 0.6f);
        block.AddComponent<BoxCollider2D>();
        Host.Register("prefab/roadblock", block);
    }

    /// <summary>Block lanes by height: 0 bottom (y -1), 1 middle (0), 2 top (1.1), as the car's lanes.</summary>
    static int BlockLane(Transform block) => block.localPosition.y > 0.5f ? 2 : block.localPosition.y > -0.5f ? 1 : 0;

    /// <summary>
    /// Indexed like BlockLane, so car lane 0 at y -0.6 is the lane of a block at y -1.
    /// </summary>
    static readonly float[] CarLaneY = { -0.6f, 0.5f, 1.7f };

    /// <summary>The lane race scene: a road that rolls from the green light, five block sections 20 apart, the finish
    /// at x 90, the car left of the screen in the middle lane, up and down buttons.</summary>
    static void LaneRace()
    {
        Scene();
        var game = new GameObject("firetruckgame").AddComponent<firetruckgameC>();
        Transform road = Part(game.transform, "road");
        // The road moves to local x -100 over 45 s at a steady 100 / 45, or about 2.2 units a
        // second. It waits to be played instead of starting on its own.
        var roll = road.gameObject.AddComponent<DOTweenAnimation>();
        roll.animationType = DOTweenAnimationType.LocalMove;
        roll.endValueV3 = new Vector3(-100, 0, 0);
        roll.duration = 45;
        roll.easeType = Ease.Linear;
        roll.autoPlay = false;
        var sections = new Transform[5];
        // Sections at local x 0, 20, 40, 60 and 80.
        for (int i = 0; i < 5; i++) (sections[i] = Part(road, "section" + i)).localPosition = new Vector3(20 * i, 0, 0);
        game.startTrans = sections[0]; game.firstTrans = sections[1]; game.secondTrans = sections[2]; game.thirdTrans = sections[3]; game.fourthTrans = sections[4];
        // The red light has its own tween, and the green light starts hidden.
        Part(sections[0], "light/light_red").gameObject.AddComponent<DOTweenAnimation>().autoPlay = false;
        Part(sections[0], "light/light_green", false);
        game.endTrans = Part(road, "end");
        Part(game.endTrans, "firework", false);
        Trigger("finalcollider", game.endTrans, 90, 0, 1, 6);
        Transform car = new GameObject("car").transform;
        car.gameObject.AddComponent<SpriteRenderer>();
        // The car starts off-screen at x -12, at y 0.5, which is the middle lane.
        car.position = new Vector3(-12, 0.5f, 0);
        Trigger("collider", car, -12, 0, 1, 0.6f, true).AddComponent<carCollider>();
        Part(car, "drgon").gameObject.AddComponent<Bones2D.Armature>();
        for (int i = 1; i <= 3; i++) Part(car, "wheel" + i).gameObject.AddComponent<SpriteRenderer>().gameObject.AddComponent<DOTweenAnimation>();
        game.carTrans = car;
        Button up = Ui<Button>(Canvas, "UpBtn"), down = Ui<Button>(Canvas, "DownBtn");
        up.onClick.AddListener(() => game.UpBtnClick(up));
        down.onClick.AddListener(() => game.DownbtnClick(down));
    }

    /// <summary>Drives the race: each frame the car sits in a lane, presses up or down toward the lane of the next
    /// block (crash) or toward a lane free of the blocks of the next block's section.</summary>
    static void Race(bool crash, Func<bool> done)
    {
        // At most 3600 frames, or until done returns true.
        for (int i = 0; i < 3600 && !done(); i++)
        {
            Transform car = GameObject.Find("car").transform;
            // The lane index is -1 while the car is between lanes, which skips pressing during a
            // move.
            int lane = Array.FindIndex(CarLaneY, y => Mathf.Abs(car.localPosition.y - y) < 0.01f);
            GameObject[] blocks = GameObject.FindGameObjectsWithTag("roadblock");
            // The next block is the nearest one whose x is no more than 1.1 behind the car.
            Transform next = blocks.Select(b => b.transform).Where(b => b.position.x - car.position.x > -1.1f).OrderBy(b => b.position.x).FirstOrDefault();
            if (lane >= 0 && next != null)
            {
                var used = blocks.Where(b => b.transform.parent == next.parent).Select(b => BlockLane(b.transform)).ToList();
                // A crash aims at the block's lane. Otherwise the car stays if its lane is free,
                // or else takes the lowest free lane: with used {0, 1} and the car in lane 1, it
                // wants 2.
                int want = crash ? BlockLane(next) : !used.Contains(lane) ? lane : Enumerable.Range(0, 3).First(l => !used.Contains(l));
                // At most one press per frame.
                if (want != lane) Click(want > lane ? "UpBtn" : "DownBtn");
            }
            Host.Frame();
        }
    }
}
