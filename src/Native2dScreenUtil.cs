using UnityEngine;

/// <summary>
/// 2D 屏幕工具
/// </summary>
public static class Native2dScreenUtil
{
    /// <summary>
    /// 主相机（正交）可见的世界宽度
    /// </summary>
    public static float GetScreenWidth()
    {
        Camera cam = Camera.main;
        return cam.orthographicSize * 2f * cam.aspect;
    }
}
