// The start: does the host's part for the first scene (what Unity would load from it), then runs frames on
// the engine stand-in until the "main" scene is active, printing the game's log lines and scene changes.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    public static int Main()
    {
        Host.Reset(false);

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        var manager = new GameObject("GameManager");
        var setting = new GameObject("GameSetting", typeof(RectTransform));
        setting.transform.SetParent(manager.transform);
        setting.AddComponent<GameSettingCon>();
        manager.AddComponent<GameManager>();

        new GameObject("StartAnimation").AddComponent<UI_startAnimation>();

        for (int frame = 0; frame < 600 && Host.ActiveScene != "main"; frame++) Host.Frame();
        Console.WriteLine(Host.ActiveScene == "main" ? "Ready: the \"main\" scene is active." : "The \"main\" scene did not load.");
        return Host.ActiveScene == "main" ? 0 : 1;
    }
}
