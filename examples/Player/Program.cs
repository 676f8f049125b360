// The start: does the host's part for the first scene (what Unity would load from it), then runs frames on
// the engine stand-in until the "main" scene is active, printing the game's log lines and scene changes.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        // Scene setup runs on a freshly reset host, so every object below is created from scratch.
        Host.Reset(false);

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        var manager = new GameObject("GameManager");
        var setting = new GameObject("GameSetting", typeof(RectTransform));
        setting.transform.SetParent(manager.transform);
        // The settings prefab's children, as GameSettingCon names them.
        foreach (string text in new[] { "txt_title", "btn_close/txt_close", "normal/tog_music/txt_music", "normal/tog_sound/txt_sound",
            "normal/tog_voice/txt_voice", "normal/btn_about/txt_about", "normal/btn_exchange/txt_exchange", "keepeye/tog_eyecare/txt_eyecare",
            "keepeye/txt_gametime", "keepeye/sld_gametime/txt_value", "keepeye/txt_relaxtime", "keepeye/sld_relaxtime/txt_value" })
        {
            Transform parent = setting.transform;
            foreach (string part in text.Split('/'))
            {
                // Paths share prefixes like "normal/" and "keepeye/", so an existing child is
                // reused and each name appears only once under its parent.
                Transform child = parent.Find(part) ?? new GameObject(part, typeof(RectTransform)).transform;
                child.SetParent(parent, false);
                if (part.StartsWith("btn_") && !child.GetComponent<Button>()) child.gameObject.AddComponent<Button>();
                if (part.StartsWith("tog_") && !child.GetComponent<Toggle>()) child.gameObject.AddComponent<Toggle>();
                // maxValue is set only when the slider is first created, so a later path through
                // the same slider cannot change it.
                if (part.StartsWith("sld_") && !child.GetComponent<Slider>()) child.gameObject.AddComponent<Slider>().maxValue = 120;
                if (part.StartsWith("txt_") && !child.GetComponent<Text>()) child.gameObject.AddComponent<Text>();
                parent = child;
            }
        }
        // Added only after every child exists, so lookups by the paths above find them whenever
        // GameSettingCon runs.
        setting.AddComponent<GameSettingCon>();
        manager.AddComponent<GameManager>();

        new GameObject("StartAnimation").AddComponent<UI_startAnimation>();

        // Subscribed before the first frame so the first scene change is printed too.
        Host.SceneLoaded += name => Console.WriteLine("at " + Time.time.ToString("0.00") + " s the scene is " + name);
        Host.Frame();
        Console.WriteLine("Settings texts refreshed: \"" + setting.transform.Find("txt_title").GetComponent<Text>().text + "\", \""
            + setting.transform.Find("normal/tog_music/txt_music").GetComponent<Text>().text + "\"; settings page shown: " + setting.activeSelf);
        Console.WriteLine("IAP checked: full version bought: " + IapManager.instance.isBuyFullversion());
        Console.WriteLine("Splash waits 2 s...");
        // The 600-frame cap ends the run if "main" never becomes active, rather than looping
        // forever.
        for (int frame = 0; frame < 600 && Host.ActiveScene != "main"; frame++) Host.Frame();
        Console.WriteLine(Host.ActiveScene == "main" ? "Ready: the \"main\" scene is active." : "The \"main\" scene did not load.");
        // Exit code 0 only when "main" is active, otherwise 1.
        return Host.ActiveScene == "main" ? 0 : 1;
    }
}
