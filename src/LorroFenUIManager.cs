/*
 * Opens full-screen UI pages from prefabs under Resources/Lorrofen. Each Show method loads its
 * prefab once into a static field, instantiates a copy, parents it to the given canvas and
 * stretches it by zeroing the RectTransform offsets. A null canvas makes a call do nothing. Every
 * call adds a new copy, so calling twice stacks two pages. The three shop methods return the new
 * object, or null for a null canvas, and leave its name and anchored position as instantiated; the
 * other methods rename the copy.
 */
using UnityEngine;
using UnityEngine.UI;

public class LorroFenUIManager : MonoBehaviour
{
    private static LorroFenUIManager _instance;
    public static LorroFenUIManager instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new LorroFenUIManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 显示换肤页面
    /// </summary>
    static GameObject ExchangePrefab;
    /// <summary>
    /// The cached prefab is static, so every instance shares it and it stays loaded across scene
    /// changes.
    /// </summary>
    public void ShowExchangePage(Transform canvas)
    {
        if(canvas != null)
        {
            if (ExchangePrefab == null)
                ExchangePrefab = Resources.Load<GameObject>("Lorrofen/UI_Exchange");
            GameObject tempG = Instantiate<GameObject>(ExchangePrefab);
            tempG.name = "UI_Exchange";
            tempG.SetActive(true);
            // SetParent keeps the world position by default, so the scale and anchor resets that
            // follow it put the copy back at canvas scale 1 and centered.
            tempG.transform.SetParent(canvas);
            tempG.transform.localScale = Vector3.one;
            tempG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            // Zero offsetMax and offsetMin make the page's edges match its anchors; with stretch
            // anchors in the prefab, the page fills the canvas.
            tempG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            tempG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }



    /// <summary>
    /// 显示关于我们页面
    /// </summary>
    static GameObject AboutPagePrefab;
    /// <summary>
    /// Follows the same steps as ShowExchangePage with the UI_AboutUs prefab, naming the copy
    /// AboutUs.
    /// </summary>
    public void ShowAboutPage(Transform canvas)
    {
        if(canvas != null)
        {
            if (AboutPagePrefab == null)
                AboutPagePrefab = Resources.Load<GameObject>("Lorrofen/UI_AboutUs");
            GameObject tempG = Instantiate<GameObject>(AboutPagePrefab);
            tempG.name = "AboutUs";
            tempG.SetActive(true);
            tempG.transform.SetParent(canvas);
            tempG.transform.localScale = Vector3.one;
            tempG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            tempG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            tempG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }


    /// <summary>
    /// 显示广告
    /// </summary>
    static GameObject ADshowPrefab;
    /// <summary>
    /// Follows the same steps with UI_ADtip, naming the copy ADTip.
    /// </summary>
    public void ShowADPage(Transform canvas)
    {
        if(canvas != null)
        {
            if (ADshowPrefab == null)
                ADshowPrefab = Resources.Load<GameObject>("Lorrofen/UI_ADtip");
            GameObject tempG = Instantiate<GameObject>(ADshowPrefab);
            tempG.name = "ADTip";
            tempG.SetActive(true);
            tempG.transform.SetParent(canvas);
            tempG.transform.localScale = Vector3.one;
            tempG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            tempG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            tempG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }


    /// <summary>
    /// 显示解锁页面
    /// </summary>
    static GameObject unlockPrefab;
    /// <summary>
    /// Follows the same steps with evaluteUnlock, and the copy takes that same name.
    /// </summary>
    public void ShowUnlockPage(Transform canvas)
    {
        if(canvas != null)
        {
            if (unlockPrefab == null)
                unlockPrefab = Resources.Load<GameObject>("Lorrofen/evaluteUnlock");
            GameObject tempG = Instantiate<GameObject>(unlockPrefab);
            tempG.name = "evaluteUnlock";
            tempG.SetActive(true);
            tempG.transform.SetParent(canvas);
            tempG.transform.localScale = Vector3.one;
            tempG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            tempG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            tempG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }


    /// <summary>
    /// 显示内购页面
    /// </summary>

    static GameObject shop1Prefab;
    static GameObject shop2Prefab;
    static GameObject shop3Prefab;
    /// <summary>
    /// Returns the copy so the caller can work with it. Its name keeps Unity's "(Clone)" suffix,
    /// and anchoredPosition3D is not reset.
    /// </summary>
    public GameObject ShowShop1(Transform canvas)
    {
        if(canvas  != null)
        {
            if (shop1Prefab == null)
                shop1Prefab = Resources.Load<GameObject>("Lorrofen/UI_shop1");
            GameObject tempG = Instantiate<GameObject>(shop1Prefab);
            tempG.SetActive(true);
            tempG.transform.SetParent(canvas);
            tempG.transform.localScale = Vector3.one;
            tempG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            tempG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return tempG;
        }
        return null;
    }
    /// <summary>
    /// Same as ShowShop1, using UI_shop2.
    /// </summary>
    public GameObject ShowShop2(Transform canvas)
    {
        if (canvas != null)
        {
            if (shop2Prefab == null)
                shop2Prefab = Resources.Load<GameObject>("Lorrofen/UI_shop2");
            GameObject tempG = Instantiate<GameObject>(shop2Prefab);
            tempG.SetActive(true);
            tempG.transform.SetParent(canvas);
            tempG.transform.localScale = Vector3.one;
            tempG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            tempG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return tempG;
        }
        return null;
    }
    /// <summary>
    /// Same as ShowShop1, using UI_shop3.
    /// </summary>
    public GameObject ShowShop3(Transform canvas)
    {
        if (canvas != null)
        {
            if (shop3Prefab == null)
                shop3Prefab = Resources.Load<GameObject>("Lorrofen/UI_shop3");
            GameObject tempG = Instantiate<GameObject>(shop3Prefab);
            tempG.SetActive(true);
            tempG.transform.SetParent(canvas);
            tempG.transform.localScale = Vector3.one;
            tempG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            tempG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return tempG;
        }
        return null;
    }


    /// <summary>
    /// 显示评论通知页面
    /// </summary>
    static GameObject EvaluteLorroFenPrefab;
    /// <summary>
    /// GameData.isShowEvalute uses this for the rating prompt; the copy is named Evalute.
    /// </summary>
    public void ShowLorroFenEvalute(Transform canvas)
    {
        if(canvas != null)
        {
            if (EvaluteLorroFenPrefab == null)
                EvaluteLorroFenPrefab = Resources.Load<GameObject>("Lorrofen/UI_EvalutePage");
            GameObject tempG = Instantiate<GameObject>(EvaluteLorroFenPrefab);
            tempG.name = "Evalute";
            tempG.SetActive(true);
            tempG.transform.SetParent(canvas);
            tempG.transform.localScale = Vector3.one;
            tempG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            tempG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            tempG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }
}
