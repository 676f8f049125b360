/*
 * Keeps the list of main-icon paths and turns local image files into Sprites for icon buttons.
 * SetIconPath records each path's starting index in PathID. GetCurrentIconPath returns the first
 * path whose file loads and moves that path to the end, so repeated calls cycle through the
 * loadable icons. The gallery and main-button lookups ask LorroFenUtil for a path and load it the
 * same way, returning null when the path is empty or the file is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class LorroFenIconData
{
    private static LorroFenIconData _instance;
    public static LorroFenIconData Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new LorroFenIconData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 将所有路径和所要推荐的Id绑定在一起
    /// </summary>
    public Dictionary<string, int> PathID = new Dictionary<string, int>();

    public List<string> AllmainIconPath = new List<string>();

    /// <summary>
    /// 在CurrentNum中储存主图广告
    /// </summary>
    public int CurrentNum = -1;

    /// <summary>
    /// 返回第一个有效的图片
    /// </summary>
    public Sprite GetCurrentIconPath()
    {
        Sprite temp = null;
        for (int i = 0; i < AllmainIconPath.Count; i++)
        {
            temp = LoadPhotoFromLocal(AllmainIconPath[i]);
            if (temp != null)
            {
                // CurrentNum is the index the path had before it moved. For example, with [a,b,c]
                // and a missing, b loads, CurrentNum becomes 1 and the list becomes [a,c,b]. If
                // nothing loads, CurrentNum keeps its old value and null is returned.
                CurrentNum = i;
                string tempPath = AllmainIconPath[i];
                AllmainIconPath.Remove(tempPath);
                AllmainIconPath.Add(tempPath);
                break;
            }
        }
        for(int i = 0;i<AllmainIconPath.Count;i++)
        {
            Debug.Log("--------------" + i +"=========="+AllmainIconPath[i]);
        }
        return temp;
    }

    //设置主图广告路径
    public void SetIconPath(List<string> tempPath)
    {
        // The caller's list is kept by reference, so the reordering done by GetCurrentIconPath
        // shows up in it. Dictionary.Add throws on a path that is already present, whether it is
        // repeated in the list or left over from an earlier call.
        AllmainIconPath = tempPath;
        for (int i = 0; i < AllmainIconPath.Count; i++)
        {
            PathID.Add(AllmainIconPath[i], i);
        }
    }

    /// <summary>
    /// 获取主页面入口图标
    /// </summary>
    public Sprite GetSingleGalleryIcon(int iconNum)
    {
        string IconPath = LorroFenUtil.Instance.GetGalleryADIcon(iconNum);
        return LoadPhotoFromLocal(IconPath);
    }

    public Sprite GetMainIconSprite()
    {
        string IconPath = LorroFenUtil.Instance.GetMainADIcon(0);
        return LoadPhotoFromLocal(IconPath);
    }

    public Sprite LoadPhotoFromLocal(string IconPath)
    {
        // This is the same loader as in LorroFenData, with an added check for an empty path.
        if (IconPath == string.Empty || !File.Exists(IconPath))
            return null;
        FileStream fileStream = new FileStream(IconPath, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fileStream.Length];
        fileStream.Read(bytes, 0, (int)fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        Texture2D texture = new Texture2D(120, 120, TextureFormat.RGBA32, false);
        texture.LoadImage(bytes);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        return sprite;
    }

}
