/*
 * Keeps a static reference to the latest instance so other code can call ReFreshLock, which walks
 * the direct children: the one named "evalute" hides once the "Evalute" preference is 1, and each
 * other child rechecks its own LockCon.
 */
using UnityEngine;

public class AllLockCon : MonoBehaviour {
    public static AllLockCon instance;

    private void Awake()
    {
        instance = this;
    }

    public void ReFreshLock()
    {
        foreach(Transform tran in transform)
        {
            if(tran.name == "evalute")
            {
                if (PlayerPrefs.GetInt("Evalute") == 1)
                {
                    tran.gameObject.SetActive(false);
                }
            }
            else
            {
                // Every child except "evalute" is expected to carry a LockCon component.
                tran.GetComponent<LockCon>().RefreshLock();
            }
        }
    }

}
