/*
 * Exercises the UI helper singletons on the base test's Canvas, using prefabs built in code.
 * Prefab registers an empty RectTransform root named after the last segment of its path, with
 * optional Text children, so each Show call has something to instantiate. The test first checks
 * that each page adds exactly one active child with the expected name, then that the gold and coin
 * pages are reused rather than duplicated. It then covers the timed level-up effect, the input
 * lock, the tip arrow and the return to the start scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiHelpersTests : GameTest
{
    static GameObject Prefab(string path, params string[] texts)
    {
        // The text after the last '/' names the root, so "UIPrefab/gold" gives "gold"; with no
        // '/', LastIndexOf returns -1 and the whole path is used.
        var root = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(RectTransform));
        foreach (string text in texts) Ui<Text>(root.transform, text);
        Host.Register(path, root);
        return root;
    }

    [Fact]
    public void J33_UiHelpers()
    {
        Scene();
        // 30 gold is added before the gold page is first shown, so its text starts at 30.
        Singleton<GameData>.Instance.AddGoldNum(30);
        Prefab("UIPrefab/gold", "txt_goldnum");
        UIManager ui = UIManager.instance;
        LorroFenUIManager lorro = LorroFenUIManager.instance;
        // Each entry pairs a prefab path, the call that shows it and the child name expected on
        // Canvas; names ending in (Clone) come from helpers that keep Unity's instantiated name.
        var pages = new (string path, Action show, string name)[]
        {
            ("UIPrefab/gold", () => ui.ShowGoldPage(Canvas), "gold"),
            ("UIPrefab/coin", () => ui.ShowCoin(Canvas), "coin"),
            ("UIPrefab/Evalute", () => ui.ShowEvalute(Canvas), "Evalute"),
            ("UIPrefab/UI_lock", () => ui.ShowLockPage(Canvas), "Lock"),
            ("UIPrefab/UI_shop1", () => ui.ShowShopPage(Canvas), "shop"),
            ("Prefabs/GameSetting/GameSetting", () => ui.ShowGameSetting(Canvas), "GameSetting(Clone)"),
            ("Prefabs/Releax/Releax", () => ui.ShowReleax(Canvas), "Releax(Clone)"),
            ("Lorrofen/UI_Exchange", () => lorro.ShowExchangePage(Canvas), "UI_Exchange"),
            ("Lorrofen/UI_AboutUs", () => lorro.ShowAboutPage(Canvas), "AboutUs"),
            ("Lorrofen/UI_ADtip", () => lorro.ShowADPage(Canvas), "ADTip"),
            ("Lorrofen/evaluteUnlock", () => lorro.ShowUnlockPage(Canvas), "evaluteUnlock"),
            ("Lorrofen/UI_shop1", () => lorro.ShowShop1(Canvas), "UI_shop1(Clone)"),
            ("Lorrofen/UI_shop2", () => lorro.ShowShop2(Canvas), "UI_shop2(Clone)"),
            ("Lorrofen/UI_shop3", () => lorro.ShowShop3(Canvas), "UI_shop3(Clone)"),
            ("Lorrofen/UI_EvalutePage", () => lorro.ShowLorroFenEvalute(Canvas), "Evalute"),
        };
        foreach (var page in pages)
        {
            // gold was registered above with its text child; every other page gets an empty root.
            if (page.path != "UIPrefab/gold") Prefab(page.path);
            // The new page must be the child at the old count, that is, the last one.
            int count = Canvas.childCount;
            page.show();
            Assert.Equal(count + 1, Canvas.childCount);
            Assert.Equal(page.name, Canvas.GetChild(count).name);
            Assert.True(Canvas.GetChild(count).gameObject.activeInHierarchy, page.name);
        }

        // One gold page, its number refreshed; one coin page.
        Transform gold = Canvas.Find("gold");
        Assert.Equal("30", gold.Find("txt_goldnum").GetComponent<Text>().text);
        Singleton<GameData>.Instance.AddGoldNum(-5);
        int pagesShown = Canvas.childCount;
        // Showing gold again adds nothing and refreshes its text from 30 to 25; ShowCoin returns
        // the coin page already there.
        ui.ShowGoldPage(Canvas);
        Assert.Same(Canvas.Find("coin").gameObject, ui.ShowCoin(Canvas));
        Assert.Equal(pagesShown, Canvas.childCount);
        Assert.Equal("25", gold.Find("txt_goldnum").GetComponent<Text>().text);

        // Level-up: pops at the given place, then goes after LevelUpTime.
        var levelup = new GameObject("levelup", typeof(RectTransform));
        new GameObject("LevelUp2").transform.SetParent(levelup.transform);
        Host.Register("LevelUp2/levelup", levelup);
        levelup.transform.Find("LevelUp2").gameObject.AddComponent<LevelUp2>();
        var stage = new GameObject("stage").transform;
        // The level-up is parented to stage at the given point. Its LevelUp2 child grows from
        // scale 0 to 1 by 0.5 s, and the whole object is gone between 1.9 and 2.1 s.
        Transform shown = ui.ShowLevelUp(stage, new Vector3(2, 1, 0));
        Transform effect = shown.Find("LevelUp2");
        Assert.Same(stage, shown.parent);
        Assert.Equal(new Vector3(2, 1, 0), shown.position);
        Assert.Equal(0f, effect.localScale.x);
        Host.Run(0.5f);
        Assert.Equal(1f, effect.localScale.x, 3);
        Host.Run(1.4f);
        Assert.True(shown != null);
        Host.Run(0.2f);
        Assert.True(shown == null, "level-up removed after LevelUpTime");

        // Input lock: timed, then until unlocked.
        Button probe = Ui<Button>(Canvas, "probe");
        // A timed lock blocks the button for about a second. LockScreen() without a time still
        // blocks after 3 s, until UnlockScreen.
        ui.LockScreen(1f);
        Host.Frame();
        Assert.False(Host.ClickButton(probe));
        Host.Run(1.1f);
        Assert.True(Host.ClickButton(probe));
        ui.LockScreen();
        Host.Run(3);
        Assert.False(Host.ClickButton(probe));
        ui.UnlockScreen();
        Host.Frame();
        Assert.True(Host.ClickButton(probe));

        // Tips: one arrow, moved, then removed.
        Prefab("UIPrefab/tip");
        // The move tip starts at the from point with z set to 0 and after 0.75 s lies strictly
        // between the two ends.
        Tipmanager.instance.ShowMoveTip(new Vector3(-2, 1, 5), new Vector3(2, 1, 0));
        Transform tip = GameObject.Find("tip(Clone)").transform;
        Assert.Equal(new Vector3(-2, 1, 0), tip.position);
        Host.Run(0.75f);
        Assert.InRange(tip.position.x, -1.9f, 1.9f);
        // A click tip reuses the same arrow. From y -1 it is at -0.5 after 1 s, or at 1.5 with the
        // extra up*2 offset.
        Tipmanager.instance.ShowClickTip(new Vector3(3, -1, 0));
        Assert.Same(tip, GameObject.Find("tip(Clone)").transform);
        Assert.Equal(new Vector3(3, -1, 0), tip.position);
        Host.Run(1f);
        Assert.Equal(-0.5f, tip.position.y, 3);
        Tipmanager.instance.ShowClickTip(new Vector3(3, -1, 0), Vector3.up * 2);
        Host.Run(1f);
        Assert.Equal(1.5f, tip.position.y, 3);
        Host.Run(2.9f);
        Assert.True(tip != null, "the killed move tween does not remove the arrow");
        Host.Run(0.2f);
        Assert.True(tip == null);

        // Going back to game select loads the Start scene.
        ui.BackGameSelectScene();
        Host.Frame();
        Assert.Equal("Start", Host.ActiveScene);
        Assert.Empty(Host.Exceptions);
    }
}
