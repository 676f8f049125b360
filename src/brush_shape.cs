/*
 * Builds the brush footprint from a Resources texture. Each pixel with non-zero alpha becomes an
 * (x, y) point, listed column by column. The texture is reloaded on every call and must be
 * readable.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 笔刷形状
/// </summary>
public class brush_shape : BrushShape
{
    public List<Vector2> GetBrushShapePoints()
    {
        List<Vector2> points = new List<Vector2>();
        Texture2D texture = Resources.Load("Image/Cleancar/UI/brush") as Texture2D;
        for (int x = 0; x < texture.width; x++)
        {
            for (int y = 0; y < texture.height; y++)
            {

                //如果该点的不透明度不为0，那说明该点在笔刷的内部
                if (texture.GetPixel(x, y).a != 0)
                {
                    points.Add(new Vector2(x, y));
                }
            }
        }

        return points;
    }
}
