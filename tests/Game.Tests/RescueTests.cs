/*
 * Runs the rescue mini-games end to end. Each test builds a small scene from plain GameObjects and
 * fills in the fields the game scripts read. It then drives the scene through the host with
 * frames, timed runs, taps, presses and drags, and checks positions, active flags, animator states
 * and the saved car. Banner builds the tool UI and links it to the game in both directions, Choose
 * clicks a tool and waits for the banner to react, and Clean checks that the run produced no
 * exception or error log. The hole tests keep the built game in a field because BuildHole is also
 * registered as the loader of the "SavePeople" scene, so the scene switch fills it in.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RescueTests : GameTest
{
    /// <summary>
    /// Layer for objects that must receive world taps; the fires, cat, kids and wheel are put on
    /// it.
    /// </summary>
    const string Touch = "TouchThingLayer";

    /// <summary>
    /// Children start inactive unless asked otherwise. SetParent with false keeps local values, so
    /// the child sits at the parent's origin. A null parent gives a root object, which the house
    /// and crew setups use.
    /// </summary>
    static GameObject Child(Transform parent, string name, bool active = false)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Find returns null for a wrong path, so a bad path throws here instead of reading as
    /// inactive.
    /// </summary>
    static bool Active(Transform t, string path) => t.Find(path).gameObject.activeSelf;

    /// <summary>The car scene's UI: the tool banner (tools named *_right start the game), BackBtn and a hidden NextBtn.</summary>
    static CarUIController Banner(Cargame game, params string[] tools)
    {
        // Each tool becomes an Image with a Button and a "tip" child under the banner, so Choose
        // can find it by name.
        var ui = new GameObject("CarUI");
        var banner = new GameObject("banner").transform;
        banner.SetParent(ui.transform);
        foreach (string tool in tools)
        {
            Image image = Ui<Image>(banner, tool);
            image.gameObject.AddComponent<Button>();
            Ui<RectTransform>(image.transform, "tip");
        }
        Ui<Button>(ui.transform, "BackBtn");
        // NextBtn starts hidden; the tests read its active flag to tell when a game has finished.
        Ui<Button>(ui.transform, "NextBtn").gameObject.SetActive(false);
        CarUIController cc = ui.AddComponent<CarUIController>();
        cc.banner = banner;
        cc.wrong = new GameObject("wrong").AddComponent<SpriteRenderer>();
        // The controller and the game point at each other, so either side can reach the other.
        cc.game = game;
        game.cc = cc;
        return cc;
    }

    static void Choose(CarUIController cc, string tool)
    {
        // ClickButton reports whether the click landed, so a missing or blocked tool fails here
        // and not in a later check.
        Assert.True(Host.ClickButton(cc.banner.Find(tool).GetComponent<Button>()));
        // 1.1 s lets the click's reaction play out before the test looks at the result.
        Host.Run(1.1f);
    }

    /// <summary>No script exception, neither thrown in a message nor logged by a tween or schedule callback.</summary>
    static void Clean()
    {
        // Covers exceptions thrown in messages; the next check covers those only logged from tween
        // or schedule callbacks.
        Assert.Empty(Host.Exceptions);
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error"));
    }

    static Car BuildCar(Cargame game, bool goOn)
    {
        var root = new GameObject("Car");
        // The physics body is a 2×1 sprite at the origin; the wheel joints and the collision
        // script sit on it, not on the root.
        GameObject body = Sprite("car", Vector3.zero, 2, 1, parent: root.transform);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Collision2DControll>();
        Car car = root.AddComponent<Car>();
        car.rigidCar = body.transform;
        car.spriteCar = Child(root.transform, "spriteCar", true).transform;
        car.forcePoint = new GameObject("force", typeof(Rigidbody2D)).transform;
        car.wheelFront = body.AddComponent<WheelJoint2D>();
        car.wheelBack = body.AddComponent<WheelJoint2D>();
        car.Characters = new[] { Child(root.transform, "didi", true), Child(root.transform, "gege", true) };
        // The Driving test shows that with the body at x = 10, between change1 (x = 8) and change2
        // (x = 12), the sprite car hides and the body's own renderer shows; at x = -20 the sprite
        // car returns.
        car.change1 = new GameObject("change1").transform;
        car.change1.position = new Vector3(8, 0);
        car.change2 = new GameObject("change2").transform;
        car.change2.position = new Vector3(12, 0);
        car.cg = game;
        car.canvas = Canvas.GetComponent<Canvas>();
        // With needGoon false, reaching the end trigger stops the car and loads "Building" (see
        // Car_EndWithoutGoingOn).
        car.needGoon = goOn;
        return car;
    }

    static GameObject Trigger(string name, Vector3 at)
    {
        GameObject go = Sprite(name, at);
        // Without a trigger collider the car would hit the stone and end marker as solid objects.
        go.GetComponent<Collider2D>().isTrigger = true;
        return go;
    }

    [Fact]
    public void J16_Driving()
    {
        Transform cam = Scene().transform;
        var game = new GameObject("CarGame1").AddComponent<CarGame1>();
        CarUIController cc = Banner(game, "pipe_right");
        Car car = BuildCar(game, true);
        Transform body = car.rigidCar;
        Rigidbody2D force = car.forcePoint.GetComponent<Rigidbody2D>();
        GameObject stone = Trigger("stone", new Vector3(4, 0.5f));
        stone.AddComponent<ThingOnRoad>();

        Host.Frame();
        // 1920 × 0.005 − 8.335 = 1.265. With the body at x = 0 the camera sits 1.265 ahead of it,
        // the same offset as at x = 4 (5.265). At x = -20 it holds at 1.265.
        Assert.Equal(1920 * 0.005f - 8.335f, cam.position.x, 3);
        Assert.True(car.spriteCar.gameObject.activeSelf);
        Assert.False(body.GetComponent<SpriteRenderer>().enabled);
        // Only the saved character's figure is shown; 1 - who relies on there being exactly two.
        int who = Singleton<GameData>.Instance.GetCarSceneCharacter();
        Assert.True(car.Characters[who].activeSelf);
        Assert.False(car.Characters[1 - who].activeSelf);

        // A press on the right of the screen drives forward: after half a second the front motor
        // runs at 400–500 and the force point is pushed towards +x.
        Host.Press(new Vector2(1500, 540));
        Host.Run(0.5f);
        Assert.InRange(car.wheelFront.motor.motorSpeed, 400, 500);
        Assert.True(force.totalForce.x > 0);
        // Moving the same press to the left side reverses, giving the back wheel a negative motor
        // speed; releasing zeroes the motor.
        Host.Move(new Vector2(300, 540));
        Host.Frame();
        Assert.True(car.wheelBack.motor.motorSpeed < 0);
        Host.Release();
        Host.Frame();
        Assert.Equal(0, car.wheelFront.motor.motorSpeed);

        // The physics moves the body; the camera and the sprite car follow it.
        body.position = new Vector3(4, 0);
        Host.Frame();
        Assert.Equal(5.265f, cam.position.x, 3);
        Assert.Equal(4, car.spriteCar.localPosition.x, 3);
        // Touching the stone launches it; one second later it has passed x = 12, and it is
        // destroyed once the flight ends.
        Host.Run(1);
        Assert.True(stone.transform.position.x > 12, "the stone flies off");
        body.position = new Vector3(10, 0);
        Host.Frame();
        Assert.False(car.spriteCar.gameObject.activeSelf);
        Assert.True(body.GetComponent<SpriteRenderer>().enabled);
        body.position = new Vector3(-20, 0);
        Host.Frame();
        Assert.Equal(1.265f, cam.position.x, 3);
        Assert.True(car.spriteCar.gameObject.activeSelf);

        // The end trigger lies far ahead of every earlier position, so it fires only on this move.
        Trigger("end", new Vector3(30, 0));
        body.position = new Vector3(30, 0);
        Host.Frame();
        // At the end the motor is set to 700 and the camera stops following; it stays at its last
        // value, 1.265.
        Assert.Equal(700, car.wheelFront.motor.motorSpeed);
        Assert.Equal(1.265f, cam.position.x, 3);
        // After 1.6 s the banner has slid to y = -3.9 and its pipe tool is clickable.
        Host.Run(1.6f);
        Assert.Equal(-3.9f, cc.banner.position.y, 3);
        Assert.True(cc.banner.Find("pipe_right").GetComponent<Button>().enabled);
        Host.Run(3);
        Assert.True(stone == null, "the stone is gone when its flight ends");
        Clean();
    }

    [Fact]
    public void Car_EndWithoutGoingOn_StopsAndLoadsTheNextGame()
    {
        Scene();
        var game = new GameObject("CarGame3").AddComponent<CarGame3>();
        Banner(game);
        Car car = BuildCar(game, false);
        // The end trigger sits where the car starts, so it fires before any press can drive the
        // car.
        Trigger("end", Vector3.zero);

        Host.Press(new Vector2(1500, 540));
        Host.Run(0.05f);
        // The press is ignored: no motor speed and no force on the force point.
        Assert.Equal(0, car.wheelFront.motor.motorSpeed);
        Assert.Equal(Vector2.zero, car.forcePoint.GetComponent<Rigidbody2D>().totalForce);
        Host.Run(0.2f);
        // 0.25 s after the start the game has switched to the "Building" scene.
        Assert.Equal("Building", Host.ActiveScene);
        Clean();
    }

    /// <summary>
    /// The pipe needs 3 taps per fire and the bottle 5; each tap but the last shrinks the fire.
    /// </summary>
    [Theory]
    [InlineData("pipe_right", 3)]
    [InlineData("bottle_right", 5)]
    public void J17_HouseFire(string tool, int taps)
    {
        Scene();
        var game = new GameObject("CarGame1").AddComponent<CarGame1>();
        CarUIController cc = Banner(game, "pipe_right", "bottle_right");
        House house = new GameObject("House").AddComponent<House>();
        game.house = house;
        // The pipe is nested under a "pipes" root, so its activeInHierarchy depends on that parent
        // too.
        house.pipe = Child(Child(null, "pipes").transform, "pipe", true);
        house.bottle = Child(null, "bottle");
        house.UITrans = cc.transform;
        Child(house.transform, "firework");
        for (int i = 0; i < 8; i++)
        {
            // Eight fires in a row at y = 1, x = -7, -5, …, 7, each with a sprite so it can be
            // tapped.
            GameObject fire = Child(house.transform, "fire" + i, true);
            fire.layer = LayerMask.NameToLayer(Touch);
            fire.transform.position = new Vector3(-7 + 2 * i, 1);
            fire.AddComponent<SpriteRenderer>().sprite = Blank();
            fire.AddComponent<HouseFire>();
        }

        Host.Frame();
        // Without includeInactive this returns only the fires still active after the first frame,
        // so the loop below covers just those.
        HouseFire[] fires = house.GetComponentsInChildren<HouseFire>();
        Assert.NotEmpty(fires);
        // No tool is chosen yet, so the tap leaves the fire at full scale.
        Host.TapWorld(fires[0].transform.position);
        Assert.Equal(1, fires[0].transform.localScale.x);
        cc.ShowBanner();
        Host.Run(0.6f);
        Choose(cc, tool);
        bool pipe = tool.StartsWith("pipe");
        GameObject used = pipe ? house.pipe : house.bottle;
        Assert.True(used.activeInHierarchy);
        // Where the chosen tool is placed relative to the tapped fire; the pipe sits 1.5 below it,
        // the bottle 2.5 left and 0.5 below.
        Vector3 beside = pipe ? new Vector3(0, -1.5f) : new Vector3(-2.5f, -0.5f);

        foreach (HouseFire fire in fires)
        {
            Assert.False(Active(cc.transform, "NextBtn"));
            // Each of the taps − 1 taps scales the fire by 0.8: the pipe gives 0.8² = 0.64 and the
            // bottle 0.8⁴ ≈ 0.41.
            for (int i = 1; i < taps; i++) Host.TapWorld(fire.transform.position);
            Assert.Equal(Mathf.Pow(0.8f, taps - 1), fire.transform.localScale.x, 3);
            Assert.Equal(fire.transform.position + beside, used.transform.position);
            // The last tap puts the fire out and hides it; NextBtn stays hidden until every fire
            // is out.
            Host.TapWorld(fire.transform.position);
            Assert.False(fire.gameObject.activeSelf);
        }
        // After the last fire: firework on, NextBtn on, both tools hidden, and the saved car
        // becomes "fireengine".
        Assert.True(Active(house.transform, "firework"));
        Assert.True(Active(cc.transform, "NextBtn"));
        Assert.False(house.pipe.activeInHierarchy);
        Assert.False(house.bottle.activeSelf);
        Assert.Equal("fireengine", Singleton<GameData>.Instance.currentCar);

        for (int n = 0; n < 10; n++)    // a single fire is never turned off
        {
            house = new GameObject("House").AddComponent<House>();
            Child(house.transform, "fire", true).AddComponent<HouseFire>();
            Host.Frame();
            Assert.True(house.transform.Find("fire").gameObject.activeSelf);
        }
        Clean();
    }

    [Fact]
    public void J18_CatRescue()
    {
        Scene();
        var game = new GameObject("CarGame2").AddComponent<CarGame2>();
        // The "_wrong" suffix marks a tool that does not start the rescue.
        CarUIController cc = Banner(game, "ladder_right", "pipe_wrong");
        Child(game.transform, "firework");
        game.ladder = Child(game.transform, "ladder");
        game.catInHand = Child(game.transform, "catInHand");
        game.fireman = Sprite("fireman", new Vector3(-3, -3)).transform;
        game.firemen = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            game.firemen[i] = Child(game.transform, "fireman" + i).transform;
            game.firemen[i].gameObject.AddComponent<Animator>();
        }
        game.cat = Sprite("cat", new Vector3(2, 2), layer: Touch, parent: game.transform).AddComponent<Cat>();

        Host.Frame();
        cc.ShowBanner();
        Host.Run(0.6f);
        // Picking the wrong tool leaves the ladder hidden, and the later tap on the cat does
        // nothing.
        Choose(cc, "pipe_wrong");
        Assert.False(game.ladder.activeSelf);
        Host.TapWorld(game.cat.transform.position);
        Choose(cc, "ladder_right");
        Assert.True(game.ladder.activeSelf);
        // A tap away from the cat leaves the fireman at y = -3 even after 3 s.
        Host.TapWorld(new Vector3(-6, 2));
        Host.Run(3);
        Assert.Equal(-3, game.fireman.position.y, 3);
        // Tapping the cat with the ladder up makes the fireman climb to y ≈ 0.4 in 3 s and take
        // the cat; the loose cat hides.
        Host.TapWorld(game.cat.transform.position);
        Host.Run(3);
        Assert.InRange(game.fireman.position.y, 0.3f, 0.5f);
        Assert.True(game.catInHand.activeSelf);
        Assert.False(game.cat.gameObject.activeSelf);
        // After another 3.1 s the climbing fireman hides and the fireman matching the saved
        // character shows, playing "cat".
        Host.Run(3.1f);
        Assert.False(game.fireman.gameObject.activeSelf);
        Transform saver = game.firemen[Singleton<GameData>.Instance.GetCarSceneCharacter()];
        Assert.True(saver.gameObject.activeSelf);
        Assert.True(saver.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("cat"));
        Assert.True(Active(game.transform, "firework"));
        Assert.True(Active(cc.transform, "NextBtn"));
        Assert.Equal("fireengine", Singleton<GameData>.Instance.currentCar);
        Clean();
    }

    /// <summary>The rescue scene: rows x cols windows on screen (30 by default), three children kept aside, the fire prefab and the rescuer.</summary>
    static BuildingGame BuildBuilding(out CarUIController cc, int rows = 5, int cols = 6)
    {
        // The ladder and water buttons are the banner's own tools, so Choose and the game share
        // them.
        var game = new GameObject("BuildingGame").AddComponent<BuildingGame>();
        cc = Banner(game, "ladder_right", "water_right");
        game.ladderBtn = cc.banner.Find("ladder_right").GetComponent<Button>();
        game.waterBtn = cc.banner.Find("water_right").GetComponent<Button>();
        Child(game.transform, "firework");
        GameObject crew = Child(null, "crew");
        // The water particles are set not to play on awake, so they should play only when the game
        // starts them.
        Child(crew.transform, "water", true).AddComponent<Particle2DSystem>().playOnAwake = false;
        game.baby = Child(crew.transform, "rescuer", true).transform;
        game.baby.gameObject.AddComponent<SpriteRenderer>();

        // The fire prefab is registered under "prefab/fire" and is a 0.4×0.4 sprite on the tap
        // layer, so the fires the game makes from it can be tapped.
        GameObject fire = new GameObject("fire") { layer = LayerMask.NameToLayer(Touch) };
        fire.AddComponent<SpriteRenderer>().sprite = Blank(0.4f, 0.4f);
        fire.AddComponent<BuildingFire>();
        Host.Register("prefab/fire", fire);

        Buiding building = Child(game.transform, "building", true).AddComponent<Buiding>();
        building.buildingGame = game;
        building.childrens = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Kids wait at x = 100, off screen; the tests treat a kid with x < 50 as one the game
            // has placed in a window.
            building.childrens[i] = Sprite("kid" + i, new Vector3(100, 0), 0.4f, 0.4f, Touch, building.transform).transform;
            building.childrens[i].gameObject.AddComponent<BuildingBaby>().gameObject.AddComponent<Animator>();
        }
        for (int row = 0; row < rows; row++)
        {
            Transform floor = Child(building.transform, "floor" + row, true).transform;
            for (int col = 0; col < cols; col++)
            {
                GameObject window = Child(floor, "window", true);
                // Windows are 1.5 apart across and 1 apart up: with 6 columns x runs from -3.75 to
                // 3.75, and with 5 rows y runs from -2 to 2.
                window.transform.position = new Vector3(-3.75f + 1.5f * col, -2 + row);
                Child(window.transform, "shu", true);
                Child(window.transform, "glass", true);
                window.AddComponent<Window>();
            }
        }
        return game;
    }

    [Fact]
    public void J19_BuildingRescue()
    {
        Scene();
        BuildingGame game = BuildBuilding(out CarUIController cc);
        Transform building = game.transform.Find("building");

        // 12.6 s lets the opening play out; after it, fires and kids are placed and the view sits
        // at y = 0.5.
        Host.Run(12.6f);
        BuildingFire[] fires = building.GetComponentsInChildren<BuildingFire>();
        Assert.NotEmpty(fires);
        Transform[] kids = System.Array.FindAll(building.GetComponent<Buiding>().childrens, k => k.position.x < 50);
        Assert.NotEmpty(kids);
        Assert.Equal(0.5f, game.transform.position.y, 3);
        Choose(cc, "ladder_right");
        // With the ladder chosen, tapping a fire neither moves the view nor shrinks the fire.
        Host.TapWorld(fires[0].transform.position);
        Host.Run(0.6f);
        Assert.Equal(0.5f, game.transform.position.y, 3);
        Assert.Equal(Vector3.one, fires[0].transform.localScale);

        foreach (Transform kid in kids)
        {
            // Each tapped kid is brought down to local y = -10.45 within 2.6 s and plays "happy".
            Host.TapWorld(kid.position);
            Host.Run(2.6f);
            Assert.Equal(-10.45f, kid.localPosition.y, 3);
            Assert.True(kid.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("happy"));
        }
        Host.Run(0.6f);
        // Once every kid is down, the ladder tool is turned off.
        Assert.False(game.ladderBtn.enabled);
        Choose(cc, "water_right");
        foreach (BuildingFire fire in fires)
        {
            Assert.False(Active(cc.transform, "NextBtn"));
            // With water, each tapped fire shrinks to zero in 2.6 s; NextBtn waits for the last
            // one.
            Host.TapWorld(fire.transform.position);
            Host.Run(2.6f);
            Assert.Equal(Vector3.zero, fire.transform.localScale);
        }
        Host.Run(1.1f);
        Assert.Equal("ladder", Singleton<GameData>.Instance.currentCar);
        Assert.True(Active(game.transform, "firework"));
        Assert.True(Active(cc.transform, "NextBtn"));

        // A 1×4 building is rebuilt five times so that each build is checked for at least one fire
        // and one placed kid.
        for (int n = 0; n < 5; n++)    // four windows still get a child and a fire
        {
            building = BuildBuilding(out _, 1, 4).transform.Find("building");
            Host.Run(0.6f);
            Assert.NotEmpty(building.GetComponentsInChildren<BuildingFire>());
            Assert.Contains(building.GetComponent<Buiding>().childrens, k => k.position.x < 50);
        }
        Clean();
    }

    [Fact]
    public void BuildingGame_DragOnEmptySpace_ScrollsOnlyInsideItsBounds()
    {
        Scene();
        BuildingGame game = BuildBuilding(out CarUIController cc);
        Host.Run(12.6f);
        Choose(cc, "ladder_right");

        // The press starts on a world point with no fire or kid, so the drag scrolls the view
        // instead of tapping.
        Vector2 empty = ScreenOf(new Vector3(7, 4));
        Host.Press(empty);
        Host.Frame();
        // Traced: a 300 px drop moves the view from 0.5 to -2.5, 200 px up brings it to -0.5, and
        // the further 200 px up and the 1500 px drop leave it at -0.5.
        float[] moves = { -300, 200, 200, -1500 };
        float[] expected = { -2.5f, -0.5f, -0.5f, -0.5f };
        for (int i = 0; i < moves.Length; i++)
        {
            empty.y += moves[i];
            Host.Move(empty);
            Host.Frame();
            Assert.Equal(expected[i], game.transform.position.y, 3);
        }
        Host.Release();
        Host.Frame();
        Clean();
    }

    HoleGame hole;

    void BuildHole()
    {
        Scene();
        hole = new GameObject("HoleGame").AddComponent<HoleGame>();
        Banner(hole, "rope_right");
        Child(hole.transform, "firework");
        hole.people = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Every child starts 12 below the game's origin; lift is measured as localPosition.y +
            // 12.
            hole.people[i] = Child(hole.transform, "kid" + i, true).transform;
            hole.people[i].localPosition = new Vector3(0, -12);
            hole.people[i].gameObject.AddComponent<Animator>();
        }
        hole.rope = Child(hole.transform, "rope", true).transform;
        hole.outRope = Child(hole.transform, "outRope", true);
        // The wheel is a 2×2 tap-layer sprite that starts hidden; the rope step shows it.
        hole.wheel = Sprite("wheel", new Vector3(3, -9), 2, 2, Touch, hole.transform).transform;
        hole.wheel.gameObject.SetActive(false);
    }

    /// <summary>Ready to winch: the banner's rope chosen, the rope down and the view over the wheel.</summary>
    void HoleReady()
    {
        // 10.6 s of opening, then the rope, then 5.4 s for the rope to go down and the view to
        // move.
        Host.Run(10.6f);
        Choose(hole.cc, "rope_right");
        Host.Run(5.4f);
    }

    /// <summary>Presses 100 px above the wheel's centre and drags around it, 10 degrees a frame.</summary>
    static void Turn(Vector2 centre, bool clockwise, int steps)
    {
        Host.Press(centre + new Vector2(0, 100));
        Host.Frame();
        for (int i = 1; i <= steps; i++)
        {
            // Angles start straight up (90°) and step 10° per frame; clockwise subtracts. For
            // example, clockwise step 1 is at 80°, about (17, 98) px from the centre.
            float a = (90 + (clockwise ? -10 : 10) * i) * Mathf.Deg2Rad;
            Host.Move(centre + 100 * new Vector2(Mathf.Cos(a), Mathf.Sin(a)));
            Host.Frame();
        }
        Host.Release();
        Host.Frame();
    }

    [Fact]
    public void J20_HoleRescue()
    {
        Scene();
        // Loading "SavePeople" runs BuildHole, which fills the hole field that the rest of the
        // test uses.
        Host.Scenes["SavePeople"] = BuildHole;
        var drive = new GameObject("CarGame5").AddComponent<CarGame5>();
        Host.Frame();
        // DoNext on the fifth car game is what switches to the hole scene.
        drive.DoNext();
        Host.Frame();
        Assert.Equal("SavePeople", Host.ActiveScene);

        HoleReady();
        // Exactly one of the three children is picked and shown, smiling.
        Transform child = System.Array.Find(hole.people, p => p.gameObject.activeSelf);
        Assert.Single(hole.people, p => p.gameObject.activeSelf);
        Assert.True(hole.wheel.gameObject.activeSelf);
        Assert.True(hole.outRope.activeSelf);
        Assert.True(child.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("smile"));
        Assert.Equal(9, hole.transform.position.y, 3);

        // A drag around a point 4 units left of the wheel does not reach it, so nothing rises.
        Turn(ScreenOf(hole.wheel.position + new Vector3(-4, 0)), true, 30);
        Assert.Equal(9, hole.transform.position.y, 3);
        // 45 steps drag 450° clockwise and lift by 0.45, about 0.001 per degree here: the view
        // drops to 8.55 and the child rises from -12 to -11.55.
        Turn(ScreenOf(hole.wheel.position), true, 45);
        Assert.Equal(8.55f, hole.transform.position.y, 3);
        Assert.Equal(0.45f, child.localPosition.y + 12, 3);
        Assert.InRange(hole.wheel.localEulerAngles.z, 130, 160); // about half the 450° drag, clockwise
        Assert.False(Active(hole.cc.transform, "NextBtn"));
        // Ten more steps finish the lift. After 2.6 s the rope hides, the child stands out of the
        // hole and plays "happy", the view returns to y = 0 and the saved car becomes "ambulance".
        Turn(ScreenOf(hole.wheel.position), true, 10);
        Host.Run(2.6f);
        Assert.False(hole.rope.gameObject.activeSelf);
        Assert.Equal(new Vector3(4.08f, -0.74f, 1), child.position);
        Assert.True(child.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("happy"));
        Assert.Equal(0, hole.transform.position.y, 3);
        Assert.Equal("ambulance", Singleton<GameData>.Instance.currentCar);
        Assert.True(Active(hole.transform, "firework"));
        Assert.True(Active(hole.cc.transform, "NextBtn"));
        Clean();
    }

    [Fact]
    public void HoleGame_TurningBackwards_TurnsTheWheelButLiftsNothing()
    {
        BuildHole();
        HoleReady();
        // Twenty counter-clockwise steps (200°) turn the wheel to about 100° but neither lift the
        // child nor show NextBtn.
        Turn(ScreenOf(hole.wheel.position), false, 20);
        Assert.Equal(9, hole.transform.position.y, 3);
        Assert.InRange(hole.wheel.localEulerAngles.z, 95, 105);
        Assert.False(Active(hole.cc.transform, "NextBtn"));
        Clean();
    }

    [Fact]
    public void J21_FoamFire()
    {
        Transform cam = Scene().transform;
        var game = new GameObject("CarGame8").AddComponent<CarGame8>();
        CarUIController cc = Banner(game);
        Child(game.transform, "firework");
        game.car = new GameObject("car").AddComponent<Rigidbody2D>();
        game.forthes = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            game.forthes[i] = Child(game.transform, "foam" + i, true).transform;
            // Foam pieces start at zero scale; the rescue grows each of them to 1.
            game.forthes[i].localScale = Vector3.zero;
        }
        game.forth = Child(game.transform, "foamTop", true).transform;
        game.fire = Sprite("fire", new Vector3(6, 0), 2, 2, Touch, game.transform).transform;

        Host.Frame();
        // The first frame hides the foam pieces and the foam top.
        Assert.False(game.forthes[0].gameObject.activeSelf);
        Assert.False(game.forth.gameObject.activeSelf);
        // DoNext and a tap on the fire make the car static and move the camera to x = 4.5 within
        // 0.6 s, with the fire still full size.
        game.DoNext();
        Host.TapWorld(game.fire.position);
        Host.Run(0.6f);
        Assert.Equal(RigidbodyType2D.Static, game.car.bodyType);
        Assert.Equal(4.5f, cam.position.x, 3);
        Assert.Equal(1, game.fire.localScale.x);
        // A tap 3 units above the fire misses it and starts no foam.
        Host.TapWorld(game.fire.position + new Vector3(0, 3));
        Assert.False(game.forthes[0].gameObject.activeSelf);

        // Tapping the fire shows the first foam piece at once; later pieces appear over time.
        Host.TapWorld(game.fire.position);
        Assert.True(game.forthes[0].gameObject.activeSelf);
        Assert.False(game.forthes[2].gameObject.activeSelf);
        // 2.1 s later all foam is full size, the fire is destroyed, the foam top shows and the
        // saved car becomes "firetruck".
        Host.Run(2.1f);
        Assert.All(game.forthes, f => Assert.Equal(1, f.localScale.x, 3));
        Assert.True(game.fire == null, "the fire is gone");
        Assert.True(game.forth.gameObject.activeSelf);
        Assert.Equal("firetruck", Singleton<GameData>.Instance.currentCar);
        Assert.True(Active(game.transform, "firework"));
        Assert.True(Active(cc.transform, "NextBtn"));
        Clean();
    }
}
