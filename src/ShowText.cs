/*
 * Hides its own object at start when the ad channel name equals one specific value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowText : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (LorroFenUtil.Instance.GetChanelName() == "huaweiapp")
        {
            gameObject.SetActive(false);
        }
    }
}
