/*
 * Passes calls from the game UI through to AdAdapter for ad icons. It forwards impression and
 * click reports for the main and gallery icons, fetches local icon paths by index and reads the
 * channel name. GetAllGalleryIconPath is the only method with logic of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class LorroFenUtil : MonoBehaviour
{

    private static LorroFenUtil _instance;
    public static LorroFenUtil Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LorroFenUtil();
            }
            return _instance;
        }
    }

    /*-----------------------主游戏界面------------*/
    //主界面游戏图标展示处理
    public void ShowGameAD(int clickNum)
    {
        AdAdapter.getInstance().ShowGameAD(clickNum);
    }

    /*------------------------主界面画廊---------------*/
    //画廊图标展示处理
    public void ShowGalleryAD(int clickNum)
    {
        AdAdapter.getInstance().ShowGalleryAD(clickNum);
    }


    public string GetMainADIcon(int iconNum)
    {
        return AdAdapter.getInstance().GetMainADIconPath(iconNum);
    }

    public string GetGalleryADIcon(int iconNum)
    {
        return AdAdapter.getInstance().GetGalleryIconPaths(iconNum);
    }

    /// <summary>
    /// 获取所有画廊的点击图标
    /// </summary>
    public List<string> GetAllGalleryIconPath()
    {
        List<string> temp = new List<string>();
        // AdAdapter returns one comma-separated string. For example, "a.png,b.png" gives two
        // entries, while an empty string gives a list holding one empty path, which the loader in
        // LorroFenIconData rejects.
        string[] tempPath = AdAdapter.getInstance().GetAllIconPath().Split(',');
        if (tempPath.Length < 1)
            return temp;
        for (int i = 0; i < tempPath.Length; i++)
        {
            temp.Add(tempPath[i]);
        }
        return temp;
    }

    public void MainIconADClick(int iconNum)
    {
        AdAdapter.getInstance().MainIconADClick(iconNum);
    }

    public void GalleryIconADClick(int iconNum)
    {
        AdAdapter.getInstance().GalleryIconADClick(iconNum);
    }

    /*------------------评论脚本-----------*/
    public string GetChanelName()
    {
        return AdAdapter.getInstance().GetChannelName();
    }
}
