/*
 * Provides a persistent singleton that the game's scenes call to build shared UI: it loads prefabs
 * from Resources, instantiates them under a given canvas or transform, and stretches or positions
 * them there. Some pages (parental gate, settings, gold, coin, Evalute) are kept in static fields
 * and reused across calls, while others (Releax, lock, shop, message) get a fresh instance on each
 * call. Input is locked by disabling the scene object named EventSystem from coroutines, and scene
 * changes are deferred through ScheduleManager. The world-space screen size is computed once from
 * the main camera and cached.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;


/**
 * 这个类包含所有功能场景的通用方法
 * */
public class UIManager : MonoBehaviour
{

    /// <summary>
    /// Backing field for the singleton; it is set either by Awake of a UIManager placed in a scene
    /// or through the getter.
    /// </summary>
    private static UIManager _instance = null;
    public static UIManager instance
    {
        get
        {
            // Unity's overloaded == treats a destroyed object as null, so an instance destroyed
            // along with its scene also leads to a new one being made here.
            if (_instance == null)
            {
                // AddComponent runs Awake before it returns, while isAwakeInit still has its
                // default of true, so Awake has already stored this component and marked its
                // GameObject DontDestroyOnLoad; the flag is set to false only afterwards.
                _instance = new GameObject("UIManager").AddComponent<UIManager>();
                _instance.isAwakeInit = false;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Read only in Awake; it defaults to true so that a UIManager placed in a scene registers
    /// itself as the instance.
    /// </summary>
    private bool isAwakeInit = true;

    private void Awake()
    {
        // There is no check for an existing instance, so each UIManager that wakes with the flag
        // set replaces _instance and the last one to wake wins.
        if(isAwakeInit)
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }
    }

    public static readonly float LevelUpTime = 2F;
    public static readonly float PeriodUpTime = 2F;

    private void OpenScene(string sceneName, float delayTime = 0.0f, bool syncOpen = false)
    {
    }
    /// <summary>
    /// The default of -1 keeps input locked until UnlockScreen is called; a positive value unlocks
    /// it again after that many seconds.
    /// </summary>
    public void LockScreen (float unlockTime = -1.0f)
    {
        StartCoroutine (LockScreenCoroutine (unlockTime));
    }
    public void UnlockScreen ()
    {
        StartCoroutine (UnlockScreenCoroutine (0.0f));
    }
    /// <summary>
    /// Waits 0.01 seconds before disabling input, then for a positive unlockTime starts a separate
    /// delayed unlock; the scene must contain an active object named exactly EventSystem, because
    /// it is looked up by name each time.
    /// </summary>
    public IEnumerator LockScreenCoroutine (float unlockTime)
    {
        yield return new WaitForSeconds (0.01f);
        GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem> ().enabled = false; 
        if (unlockTime > 0.0f)
        {
            StartCoroutine (UnlockScreenCoroutine (unlockTime));
        }
    }
    /// <summary>
    /// Shared by UnlockScreen with no delay and by LockScreen with a delay; the EventSystem ends up
    /// enabled whatever its state was before.
    /// </summary>
    public IEnumerator UnlockScreenCoroutine (float time)
    {
        yield return new WaitForSeconds (time);
        UnityEngine.EventSystems.EventSystem eventSystem = GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem> ();
        eventSystem.enabled = false; 
        eventSystem.enabled = true; 
    }

    /**
     * 清空某transform下的所有子Transform
     * */
    public static void DestroyChildren (Transform transform)
    {
        // A null transform is ignored.
        if (transform == null)
            return;
        // Destroy is deferred to the end of the frame, so the children stay in the hierarchy while
        // this loop enumerates them.
        foreach (Transform t in transform)
        {
            Destroy (t.gameObject);
        }
    }

    /// <summary>
    /// Cached world-space screen size; -1 marks it as not yet computed by GetScreenSize.
    /// </summary>
    private float screenWidth = -1.0f;
    private float screenHeight = -1.0f;


    public void BackGameSelectScene(float delay = 0.0f)
    {
        // The station scene, where the games are chosen, loads after the delay in seconds; the
        // delay defaults to 0.
        ScheduleManager.Schedule (delegate () {
            SceneManager.LoadScene ("Start");
        }, delay, false, 1f);
    }

    public void GoHomeScene(float delay = 0.0f)
    {
        // Same scheduling as BackGameSelectScene, but loads the scene named Home.
        ScheduleManager.Schedule (delegate () {
            SceneManager.LoadScene ("Home");
        }, delay, false, 1f);
    }

    public void ShowParticle(Transform parent, Vector3 pos, string path)
    {
        Transform trans = Instantiate (Resources.Load<GameObject>(path)).transform;
        // Assigning parent keeps the world position, so localPosition is set afterwards to place
        // the effect at pos relative to parent.
        trans.parent = parent;
        trans.localPosition = pos;
        Particle2DSystem ps = trans.GetComponent<Particle2DSystem>();
        if (ps.playOnAwake == false)
        {
            ps.Play();
        }
    }
    public void ShowParticle3D(Transform parent, Vector3 pos, string path)
    {
        Transform trans = Instantiate(Resources.Load<GameObject>(path)).transform;
        trans.parent = parent;
        trans.localPosition = pos;
        // Scale is reset to one after reparenting, because assigning parent keeps the world scale
        // and would otherwise carry over an adjusted local scale.
        trans.localScale = Vector3.one;
        ParticleSystem[] ps = trans.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ps.Length; i++)
        {
            // A Unity ParticleSystem with playOnAwake starts by itself when instantiated, so only
            // the others are started here; every child system is checked on its own.
            if (ps[i].playOnAwake == false)
            {
                ps[i].Play();
            }
        }
    }

    /// <summary>
    /// Prefab and instance are static, so one gate is loaded and made once and then shared by every
    /// caller until it is destroyed.
    /// </summary>
    private static GameObject parentalGatePrefab = null;
    private static GameObject parentalGate = null;
    public ParentalGate ShowParentalGate(Transform canvas)
    {
        // With a null canvas nothing is shown: the gate made earlier is returned, or null when
        // there is none.
        if (canvas != null)
        {
            if (parentalGatePrefab == null) parentalGatePrefab = Resources.Load<GameObject>("UIPrefab/ParentalGate");
            if (parentalGate == null) parentalGate = Instantiate(parentalGatePrefab);
            parentalGate.SetActive(true);
            parentalGate.GetComponent<ParentalGate>().RefreshText();
            // Each call moves the same gate under the canvas passed in, so showing it on a second
            // canvas takes it away from the first.
            parentalGate.transform.SetParent(canvas);
            parentalGate.transform.localScale = Vector3.one;
            // Zero offsets put the RectTransform's edges on its anchors, so the gate fills the
            // canvas when the prefab's anchors span it.
            parentalGate.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            parentalGate.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
        // The implicit bool conversion of a Unity object is false for both null and destroyed
        // objects.
        return parentalGate ? parentalGate.GetComponent<ParentalGate>() : null;
    }

    private static GameObject settingPrefab = null;
    private static GameObject settingInst = null;
    public void ShowGameSetting(Transform canvas , bool normalSetting = true)
    {
        if (canvas != null)
        {
            // Same caching as the parental gate: one settings page is made and reused.
            if (settingPrefab == null) settingPrefab = Resources.Load<GameObject>("Prefabs/GameSetting/GameSetting");
            if (settingInst == null) settingInst = Instantiate(settingPrefab);
            settingInst.SetActive(true);
            settingInst.transform.SetParent(canvas);
            settingInst.transform.localScale = Vector3.one;
            settingInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            settingInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            // SetAsLastSibling moves it to the end of the canvas's children, and UI later in
            // sibling order is drawn on top.
            settingInst.transform.SetAsLastSibling();
        }
    }

    private static GameObject releaxPrefab = null;
    public GameObject ShowReleax(Transform canvas)
    {
        if (canvas != null)
        {
            if (releaxPrefab == null) releaxPrefab = Resources.Load<GameObject>("Prefabs/Releax/Releax");
            // Unlike the gate and settings page, a new Releax object is made on every call and
            // handed back to the caller.
            GameObject releaxGo = Instantiate(releaxPrefab);
            releaxGo.SetActive(true);
            releaxGo.transform.SetParent(canvas);
            releaxGo.transform.localScale = Vector3.one;
            releaxGo.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            releaxGo.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return releaxGo;
        }
        return null;
    }

    /// <summary>
    /// Returns the camera's visible area in world units at the distance of the z = 0 plane from
    /// Camera.main; it is computed on the first call and cached, so later camera moves or
    /// resolution changes do not change it.
    /// </summary>
    public Vector2 GetScreenSize()
    {
        if(screenWidth >= 0 && screenHeight >= 0)
        {
            return new Vector2(screenWidth, screenHeight);
        }
        else
        {
            float leftBorder = 0f;
            float rightBorder = 0f;
            float topBorder = 0f;
            float bottomBorder = 0f;
            
                // Viewport point (1, 1) is the top-right corner; using the camera's distance to z
                // = 0 as depth projects it onto that plane.
                Vector3 viewCoordinates = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, Mathf.Abs(Camera.main.transform.position.z)));
                // The left and bottom borders mirror the right and top borders through the
                // camera's position, which assumes the view is centred on the camera.
                leftBorder = Camera.main.transform.position.x - (viewCoordinates.x - Camera.main.transform.position.x);
                rightBorder = viewCoordinates.x;
                topBorder = viewCoordinates.y;
                bottomBorder = Camera.main.transform.position.y - (viewCoordinates.y - Camera.main.transform.position.y);
            
            // Example: camera at (0, 0, -10) with its top-right corner at (8, 4.5) gives left -8
            // and bottom -4.5, so width 16 and height 9.
            screenWidth = rightBorder - leftBorder;
            screenHeight = topBorder - bottomBorder;
            return new Vector2(screenWidth, screenHeight);
        }
    }

    public Transform ShowLevelUp(Transform parentT , Vector3 pos)
    {
        // The prefab is loaded and instantiated on every call; it needs a child named LevelUp2
        // carrying a LevelUp2 component, whose ShowLevelUp is called once the object is placed.
        Transform levelUp = Instantiate<Transform>(Resources.Load<Transform>("LevelUp2/levelup"));
        levelUp.parent = parentT;
        levelUp.localScale = Vector3.one;
        // position is set in world space, so pos is a world point whatever the parent is.
        levelUp.position = pos;
        levelUp.Find("LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
        return levelUp;
    }

    //在canvas下生成
    public Transform ShowLevelUpInCanvas(Transform parentT)
    {
        Transform levelUp = Instantiate<Transform>(Resources.Load<Transform>("LevelUp2/levelup"));
        levelUp.parent = parentT;
        levelUp.localScale = Vector3.one;
        // For canvas use the object is stretched to its parent with zero offsets instead of being
        // given a position.
        levelUp.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        levelUp.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        levelUp.Find("LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
        return levelUp;
    }


    //**********************************************************商店金币处的金币Ui*******************************************
    private static GameObject goldPrefab = null;
    /// <summary>
    /// Made once and kept; later calls only refresh the count and leave it under the canvas it was
    /// first added to.
    /// </summary>
    private static GameObject gold = null;
    public void ShowGoldPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (goldPrefab == null) goldPrefab = Resources.Load<GameObject>("UIPrefab/gold");
            if (gold == null)
            {
                gold = Instantiate(goldPrefab);
                // The prefab's anchored position is read before reparenting and written back
                // afterwards with z set to 0, since SetParent keeps the world position and would
                // otherwise shift it.
                Vector2 pos = gold.GetComponent<RectTransform>().anchoredPosition;
                gold.name = "gold";
                gold.SetActive(true);
                gold.transform.SetParent(canvas);
				gold.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
                gold.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x , pos.y , 0);
                // PlayerPrefs.GetInt returns 0 when goldnum has never been saved, so the count
                // shows 0 in that case.
                gold.transform.Find("txt_goldnum").GetComponent<Text>().text = PlayerPrefs.GetInt("goldnum").ToString();
            }
            else
            {
                gold.transform.Find("txt_goldnum").GetComponent<Text>().text = PlayerPrefs.GetInt("goldnum").ToString();
            }
            
        }
    }

    private static GameObject coinPrefab = null;
    private static GameObject coin = null;
    /// <summary>
    /// Returns the cached coin even when canvas is null, so the result is null only when no coin
    /// has been made yet or it has been destroyed.
    /// </summary>
    public GameObject ShowCoin(Transform canvas)
    {
        if (canvas != null)
        {
            if (coinPrefab == null) coinPrefab = Resources.Load<GameObject>("UIPrefab/coin");
            if (coin == null)
            {
                coin = Instantiate(coinPrefab);
                coin.name = "coin";
                coin.SetActive(true);
                coin.transform.SetParent(canvas);
                coin.transform.localScale = Vector3.one;
                coin.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                coin.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                coin.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                
            }
        }
        return coin;
	}
    private static GameObject evalutePrefab = null;
    private static GameObject evalute = null;
    /// <summary>
    /// Same caching as ShowCoin: one Evalute object is made, and later calls return it without
    /// reparenting it.
    /// </summary>
    public GameObject ShowEvalute(Transform canvas)
    {
        if (canvas != null)
        {
            if (evalutePrefab == null) evalutePrefab = Resources.Load<GameObject>("UIPrefab/Evalute");
            if (evalute == null)
            {
                evalute = Instantiate(evalutePrefab);
                evalute.name = "Evalute";
                evalute.SetActive(true);
                evalute.transform.SetParent(canvas);
                evalute.transform.localScale = Vector3.one;
                evalute.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                evalute.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                evalute.GetComponent<RectTransform>().offsetMin = Vector2.zero;

            }
        }
        return evalute;
    }
    private static GameObject lockPrefab = null;
    /// <summary>
    /// A new lock page is added on each call, so two calls stack two pages.
    /// </summary>
    public  void ShowLockPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (lockPrefab == null) lockPrefab = Resources.Load<GameObject>("UIPrefab/UI_lock");
            GameObject lockPage = Instantiate(lockPrefab);
            lockPage.name = "Lock";
            lockPage.SetActive(true);
            lockPage.transform.SetParent(canvas);
            lockPage.transform.localScale = Vector3.one;
            lockPage.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            lockPage.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            lockPage.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    public void RandomGenerateDrgon(Transform parent,string Path)
    {
        GameObject drgonPrefab;
        // The int overload of Random.Range excludes its upper bound, so kind is 1, 2 or 3, each
        // with equal chance.
        int kind = UnityEngine.Random.Range(1, 4);
        if (kind == 1)
        {
            // Paths are built as drgonPrefab, then Path, then the prefab name; for Path "a" and
            // kind 2 this loads drgonPrefab/a/girldrgon.
            drgonPrefab = Resources.Load<GameObject>("drgonPrefab/"+Path+"/boydrgon");
        }
        else if (kind == 2) {
            drgonPrefab = Resources.Load<GameObject>("drgonPrefab/" + Path + "/girldrgon");
        }
        else
        {
            drgonPrefab = Resources.Load<GameObject>("drgonPrefab/" + Path + "/greendrgon");
        }
        // The variable is reused to hold the new instance; the loaded prefab asset itself is left
        // unchanged.
        drgonPrefab = Instantiate(drgonPrefab);
        drgonPrefab.name = "drgon";
        // As in ShowGoldPage, the anchored x and y are kept across SetParent, and z is reset to 0.
        Vector2 vec = drgonPrefab.GetComponent<RectTransform>().anchoredPosition;
        drgonPrefab.transform.SetParent(parent);
        drgonPrefab.transform.localScale = Vector3.one;
        drgonPrefab.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(vec.x, vec.y, 0);
    }

    /// <summary>
    /// Loads the prefab chosen by name instead of a random one; the instance is always renamed
    /// drgon.
    /// </summary>
    public void GenerateDrgon(Transform parent, string Path,string name)
    {
        GameObject   drgonPrefab = Resources.Load<GameObject>("drgonPrefab/" + Path + "/"+name);      
        drgonPrefab = Instantiate(drgonPrefab);
        drgonPrefab.name = "drgon";
        Vector2 vec = drgonPrefab.GetComponent<RectTransform>().anchoredPosition;
        drgonPrefab.transform.SetParent(parent);
        drgonPrefab.transform.localScale = Vector3.one;
        drgonPrefab.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(vec.x, vec.y, 0);
    }


    private static GameObject shopPrefab = null;
    /// <summary>
    /// A new shop page is made on every call.
    /// </summary>
    public  void ShowShopPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (shopPrefab == null) shopPrefab = Resources.Load<GameObject>("UIPrefab/UI_shop1");
            GameObject shop = Instantiate(shopPrefab);
            shop.name = "shop";
            shop.SetActive(true);
            shop.transform.SetParent(canvas);
            shop.transform.localScale = Vector3.one;
            shop.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            shop.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            shop.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }
    private static GameObject singleshopPrefab = null;
    public GameObject ShowSingleShopPage(Transform canvas,string iapid)
    {
        if (canvas != null)
        {
            if (singleshopPrefab == null) singleshopPrefab = Resources.Load<GameObject>("UIPrefab/UI_shop2");
            GameObject shop = Instantiate(singleshopPrefab);
            shop.name = "shop";
            shop.SetActive(true);
            shop.transform.SetParent(canvas);
            shop.transform.localScale = Vector3.one;
            shop.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            shop.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            shop.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            // The purchase id is handed to the UI_shopsingle component right after creation, so
            // the prefab has to carry that component.
            shop.GetComponent<UI_shopsingle>().SetIapID(iapid);
            return shop;
        }
        return null;
    }
    private static GameObject singleCoinPrefab = null;

    /// <summary>
    /// 显示个单个金币
    /// </summary>
    /// <param name="pos">世界坐标系下的位置</param>
    /// <param name="canvas"></param>
    /// <returns></returns>
    public Transform showSingleCoin(Vector3 pos, Transform canvas)
    {
        if (singleCoinPrefab == null) singleCoinPrefab = Resources.Load<GameObject>("UIPrefab/singleCoin");
        GameObject coin = Instantiate(singleCoinPrefab);
        coin.name = "coin";
        coin.SetActive(true);
        coin.transform.SetParent(canvas);
        coin.transform.localScale = Vector3.one;
        // pos is a world point; reading back the resulting anchored position and writing it again
        // with z = 0 keeps its x and y while flattening the coin onto the canvas plane.
        coin.transform.position = pos;
        Vector2 _pos = coin.transform.GetComponent<RectTransform>().anchoredPosition;
        coin.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(_pos.x, _pos.y, 0);
        return coin.transform;
    }
    private static GameObject messagePrefab = null;
    /// <summary>
    /// Per-instance counter that cycles from 1 to 6 across calls.
    /// </summary>
    private  int messageNum = 0;
    public  void showMessage(Transform canvas)
    {
        // Starting from 0, successive calls give 1, 2, 3, 4, 5, 6 and then 1 again; the value is
        // passed to UI_message.SetTxt.
        if (messageNum == 6) 
            messageNum = 1;
        else messageNum++;  
        // canvas is not checked here; with a null canvas SetParent leaves the message at the scene
        // root.
        if (messagePrefab == null) messagePrefab = Resources.Load<GameObject>("UIPrefab/UI_message");
        GameObject message = Instantiate(messagePrefab);
        message.name = "message";
        message.SetActive(true);
        message.transform.SetParent(canvas);
        message.transform.localScale = Vector3.one;
        message.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        message.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        message.GetComponent<UI_message>().SetTxt(messageNum);
    }


}
