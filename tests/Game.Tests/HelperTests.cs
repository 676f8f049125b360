using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : GameTest
{
    /// <summary>
    /// Transforms go through float division, so points are compared within 0.01 rather than
    /// exactly.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual) => Assert.True(Vector2.Distance(expected, actual) < 0.01f, expected + " != " + actual);

    /// <summary>
    /// The first frame sees the press alone. The move and the release then arrive in one frame, so
    /// the swipe is judged from the press point to the release point.
    /// </summary>
    static void Swipe(Vector3 fromWorld, Vector3 toWorld)
    {
        Host.Press(ScreenOf(fromWorld));
        Host.Frame();
        Host.Move(ScreenOf(toWorld));
        Host.Release();
        Host.Frame();
    }

    /// <summary>
    /// The object is inactive while the component is added, so checkData is already set when its
    /// Awake runs on activation.
    /// </summary>
    static PositionController Zone(params Vector2[] points)
    {
        var data = ScriptableObject.CreateInstance<ScribbleCheckData>();
        data.checkPoints = new List<Vector2>(points);
        var go = new GameObject("1");
        go.SetActive(false);
        go.AddComponent<PositionController>().checkData = data;
        go.SetActive(true);
        return go.GetComponent<PositionController>();
    }

    [Fact]
    public void J37_Helpers()
    {
        Scene();
        // Mappings between the screen and the pixels of a rectangle.
        var map = new CoordinateTransform();
        Vector3 leftDown = new Vector3(100, 100), rightUp = new Vector3(300, 200);
        // The rectangle covers 200 x 100 screen pixels and maps onto a 400 x 200 picture. Its
        // centre (200, 150) is therefore pixel (200, 100), and the next check maps it back.
        Vector2 pixel = map.TransformScreenToPixelPos(new Vector3(200, 150), leftDown, rightUp, new Vector2(400, 200));
        Near(new Vector2(200, 100), pixel);
        Near(new Vector2(200, 150), map.TransformPixelToScreenPos(pixel, leftDown, rightUp, new Vector2(400, 200)));
        // In a 192 x 108 picture of a 1920 x 1080 screen, world (0, 2.5) lands on the middle
        // column 96. Its row, 81, is 27 above the middle row 54.
        Near(new Vector2(96, 81), map.TransformWorldToPixelPos(new Vector3(0, 2.5f), Vector2.zero, new Vector2(1920, 1080), new Vector2(192, 108)));

        // Point tests by layer.
        Sprite("thing", new Vector3(2, 0), layer: "TouchThingLayer");
        GameHelper helper = Singleton<GameHelper>.Instance;
        // (2.3, 0.3) counts as inside the sprite at (2, 0); (3, 0) does not.
        Assert.True(helper.IsPointInRect(ScreenOf(new Vector3(2.3f, 0.3f)), "TouchThingLayer"));
        Assert.False(helper.IsPointInRect(ScreenOf(new Vector3(3, 0)), "TouchThingLayer"));
        // A hit on another layer, or a layer name that does not exist, gives false and throws
        // nothing.
        Assert.False(helper.IsPointInRect(ScreenOf(new Vector3(2, 0)), "IapLayer"));
        Assert.False(helper.IsPointInRect(ScreenOf(new Vector3(2, 0)), "NoSuchLayer"));

        // Swipes on chooseCar.
        Sprite("chooseCar", new Vector3(-4, -2), 6, 3);
        SliderDetect slider = new GameObject("SliderDetect").AddComponent<SliderDetect>();
        var seen = new List<string>();
        slider.onSlideLeftEvent += () => seen.Add("left");
        slider.onSlideRightEvent += () => seen.Add("right");
        slider.onSlideUpEvent += () => seen.Add("up");
        slider.onSlideDownEvent += () => seen.Add("down");
        Swipe(new Vector3(-3, -2), new Vector3(-6, -2));
        // Reading the scroll flag clears it: true once, then false.
        Assert.True(slider.GetisScroll());
        Assert.False(slider.GetisScroll());
        Swipe(new Vector3(-4, -2), new Vector3(-3.5f, -2));   // under 100 px
        Swipe(new Vector3(2, -2), new Vector3(-4, -2));       // started beside chooseCar
        Swipe(new Vector3(-4, -2), new Vector3(3, -2));       // released beside it
        // None of the three rejected swipes sets the flag or raises an event.
        Assert.False(slider.GetisScroll());
        // Mostly rightward; the small rise does not change the direction.
        Swipe(new Vector3(-6, -2.5f), new Vector3(-2, -2));
        // Mostly upward with a slight drift left.
        Swipe(new Vector3(-4, -3), new Vector3(-4.1f, -1.2f));
        Assert.Equal(new[] { "left", "right", "up" }, seen);

        // Slider value to scale.
        var part = new GameObject("pen").AddComponent<ScribbleColorPart>();
        var bar = new GameObject("size").AddComponent<Slider>();
        // Two points of the mapping: a value of 0.25 gives scale 1, and a value of 1 gives 2.5.
        bar.value = 0.25f;
        part.OnSliderAction(bar);
        Assert.Equal(Vector3.one, part.transform.localScale);
        bar.value = 1;
        part.OnSliderAction(bar);
        Assert.Equal(new Vector3(2.5f, 2.5f, 2.5f), part.transform.localScale);

        // An event at the end of each clip, forwarded with the clip's name.
        var dino = new GameObject("dino");
        dino.AddComponent<Animator>().runtimeAnimatorController =
            Host.CreateAnimatorController(Host.CreateClip("walk", 1.2f), Host.CreateClip("idle", 0.5f));
        dino.AddComponent<Bones2D.Armature>();
        var clipEnd = dino.AddComponent<AnimationEventUtil>();
        // Walk is 1.2 s long. Nothing has fired 1.25 s after Play, but the event has fired by 1.35
        // s.
        clipEnd.animationLenthDelta = 0.1f;
        var ended = new List<string>();
        clipEnd.onAnimationEnd += e => ended.Add(e.stringParameter);
        // One frame first, so the component is set up before the first clip plays.
        Host.Frame();
        dino.GetComponent<Animator>().Play("walk");
        Host.Run(1.25f);
        Assert.Empty(ended);
        Host.Run(0.1f);
        Assert.Equal(new[] { "walk" }, ended);
        dino.GetComponent<Animator>().Play("idle");
        Host.Run(1);
        Assert.Equal(new[] { "walk", "idle" }, ended);
        var twin = new GameObject("twin");                   // a second user of the same controller
        twin.AddComponent<Animator>().runtimeAnimatorController = dino.GetComponent<Animator>().runtimeAnimatorController;
        twin.AddComponent<Bones2D.Armature>().gameObject.AddComponent<AnimationEventUtil>();
        Host.Frame();
        dino.GetComponent<Animator>().Play("walk");
        Host.Run(1.4f);
        // A second AnimationEventUtil on the same controller does not make dino's walk end fire
        // twice.
        Assert.Equal(new[] { "walk", "idle", "walk" }, ended);

        // Contacts forwarded with the receiving TriggerEvent.
        GameObject zone = Sprite("zone", new Vector3(0, 3), 2, 2);
        zone.GetComponent<BoxCollider2D>().isTrigger = true;
        var forward = zone.AddComponent<TriggerEvent>();
        GameObject wall = Sprite("wall", new Vector3(6, 3), 1, 2);
        var wallForward = wall.AddComponent<TriggerEvent>();
        GameObject ball = Sprite("ball", new Vector3(3, 3), 0.5f, 0.5f);
        // The moving body needs a Rigidbody2D for Unity to report trigger and collision contacts.
        ball.AddComponent<Rigidbody2D>();
        var log = new List<string>();
        forward.onTriggerEnter2D += (te, c) => log.Add(te.name + " enter " + c.name);
        forward.onTriggerExit2D += (te, c) => log.Add(te.name + " exit " + c.name);
        // Collisions arrive as Collision2D, so the name is read from its gameObject.
        wallForward.onCollisionEnter2D += (te, c) => log.Add(te.name + " hit " + c.gameObject.name);
        // A frame with the ball clear of both, so the moves below start from no contact.
        Host.Frame();
        ball.transform.position = new Vector3(0.5f, 3);
        Host.Frame();
        // In one step the ball leaves the zone and overlaps the solid wall, which spans x 5.5 to
        // 6.5. That gives an exit and a collision, not a trigger.
        ball.transform.position = new Vector3(5.7f, 3);
        Host.Frame();
        Assert.Equal(new[] { "zone enter ball", "zone exit ball", "wall hit ball" }, log);

        // Drops snap to the nearest check point; lower rows draw on top.
        PositionController pc = Zone(new Vector2(0, 0), new Vector2(2, 0), new Vector2(1, 1), new Vector2(3, 2), new Vector2(0, 2));
        Host.Frame();
        // The drop's z is ignored. w falls 10 per unit of y: y 0 gives 3000, y 1 gives 2990, y 2
        // gives 2980.
        Assert.Equal(new Vector4(2, 0, 0, 3000), pc.GetAdaptPosition(new Vector3(1.8f, 0.3f, 5)));
        Assert.Equal(new Vector4(1, 1, 0, 2990), pc.GetAdaptPosition(new Vector3(1.2f, 1.1f)));
        // (3, 4) is 2 from (3, 2) and farther from every other point.
        Assert.Equal(new Vector4(3, 2, 0, 2980), pc.GetAdaptPosition(new Vector3(3, 4)));
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(10, 1, SliderDetect.moveDirection.right)]
    [InlineData(10, 25, SliderDetect.moveDirection.right)]    // 68 degrees: right reaches up to 70
    [InlineData(10, 30, SliderDetect.moveDirection.up)]       // 72 degrees
    [InlineData(-10, 8, SliderDetect.moveDirection.left)]
    [InlineData(0, -10, SliderDetect.moveDirection.down)]
    [InlineData(10, -18, SliderDetect.moveDirection.down)]    // 299 degrees
    [InlineData(10, -17, SliderDetect.moveDirection.right)]   // 300.5 degrees: right from 300
    public void SliderDetect_Sectors(float dx, float dy, SliderDetect.moveDirection expected)
    {
        SliderDetect slider = new GameObject("SliderDetect").AddComponent<SliderDetect>();
        // Angles count counter-clockwise from the +x axis.
        Assert.Equal(expected, slider.GetMoveDirection(new Vector2(500, 500), new Vector2(500 + dx, 500 + dy)));
    }

    [Fact]
    public void PositionController_NoCheckPoints()
    {
        PositionController pc = Zone();
        // With no check points, x and y come back as float.MaxValue and the order as 0.
        Assert.Equal(new Vector4(float.MaxValue, float.MaxValue, 0, 0), pc.GetAdaptPosition(Vector3.zero));
    }
}
