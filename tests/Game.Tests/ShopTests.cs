/*
 * Checks how locks, shop pages, the parental gate and store purchases fit together. Pages
 * registers small prefabs under the paths the shop scripts load from. Station starts a scene with
 * boat and helicopter locks under AllLockCon and a room container with three room locks. The tests
 * click locks or open pages, answer the gate rightly or wrongly, and complete purchases through
 * StoreSDK, then check which page opened, what was logged and which locks are gone. Store switches
 * choose the page a lock opens. The ids seen here are "5" for the boat, "1" for the full version
 * (helicopter and every room), and "6", "7", "8" for the study, dorm and bath.
 */
using System;
using StoreAdapter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>A page prefab with component T and the children its script looks up ("single" and "main" are Images, the rest Texts).</summary>
    static void Page<T>(string path, params string[] children) where T : Component
    {
        var go = new GameObject(path, typeof(RectTransform));
        foreach (string c in children)
            if (c == "single" || c == "main") Ui<Image>(go.transform, c); else Ui<Text>(go.transform, c);
        go.AddComponent<T>();
        Host.Register(path, go);
    }

    internal static void Pages()
    {
        Page<UI_normalshop>("Lorrofen/UI_shop1", "main/txt_info");
        Page<RewardAD>("Lorrofen/UI_shop2");
        Page<UI_shop3>("Lorrofen/UI_shop3", "main/txt_info", "single");
        Page<UI_ADtip>("Lorrofen/UI_ADtip");
        Page<UI_shopsingle>("UIPrefab/UI_shop2", "main", "txt_title", "btn_ad/txt_ad", "btn_buy/txt_price");
        Page<UI_shop>("UIPrefab/UI_shop1", "txt_ad", "txt_title", "btn_restore/txt_restore");
        // The gate needs three answer buttons and a close button, each with a txt_answer label,
        // plus title and question texts.
        var gate = new GameObject("ParentalGate", typeof(RectTransform));
        foreach (string b in new[] { "btn_answer0", "btn_answer1", "btn_answer2", "btn_close" })
        {
            Ui<Button>(gate.transform, b);
            Ui<Text>(gate.transform, b + "/txt_answer");
        }
        Ui<Text>(gate.transform, "txt_title");
        Ui<Text>(gate.transform, "txt_question");
        gate.AddComponent<ParentalGate>();
        Host.Register("UIPrefab/ParentalGate", gate);
    }

    /// <summary>The station in a scene: boat and helicopter locks under AllLockCon, IapContainer with the study, dorm and bath locks.</summary>
    static (LockCon boat, LockCon heli, IapContainer rooms) Station(string scene = "Start")
    {
        // The scene name matters: room purchases unlock a room only in "Start".
        Host.StartScene(scene);
        Scene();
        Pages();
        new GameObject("SliderDetect").AddComponent<SliderDetect>();
        Transform locks = new GameObject("locks").AddComponent<AllLockCon>().transform;
        var rooms = new GameObject("rooms").AddComponent<IapContainer>();
        rooms.canvas = Canvas;
        rooms.locks = new[] { new GameObject("study").transform, new GameObject("dorm").transform, new GameObject("bath").transform };
        // Both locks and the rooms exist before the single Frame, so their start-up code sees the
        // whole station.
        var station = (Lock(locks, "boat", GameData.iapType.IAPID_Boat), Lock(locks, "heli", GameData.iapType.IAPID_Helicopter), rooms);
        Host.Frame();
        return station;
    }

    static LockCon Lock(Transform parent, string name, GameData.iapType type)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.AddComponent<Button>();
        LockCon lockCon = go.AddComponent<LockCon>();
        lockCon.currentType = type;
        return lockCon;
    }

    static void Click(LockCon lockCon)
    {
        Host.ClickButton(lockCon.GetComponent<Button>());
        // 0.2 s lets the lock's page open before the test looks.
        Host.Run(0.2f);
    }

    /// <summary>
    /// Returns null when no page of that type is on the canvas, which the tests use to check that
    /// pages closed.
    /// </summary>
    static T Open<T>() where T : Component => Canvas.GetComponentInChildren<T>();

    /// <summary>Answers the parental gate on the canvas, rightly or not.</summary>
    static void Answer(bool right)
    {
        Transform gate = Open<ParentalGate>().transform;
        // The question is read as "a op b" split on spaces; any operator other than "+" is taken
        // as multiplication, so "3 + 4" gives "7".
        string[] q = gate.Find("txt_question").GetComponent<Text>().text.Split(' ');
        int a = int.Parse(q[0]), b = int.Parse(q[2]);
        string answer = (q[1] == "+" ? a + b : a * b).ToString();
        for (int i = 0; i < 3; i++)
        {
            Transform btn = gate.Find("btn_answer" + i);
            // Clicks the first button whose label matches the answer (right) or differs from it
            // (wrong); with no such button nothing is clicked.
            if ((btn.Find("txt_answer").GetComponent<Text>().text == answer) == right)
            {
                Host.ClickButton(btn.GetComponent<Button>());
                break;
            }
        }
        Host.Frame();
    }

    [Fact]
    public void J13_LocksAndShops()
    {
        var (boat, heli, rooms) = Station();
        // With the pay switch off, the boat lock only logs the hint and opens no page.
        Click(boat);
        Assert.Contains("Hint: 即将开放，敬请期待", Host.Log);
        Assert.Equal(0, Canvas.childCount);

        StoreSDK.SetSwitch("pay_estimate", true);
        Click(boat);
        // With pay on, UI_shop3 opens and the store records the boat type and the clicked lock.
        UI_shop3 shop3 = Open<UI_shop3>();
        Assert.Equal(GameData.iapType.IAPID_Boat, Singleton<GameData>.Instance.currentIapType);
        Assert.Same(boat.transform, PluginManagerAD.Instance.currentTrans);
        shop3.BuySingleBtnClick(null);
        // A wrong answer closes the gate and starts no purchase.
        Answer(false);
        Assert.Null(Open<ParentalGate>());
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("StoreSDK: purchase"));
        shop3.BuySingleBtnClick(null);
        Answer(true);
        // A right answer starts purchase "5", which stays pending, so the boat lock stays up.
        Assert.Contains("StoreSDK: purchase of 5 not completed", Host.Log);
        AllLockCon.instance.ReFreshLock();
        Assert.True(boat.gameObject.activeSelf);

        // Completing it destroys the shop page, and the next refresh hides the boat lock but not
        // the helicopter.
        StoreSDK.CompletePurchase("5");
        Host.Frame();
        Assert.True(shop3 == null);
        AllLockCon.instance.ReFreshLock();
        Assert.False(boat.gameObject.activeSelf);
        Assert.True(heli.gameObject.activeSelf);

        // Room "7" is the dorm, priced ¥6.
        rooms.ShowShop("7");
        Host.Frame();
        Transform page = Open<UI_shopsingle>().transform;
        Assert.Equal("Dorm", page.Find("txt_title").GetComponent<Text>().text);
        Assert.Equal("¥6", page.Find("btn_buy/txt_price").GetComponent<Text>().text);
        page.GetComponent<UI_shopsingle>().BuyBtnClick(null);
        Answer(false);
        Assert.DoesNotContain("StoreSDK: purchase of 7 not completed", Host.Log);
        page.GetComponent<UI_shopsingle>().BuyBtnClick(null);
        Answer(true);
        Assert.Contains("StoreSDK: purchase of 7 not completed", Host.Log);
        Assert.True(rooms.locks[1] != null);
        StoreSDK.CompletePurchase("7");
        Host.Frame();
        // Completing "7" in the station destroys the dorm's lock.
        Assert.True(rooms.locks[1] == null);
        (boat, heli, rooms) = Station();                   // the next visit: only the bought room is open
        Assert.True(rooms.locks[1] == null && rooms.locks[0] != null && rooms.locks[2] != null);

        UIManager.instance.ShowShopPage(Canvas);
        // The main shop's buy button purchases "1", the full version, which also removes the
        // helicopter lock.
        Open<UI_shop>().BuyBtnClick(null);
        Answer(true);
        Assert.Contains("StoreSDK: purchase of 1 not completed", Host.Log);
        StoreSDK.CompletePurchase("1");
        AllLockCon.instance.ReFreshLock();
        Assert.False(heli.gameObject.activeSelf);
        rooms = Station().rooms;                           // the full version opens every room
        Assert.True(Array.TrueForAll(rooms.locks, l => l == null));
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(true, true, typeof(UI_normalshop))]
    [InlineData(false, true, typeof(RewardAD))]
    [InlineData(true, false, typeof(UI_shop3))]
    [InlineData(false, false, null)]
    public void Lock_SwitchesPickTheShop(bool pay, bool ad, Type shop)
    {
        var (_, heli, _) = Station();
        StoreSDK.SetSwitch("pay_estimate", pay);
        StoreSDK.SetSwitch("incentive_ad_2", ad);
        Click(heli);
        // Pay and ad on gives UI_normalshop, only ad gives RewardAD, only pay gives UI_shop3; with
        // both off, no page opens and the hint is logged.
        Assert.Equal(shop == null ? 0 : 1, Canvas.childCount);
        if (shop != null) Assert.NotNull(Canvas.GetChild(0).GetComponent(shop));
        Assert.Equal(shop == null, Host.Log.Contains("Hint: 即将开放，敬请期待"));
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData("1", false, false)]
    [InlineData("5", false, true)]
    [InlineData("2", true, true)]
    public void Lock_HidesAtStartOnceItsItemOrTheFullVersionIsBought(string bought, bool boatLocked, bool heliLocked)
    {
        _ = PluginManager.Instance;
        // The purchase is completed before the station is built, so the locks must read it at
        // start.
        StoreSDK.CompletePurchase(bought);
        var (boat, heli, _) = Station();
        Assert.Equal(boatLocked, boat.gameObject.activeSelf);
        Assert.Equal(heliLocked, heli.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("6", "Start", 0)]
    [InlineData("8", "Start", 2)]
    [InlineData("7", "main", -1)]
    [InlineData("7", "cleancar", -1)]
    public void RoomShop_UnlocksItsRoomOnlyInTheStation(string room, string scene, int unlocked)
    {
        var (_, _, rooms) = Station(scene);
        rooms.ShowShop(room);
        Host.Frame();
        StoreSDK.CompletePurchase(room);
        Host.Frame();
        // In "Start", room "6" unlocks index 0 and "8" index 2; in "main" and "cleancar", "7"
        // unlocks none. The page closes in every case.
        for (int i = 0; i < 3; i++) Assert.Equal(i == unlocked, rooms.locks[i] == null);
        Assert.Null(Open<UI_shopsingle>());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AdLock_FollowsItsSwitch_AndPagesClose()
    {
        Scene();
        Pages();
        // This lock is made before the ad switch is on, so it hides and leaves its sticker
        // draggable.
        VideoADLcok off = AdLock("off");
        Host.Frame();
        StoreSDK.SetSwitch("incentive_ad", true);
        // Made after the switch, this lock shows, turns off its sticker's drag and tints its icon
        // grey (92, 92, 92).
        VideoADLcok on = AdLock("on");
        Host.Frame();
        Assert.False(off.gameObject.activeSelf);
        Assert.True(off.transform.parent.GetComponent<UGUIDrag>().enabled);
        Assert.True(on.gameObject.activeSelf);
        Assert.False(on.transform.parent.GetComponent<UGUIDrag>().enabled);
        Assert.Equal(new Color32(92, 92, 92, 255), (Color32)on.transform.GetChild(0).GetComponent<Image>().color);

        on.ADBtnClick(null);
        Assert.Same(on.transform, PluginManagerAD.Instance.currentTrans);
        LorroFenUIManager.instance.ShowShop1(Canvas);
        Host.Frame();
        // The video reward, with the lock recorded by ADBtnClick, closes the normal shop.
        PluginManagerAD.Instance.OnAdVideoReward("");
        Host.Frame();
        Assert.Null(Open<UI_normalshop>());

        LorroFenUIManager.instance.ShowShop2(Canvas);
        LorroFenUIManager.instance.ShowADPage(Canvas);
        Host.Frame();
        Open<RewardAD>().ADBtnClick(null);
        Open<UI_ADtip>().QuitBtnClick(null);
        UIManager.instance.ShowShopPage(Canvas);
        Host.Frame();
        // This time buying from the main shop logs the other hint and opens no gate; one page
        // stays on the canvas.
        Open<UI_shop>().BuyBtnClick(null);
        Host.Frame();
        Assert.Contains("Hint: 该计费暂不可用", Host.Log);
        Assert.Null(Open<ParentalGate>());
        Assert.Equal(1, Canvas.childCount);
        Assert.Empty(Host.Exceptions);
    }

    static VideoADLcok AdLock(string name)
    {
        // The path "stickers/name/lock/icon" puts the drag on the named sticker and the Button and
        // ad lock on "lock", the icon's parent.
        Image icon = Ui<Image>(new GameObject("stickers").transform, name + "/lock/icon");
        icon.transform.parent.parent.gameObject.AddComponent<UGUIDrag>();
        icon.transform.parent.gameObject.AddComponent<Button>();
        return icon.transform.parent.gameObject.AddComponent<VideoADLcok>();
    }
}
