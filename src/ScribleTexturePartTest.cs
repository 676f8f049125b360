/*
 * Turns left-mouse input into ScribblePainter calls each frame unless the pointer is over UI. A
 * press starts a stroke and picks a brush sound, holding draws from last frame's pointer to this
 * one and plays the sound unless erasing, and a release ends the stroke. Init prepares the painter
 * for texture painting on a cleared canvas.
 */
using UnityEngine;

/// <summary>
/// Texture twin of ScribbleColorPartTest: the same drawing input, but its painter lays the pixels
/// of sourceTexture (glitter) and the brush sound is brushPre + 1..3.
/// </summary>
public class ScribleTexturePartTest : MonoBehaviour
{
    public ScribblePainter painter;
    public Texture[] penTexs;
    public string brushPre = "brush";

    Vector3 preTouchPos = Vector3.zero;
    string brushSoundName;

    void Update()
    {
        if (!this.enabled) return;

        if (InputUtil.CheckMouseOnUI()) return;

        if (Input.GetMouseButtonDown(0))
        {
            if (painter)
            {
                painter.SetStartPos(Input.mousePosition, Camera.main);
                painter.SetCurPos(Input.mousePosition, Camera.main);
            }
            preTouchPos = Input.mousePosition;
            // The int overload of Random.Range excludes its upper bound, so the suffix is 1, 2 or
            // 3.
            brushSoundName = brushPre + Random.Range(1, 4);
        }

        if (Input.GetMouseButton(0) && painter)
        {
            // A null camera and pen keep the painter's own, and passing brushScale back avoids a
            // mask rebuild.
            painter.Drawing(Input.mousePosition, preTouchPos, null, null, painter.brushScale);
            preTouchPos = Input.mousePosition;
            // 擦除时不播放笔刷声音
            if (!painter.isErase)
                AudioPlayer.Instance.PlaySoundEffect(brushSoundName);
        }

        if (Input.GetMouseButtonUp(0))
        {
            preTouchPos = Vector3.zero;
            if (painter)
                painter.EndDraw();
        }
    }

    /// <summary>
    /// Starts with a clear canvas in texture mode.
    /// </summary>
    public void Init()
    {
        if (painter)
        {
            painter.Init();
            painter.ClearCanvas();
            painter.isErase = false;
            painter.brushScale = 0.3f;
            painter.canvasAlpha = 1;
            // The fourth pen is used only when at least four are set; otherwise penTex stays as it
            // was.
            if (penTexs != null && penTexs.Length > 3)
                painter.penTex = penTexs[3];
            painter.SetPenSize();
            painter.paintType = ScribblePainter.PaintType.DrawTexture;
        }
    }

    public void StopBrushSound()
    {
        AudioPlayer.Instance.StopMusicByPath(brushSoundName);
    }
}
