using UnityEngine.EventSystems;

/// <summary>
/// 输入工具
/// </summary>
public static class InputUtil
{
    /// <summary>
    /// 鼠标（触摸）是否在 UI 上
    /// </summary>
    public static bool CheckMouseOnUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }
}
