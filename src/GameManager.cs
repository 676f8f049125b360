/*
 * A persistent manager that enforces a play-and-rest cycle. With keep-eye mode on, Update counts
 * play time up to GameTime seconds (3600 by default). It then puts a RelaxPage prefab on the
 * Canvas and counts rest time up to RelaxTime (120), showing the seconds left. Finally it removes
 * the page and restarts both timers. The setters reset the matching timer. It also stamps when the
 * rating prompt was opened, and on regaining focus at least 10 seconds later it marks the rating
 * as done in PlayerPrefs.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    private string currentTransport = string.Empty;

    private bool isKeepEyeMode = true;
    private float GameTime = 3600;
    private float RelaxTime = 120;
    private float gametimer;
    private float relaxtimer;

    public bool isDebug = true;

    private bool isshowAd = true;
    private bool isshowEvalute = false;

    GameObject relaxG;

    void Awake()
    {
        // A scene that holds the manager again keeps the first one; the copy goes with its children.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start ()
	{
	}

    // Update is called once per frame
    float adtimer = 0;
    void Update ()
	{
        if (isKeepEyeMode)
        {
            if(gametimer < GameTime)
            {
                gametimer += Time.deltaTime;
            }
            else
            {
                // The first rest frame creates the page; later frames find it and pass the seconds
                // left, e.g. 120 - 30 = 90.
                if(!GameObject.Find("Canvas/RelaxPage"))
                {
                    relaxG = Resources.Load("UIPrefab/RelaxPage") as GameObject;
                    relaxG = GameObject.Instantiate(relaxG, Vector3.zero, Quaternion.identity);
                    relaxG.name = "RelaxPage";
                    relaxG.transform.SetParent(GameObject.Find("Canvas").transform);
                    relaxG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                    relaxG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                    relaxG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                    relaxG.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    GameObject.Find("Canvas/RelaxPage").GetComponent<UI_relaxpage>().SetTime(RelaxTime - relaxtimer);
                }

                if(relaxtimer < RelaxTime)
                {
                    relaxtimer += Time.deltaTime;
                }
                else
                {
                    // Removing the page and zeroing both timers starts the next play phase.
                    Destroy(GameObject.Find("Canvas/RelaxPage").gameObject);
                    gametimer = 0;
                    relaxtimer = 0;
                }
            }
        }
	}

    public void SetisShowad(bool tempad)
    {
        isshowAd = tempad;
    }

    /// <summary>
    /// The time is given in whole seconds, and the play count restarts from zero under the new
    /// limit.
    /// </summary>
    public void SetGameTime(int time)
    {
        GameTime = time;
        gametimer = 0;
    }
     
    public void SetRelaxTime(int time)
    {
        RelaxTime = time;
        relaxtimer = 0;
    }

    public void OpenKeepEyeModel(bool isopen)
    {
        isKeepEyeMode = isopen;
        gametimer = 0;
        relaxtimer = 0;
    }

    public bool GetisOpneKeepEyeMode()
    {
        return isKeepEyeMode;
    }

    public float GetrelaxTimer()
    {
        return relaxtimer;
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Stamps intervalTime and arms the check in OnApplicationFocus.
    /// </summary>
    public void SetisShowEvalute()
    {
        PlayerPrefs.SetString("intervalTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
        isshowEvalute = true;
    }

    void OnApplicationFocus(bool focus)
    {
        if(focus)
        {
            DateTime tempTime;
            // Without a parsable stamp, nothing happens. When armed, a return 10 or more seconds
            // after the stamp sets isEvalute to 1, which stops GameData.isShowEvalute from
            // prompting again. A quicker return leaves the check armed for the next focus.
            if (!DateTime.TryParse(PlayerPrefs.GetString("intervalTime"), out tempTime)) return;
            if (isshowEvalute)
            {
                TimeSpan tempSpan = DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("intervalTime"));
                if (tempSpan.TotalSeconds >= 10)
                {
                    PlayerPrefs.SetInt("isEvalute", 1);
                    isshowEvalute = false;
                }
            }
        }
    }
}
