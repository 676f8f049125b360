/*
 * Snaps a point to the nearest check point and gives it a draw order by row. The distinct y values
 * of the points are sorted so each row has an index. Awake and Start build the same lists, and
 * Start's pass replaces Awake's.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class PositionController : MonoBehaviour
{
    public string groundName;
    [Header("Check Data File")]
    public ScribbleCheckData checkData;
    private    List<Vector2> emptyPostions, usedPostions;
    private    List<float> yPositions;
    void Awake()
    {
        yPositions = new List<float>();
        usedPostions = new List<Vector2>();
        emptyPostions = checkData.checkPoints;
        int count = emptyPostions.Count;
        for (int i = 0; i < count; i++)
        {
            float pos = emptyPostions[i].y;
            if (!yPositions.Contains(pos))
            {
                yPositions.Add(pos);
            }
        }

        yPositions.Sort();
    }

    void Start()
    {
        yPositions = new List<float>();
        usedPostions = new List<Vector2>();
        emptyPostions = checkData.checkPoints;
        int count = emptyPostions.Count;
        for (int i = 0; i < count; i++)
        {
            float pos = emptyPostions[i].y;
            if (!yPositions.Contains(pos))
            {
                yPositions.Add(pos);
            }
        }

        yPositions.Sort();
    }
    void Update()
    {

    }

    /// <summary>
    /// Returns x and y of the nearest point, z 0, and w as 3000 minus ten times its row index, so
    /// the third-lowest row gives 2980. With no points, x and y stay float.MaxValue and w stays 0.
    /// </summary>
    public Vector4 GetAdaptPosition(Vector3 pos)
    {
        float dis = float.MaxValue;
        Vector4 posV4 = new Vector4(float.MaxValue, float.MaxValue, 0, 0);
        for (int i = 0; i < emptyPostions.Count; i++)
        {
            Vector2 curPos = emptyPostions[i];
            // pos is reduced to its x and y, so z plays no part in the distance.
            float cdis = Vector2.Distance (pos, curPos);
            if (cdis < dis)
            {
                dis = cdis;
                float yP = curPos.y;

                if (yPositions.Contains(yP))
                {
                    int order = yPositions.IndexOf(yP) * 10;
                    posV4 = new Vector4(curPos.x, curPos.y, 0, 3000 - order); 
                }
            }
        }

        return posV4;
    }
}
