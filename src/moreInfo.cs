/*
 * Downloads the promotional listing and its images into persistent storage and reports completion
 * through isFinishUpdate, which moreController reads. Start creates the logo and background
 * folders and fixes the platform suffix, then GetMoreInfo fetches the JSON. If the first entry's
 * Version differs from the one saved in PlayerPrefs, one logo download and one background download
 * start per entry; otherwise the flag is set at once. Each successful download bumps a counter.
 * The background coroutine that sees both counters reach the entry count saves the version and
 * writes the JSON file.
 */
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using LitJson;

public class moreInfo : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other objects can read it in their Start.
    /// </summary>
    public static moreInfo instance;
    string logopath = "/MoreImage/logo";
    string bgpath = "/MoreImage/bg";

    static string localTxTpath = "/more.txt";
    string txtUrl = "http://moregames.example/MoreGame/test2.php?platform=";

    private static string savelogoPath = "/MoreImage/logo";
    private static string savebgPath = "/MoreImage/bg";
    private static string TexUrl = "http://moregames.example/MoreGame";

    private string jsonStr = string.Empty;
    private string VersionStr = string.Empty;

    public bool isFinishUpdate = false;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (!Directory.Exists(Application.persistentDataPath + savelogoPath))
        {
            Directory.CreateDirectory(Application.persistentDataPath + savelogoPath);
        }

        if (!Directory.Exists(Application.persistentDataPath + savebgPath))
        {
            Directory.CreateDirectory(Application.persistentDataPath + savebgPath);
        }

        // These must be set before GetMoreInfo starts, since the listing URL and image folders are
        // built from them.
        txtUrl += "googleplay";
        logopath += "_googleplay";
        bgpath += "_googleplay";
        localTxTpath = "/more_googleplay.txt";

        StartCoroutine(GetMoreInfo());
    }

    IEnumerator GetMoreInfo()
    {
        WWW www = new WWW(txtUrl);
        Debug.Log(txtUrl);
        yield return www;
        if (www.isDone)
        {
            byte[] responseBytes = www.bytes;
            jsonStr = Encoding.UTF8.GetString(responseBytes);

            Debug.Log(jsonStr);

            if ((www.error != null) && (www.error.Length > 0))
            {
                Debug.Log(www.error);
            }
            else
            {
                // Only text starting with an object or array is parsed, so an empty body or
                // non-JSON reply is ignored.
                if (jsonStr.Length > 0 && (jsonStr[0] == '{' || jsonStr[0] == '['))
                {
                    JsonData jd = JsonMapper.ToObject(jsonStr.Trim());

                    // Expected completion count: one logo and one background per entry.
                    totalTexNum = jd.Count;
                    // The version is read from the first entry only.
                    VersionStr = jd[0]["Version"].ToString();
                    if (VersionStr != PlayerPrefs.GetString("MoreVersion"))
                    {
                        for (int i = 0; i < jd.Count; i++)
                        {
                            StartCoroutine(SaveLogotoLocalPath(jd[i]["mainID"].ToString()));
                            StartCoroutine(SaveBgtoLocalPath(jd[i]["mainID"].ToString()));
                        }
                    }
                    else
                    {
                        isFinishUpdate = true;
                    }
                }
            }
        }
    }

    private int totalTexNum = 0;
    private int bgTexNum = 0;
    private int logoTexNum = 0;

    IEnumerator SaveLogotoLocalPath(string texname)
    {
        WWW www = new WWW(TexUrl + logopath + "/" + texname + ".png");
        yield return www;
        if (www.isDone)
        {
            if ((www.error != null) && (www.error.Length > 0))
            {
            }
            else if (!www.responseHeaders.TryGetValue("CONTENT-LENGTH", out string length) || length == www.bytes.Length.ToString())
            {
                string logoFile = Application.persistentDataPath + savelogoPath + "/" + texname + ".png";
                // Writes only if the resolved path stays inside the logo folder, so a mainID
                // containing ../ can't place a file elsewhere.
                if (IsInsideFolder(Application.persistentDataPath + savelogoPath, logoFile))
                {
                    File.WriteAllBytes(logoFile, www.bytes);
                    logoTexNum++;
                }
            }
        }
    }

    IEnumerator SaveBgtoLocalPath(string texname)
    {
        WWW www = new WWW(TexUrl + bgpath + "/" + texname + ".png");
        yield return www;
        if (www.isDone)
        {
            if ((www.error != null) && (www.error.Length > 0))
            {
            }
            else if (!www.responseHeaders.TryGetValue("CONTENT-LENGTH", out string length) || length == www.bytes.Length.ToString())
            {
                string bgFile = Application.persistentDataPath + savebgPath + "/" + texname + ".png";
                if (!IsInsideFolder(Application.persistentDataPath + savebgPath, bgFile))
                {
                    yield break;
                }
                File.WriteAllBytes(bgFile, www.bytes);
                bgTexNum++;
                // The last background waits for logos that are still on their way.
                while (bgTexNum == totalTexNum && logoTexNum < totalTexNum)
                {
                    yield return null;
                }
                // Completion needs every background and every logo; if any download failed, the
                // flag stays false and the saved version is unchanged, so the next run downloads
                // again.
                if ((bgTexNum == logoTexNum) && (bgTexNum == totalTexNum))
                {
                    Debug.Log("DownLoadFinfished------------");
                    isFinishUpdate = true;
                    PlayerPrefs.SetString("MoreVersion", VersionStr);
                    //首先创建文件
                    StreamWriter w = new FileInfo(Application.persistentDataPath + localTxTpath).CreateText();
                    w.Write(jsonStr);
                    w.Close();
                    w.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Compares full paths with a trailing separator appended to the folder, so a sibling is not
    /// mistaken for it: /data/MoreImage/logo/ matches /data/MoreImage/logo/a.png but not
    /// /data/MoreImage/logo2/a.png.
    /// </summary>
    private static bool IsInsideFolder(string folder, string filePath)
    {
        string baseFull = Path.GetFullPath(folder)
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(filePath);
        return full.StartsWith(baseFull, System.StringComparison.Ordinal);
    }
}
