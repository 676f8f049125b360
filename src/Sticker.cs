using UnityEngine;
public class Sticker : MonoBehaviour
{
    /// <summary>
    /// Starts true so a newly placed sticker counts as on the picture before any trigger event
    /// arrives.
    /// </summary>
    public bool isInPattern = true;

    // Use this for initialization
    void Start()
    {
        isInPattern = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
