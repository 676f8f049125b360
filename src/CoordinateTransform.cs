/*
 * Converts points between screen coordinates and pixel coordinates of an on-screen image by linear
 * mapping between the image's lower-left and upper-right screen corners, and picks random local UI
 * positions near the screen centre. The methods share no state; callers pass the corners and pixel
 * size each time.
 */
using UnityEngine;

public class CoordinateTransform{

   public Vector2 TransformScreenToPixelPos(Vector3 ScreenPoint, Vector3 Screenleftdown, Vector3 Screenrightup, Vector2 ScreenSize)
    {

        Vector2 PixelPos = Vector2.zero;

        // Each axis scales the offset from the lower-left corner to pixels: corners (100,50) and
        // (500,350), size (200,150) and point (300,200) give x = 200/400*200 = 100 and y =
        // 150/300*150 = 75. Corners with equal x or y divide by zero.
        PixelPos.x = (ScreenPoint.x - Screenleftdown.x) / (Screenrightup.x - Screenleftdown.x) * ScreenSize.x;
        PixelPos.y = (ScreenPoint.y - Screenleftdown.y) / (Screenrightup.y - Screenleftdown.y) * ScreenSize.y;
        return PixelPos;

    }
    public Vector2 RandomGenerateUIPos(RectTransform MainCanvas, RectTransform parent)
    {
       
        Vector2 MainCanvasSize = MainCanvas.sizeDelta;
        // Integer Range excludes its maximum, so a screen width of 1000 gives x in 300..699.
        int randomX = UnityEngine.Random.Range((int)(Screen.width * 0.3f), (int)(Screen.width * 0.7f));
        int randomY = UnityEngine.Random.Range((int)(Screen.height * 0.3f), (int)(Screen.height * 0.7f));
        Vector2 rp = new Vector2(randomX, randomY);
        Vector2 localtempPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parent,
        rp, Camera.main, out localtempPos);

        return localtempPos;
    }
    public Vector2 TransformPixelToScreenPos(Vector2 PixelPos, Vector3 Screenleftdown, Vector3 Screenrightup, Vector2 ScreenSize)
    {

        Vector2 ScreenPoint = Vector2.zero;

        // Inverse of the mapping above: pixel 100 of 200 across corners 100..500 gives
        // 100/200*400+100 = 300.
        ScreenPoint.x = PixelPos.x / ScreenSize.x * (Screenrightup.x - Screenleftdown.x) + Screenleftdown.x;

        ScreenPoint.y = PixelPos.y / ScreenSize.y * (Screenrightup.y - Screenleftdown.y) + Screenleftdown.y;

        return ScreenPoint;

    }

    public Vector2 TransformWorldToPixelPos(Vector3 worldPoint, Vector2 Screenleftdown, Vector2 Screenrightup, Vector2 ScreenSize)
    {

        Vector2 PixelPos = Vector2.zero;

        // Camera.main gives the screen point; its depth is dropped before the same mapping is
        // applied.
        Vector3 v = Camera.main.WorldToScreenPoint(worldPoint);

        Vector2 ScreenPoint = new Vector2(v.x, v.y);

        PixelPos.x = (ScreenPoint.x - Screenleftdown.x) / (Screenrightup.x - Screenleftdown.x) * ScreenSize.x;

        PixelPos.y = (ScreenPoint.y - Screenleftdown.y) / (Screenrightup.y - Screenleftdown.y) * ScreenSize.y;

        return PixelPos;

    }
}
