using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using LitJson;
using StoreAdapter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromotionTests : GameTest, IDisposable
{
    /// <summary>
    /// A fresh folder for each test instance, deleted in Dispose.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "promo-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Kept so the shared data path can be put back after the test.
    /// </summary>
    readonly string dataPath = Host.DataPath;

    // Saved data in a folder of this test's own, so other test runs cannot remove it meanwhile.
    public PromotionTests() => Host.DataPath = Directory.CreateDirectory(Path.Combine(folder, "data")).FullName;

    void IDisposable.Dispose()
    {
        // The server is stopped and IconFolder cleared before the folder they read from is
        // deleted, so later tests do not reach into it.
        MoreGamesServer.Stop();
        AdAdapter.IconFolder = null;
        Dispose();
        Host.DataPath = dataPath;
        Directory.Delete(folder, true);
    }

    /// <summary>A w x h opaque white PNG.</summary>
    static byte[] Png(int w, int h)
    {
        // Each of the h rows is a filter byte 0 followed by w RGBA pixels of 255. For w = 12 that
        // is 49 bytes a row.
        var raw = new byte[h * (1 + w * 4)];
        for (int i = 0; i < raw.Length; i++) raw[i] = (byte)(i % (1 + w * 4) == 0 ? 0 : 255);
        var z = new MemoryStream();
        // leaveOpen keeps z usable. Ending the using flushes the last compressed block before
        // z.ToArray is read.
        using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(raw);
        var png = new MemoryStream();
        // The eight-byte PNG file signature.
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        // IHDR holds width and height big-endian, then 8-bit depth, colour type 6 (RGBA), default
        // compression and filter, and no interlace.
        Chunk(png, "IHDR", BE(w).Concat(BE(h)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        // The CRC covers the chunk type and data but not the length, as PNG requires.
        byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        uint crc = 0xFFFFFFFF;
        foreach (byte b in body)
        {
            crc ^= b;
            // Bitwise CRC-32 with the reflected polynomial. The mask is all ones when the low bit
            // is set and zero otherwise.
            for (int j = 0; j < 8; j++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
        }
        s.Write(BE(data.Length));
        s.Write(body);
        // The register starts at all ones and is inverted at the end.
        s.Write(BE((int)~crc));
    }

    /// <summary>
    /// Most significant byte first: 300 gives 0, 0, 1, 44.
    /// </summary>
    static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

    string Write(string name, byte[] bytes)
    {
        string path = Path.Combine(folder, name);
        // Subfolders such as icons/ are created first; the full path is returned.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
        return path;
    }

    static T Icon<T>(Transform parent, string name) where T : Component
    {
        Ui<Image>(parent, name).gameObject.AddComponent<Button>();
        // Image and Button are in place before T is added, so both already exist when T arrives.
        return parent.Find(name).gameObject.AddComponent<T>();
    }

    [Fact]
    public void J34_PromotionIcons()
    {
        Scene();
        Write("icons/a.png", Png(12, 12));
        Write("icons/b.png", Png(14, 14));
        AdAdapter.IconFolder = Path.Combine(folder, "icons");
        StoreSDK.SetSwitch("gamecenter", true);
        Transform gallery = Ui<RectTransform>(Canvas, "gallery").transform;
        var icons = new GalleryIconC[3];
        // ButtonNum is set right after AddComponent, before the frame in which Start runs.
        for (int i = 0; i < 3; i++) (icons[i] = Icon<GalleryIconC>(gallery, "icon" + i)).ButtonNum = i;
        MianIconC main = Icon<MianIconC>(Ui<RectTransform>(Canvas, "main").transform, "icon");
        GameObject tip = Ui<Text>(Canvas, "txt_tip").gameObject;
        tip.AddComponent<ShowText>();
        // Slots take the files in order: icon0 gets a.png (12 px), icon1 gets b.png (14 px), icon2
        // gets nothing. The main icon also shows a.png.
        Host.Frame();
        Texture2D shown = icons[1].GetComponent<Image>().sprite.texture;
        Assert.Equal(12, icons[0].GetComponent<Image>().sprite.texture.width);
        Assert.Equal(14, shown.width);
        Assert.Equal(Color.white, shown.GetPixel(5, 5));
        Assert.Equal(12, main.GetComponent<Image>().sprite.texture.width);
        Assert.False(icons[2].gameObject.activeSelf);     // no third file: that slot hides
        Assert.True(gallery.gameObject.activeSelf && main.transform.parent.gameObject.activeSelf);
        Assert.Contains("AdAdapter.ShowGalleryAD(1): no ads here", Host.Log);
        Assert.Contains("AdAdapter.ShowGameAD(0): no ads here", Host.Log);
        // The hidden slot asks for no ad.
        Assert.DoesNotContain("AdAdapter.ShowGalleryAD(2): no ads here", Host.Log);
        Assert.True(tip.activeSelf, "only the huaweiapp channel hides the text");

        Assert.True(Host.ClickButton(icons[1].GetComponent<Button>()));
        Assert.True(Host.ClickButton(main.GetComponent<Button>()));
        Assert.Contains("AdAdapter.GalleryIconADClick(1): no ads here", Host.Log);
        Assert.Contains("AdAdapter.MainIconADClick(0): no ads here", Host.Log);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void IconPaths_RotateOverTheFilesThatLoad()
    {
        string a = Write("a.png", Png(12, 12)), b = Write("b.png", Png(14, 14)), missing = Path.Combine(folder, "none.png");
        LorroFenIconData data = LorroFenIconData.Instance;
        data.SetIconPath(new List<string> { missing, a, b });
        // PathID maps a path to its index in the list given.
        Assert.Equal(2, data.PathID[b]);
        // The first file that loads is shown and moves to the end: a, b, a again.
        Assert.Equal(12, data.GetCurrentIconPath().texture.width);
        Assert.Equal(1, data.CurrentNum);
        Assert.Equal(14, data.GetCurrentIconPath().texture.width);
        Assert.Equal(12, data.GetCurrentIconPath().texture.width);
        // The file that fails to load keeps its place at the front; only files that were shown
        // rotate.
        Assert.Equal(new[] { missing, b, a }, data.AllmainIconPath);
        var loader = new GameObject("LorroFen").AddComponent<LorroFenData>();
        Assert.Equal(14, loader.LoadPhotoFromLocal(b).rect.width);
        // A missing file gives null, not an exception.
        Assert.Null(loader.LoadPhotoFromLocal(missing));
    }

    [Fact]
    public void MissingIconFiles_GiveNoIcon()
    {
        LorroFenIconData data = LorroFenIconData.Instance;
        // The SDK stand-in's "" becomes one empty path.
        List<string> paths = LorroFenUtil.Instance.GetAllGalleryIconPath();
        paths.Add(Path.Combine(folder, "gone.png"));
        data.SetIconPath(paths);
        // When nothing loads, the result is null and CurrentNum is -1. The list is left as given.
        Assert.Null(data.GetCurrentIconPath());
        Assert.Equal(-1, data.CurrentNum);
        Assert.Equal(new[] { "", Path.Combine(folder, "gone.png") }, data.AllmainIconPath);
        Assert.Null(data.LoadPhotoFromLocal(null));
        // Slot 0 holds the empty path, so it has no icon.
        Assert.Null(data.GetSingleGalleryIcon(0));
    }

    /// <summary>The server's folder: the list and both pictures of each id.</summary>
    string Serve(params string[] ids)
    {
        string more = Path.Combine(folder, "server", "MoreGame");
        var list = new List<string>();
        for (int i = 0; i < ids.Length; i++)
        {
            list.Add("{\"Version\":\"1\",\"mainID\":\"" + ids[i] + "\",\"EnglishInfo\":\"Game " + ids[i] +
                     "\",\"ChineseInfo\":\"游戏\",\"DownLoadPath\":\"com.example.g" + ids[i] + "\"}");
            // Widths encode the id's position: logo 10 + i and background 20 + i. The second id
            // therefore gets 11 and 21.
            Write("server/MoreGame/MoreImage/logo_googleplay/" + ids[i] + ".png", Png(10 + i, 10));
            Write("server/MoreGame/MoreImage/bg_googleplay/" + ids[i] + ".png", Png(20 + i, 12));
        }
        // The list is written after the pictures and before the server starts, so every request
        // finds its file.
        File.WriteAllText(Path.Combine(more, "test2.php"), "[" + string.Join(",", list) + "]");
        MoreGamesServer.Start(Path.Combine(folder, "server"));
        // Returned so a test can delete one file and make the server answer 404 for it.
        return more;
    }

    /// <summary>Frames with pauses, so that the downloads of one step are all back by the next frame.</summary>
    static void Until(Func<bool> done)
    {
        // At most 40 rounds of 200 ms, about 8 s in all. Each pause lets background downloads
        // finish, and the frame then hands them over.
        for (int i = 0; i < 40 && !done(); i++)
        {
            Thread.Sleep(200);
            Host.Frame();
        }
    }

    static Transform MorePage()
    {
        var cell = new GameObject("cell", typeof(RectTransform));
        Ui<Image>(cell.transform, "bg_game");
        Ui<Image>(cell.transform, "bg_icon");
        Ui<Text>(cell.transform, "bg_download/txt_download");
        Ui<Text>(cell.transform, "txt_info");
        Ui<Button>(cell.transform, "btn_more");
        // The cell prefab is served from this resource path.
        Host.Register("MoreImage/Prefab/cell", cell);
        Transform page = Ui<RectTransform>(Canvas, "MorePage").transform;
        Ui<Image>(page, "btn_more").gameObject.AddComponent<Button>();
        // bg and the more panel start hidden, so the checks below see the controller change them.
        Ui<Image>(page, "bg").gameObject.SetActive(false);
        Ui<ScrollRect>(page, "more/Rect");
        Ui<RectTransform>(page, "more/Rect/Content_h");
        Ui<RectTransform>(page, "more/Rect/Content_v");
        Ui<Button>(page, "more/btn_quit");
        page.Find("more").gameObject.SetActive(false);
        page.gameObject.AddComponent<moreController>();
        return page;
    }

    [Fact]
    public void J35_MoreGames()
    {
        Scene();
        Serve("101", "102");
        moreInfo info = new GameObject("moreInfo").AddComponent<moreInfo>();
        Until(() => info.isFinishUpdate);
        Assert.True(info.isFinishUpdate);
        string saved = Application.persistentDataPath;
        Assert.True(File.Exists(saved + "/more_googleplay.txt"));
        // Byte for byte the server's picture for the second id.
        Assert.Equal(Png(21, 12), File.ReadAllBytes(saved + "/MoreImage/bg/102.png"));
        Assert.Equal("1", PlayerPrefs.GetString("MoreVersion"));

        Transform page = MorePage();
        Host.Frame();
        Transform content = page.Find("more/Rect/Content_h");
        Assert.Equal(2, content.childCount);
        Assert.Equal(new Vector2(680, 819), content.GetComponent<RectTransform>().sizeDelta);
        Assert.True(page.Find("bg").gameObject.activeSelf);
        Transform cell = content.Find("102");
        Assert.Equal(21, cell.Find("bg_game").GetComponent<Image>().sprite.texture.width);
        Assert.Equal(11, cell.Find("bg_icon").GetComponent<Image>().sprite.texture.width);
        Assert.Equal("Game 102", cell.Find("txt_info").GetComponent<Text>().text);
        Assert.Equal("Download", cell.Find("bg_download/txt_download").GetComponent<Text>().text);

        Assert.True(Host.ClickButton(page.Find("btn_more").GetComponent<Button>()));
        Assert.True(page.Find("more").gameObject.activeSelf);
        Assert.True(Host.ClickButton(cell.Find("btn_more").GetComponent<Button>()));
        // The store link is the fixed prefix plus the entry's DownLoadPath.
        Assert.Equal("https://play.google.com/store/apps/details?id=com.example.g102", Host.OpenedURLs.Single());
        Assert.True(Host.ClickButton(page.Find("more/btn_quit").GetComponent<Button>()));
        Assert.False(page.Find("more").gameObject.activeSelf);

        // Every 3 s the logo turns to the next game's icon.
        Image logo = page.Find("btn_more").GetComponent<Image>();
        // At 3.1 s the logo has just turned to 102's icon and is still mid-rotation; 0.6 s later
        // it has settled.
        Host.Run(3.1f);
        Assert.Same(cell.Find("bg_icon").GetComponent<Image>().sprite, logo.sprite);
        Assert.True(Quaternion.Angle(logo.transform.rotation, Quaternion.identity) > 10);
        Host.Run(0.6f);
        Assert.True(Quaternion.Angle(logo.transform.rotation, Quaternion.identity) < 0.5f);
        // Three more seconds wrap round to the first game.
        Host.Run(3);
        Assert.Same(content.Find("101/bg_icon").GetComponent<Image>().sprite, logo.sprite);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData("test2.php")]                          // the server answers 404 for the list
    [InlineData("MoreImage/bg_googleplay/102.png")]    // and for one picture
    public void MoreGames_ServerErrorKeepsBundledList(string gone)
    {
        Scene();
        File.Delete(Path.Combine(Serve("101", "102"), gone));
        moreInfo info = new GameObject("moreInfo").AddComponent<moreInfo>();
        string saved = Application.persistentDataPath;
        Host.Frame();
        // Waits for the three pictures that can still arrive, or for the 404 when the list itself
        // is gone.
        Until(() => Directory.GetFiles(saved + "/MoreImage", "*.png", SearchOption.AllDirectories).Length == 3
                    || Host.Log.Contains("404 Not Found"));
        // A short run so moreInfo handles the last reply.
        Host.Run(0.1f);
        // A failed request commits nothing: no finished flag, no saved list, no stored version.
        Assert.False(info.isFinishUpdate);
        Assert.False(File.Exists(saved + "/more_googleplay.txt"));
        Assert.Equal("", PlayerPrefs.GetString("MoreVersion"));

        Transform page = MorePage();
        Host.Frame();
        // Without a saved list the page builds from the bundled one.
        JsonData bundled = JsonMapper.ToObject(Resources.Load<TextAsset>("MoreImage/more_googleplay").text);
        Transform content = page.Find("more/Rect/Content_h");
        Assert.Equal(bundled.Count, content.childCount);
        Assert.NotNull(content.Find(bundled[0]["mainID"].ToString()));
        Assert.Empty(Host.Exceptions);
    }
}
