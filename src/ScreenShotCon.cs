/*
 * Renders a camera into a temporary RenderTexture and copies one rectangle of it into a new
 * Texture2D that the caller receives. Both public methods go through Capture, which clamps the
 * rectangle to the render size, points the camera and RenderTexture.active at the temporary
 * texture, restores both afterwards and destroys the RenderTexture. The lazily created instance is
 * the only shared state.
 */
using UnityEngine;

/// <summary>
/// 截图：把相机画面渲染到 RenderTexture，再读进 Texture2D
/// </summary>
public class ScreenShotCon
{
    private static ScreenShotCon _instance = null;
    public static ScreenShotCon instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ScreenShotCon();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 截取相机画面中 rect（屏幕像素）的部分
    /// </summary>
    public Texture2D CaptureByCamera(Camera camera, Rect rect)
    {
        return Capture(camera, Screen.width, Screen.height, rect);
    }

    /// <summary>
    /// 截取相机的整个画面（相机像素大小）
    /// </summary>
    public Texture2D GetCaptureTex(Camera camera)
    {
        int w = camera.pixelWidth;
        int h = camera.pixelHeight;
        return Capture(camera, w, h, new Rect(0, 0, w, h));
    }

    private Texture2D Capture(Camera camera, int rtWidth, int rtHeight, Rect rect)
    {
        // 读取区域限制在渲染图内
        int x = Mathf.Clamp((int)rect.x, 0, rtWidth - 1);
        int y = Mathf.Clamp((int)rect.y, 0, rtHeight - 1);
        // Width and height are clamped after x and y, so the read never passes the right or top
        // edge; on a 100×50 render, rect (90, 10, 40, 60) becomes x 90, y 10, width 10, height 40.
        int width = Mathf.Clamp((int)rect.width, 1, rtWidth - x);
        int height = Mathf.Clamp((int)rect.height, 1, rtHeight - y);
        RenderTexture rt = new RenderTexture(rtWidth, rtHeight, 24);
        // Both old targets are saved and put back after the read, so the camera renders to its
        // usual target again.
        RenderTexture oldTarget = camera.targetTexture;
        RenderTexture oldActive = RenderTexture.active;
        camera.targetTexture = rt;
        camera.Render();
        // ReadPixels copies from RenderTexture.active, so rt has to be active before the read.
        RenderTexture.active = rt;
        Texture2D tex = new Texture2D(width, height);
        tex.ReadPixels(new Rect(x, y, width, height), 0, 0);
        tex.Apply();
        camera.targetTexture = oldTarget;
        RenderTexture.active = oldActive;
        Object.Destroy(rt);
        return tex;
    }
}
