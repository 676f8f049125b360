/*
 * Sets only the x of a transform's local position, keeping y and z.
 */
using UnityEngine;

/// <summary>
/// Transform 扩展方法
/// </summary>
public static class TransformExtension
{
    public static void SetLocalPosX(this Transform transform, float x)
    {
        Vector3 pos = transform.localPosition;
        pos.x = x;
        transform.localPosition = pos;
    }
}
