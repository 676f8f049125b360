/*
 * Tests for the eye-rest page, the settings panel, the start menu, the rating prompt and the
 * parental gate, all driven through the Host harness. Host advances frames and run time, clicks
 * buttons, sets toggles and changes focus, and it records opened URLs, log lines and exceptions.
 * The helpers build each page by hand or register it as a prefab under a resource path before any
 * frame runs, then attach the game component so the page can be opened and checked. A test usually
 * calls Scene() first, then Manager() where the game manager is needed. Most tests finish by
 * asserting that Host caught no exception.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class UiPagesTests : GameTest
{
    const string Stamp = "yyyy/MM/dd HH:mm:ss";

    /// <summary>
    /// Names the root after the last path segment, so "UIPrefab/RelaxPage" gives "RelaxPage". It
    /// then adds a Text at each relative path through Ui and registers the root with Host under the
    /// full path.
    /// </summary>
    static GameObject Prefab(string path, params string[] texts)
    {
        // LastIndexOf gives -1 when there is no slash, so +1 turns into 0 and the whole path
        // becomes the name.
        var root = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(RectTransform));
        foreach (string text in texts) Ui<Text>(root.transform, text);
        Host.Register(path, root);
        return root;
    }

    static void RelaxPrefab()
    {
        GameObject page = Prefab("UIPrefab/RelaxPage", "btn_setting/txt_setting", "bg_time/txt_time");
        // Find works because Ui created btn_setting as the parent of txt_setting in Prefab.
        page.transform.Find("btn_setting").gameObject.AddComponent<Button>();
        page.AddComponent<UI_relaxpage>();
    }

    static void GatePrefab()
    {
        // Three answer buttons, each with a txt_answer child that RightAnswer and Answer read.
        GameObject gate = Prefab("UIPrefab/ParentalGate", "txt_title", "txt_question", "btn_answer0/txt_answer", "btn_answer1/txt_answer", "btn_answer2/txt_answer");
        Ui<Button>(gate.transform, "btn_close");
        for (int i = 0; i < 3; i++) gate.transform.Find("btn_answer" + i).gameObject.AddComponent<Button>();
        gate.AddComponent<ParentalGate>();
    }

    static int RightAnswer(ParentalGate gate)
    {
        // Expects the question as three space-separated tokens "a op b". For example, "3 + 4"
        // gives 7, and any other operator multiplies, so "3 x 4" gives 12. int.Parse throws on any
        // other layout.
        string[] q = gate.transform.Find("txt_question").GetComponent<Text>().text.Split(' ');
        return q[1] == "+" ? int.Parse(q[0]) + int.Parse(q[2]) : int.Parse(q[0]) * int.Parse(q[2]);
    }

    /// <summary>
    /// Picks the first of the three answer buttons whose text matches the right answer when right
    /// is true, or does not match it when right is false. First throws if no button fits.
    /// </summary>
    static Button Answer(ParentalGate gate, bool right) =>
        Enumerable.Range(0, 3).Select(i => gate.transform.Find("btn_answer" + i))
            .First(b => (b.Find("txt_answer").GetComponent<Text>().text == RightAnswer(gate).ToString()) == right).GetComponent<Button>();

    /// <summary>
    /// The listener passes the button itself, because the game handlers take the clicked Button as
    /// their argument.
    /// </summary>
    static Button Wire(Transform parent, string path, UnityAction<Button> handler)
    {
        Button button = Ui<Button>(parent, path);
        button.onClick.AddListener(() => handler(button));
        return button;
    }

    /// <summary>
    /// A slash path in GameObject.Find matches the hierarchy from the root, and it only finds
    /// active objects.
    /// </summary>
    static Button Btn(string path) => GameObject.Find(path).GetComponent<Button>();

    /// <summary>The start menu of the "main" scene, its buttons bound as the scene binds them.</summary>
    static UI_Start StartMenu()
    {
        Transform menu = Ui<RectTransform>(Canvas, "start");
        Ui<Text>(menu, "btn_evalute/txt_evalute");
        Ui<Image>(menu, "sign");
        // The component is added before the buttons are wired, so each listener points at this
        // instance's handlers.
        var start = menu.gameObject.AddComponent<UI_Start>();
        Wire(menu, "btn_setting", start.ParentBtnClick);
        Wire(menu, "btn_game", start.gameBtnClick);
        Wire(menu, "btn_shop", start.shopBtnClick);
        return start;
    }

    static Text TextAt(Transform t, string path) => t.Find(path).GetComponent<Text>();

    [Fact]
    public void J2_EyeRest()
    {
        Scene();
        Manager();
        RelaxPrefab();

        Host.Run(3600, 1);
        Assert.Null(GameObject.Find("Canvas/RelaxPage"));
        Host.Run(3, 1);
        Transform page = Canvas.Find("RelaxPage");
        Assert.Equal("Close Now", TextAt(page, "btn_setting/txt_setting").text);
        Assert.Equal("1:58", TextAt(page, "bg_time/txt_time").text);
        // A zero offsetMax means the page's top-right edge sits flush with its parent.
        Assert.Equal(Vector2.zero, ((RectTransform)page).offsetMax);

        Host.Run(117, 1);
        Assert.Equal("0:01", TextAt(page, "bg_time/txt_time").text);
        Host.Run(1, 1);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the page
        // was destroyed.
        Assert.True(page == null, "the rest ends after RelaxTime");

        // The next rest again comes 3600 s after the last one ended, which shows the game clock
        // restarts when a rest ends.
        Host.Run(3600, 1);
        Assert.Null(GameObject.Find("Canvas/RelaxPage"));
        Host.Run(1, 1);
        Assert.NotNull(GameObject.Find("Canvas/RelaxPage"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void J3_Settings()
    {
        Scene();
        GameManager manager = Manager();
        RelaxPrefab();
        StartMenu();
        // One frame runs before any click so the components have started.
        Host.Frame();

        Assert.True(Host.ClickButton(Btn("Canvas/start/btn_setting")));
        Transform setting = Canvas.Find("GameSetting");
        Assert.True(setting.gameObject.activeInHierarchy);
        Assert.True(setting.Find("normal").gameObject.activeSelf);
        Assert.False(setting.Find("keepeye").gameObject.activeSelf);
        Assert.True(setting.Find("normal/tog_music").GetComponent<Toggle>().isOn);
        foreach (string tog in new[] { "tog_music", "tog_sound", "tog_voice" })
            Assert.True(Host.SetToggle(setting.Find("normal/" + tog).GetComponent<Toggle>(), false));
        Assert.False(AudioPlayer.Instance.OnBgMusic);
        Assert.False(AudioPlayer.Instance.OnSound);
        Assert.False(AudioPlayer.Instance.OnVoice);
        Host.ClickButton(setting.Find("btn_close").GetComponent<Button>());
        // Closing the panel moves it back under the manager and deactivates it instead of
        // destroying it, so the same setting Transform is checked again when the rest page opens
        // it.
        Assert.Same(manager.transform, setting.parent);
        Assert.False(setting.gameObject.activeSelf);

        // A rest: "Close Now" opens the eye-care page.
        Host.Run(3602, 1);
        // After 3602 s a rest is showing, so its button leads to the eye-care section of the same
        // panel.
        Assert.True(Host.ClickButton(Btn("Canvas/RelaxPage/btn_setting")));
        Assert.Same(Canvas, setting.parent);
        Assert.True(setting.Find("keepeye").gameObject.activeInHierarchy);
        Assert.False(setting.Find("normal").gameObject.activeSelf);
        Toggle eyecare = setting.Find("keepeye/tog_eyecare").GetComponent<Toggle>();
        Assert.True(eyecare.isOn);

        // A shorter game time ends the rest and counts from zero; a shorter rest follows it.
        setting.Find("keepeye/sld_gametime").GetComponent<Slider>().value = 2;
        setting.Find("keepeye/sld_relaxtime").GetComponent<Slider>().value = 1;
        Assert.Equal("2 min", TextAt(setting, "keepeye/sld_gametime/txt_value").text);
        // Worked numbers: with a 2 min game time the page is absent at 118 s and present at 120 s.
        // With a 1 min rest it is still there at 58 s and gone at 60 s.
        Host.Frame(1);
        Assert.Null(GameObject.Find("Canvas/RelaxPage"));
        Host.Run(118, 1);
        Assert.Null(GameObject.Find("Canvas/RelaxPage"));
        Host.Run(2, 1);
        Assert.NotNull(GameObject.Find("Canvas/RelaxPage"));
        Host.Run(58, 1);
        Assert.NotNull(GameObject.Find("Canvas/RelaxPage"));
        Host.Run(2, 1);
        Assert.Null(GameObject.Find("Canvas/RelaxPage"));

        // Eye care off during a rest: the page goes and no rest comes again.
        Host.Run(121, 1);
        Assert.True(Host.SetToggle(eyecare, false));
        Assert.False(manager.GetisOpneKeepEyeMode());
        Host.Frame(1);
        Assert.Null(GameObject.Find("Canvas/RelaxPage"));
        Host.Run(300, 1);
        Assert.Null(GameObject.Find("Canvas/RelaxPage"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void J4_MainMenu()
    {
        // The 3:1 logo sprite matches the 300 by 100 size the sign is expected to take.
        Sprite logo = Blank(3, 1);
        Host.Register("Image/logo/logo_English", logo);
        Prefab("Lorrofen/UI_EvalutePage");
        Prefab("UIPrefab/UI_shop1");
        // The factory rebuilds the scene and menu on every StartScene, so any visit count has to
        // be kept outside the scene.
        Host.Scenes["main"] = () => { Scene(); StartMenu(); };

        for (int visit = 1; visit <= 8; visit++)
        {
            Host.StartScene("main");
            Host.Frame();
            // Of eight loads, only the fourth shows the Evalute prompt.
            Assert.True((visit == 4) == (Canvas.Find("Evalute") != null), "prompt on visit " + visit);
        }

        Transform menu = Canvas.Find("start");
        Assert.Equal("Rate Us", TextAt(menu, "btn_evalute/txt_evalute").text);
        Image sign = menu.Find("sign").GetComponent<Image>();
        Assert.Same(logo, sign.sprite);
        Assert.Equal(new Vector2(300, 100), sign.rectTransform.sizeDelta);

        Assert.True(Host.ClickButton(Btn("Canvas/start/btn_shop")));
        Assert.NotNull(menu.Find("shop"));

        // The game button loads the "Start" scene and sets IsHomeCome.
        Assert.True(Host.ClickButton(Btn("Canvas/start/btn_game")));
        Host.Frame();
        Assert.Equal("Start", Host.ActiveScene);
        Assert.True(Singleton<GameData>.Instance.IsHomeCome);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void J5_Rating()
    {
        Scene();
        Manager();
        GatePrefab();
        // The prompt is built directly under Canvas instead of from a prefab, and its yes button
        // is wired the way the scene would wire it.
        Transform prompt = Ui<RectTransform>(Canvas, "Evalute");
        foreach (string text in new[] { "bg/txt_msg", "bg/bg_yes/txt_yes", "bg/bg_no/txt_no" }) Ui<Text>(prompt, text);
        var con = prompt.gameObject.AddComponent<UI_EvaluteCon>();
        Button yes = Wire(prompt, "bg/bg_yes", con.YesBtnClcik);
        Host.Frame();
        Assert.Equal("Do you like this game? Please rate us!", TextAt(prompt, "bg/txt_msg").text);
        Assert.Equal("OK", TextAt(prompt, "bg/bg_yes/txt_yes").text);

        // A wrong answer closes only the gate.
        Host.ClickButton(yes);
        // The gate appears under Canvas after the yes click, so it is found there. Here a wrong
        // answer is chosen.
        Host.ClickButton(Answer(Canvas.GetComponentInChildren<ParentalGate>(), false));
        Host.Frame();
        Assert.Null(Canvas.GetComponentInChildren<ParentalGate>());
        Assert.Empty(Host.OpenedURLs);
        Assert.True(prompt != null);

        Host.ClickButton(yes);
        Host.ClickButton(Answer(Canvas.GetComponentInChildren<ParentalGate>(), true));
        Host.Frame();
        // Only the right answer opens a store page, built from Application.identifier, and the
        // prompt is destroyed afterwards.
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=" + Application.identifier }, Host.OpenedURLs);
        Assert.True(prompt == null);

        // Back at once: not rated; back after the store was open 11 s: rated.
        Host.Focus(true);
        Assert.Equal(0, PlayerPrefs.GetInt("isEvalute"));
        // The timestamp is written in the Stamp format, 11 s in the past, as if the store page had
        // been open that long before focus came back.
        PlayerPrefs.SetString("intervalTime", DateTime.Now.AddSeconds(-11).ToString(Stamp));
        Host.Focus(true);
        Assert.Equal(1, PlayerPrefs.GetInt("isEvalute"));

        // The rate entry and the in-house prompt close on the SDK's rate success.
        StoreAdapter.StoreSDK.SetSwitch("showMarket", true);
        GameObject entry = Ui<RectTransform>(Canvas, "btn_rate").gameObject;
        entry.AddComponent<unlockEvalute>();
        GameObject page = Ui<RectTransform>(Canvas, "LorroFenEvalute").gameObject;
        var lorro = page.AddComponent<LorroFen_Evalute>();
        Host.Frame();
        Assert.True(entry.activeSelf);
        // Called directly, with null in place of the clicked button.
        lorro.YesBtnClcik(null);
        Assert.Contains("AnalyAdapter.rateus", Host.Log);
        // Stands in for the plugin's rate callback, with an empty payload.
        PluginManager.Instance.OnRateusSucced("");
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("Evalute"));
        Assert.False(entry.activeSelf);
        Assert.True(page == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void J6_ParentalGate()
    {
        Scene();
        GatePrefab();
        int agree = 0, notAgree = 0;

        // The gate is placed under the Transform that is passed in.
        ParentalGate gate = UIManager.instance.ShowParentalGate(Canvas);
        Assert.Same(Canvas, gate.transform.parent);
        Assert.Equal("Parental Gate", TextAt(gate.transform, "txt_title").text);
        gate.onParentAgree += () => agree++;
        gate.onParentNotAgree += () => notAgree++;
        Host.ClickButton(Answer(gate, false));
        Host.Frame();
        // The tuple compares both counters at once: the wrong answer raised only onParentNotAgree.
        Assert.Equal((0, 1), (agree, notAgree));
        Assert.True(gate == null);

        gate = UIManager.instance.ShowParentalGate(Canvas);
        gate.onParentAgree += () => agree++;
        gate.onParentNotAgree += () => notAgree++;
        Host.ClickButton(Answer(gate, true));
        Host.Frame();
        Assert.Equal((1, 1), (agree, notAgree));
        Assert.True(gate == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ParentalGate_OneRightAmongDistinctAnswers_CloseRefuses()
    {
        Scene();
        GatePrefab();
        ParentalGate gate = UIManager.instance.ShowParentalGate(Canvas);
        // Forty refreshes, each checking three distinct non-negative answers of which exactly one
        // is right.
        for (int i = 0; i < 40; i++)
        {
            gate.RefreshText();
            int[] answers = Enumerable.Range(0, 3).Select(k => int.Parse(TextAt(gate.transform, "btn_answer" + k + "/txt_answer").text)).ToArray();
            Assert.Equal(3, answers.Distinct().Count());
            Assert.All(answers, a => Assert.True(a >= 0));
            Assert.Single(answers, a => a == RightAnswer(gate));
        }
        bool refused = false;
        gate.onParentNotAgree += () => refused = true;
        // Closing the gate counts as a refusal.
        Host.ClickButton(gate.transform.Find("btn_close").GetComponent<Button>());
        Assert.True(refused);
    }

    [Theory]
    [InlineData(0, -23, false)]
    [InlineData(0, -25, true)]
    [InlineData(1, -25, false)]
    public void RatingPrompt_WaitsAWholeDayAndStopsOnceRated(int rated, int hoursSinceLast, bool shown)
    {
        Scene();
        Prefab("Lorrofen/UI_EvalutePage");
        PlayerPrefs.SetInt("isEvalute", rated);
        PlayerPrefs.SetString("EvaluteTime", DateTime.Now.AddHours(hoursSinceLast).ToString(Stamp));
        // Four calls, matching the fourth visit in J4_MainMenu. The prompt shows only after more
        // than a day (25 h but not 23 h) and never once rated.
        for (int i = 0; i < 4; i++) Singleton<GameData>.Instance.isShowEvalute();
        Assert.Equal(shown, Canvas.Find("Evalute") != null);
    }

    [Theory]
    [InlineData(125.7f, "2:05")]
    [InlineData(600f, "10:00")]
    [InlineData(71f, "1:11")]
    public void RelaxPage_ShowsMinutesAndTwoDigitSeconds(float seconds, string shown)
    {
        Scene();
        // Ui creates the RelaxPage and bg_time parents that the next line finds.
        Text text = Ui<Text>(Canvas, "RelaxPage/bg_time/txt_time");
        Canvas.Find("RelaxPage").gameObject.AddComponent<UI_relaxpage>().SetTime(seconds);
        Assert.Equal(shown, text.text);
    }

    [Fact]
    public void Focus_MarksRatedOnlyWhenTheStorePageWasOpenedFromThePrompt()
    {
        GameManager manager = Manager();
        // A five-minute-old stamp. Without SetisShowEvalute, regaining focus does not mark the
        // game as rated.
        string old = DateTime.Now.AddMinutes(-5).ToString(Stamp);
        PlayerPrefs.SetString("intervalTime", old);
        Host.Focus(true);
        Assert.Equal(0, PlayerPrefs.GetInt("isEvalute"));

        manager.SetisShowEvalute();
        // Rewritten after SetisShowEvalute so the elapsed time stays at five minutes, whatever
        // that call stores.
        PlayerPrefs.SetString("intervalTime", old);
        // Losing focus does not mark the game as rated; regaining it does.
        Host.Focus(false);
        Assert.Equal(0, PlayerPrefs.GetInt("isEvalute"));
        Host.Focus(true);
        Assert.Equal(1, PlayerPrefs.GetInt("isEvalute"));
    }

    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 1)]
    public void RateEntry_HiddenWithoutMarketSwitchOrWhenRated(bool market, int rated)
    {
        Scene();
        StoreAdapter.StoreSDK.SetSwitch("showMarket", market);
        PlayerPrefs.SetInt("Evalute", rated);
        GameObject entry = Ui<RectTransform>(Canvas, "btn_rate").gameObject;
        entry.AddComponent<unlockEvalute>();
        Host.Frame();
        Assert.False(entry.activeSelf);
    }
}
