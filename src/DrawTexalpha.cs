/*
 * Reveals a hidden picture by dragging a finger over a UI image. The image shows a canvas texture
 * that starts as a copy of nullTex, and each brush stamp copies the matching non-transparent
 * pixels of temptex onto it. Start builds the canvas and caches the image's screen corners.
 * LateUpdate turns touch positions into canvas pixels, fills gaps between successive points, calls
 * Draw and then uploads the changes with Apply. alphaPixelNum counts copied pixels, and
 * GameSucceed compares that count with a fixed threshold.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 橡皮擦
/// </summary>
public class DrawTexalpha : MonoBehaviour {
    private Vector2 ImageLeftDown = Vector2.zero;
    private Vector2 ImageRightUp = Vector2.zero;
    private Color32 color;
    private CoordinateTransform coordinate=new CoordinateTransform();
    private Texture2D drawcanvas;
    public Texture2D temptex;
    /// <summary>
    /// Last stamped canvas pixel; Vector2.zero means there is no previous point, so no gap is
    /// filled.
    /// </summary>
    private Vector2 firstPos = Vector2.zero;
    public Texture2D nullTex;
    private int alphaPixelNum=0;      //非透明像素数
    private int brushsize = 30;
    private BrushShape brush;
    private List<Vector2> points;
    // Use this for initialization
    void Start () {
        Vector2 canavssize = transform.GetComponent<RectTransform>().sizeDelta;
        //获取画笔点
        brush = new brush_shape();
        points = brush.GetBrushShapePoints();
        // The canvas size comes from the RectTransform's sizeDelta, and SetPixels32 needs nullTex
        // to hold exactly width times height pixels.
        drawcanvas = new Texture2D((int)canavssize.x, (int)canavssize.y, TextureFormat.RGBA32, false);

        Color32[] colors = nullTex.GetPixels32();

        drawcanvas.SetPixels32(colors);

        drawcanvas.Apply();

        // The corners come from the child objects LD and RU and are read only once, so the mapping
        // holds only while the image stays where it was at Start.
        ImageLeftDown = (Vector2)Camera.main.WorldToScreenPoint(transform.Find("LD").transform.position);

        ImageRightUp = (Vector2)Camera.main.WorldToScreenPoint(transform.Find("RU").transform.position);

        transform.GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(drawcanvas, new Rect(0, 0, drawcanvas.width, drawcanvas.height), new Vector2(0.5f, 0.5f));
	}
	
	// Update is called once per frame
    void LateUpdate()
    {
        if (Input.touchCount == 1)
        {

            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                if (hit.collider != null)
                {
                    if (hit.collider.gameObject.tag == "drawimage")
                    {

                        // The touch position is shifted 50 pixels left and 10 up before
                        // conversion, the same shift the drag branch uses.
                        firstPos = coordinate.TransformScreenToPixelPos(new Vector2(Input.mousePosition.x - 50, Input.mousePosition.y + 10), ImageLeftDown, ImageRightUp, new Vector2(drawcanvas.width, drawcanvas.height));

                    }
                    else
                    {
                        firstPos = Vector2.zero;
                    }
                }
            }

            if (Input.GetMouseButton(0))
            {
    
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

                if (hit.collider != null && hit.collider.gameObject.tag == "drawimage")
                {

                    Vector2 pixeluvCoord = coordinate.TransformScreenToPixelPos(new Vector2(Input.mousePosition.x - 50, Input.mousePosition.y + 10), ImageLeftDown, ImageRightUp, new Vector2(drawcanvas.width, drawcanvas.height));
                    //如果两点的距离大于5的话，用插值在中间补上空位，是画笔更加平滑
                    if ((Vector2.Distance(firstPos, pixeluvCoord) > 5f) && firstPos != Vector2.zero)
                    {
                        Vector2 startPos = firstPos;
                        float distance = Vector2.Distance(startPos, pixeluvCoord);
                        // A gap of 10 pixels runs i = 1..4, giving t = 0.3, 0.6, 0.9 and 1.2; Lerp
                        // clamps 1.2 to 1, so the last stamp and firstPos land on the new point.
                        for (int i = 1; i < distance / 3 + 1; i++)
                        {
                            // Steps of 3 pixels from the last point; the last one ends on the new
                            // point.
                            firstPos =  Vector2.Lerp(startPos, pixeluvCoord, i * 3f / distance);
                            Draw(firstPos, drawcanvas);
                        }
                        drawcanvas.Apply();
                    }
                    else
                    {
                        Draw(pixeluvCoord, drawcanvas);
                        firstPos = pixeluvCoord;
                        drawcanvas.Apply();
                    }

                }

            }
            if (Input.GetMouseButtonUp(0))
            {
                firstPos = Vector2.zero;
            }

        }

    }

    /// <summary>
    /// Draws the texture.
    /// </summary>
    /// <param name="brushPos">The brush position in pixels.</param>
    /// <param name="pic">Texture to draw.</param>
    public void Draw(Vector2 brushPos, Texture2D pic)
    {
        // Each brush offset is shifted back by brushsize (30) on both axes, so the stamp reaches
        // 30 pixels left of and below brushPos. Draw only calls SetPixel; the caller must Apply
        // for the change to show.
        for (int i = 0; i < points.Count; i++)
        {
            // Only points inside the texture are stamped, so none wraps round to the opposite edge.
            if ((int)(brushPos.y + points[i].y - brushsize) < pic.height && (int)(brushPos.y + points[i].y - brushsize) >= 0
                && (int)(brushPos.x + points[i].x - brushsize) < pic.width && (int)(brushPos.x + points[i].x - brushsize) >= 0)
            {

                color= temptex.GetPixel((int)(brushPos.x + points[i].x - brushsize), (int)(brushPos.y + points[i].y - brushsize));
                if (color.a != 0)
                {
                    // Every copied pixel counts, including one an earlier overlapping stamp
                    // already copied.
                    alphaPixelNum++;
                    pic.SetPixel((int)(brushPos.x + points[i].x - brushsize), (int)(brushPos.y + points[i].y - brushsize),color);
                }
            }
        }
    }
    public int GetAlphaPixelNum()
    {
        return alphaPixelNum;
    }
    /// <summary>
    /// 游戏是否成功
    /// </summary>
    /// <returns></returns>
    public bool GameSucceed()
    {
        // The threshold is 60 * 1000 * 10 = 600,000 counted copies.
        if (alphaPixelNum > 60 * 1000 * 10)
        {
            return true;
        }
        return false;
    }
}
