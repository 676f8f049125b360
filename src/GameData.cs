/*
 * Holds game-wide state in a Singleton: the chosen car, scene index, positions and textures, plus
 * gold and rating-prompt data stored in PlayerPrefs. Gold goes straight through the "goldnum" key,
 * so it survives restarts, while the other fields do not. isShowEvalute shows the rating page only
 * while "isEvalute" is 0 and at least a day has passed since "EvaluteTime".
 */
using System;
using UnityEngine;

public class GameData : Singleton<GameData> {

    /// <summary> 
    /// 所有内购ID类型 
    /// </summary> 
    public enum allIap 
    { 
        IAPID_Helicopter = 0,
        IAPID_Boat = 1,
        IAPID_Airporttruck = 2,
        IAPID_Study = 3,
        IAPID_Dorm = 4,
        IAPID_Bath = 5,
        IAPID_Fullversion = 6
    }

    /// <summary> 
    /// 内购交通类型 
    /// </summary> 
    public enum iapType 
    { 
        IAPID_Airplane = 0,
        IAPID_Ambulance = 1,
        IAPID_Helicopter = 2, 
        IAPID_Boat = 3, 
        IAPID_Airporttruck = 4 
    }

    public iapType currentIapType;

    public string[] allCar = { "airtanker","ambulance","boat", "fireengine", "firetruck", "helicopter","ladder" };
    public string currentCar = string.Empty;
    public bool IsFirstInGame = true;

    private int GameTime = 0;

    public Texture2D drawTex;
    public Texture2D sandwichTex;
    public Texture2D hamburgTex;
    public Texture2D juiceTex;
    public Texture2D carTex;

    private int CarSceneCharacter = 0;

    public void AddGoldNum(int num)
    {
        // A missing key reads as 0, so the first add starts from zero; int addition wraps on
        // overflow.
        int tempnum = PlayerPrefs.GetInt("goldnum");
        tempnum += num;
        PlayerPrefs.SetInt("goldnum", tempnum);
    }

    public int GetGoldNum()
    {
        return PlayerPrefs.GetInt("goldnum");
    }

    public void isShowEvalute()
    {
        if(PlayerPrefs.GetInt("isEvalute") == 0 && CalculateTime(PlayerPrefs.GetString("EvaluteTime")))
        {
            // GameTime counts qualifying calls. The first three calls raise it 0 to 3, and the
            // fourth sees 3 > 2, so it shows the page on the object named Canvas and stamps the
            // time, which blocks the prompt for another day.
            if(GameTime > 2)
            {
                GameTime = 0;
                LorroFenUIManager.instance.ShowLorroFenEvalute(GameObject.Find("Canvas").transform);
                PlayerPrefs.SetString("EvaluteTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            else
            {
                GameTime++;
            }
        }
    }

    private bool CalculateTime(string time)
    {
        DateTime tempTime;
        // An empty or unparsable stamp counts as due, so the very first check passes. Days counts
        // whole days, so a gap of 23 hours gives 0 and blocks.
        if(time == string.Empty || !DateTime.TryParse(time,out tempTime))
        {
            return true;
        }
        int day = (DateTime.Now - Convert.ToDateTime(time)).Days;
        if (day < 1)
            return false;
        return true;
    }

    public void SetCarSceneCharacter(int index)
    {
        CarSceneCharacter = index;
    }

    public int GetCarSceneCharacter()
    {
        return CarSceneCharacter;
    }

    public int CurSceneIndex; //车所在的位置
    public float MapPositionX;

    public Vector3 DidiPosition = Vector3.zero;
    public Vector3 GegePosition = Vector3.zero;

    public bool DidiIsInFireCloth = false;
    public bool GegeIsInFireCloth = false;

    public bool IsHomeCome = false;

}
