/*
 * Keeps three purchasable rooms locked until they are bought. Start removes the lock of each room
 * already purchased. ShowShop opens a single-item shop page for room 6, 7 or 8 and gives it Unlock
 * as its callback, so a purchase there destroys the matching lock. OnDestroy clears that callback
 * so the page no longer calls into this destroyed object.
 */
using UnityEngine;
using UnityEngine.UI;
public class IapContainer : MonoBehaviour {

    /// <summary>
    /// The order is fixed: index 0 is Study, 1 is Dorm and 2 is Bath, as Unlock uses them.
    /// </summary>
    public Transform[] locks;  //场景中三个隔间的锁
    public Transform canvas;
    private GameObject shop;
    // Use this for initialization
    void Start () {
        // Rooms bought before this visit (or through the full version) open at once.
        foreach (GameData.allIap room in new[] { GameData.allIap.IAPID_Study, GameData.allIap.IAPID_Dorm, GameData.allIap.IAPID_Bath })
        {
            if (IapManager.instance.isBuyItem(room.ToString()))
            {
                Unlock(room.ToString());
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void ShowShop(string name)
    {
        // Only 6, 7 and 8 open a page, and shop must be set by the line that assigns UnlockAction.
        if (name == "6")
        {
            shop = UIManager.instance.ShowSingleShopPage(canvas, GameData.allIap.IAPID_Study.ToString());

        }
        else if (name == "7")
        {
            shop = UIManager.instance.ShowSingleShopPage(canvas, GameData.allIap.IAPID_Dorm.ToString());
        }
        else if (name == "8")
        {
            shop = UIManager.instance.ShowSingleShopPage(canvas, GameData.allIap.IAPID_Bath.ToString());

        }
        shop.GetComponent<UI_shopsingle>().UnlockAction = Unlock;
    }
    private void Unlock(string obj)
    {
        Debug.Log("obj  ========"+obj);
        Debug.Log(IapManager.instance.GetIAPID(GameData.allIap.IAPID_Study.ToString()));
        Debug.Log(IapManager.instance.GetIAPID(GameData.allIap.IAPID_Dorm.ToString()));
        Debug.Log(IapManager.instance.GetIAPID(GameData.allIap.IAPID_Bath.ToString()));
      // obj may be either the store ID from GetIAPID or the enum name that Start passes; a string
      // matching neither removes no lock.
      if(obj==IapManager.instance.GetIAPID(GameData.allIap.IAPID_Study.ToString())|| obj == GameData.allIap.IAPID_Study.ToString())
        {
            Destroy(locks[0].gameObject);
        }
        else if(obj == IapManager.instance.GetIAPID(GameData.allIap.IAPID_Dorm.ToString()) || obj == GameData.allIap.IAPID_Dorm.ToString())
        {
            Destroy(locks[1].gameObject);
        }
        else if (obj == IapManager.instance.GetIAPID(GameData.allIap.IAPID_Bath.ToString()) || obj == GameData.allIap.IAPID_Bath.ToString())
        {
            Destroy(locks[2].gameObject);
        }
    }
    private void OnDestroy()
    {
        if (shop)
        {
            shop.GetComponent<UI_shopsingle>().UnlockAction = null;
            shop = null;
        }
    }
}
