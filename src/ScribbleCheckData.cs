using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The check points of one drop zone, read by PositionController.
/// </summary>
public class ScribbleCheckData : ScriptableObject
{
    public List<Vector2> checkPoints = new List<Vector2>();
}
