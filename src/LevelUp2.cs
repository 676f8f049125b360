/*
 * Shows the effect by growing it from zero to its own scale over 0.3 s, playing its child particle
 * systems and the "success" sound, then removing the whole effect after UIManager.LevelUpTime
 * seconds.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 升级/过关特效：弹出动画加音效，UIManager.LevelUpTime 秒后删除整个特效（levelup 预制体的根）
/// </summary>
public class LevelUp2 : MonoBehaviour
{
    public void ShowLevelUp()
    {
        gameObject.SetActive(true);
        Vector3 scale = transform.localScale;
        transform.localScale = Vector3.zero;
        transform.DOScale(scale, 0.3f);
        foreach (Particle2DSystem ps in GetComponentsInChildren<Particle2DSystem>())
        {
            ps.Play();
        }
        AudioPlayer.Instance.PlaySound("success");
        // Invoke finds the method by its name, so renaming RemoveRoot would silently stop the
        // removal.
        Invoke("RemoveRoot", UIManager.LevelUpTime);
    }

    private void RemoveRoot()
    {
        // 预制体根是 levelup，本物体是它的子物体 LevelUp2
        Destroy(transform.parent != null ? transform.parent.gameObject : gameObject);
    }
}
