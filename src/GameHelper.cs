/*
 * Tests whether a screen position falls on a 2D collider in the named layer, using the main camera
 * and a zero-direction ray as a point test; an unknown layer name returns false.
 */
using UnityEngine;

public class GameHelper : Singleton<GameHelper>
{
    #region 点是否在Rect中
    //点在矩形中
    public bool IsPointInRect(Vector3 point, string layerName)
    {
        int layer = LayerMask.NameToLayer(layerName);

        if (layer >= 0)
        {
            Vector2 temp = Camera.main.ScreenToWorldPoint(point);
            RaycastHit2D hitInfo = Physics2D.Raycast(temp, Vector2.zero, float.PositiveInfinity,
            1 << layer);
            if (hitInfo.collider != null)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
