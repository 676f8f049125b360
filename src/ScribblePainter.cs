/*
 * Paints on a CPU copy of the sprite's pixels and uploads it to a canvas texture that replaces the
 * sprite. Init must run first; until it has made the canvas, Drawing, ResetCanvas and Fill do
 * nothing. Screen positions map through the renderer's world bounds to canvas pixels, and Drawing
 * lays mask stamps from the last stamp toward the new point. hasLast carries that point across
 * calls until SetStartPos or EndDraw clears it.
 */
using UnityEngine;

/// <summary>
/// Paints strokes into its own canvas texture, shown by the SpriteRenderer on the same object.
/// The pen stamp is penTex's alpha scaled by brushScale; it lays penColor (DrawColorfulLine) or
/// the pixels of sourceTexture (DrawTexture), or clears pixels when isErase is set.
/// </summary>
public class ScribblePainter : MonoBehaviour
{
    public enum PaintType
    {
        DrawColorfulLine,
        DrawTexture,
    }

    public PaintType paintType = PaintType.DrawColorfulLine;
    public bool isErase;
    public float brushScale = 1;
    public float canvasAlpha = 1;
    public Texture penTex;
    public Color penColor = Color.red;
    public Texture sourceTexture;

    SpriteRenderer sr;
    Texture2D canvas;
    /// <summary>
    /// pixels is the working copy, indexed y * width + x with row 0 at the bottom; original keeps
    /// the sprite as Init read it, for ResetCanvas.
    /// </summary>
    Color32[] pixels, original;
    int width, height;
    Camera cam;
    Vector3 startPos, curPos;
    // 笔刷遮罩（0..1）及其尺寸
    float[] penMask;
    int penW, penH;
    // 上一个印章的位置，EndDraw 后重新开始
    Vector2 lastStamp;
    bool hasLast;
    Color32[] srcPixels;
    Texture2D srcTex;

    /// <summary>
    /// Makes the canvas texture from the renderer's sprite (same size, pivot and pixels).
    /// </summary>
    public void Init()
    {
        sr = GetComponent<SpriteRenderer>();
        // The canvas is built once; a later call finds canvas set and only rebuilds the pen mask.
        // Without a sprite nothing is built.
        if (canvas == null && sr != null && sr.sprite != null)
        {
            Sprite s = sr.sprite;
            width = (int)s.rect.width;
            height = (int)s.rect.height;
            original = new Color32[width * height];
            // The sprite may be a region of a larger texture, so pixels are read at its rect
            // offset; GetPixel needs that texture to be readable.
            Texture2D src = s.texture;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    original[y * width + x] = src.GetPixel((int)s.rect.x + x, (int)s.rect.y + y);
            canvas = new Texture2D(width, height);
            pixels = (Color32[])original.Clone();
            // The pivot goes from pixels to the 0..1 fraction Sprite.Create takes, so the new
            // sprite sits where the old one did: pivot (50, 25) on 100×50 gives (0.5, 0.5).
            sr.sprite = Sprite.Create(canvas, new Rect(0, 0, width, height), new Vector2(s.pivot.x / width, s.pivot.y / height), s.pixelsPerUnit);
            Apply();
        }
        SetPenSize();
    }

    public void SetStartPos(Vector3 screenPos, Camera camera)
    {
        cam = camera;
        startPos = screenPos;
        hasLast = false;
    }

    public void SetCurPos(Vector3 screenPos, Camera camera)
    {
        cam = camera;
        curPos = screenPos;
    }

    public void ClickDraw(Vector3 screenPos, Camera camera, Texture pen, float scale)
    {
        Drawing(screenPos, screenPos, camera, pen, scale);
    }

    /// <summary>
    /// Stamps the pen along the stroke from previous to current (screen positions).
    /// </summary>
    public void Drawing(Vector3 current, Vector3 previous, Camera camera, Texture pen, float scale)
    {
        if (canvas == null) return;
        if (camera != null) cam = camera;
        // The mask is rebuilt only for a different pen or scale; a null pen keeps penTex.
        if ((pen != null && pen != penTex) || scale != brushScale)
        {
            if (pen != null) penTex = pen;
            brushScale = scale;
            SetPenSize();
        }
        curPos = current;
        Vector2 to = ToPixel(current);
        // The first call of a stroke stamps at previous, so a click, where previous equals
        // current, leaves one stamp.
        if (!hasLast)
        {
            lastStamp = ToPixel(previous);
            hasLast = true;
            Stamp(lastStamp);
        }
        // Stamps are a quarter of the pen apart, at least 1 px: a 64 px pen at scale 0.3 gives
        // penW 19 and step 4.75, so a 20 px move lays 4 stamps and the 1 px left over carries into
        // the next call.
        float step = Mathf.Max(1f, Mathf.Min(penW, penH) * 0.25f);
        Vector2 d = to - lastStamp;
        int n = (int)(d.magnitude / step);
        Vector2 dir = d.normalized * step;
        for (int i = 0; i < n; i++)
        {
            lastStamp += dir;
            Stamp(lastStamp);
        }
        Apply();
    }

    public void EndDraw()
    {
        hasLast = false;
    }

    public void ClearCanvas()
    {
        Fill(new Color32(0, 0, 0, 0));
    }

    //恢复到初始的图片
    public void ResetCanvas()
    {
        if (canvas == null) return;
        pixels = (Color32[])original.Clone();
        Apply();
    }

    public void Dyeing(Color color)
    {
        Fill(color);
    }

    /// <summary>
    /// Stamp size is penTex's size times brushScale; without a Texture2D pen a round stamp of 64.
    /// </summary>
    public void SetPenSize()
    {
        Texture2D pt = penTex as Texture2D;
        penW = Mathf.Max(1, Mathf.RoundToInt((pt != null ? pt.width : 64) * brushScale));
        penH = Mathf.Max(1, Mathf.RoundToInt((pt != null ? pt.height : 64) * brushScale));
        penMask = new float[penW * penH];
        for (int y = 0; y < penH; y++)
        {
            for (int x = 0; x < penW; x++)
            {
                float a;
                if (pt != null)
                {
                    // Nearest sample of the pen texture in integer maths; only its alpha is kept.
                    a = pt.GetPixel(x * pt.width / penW, y * pt.height / penH).a;
                }
                else
                {
                    Vector2 o = new Vector2((x + 0.5f) / penW - 0.5f, (y + 0.5f) / penH - 0.5f);
                    // A cell whose centre is within half the size of the middle gets 1, giving a
                    // filled disc.
                    a = o.magnitude <= 0.5f ? 1 : 0;
                }
                penMask[y * penW + x] = a;
            }
        }
    }

    Vector2 ToPixel(Vector3 screenPos)
    {
        Camera c = cam != null ? cam : Camera.main;
        Vector3 w = c.ScreenToWorldPoint(screenPos);
        Bounds b = sr.bounds;
        // The world point's fraction across sr.bounds times the canvas size: a quarter across in x
        // gives width / 4. Points outside the bounds fall off the canvas, and Stamp skips them.
        return new Vector2((w.x - b.min.x) / b.size.x * width, (w.y - b.min.y) / b.size.y * height);
    }

    void Stamp(Vector2 center)
    {
        if (!isErase && paintType == PaintType.DrawTexture)
        {
            if ((Texture)srcTex != sourceTexture)
            {
                srcTex = sourceTexture as Texture2D;
                srcPixels = srcTex != null ? srcTex.GetPixels32() : null;
            }
            if (srcTex == null) return;
        }
        int x0 = Mathf.RoundToInt(center.x - penW * 0.5f);
        int y0 = Mathf.RoundToInt(center.y - penH * 0.5f);
        Color32 pen = penColor;
        for (int j = 0; j < penH; j++)
        {
            int y = y0 + j;
            if (y < 0 || y >= height) continue;
            for (int i = 0; i < penW; i++)
            {
                int x = x0 + i;
                float m = penMask[j * penW + i];
                if (x < 0 || x >= width || m <= 0) continue;
                int k = y * width + x;
                Color32 d = pixels[k];
                if (isErase)
                {
                    // Erasing scales alpha only: mask 1 clears the pixel, mask 0.5 halves its
                    // alpha.
                    d.a = (byte)(d.a * (1 - m));
                }
                else
                {
                    Color32 s = pen;
                    if (paintType == PaintType.DrawTexture)
                    {
                        // 纹理平铺取色
                        s = srcPixels[(y % srcTex.height) * srcTex.width + x % srcTex.width];
                    }
                    // Source-over blend: sa is the stamp's coverage and da what the canvas keeps
                    // under it. Opaque red under blue at sa 0.5 gives da 0.5, oa 1, r 128, b 128
                    // and alpha 255.
                    float sa = m * canvasAlpha * s.a / 255f;
                    float da = d.a / 255f * (1 - sa);
                    float oa = sa + da;
                    if (oa <= 0) continue;
                    d = new Color32((byte)((s.r * sa + d.r * da) / oa + 0.5f), (byte)((s.g * sa + d.g * da) / oa + 0.5f),
                        (byte)((s.b * sa + d.b * da) / oa + 0.5f), (byte)(oa * 255 + 0.5f));
                }
                pixels[k] = d;
            }
        }
    }

    void Fill(Color32 c)
    {
        if (canvas == null) return;
        // ClearCanvas fills with transparent black and Dyeing with one colour, both replacing
        // every stroke.
        for (int i = 0; i < pixels.Length; i++) pixels[i] = c;
        Apply();
    }

    void Apply()
    {
        canvas.SetPixels32(pixels);
        canvas.Apply();
    }
}
