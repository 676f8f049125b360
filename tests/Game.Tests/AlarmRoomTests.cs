/*
 * Tests the fire-alarm room in the "Start" scene and the tool banners of the rescue games. Rooms
 * registers a scene builder that wires a UIController to new alarm, fire and button objects. Visit
 * drives one round trip: start the scene, check where the fire marker sits and that the alarm is
 * off, call ToGame, tap the screen centre, and return the scene that loads. The room facts chain
 * visits after a purchase call to pin down the order in which games are offered. Banner and
 * CatGame build the pieces the banner facts use to check that a wrong tool is flagged and refused,
 * and that the right tool starts the game.
 */
using System;
using StoreAdapter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AlarmRoomTests : GameTest
{
    /// <summary>
    /// Reassigned each time the "Start" builder runs, so after every StartScene it points at the
    /// newest room.
    /// </summary>
    UIController room;

    /// <summary>The "Start" scene holds the fire-alarm room: UIController with its alarm, fire marker and alarm button.</summary>
    void Rooms()
    {
        // The builder runs on every StartScene("Start"), so each visit gets a new UIController
        // with new marker objects.
        Host.Scenes["Start"] = () =>
        {
            Scene();
            room = new GameObject("UIController").AddComponent<UIController>();
            room.alarm = new GameObject("alarm").transform;
            // fire and alarmBtn get a RectTransform because they are placed as UI; Visit compares
            // the fire marker's localPosition.
            room.fire = new GameObject("fire", typeof(RectTransform)).transform;
            room.alarmBtn = new GameObject("alarmBtn", typeof(RectTransform)).transform;
        };
    }

    /// <summary>Enters the room, rings the alarm, taps, and gives the scene that loads.</summary>
    string Visit(Vector3 fire)
    {
        Host.StartScene("Start");
        // One frame lets the room set itself up before the fire position and the alarm state are
        // read.
        Host.Frame();
        Assert.Equal(fire, room.fire.localPosition);
        Assert.False(room.alarm.gameObject.activeSelf);
        // Until ToGame turns the alarm on, a centre tap leaves the room, as J14 checks; (960, 540)
        // is the middle of a 1920 x 1080 screen.
        room.ToGame();
        Assert.True(room.alarm.gameObject.activeSelf);
        Host.Tap(new Vector2(960, 540));
        return Host.ActiveScene;
    }

    [Fact]
    public void J14_FireAlarmRoom()
    {
        Rooms();
        // The instance is created and discarded so that it exists before the purchase call.
        _ = PluginManager.Instance;
        StoreSDK.CompletePurchase("5");
        Host.StartScene("Start");
        Host.Frame();
        // A tap before ToGame is ignored and the scene stays "Start".
        Host.Tap(new Vector2(960, 540));
        Assert.Equal("Start", Host.ActiveScene);
        room.ToGame();
        Host.Tap(new Vector2(960, 540));
        Assert.Equal("RunCar1", Host.ActiveScene);
        // Each vector is the fire position expected before that pick; with purchase "5" the
        // rotation runs RunCar1, RunCar2, RunCar3, boatgame and then wraps to RunCar1.
        Assert.Equal("RunCar2", Visit(new Vector3(-361, -207, 0)));
        Assert.Equal("RunCar3", Visit(new Vector3(315, -37, 0)));
        Assert.Equal("boatgame", Visit(new Vector3(147, -81, 0)));
        Assert.Equal("RunCar1", Visit(new Vector3(128, -230, 0)));

        Host.StartScene("Start");
        Host.Frame();
        // BackHome reaches "main" one frame later.
        room.BackHome();
        Host.Frame();
        Assert.Equal("main", Host.ActiveScene);
        Host.StartScene("Start");
        Host.Frame();
        // A car name is set first so the test can see ToWashCar clear it to "" on the way to
        // "cleancar".
        Singleton<GameData>.Instance.currentCar = "boat";
        room.ToWashCar();
        Host.Frame();
        Assert.Equal("cleancar", Host.ActiveScene);
        Assert.Equal("", Singleton<GameData>.Instance.currentCar);
        // Every fact ends by asserting that nothing was thrown during the run.
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Room_FullVersionOffersEveryGameInTurn()
    {
        Rooms();
        _ = PluginManager.Instance;
        StoreSDK.CompletePurchase("1");
        // The first three visits only advance the rotation; with purchase "1" the asserted picks
        // show eight games before it wraps to RunCar1.
        Visit(new Vector3(128, -230, 0));
        Visit(new Vector3(-361, -207, 0));
        Visit(new Vector3(315, -37, 0));
        Assert.Equal("airtanker", Visit(new Vector3(386, -192, 0)));
        Assert.Equal("RunCar5", Visit(new Vector3(-361, -207, 0)));
        Assert.Equal("helicoptergame", Visit(new Vector3(-354, -33, 0)));
        Assert.Equal("boatgame", Visit(new Vector3(147, -81, 0)));
        Assert.Equal("RunCar8", Visit(new Vector3(-69, -156, 0)));
        Assert.Equal("RunCar1", Visit(new Vector3(128, -230, 0)));
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>A banner (down at y -8) with the wrong tool "pipe" and the right tool "ladder_right", sharing one material, each with a tip.</summary>
    static (Transform banner, Button pipe, Button right, SpriteRenderer wrong) Banner(GameObject ui)
    {
        // BackBtn goes under ui, not under the banner.
        Ui<Button>(ui.transform, "BackBtn");
        Transform banner = new GameObject("banner").transform;
        // y -8 is the hidden position: ShowBanner raises it to -3.9 within 0.6 s, and it falls
        // back to -8 after the right tool is used.
        banner.position = new Vector3(0, -8, 0);
        Button Tool(string name)
        {
            // All three calls use the same path, so the button's object also holds the Image and
            // has the "tip" child that J15 finds.
            Ui<Image>(banner, name + "/tip");
            Ui<Image>(banner, name);
            return Ui<Button>(banner, name);
        }
        // Callers deconstruct in this order; wrong is a separate SpriteRenderer outside the
        // banner.
        return (banner, Tool("pipe"), Tool("ladder_right"), new GameObject("wrong").AddComponent<SpriteRenderer>());
    }

    /// <summary>The cat rescue: StartGame puts up the ladder.</summary>
    static CarGame2 CatGame()
    {
        CarGame2 game = new GameObject("game").AddComponent<CarGame2>();
        game.fireman = new GameObject("fireman").AddComponent<SpriteRenderer>().transform;
        game.ladder = new GameObject("ladder");
        // The ladder starts hidden so that the banner tests can see it appear once the right tool
        // is chosen.
        game.ladder.SetActive(false);
        game.cat = new GameObject("cat").AddComponent<Cat>();
        return game;
    }

    [Fact]
    public void J15_ToolBanner()
    {
        Scene();
        var ui = new GameObject("UI");
        var (banner, pipe, right, wrong) = Banner(ui);
        CarUIController cc = ui.AddComponent<CarUIController>();
        cc.banner = banner;
        cc.wrong = wrong;
        CarGame2 game = CatGame();
        cc.game = game;
        game.cc = cc;
        Host.Frame();
        // Before ShowBanner, a tool click is refused.
        Assert.False(Host.ClickButton(right));
        cc.ShowBanner();
        Host.Run(0.6f);
        Assert.Equal(-3.9f, banner.position.y, 3);

        // The wrong tool shows the wrong marker and its own tip, and sets Invert to 0 on its image
        // and to 1 on the right tool's image.
        Assert.True(Host.ClickButton(pipe));
        Assert.True(wrong.gameObject.activeSelf);
        Assert.True(pipe.transform.Find("tip").gameObject.activeSelf);
        Assert.Equal(0, pipe.GetComponent<Image>().material.GetInt("Invert"));
        Assert.Equal(1, right.GetComponent<Image>().material.GetInt("Invert"));
        Host.Run(0.3f);
        // 0.3 s later the marker has moved from the origin; by 1.6 s in total it is hidden again.
        Assert.NotEqual(Vector3.zero, wrong.transform.position);
        Host.Run(1.3f);
        Assert.False(wrong.gameObject.activeSelf);
        cc.ShowBanner();
        Host.Run(0.6f);
        // The pipe, once chosen wrongly, is refused even after the banner is shown again.
        Assert.False(Host.ClickButton(pipe));

        Assert.True(Host.ClickButton(right));
        // The right button is disabled at once, so it cannot be chosen twice.
        Assert.False(right.enabled);
        Host.Run(0.5f);
        // The ladder appears between 0.5 and 1.1 s after the right tool, and the banner is back at
        // -8 half a second later.
        Assert.False(game.ladder.activeSelf);
        Host.Run(0.6f);
        Assert.True(game.ladder.activeSelf);
        Host.Run(0.5f);
        Assert.Equal(-8f, banner.position.y, 3);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(typeof(GameUIController))]
    [InlineData(typeof(boatgameUI))]
    [InlineData(typeof(helicopterUI))]
    public void Banner_WrongToolStaysOff_RightToolStartsTheGame(Type type)
    {
        Scene();
        var ui = new GameObject("UI");
        var (banner, pipe, right, wrong) = Banner(ui);
        // The component is added by type and its fields and method are reached by reflection, so
        // one body serves all three controllers.
        Component c = ui.AddComponent(type);
        type.GetField("banner").SetValue(c, banner);
        type.GetField("wrong").SetValue(c, wrong);
        bool started = false;
        CarGame2 game = null;
        // Only GameUIController is checked through a cat game; the other two report success
        // through their OnchooseRight callback.
        if (c is GameUIController g) g.game = game = CatGame();
        else type.GetField("OnchooseRight").SetValue(c, (UnityEngine.Events.UnityAction)(() => started = true));
        Host.Frame();
        // Type.EmptyTypes selects the parameterless ShowBanner overload.
        type.GetMethod("ShowBanner", Type.EmptyTypes).Invoke(c, null);
        Host.Run(0.6f);
        Assert.Equal(-3.9f, banner.position.y, 3);

        Assert.True(Host.ClickButton(pipe));
        Assert.True(wrong.gameObject.activeSelf);
        Assert.Equal(1, right.GetComponent<Image>().material.GetInt("Invert"));
        // A second pick of the wrong tool is refused straight away.
        Assert.False(Host.ClickButton(pipe));
        Host.Run(1.6f);
        Assert.False(wrong.gameObject.activeSelf);
        Assert.True(Host.ClickButton(right));
        // A second click on the right tool is refused as well.
        Assert.False(Host.ClickButton(right));
        Host.Run(1.1f);
        Assert.True(game != null ? game.ladder.activeSelf : started);
        Host.Run(0.5f);
        Assert.Equal(-8f, banner.position.y, 3);
        Assert.Empty(Host.Exceptions);
    }
}
