/*
 * Turns left-mouse input into ScribblePainter calls: a press sets the stroke start, holding draws
 * a segment from the last position to the current one (or a press draws a single stamp in click
 * mode), and release ends the stroke. Init resets the painter to a white canvas with fixed pen
 * settings, and a brush sound picked at each press plays while drawing until StopBrushSound stops
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScribbleColorPartTest : MonoBehaviour 
{
	public ScribblePainter painter;
 	Vector3 preTouchPos = Vector3.zero;
	float m_alpha = 1;

	bool m_isEraser ;
	bool m_clickDraw;
	bool m_isColorfulLine;

    public Texture[] penTexs;
    int m_penTexIndex;

    string brushSoundName;
	System.Collections.IEnumerator Start()
    {
        // Waits for the end of the first frame before capping the frame rate at 60.
        yield return new WaitForEndOfFrame();
        Application.targetFrameRate = 60;
    }
	
	void Update()
    {
        if(!this.enabled)return;

    	// Presses over UI controls are ignored so buttons and sliders don't paint.
    	if(InputUtil.CheckMouseOnUI())return;

		if(Input.GetMouseButtonDown(0))
        {
			if(painter)
            {
				painter.SetStartPos(Input.mousePosition, Camera.main);
				painter.SetCurPos(Input.mousePosition, Camera.main);
            }

            if(painter && m_clickDraw)
            {
				painter.ClickDraw(Input.mousePosition, null, null, painter.brushScale);
            }
			preTouchPos = Input.mousePosition;
            // Integer Random.Range excludes the upper bound, so this picks brush1, brush2 or
            // brush3; StopBrushSound stops the same name.
            brushSoundName = "brush" + Random.Range(1, 4); 
        }
		
        if(Input.GetMouseButton(0))
        {
			if(painter && !m_clickDraw)
				painter.Drawing(Input.mousePosition, preTouchPos, null, null, painter.brushScale);
			preTouchPos = Input.mousePosition;
            if(!painter.isErase)
            AudioPlayer.Instance.PlaySoundEffect(brushSoundName);
        }

        if(Input.GetMouseButtonUp(0))
        {
			preTouchPos = Vector3.zero;

			if(painter)
				painter.EndDraw();
        }
    }
	
    public void Init()
    {
        if(painter)
        {
            painter.Init();

            m_isEraser = painter.isErase;
            painter.ClearCanvas ();
            painter.isErase = false;
            painter.brushScale = 0.3f;
            painter.canvasAlpha = 1;
    		// Requires penTexs to hold at least four textures; SetPenSize runs after brushScale
    		// and penTex are set.
    		painter.penTex = penTexs[3];
    		painter.SetPenSize();
            painter.paintType = ScribblePainter.PaintType.DrawColorfulLine;
            painter.ResetCanvas();
            painter.Dyeing(Color.white); 
        }
    }
    
    public void StopBrushSound()
    {
        AudioPlayer.Instance.StopMusicByPath(brushSoundName);
    }
	
	void OnGUI()
	{
	}
}
