/*
 * Tests start-up. The first frame builds the hidden settings panel with English texts and no full
 * version bought. The manager survives the scene load, and a second manager made later is
 * destroyed within a frame, so both instances stay the first ones.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void J1_Boot()
    {
        Scene();
        GameManager manager = Manager();
        new GameObject("StartAnimation").AddComponent<UI_startAnimation>();

        Host.Frame();
        Transform setting = manager.transform.Find("GameSetting");
        Assert.Equal("Settings", setting.Find("txt_title").GetComponent<Text>().text);
        Assert.Equal("Music", setting.Find("normal/tog_music/txt_music").GetComponent<Text>().text);
        Assert.False(setting.gameObject.activeSelf);
        Assert.False(IapManager.instance.isBuyFullversion());

        Host.Run(1.9f);
        // The startup animation loads "main" between 1.9 and 2.1 seconds.
        Assert.NotEqual("main", Host.ActiveScene);
        Host.Run(0.2f);
        Assert.Equal("main", Host.ActiveScene);
        Assert.True(manager != null, "GameManager is kept across the load");

        GameManager copy = Manager();                        // a scene that holds the manager again
        Host.Frame();
        Assert.True(copy == null && GameManager.instance == manager);
        Assert.Same(setting.GetComponent<GameSettingCon>(), GameSettingCon.instance);
        Assert.Empty(Host.Exceptions);
    }
}
