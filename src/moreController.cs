/*
 * Builds a scrolling panel of promotional cells plus a button that opens it. Start reads the
 * listing JSON from persistent storage when moreInfo reports a finished update or the saved file
 * exists; otherwise it reads a bundled resource. It then sizes the content for landscape or
 * portrait. Each cell's images come from the same source as the JSON, its text follows the current
 * language, and its button opens a store page built from the entry's DownLoadPath. Update flips
 * the entry button through the collected icons every three seconds.
 */
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class moreController : MonoBehaviour
{
    private string PrefabPath = "MoreImage/Prefab/cell";

    private string AppStoreURL = "https://itunes.apple.com/cn/app/id";
    private string GooglePlayURL = "https://play.google.com/store/apps/details?id=";

    /// <summary>
    /// These relative folders serve as Resources paths for bundled art and, prefixed with
    /// persistentDataPath, for downloaded art; both use the entry's mainID as the file name.
    /// </summary>
    private string bgPath = "MoreImage/bg/";
    private string logoPath = "MoreImage/logo/";
    private string saveiconBgPath = "/MoreImage/iconbg/";

    /// <summary>
    /// Icons of every cell in creation order; Update cycles through them.
    /// </summary>
    private List<Sprite> allSprite = new List<Sprite>();
    string jsonStr;
    Transform currentContent;
    /// <summary>
    /// True when the JSON came from persistent storage, which also means cell images are read from
    /// there rather than from Resources.
    /// </summary>
    bool isloaded = false;
    private float timer = 0;
    private int currentBgNum = 0;

    public bool isConfirm = false;

    static string localTxTpath = "/more.txt";
    private string moreUrl;
    protected ParentalGate parentalGate;

    void Start()
    {
        // Overrides the static default so the file read here matches the one moreInfo writes.
        localTxTpath = "/more_googleplay.txt";
        this.transform.Find("btn_more").GetComponent<Image>().sprite =
            Resources.Load<Sprite>("MoreImage/logo/space");
        this.transform.Find("bg").gameObject.SetActive(true);
        // Both branches read the same persistent file; the first relies on moreInfo having set its
        // flag, the second on a file saved by an earlier run.
        if (moreInfo.instance.isFinishUpdate)
        {
            StreamReader r = new FileInfo(Application.persistentDataPath + localTxTpath).OpenText();
            jsonStr = r.ReadToEnd();
            r.Close();
            r.Dispose();
            isloaded = true;
        }
        else if (File.Exists(Application.persistentDataPath + localTxTpath))
        {
            StreamReader r = new FileInfo(Application.persistentDataPath + localTxTpath).OpenText();
            jsonStr = r.ReadToEnd();
            r.Close();
            r.Dispose();
            isloaded = true;
            Debug.Log(jsonStr);
        }
        else
        {
            // Falls back to the bundled listing; isloaded stays false, so cell images also come
            // from Resources.
            jsonStr = Resources.Load<TextAsset>("MoreImage/more_googleplay").text;
        }

        JsonData jd = JsonMapper.ToObject(jsonStr);
        int cellCount = jd.Count;
        if (Screen.width > Screen.height)
        {
            currentContent = this.transform.Find("more/Rect/Content_h").transform;
            // Cells sit in two rows in landscape or two columns in portrait, so d is the count
            // halved and rounded up: 7 entries give 4, 6 give 3.
            int d = cellCount % 2 == 1 ? (cellCount / 2) + 1 : cellCount / 2;
            // Width is 480 per column plus 200, so d = 4 gives 2120; the anchored x moves the
            // content right by half that width.
            currentContent.GetComponent<RectTransform>().sizeDelta = new Vector2((480 * d) + 200, 819);
            currentContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(((480 * d) + 200) / 2, 0);
            this.transform.Find("more/Rect").GetComponent<ScrollRect>().horizontal = true;
            this.transform.Find("btn_more").transform.localScale = Vector3.one;
            this.transform.Find("more/btn_quit").transform.localScale = Vector3.one;
            this.transform.Find("bg").transform.localScale = Vector3.one;
        }
        else
        {
            currentContent = this.transform.Find("more/Rect/Content_v").transform;
            int d = cellCount % 2 == 1 ? (cellCount / 2) + 1 : cellCount / 2;
            // Portrait uses 400 per row plus 200, so d = 4 gives 1800 tall, shifted down by half
            // that height.
            currentContent.GetComponent<RectTransform>().sizeDelta = new Vector2(984, (400 * d) + 200);
            currentContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(25, -((400 * d) + 200) / 2);
            this.transform.Find("more/Rect").GetComponent<ScrollRect>().vertical = true;
            // Portrait scales the entry button, close button and backdrop up by 1.4; landscape
            // resets them to 1.
            this.transform.Find("btn_more").transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            this.transform.Find("more/btn_quit").transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            this.transform.Find("bg").transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        }

        // Points the scroll view at the chosen container so dragging moves the filled content.
        this.transform.Find("more/Rect").GetComponent<ScrollRect>().content =
            currentContent.GetComponent<RectTransform>();

        Font f;
        // Both Chinese variants share one font and the ChineseInfo text; every other language uses
        // the English ones.
        if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" ||
            LanguageManager.instance.GetLanguageName() == "ChineseTraditional")
        {
            f = Resources.Load("Font/ChineseSimplified") as Font;
        }
        else
        {
            f = Resources.Load("Font/English") as Font;
        }

        for (int i = 0; i < jd.Count; i++)
        {
            GameObject go = Resources.Load(PrefabPath) as GameObject;
            go = Instantiate(go);
            // Scale is reset after parenting because SetParent keeps world transform by default,
            // which would otherwise carry the canvas scale into the cell.
            go.transform.SetParent(currentContent);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            if (!isloaded)
            {
                go.transform.Find("bg_game").GetComponent<Image>().sprite =
                    Resources.Load<Sprite>(bgPath + jd[i]["mainID"]);
                go.transform.Find("bg_icon").GetComponent<Image>().sprite =
                    Resources.Load<Sprite>(logoPath + jd[i]["mainID"]);
            }
            else
            {
                go.transform.Find("bg_game").GetComponent<Image>().sprite = LoadBgFromLocal(jd[i]["mainID"].ToString());
                go.transform.Find("bg_icon").GetComponent<Image>().sprite =
                    LoadLogoFromLocal(jd[i]["mainID"].ToString());
            }

            // The icon is recorded whichever source it came from, so the rotation shows the same
            // art as the cells.
            allSprite.Add(go.transform.Find("bg_icon").GetComponent<Image>().sprite);

            go.transform.Find("bg_download/txt_download").GetComponent<Text>().font = f;
            go.transform.Find("txt_info").GetComponent<Text>().font = f;
            go.name = jd[i]["mainID"].ToString();
            if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" ||
                LanguageManager.instance.GetLanguageName() == "ChineseTraditional")
            {
                go.transform.Find("txt_info").GetComponent<Text>().text =
                    jd[i]["ChineseInfo"].ToString();
                go.transform.Find("bg_download/txt_download").GetComponent<Text>().text =
                    "下载";
            }
            else
            {
                go.transform.Find("txt_info").GetComponent<Text>().text =
                    jd[i]["EnglishInfo"].ToString();
                go.transform.Find("bg_download/txt_download").GetComponent<Text>().text =
                    "Download";
            }
            // The entry's id is copied into a local captured by the listener, so each cell opens
            // its own page.
            string tempId =  jd[i]["DownLoadPath"].ToString();
            go.transform.Find("btn_more").GetComponent<Button>().onClick.AddListener(() =>
            {
                Application.OpenURL(GooglePlayURL + tempId);
            });
        }

        this.transform.Find("btn_more").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            this.transform.Find("more").gameObject.SetActive(true);
        });
        this.transform.Find("more/btn_quit").GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            backMore();
        });
    }


    void Update()
    {
        // Switches every three seconds; the switching frame resets the timer without adding its
        // own delta.
        if (timer < 3f)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;
            // Wraps back to the first icon after the last; with one icon it stays at 0.
            if (currentBgNum == allSprite.Count - 1)
            {
                currentBgNum = 0;
            }
            else
            {
                currentBgNum++;
            }

            this.transform.Find("btn_more").GetComponent<Image>().sprite = allSprite[currentBgNum];
            // Starting edge-on at 90° about y and tweening to 0 over half a second makes the new
            // icon appear to flip in.
            this.transform.Find("btn_more").GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 90, 0);
            this.transform.Find("btn_more").GetComponent<RectTransform>().DORotateQuaternion(Quaternion.Euler(0, 0, 0),
                0.5f);
        }
    }

    void backMore()
    {
        this.transform.Find("more").gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads the whole file and lets LoadImage decode it; LoadImage resizes the texture to the
    /// image, so 434x240 only sets the initial allocation.
    /// </summary>
    Sprite LoadBgFromLocal(string texName)
    {
        FileStream fileStream = new FileStream(Application.persistentDataPath + "/" + bgPath + texName + ".png",
            FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);

        byte[] bt = new byte[fileStream.Length];
        fileStream.Read(bt, 0, (int) fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        int width = 434;
        int height = 240;
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        texture.LoadImage(bt);
        Sprite s = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        return s;
    }

    /// <summary>
    /// Same as LoadBgFromLocal but for the logo folder, with a 108x108 initial texture.
    /// </summary>
    Sprite LoadLogoFromLocal(string texName)
    {
        FileStream fileStream = new FileStream(Application.persistentDataPath + "/" + logoPath + texName + ".png",
            FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);

        byte[] bt = new byte[fileStream.Length];
        fileStream.Read(bt, 0, (int) fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        int width = 108;
        int height = 108;
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        texture.LoadImage(bt);
        Sprite s = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        return s;
    }

    Sprite loadImage(string imagePath)
    {
        FileStream fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        byte[] bt = new byte[fileStream.Length];
        fileStream.Read(bt, 0, (int) fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;

        int width = 108;
        int height = 108;
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        texture.LoadImage(bt);
        Sprite s = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        return s;
    }

    /// <summary>
    /// Shows the panel once the parent passes, then unsubscribes both handlers before destroying
    /// the gate so it can't call back into this object.
    /// </summary>
    void OnParentAgree()
    {
        this.transform.Find("more").gameObject.SetActive(true);
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }

    /// <summary>
    /// Declining leaves the panel closed and tears the gate down the same way.
    /// </summary>
    void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
}
