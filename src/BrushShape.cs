/*
 * Contract for brushes: return the points their shape covers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 笔刷形状接口：返回笔刷覆盖的像素点
/// </summary>
public interface BrushShape
{
    List<Vector2> GetBrushShapePoints();
}
