/*
 * After StartGame, waits for a tap on a TouchThingLayer collider with this object's name. It then
 * stops listening and calls Save on the CarGame2 above it.
 */
using UnityEngine;

public class Cat : MonoBehaviour
{
    private bool canTouch;

    void Update()
    {
        if (canTouch)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("TouchThingLayer"));
                if (hit.collider != null)
                {
                    if (hit.collider.name == name)
                    {
                        // Cleared first, so one tap leads to only one Save.
                        canTouch = false;
                        transform.GetComponentInParent<CarGame2>().Save();
                    }
                }
            }
        }
    }

    public void StartGame()
    {
        canTouch = true;
    }
}
