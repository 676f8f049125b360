/*
 * Scrolls a map sideways under pointer drags with a decaying fling, and routes each press to the
 * map, a touchable thing, a draggable thing or a shop item. The press picks a mode from the layer
 * under the pointer. Holding moves the map only in map mode. Release coasts, fires the touch
 * target last set through a SetCur method, or opens the shop item hit. Map x is saved to GameData
 * on destroy and restored in Start unless the game is fresh or IsHomeCome is set.
 */
using UnityEngine;
using DG.Tweening;

public class ContainerControl : MonoBehaviour
{
    public bool IsSpriteContainer;
	private float canvasSizeWidth = 1136f;
	
	public Transform canvas;


	/// <summary>
	/// Share of the fling speed kept each frame while coasting.
	/// </summary>
	private float speedRate = 0.85f;

    /// <summary>
    /// Scales pointer pixel deltas and the canvas width: 0.01 for a sprite container, 1 otherwise.
    /// </summary>
    private float scaleWithCanvas = 1f;
    private enum ControllType
    {
        controllMap,
        controlTouch,
        controlDrag,
        Iap,
        None,
    }


	/// <summary>
	/// Touch target fired on release; each SetCur method keeps at most one of these three non-null.
	/// </summary>
	private ChangeTetureSprite cts;
	private ActiveableSprite avs;
	private DoEventSprite des;
	private float lastTouchX;

	private float leftPosX;
	private float rightPosX;
	private float thingPriPosX;

	private bool scrolling = false;
	private float speed;

	/// <summary>
	/// Mode picked at press; None makes the rest of the gesture do nothing.
	/// </summary>
	private ControllType mapControl;

	// Use this for initialization
	void Start ()
	{
	    PluginManagerAD.Instance.HideBanner();
        if (IsSpriteContainer)
	    {
	        scaleWithCanvas = 0.01f;
	    }

        canvasSizeWidth  = canvas.GetComponent<RectTransform>().rect.width;
		leftPosX =  - Native2dScreenUtil.GetScreenWidth() * 0.5f;
		// rightPosX is the far clamp; it lies left of leftPosX by 129 units, the map's width, less
		// the scaled canvas (screen) width, times the local x scale. Example: a sprite container
		// with a 1136-wide canvas and localScale 1 gives leftPosX - 117.64.
		rightPosX = leftPosX - (129 - canvasSizeWidth * scaleWithCanvas) * transform.localScale.x;
		transform.SetLocalPosX(leftPosX);

	    if (!Singleton<GameData>.Instance.IsFirstInGame && !Singleton<GameData>.Instance.IsHomeCome)
	    {
	        // Restored as world x, matching what OnDestroy stores.
	        transform.position = new Vector3(Singleton<GameData>.Instance.MapPositionX, transform.position.y, transform.position.z);
	    }
    }
	

	// Update is called once per frame
	void Update () 
	{
		#region 拖动 滑动
		if(Input.GetMouseButtonDown(0)) //鼠标按下
		{

		    if (InputUtil.CheckMouseOnUI())
		    {
		        mapControl = ControllType.None;
                return;
            }

            mapControl = GetControllType();

            if (mapControl == ControllType.controllMap)
            {
                // A new map press stops any coasting left from the last fling.
                scrolling = false;
            }

			lastTouchX = Input.mousePosition.x;

		}
		else if(Input.GetMouseButton (0)) //拖拽中
		{
            if (mapControl == ControllType.None)
                return;

            float tmpX = Input.mousePosition.x - lastTouchX;

            lastTouchX = Input.mousePosition.x;

		    if (mapControl == ControllType.controlTouch || mapControl == ControllType.Iap)
		    {
		        // A shop or touch press that moves 5 pixels or more in one frame becomes a map
		        // drag and won't fire on release; drag presses never switch.
		        if (Mathf.Abs(tmpX) >= 5)
		        {
		            mapControl = ControllType.controllMap;
		        }
		    }

          
            if (mapControl == ControllType.controllMap)
			{
				// Half the scaled delta is applied, so in a sprite container a 40-pixel drag moves
				// 0.2 units; results past leftPosX or rightPosX snap to that bound.
				float newMapPosX = transform.localPosition.x + tmpX * scaleWithCanvas * 0.5f;

				if(newMapPosX < leftPosX && newMapPosX > rightPosX)
				{
					
					transform.SetLocalPosX(newMapPosX);
				}
				else if (newMapPosX > leftPosX)
				{
					
					transform.SetLocalPosX(leftPosX);
				}
				else if (newMapPosX < rightPosX)
				{

					transform.SetLocalPosX(rightPosX);
				}
			}
          
		}
		else if(Input.GetMouseButtonUp (0)) //滑动
		{
		    if (mapControl == ControllType.None)
		        return;

            if (mapControl == ControllType.controllMap)
            {
                // GetMouseButton is false on the release frame, so this is only the movement since
                // the last held frame.
                float dis = Input.mousePosition.x - lastTouchX;

                //加速被拖拽的图片
                float newMapPosXSpeed = transform.localPosition.x + dis * scaleWithCanvas * 0.5f;

                // Speed comes from that one frame's movement; coasting starts only if it exceeds 1
                // and the half-step lands inside the bounds.
                speed = dis * scaleWithCanvas / Time.deltaTime;

                if (newMapPosXSpeed < leftPosX && newMapPosXSpeed > rightPosX)
                {
                    if (Mathf.Abs(speed) > 1)
                        scrolling = true;
                }
            }
            else if (mapControl == ControllType.controlTouch)
            {
			    if (cts)
			    {
			        cts.ChangeTexture();
			    }
                else if (avs)
                {
                    avs.DoShow();
                }
                else if (des)
                {
                    des.DoEvent();
                }
            }
		    else if (mapControl == ControllType.Iap)
		    {
		        // A zero-direction cast hits only colliders under the release point; the hit
		        // object's name picks the shop entry.
		        RaycastHit2D ht = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero,
                    float.PositiveInfinity, 1 << LayerMask.NameToLayer("IapLayer"));
                if (ht.collider != null)
                {
                    transform.GetComponentInChildren<IapContainer>().ShowShop(ht.transform.name);
                }
		    }
		}
		#endregion

		#region 惯性滑动
		if(scrolling)
		{
			// Moves by the current speed, then cuts it to 85%: a fling at 100 units per second
			// coasts 28 frames and stops on the 29th, when speed falls to about 0.9.
			float speedDis = speed * Time.deltaTime;
			speed *= speedRate;

			float newMapPosXSpeed = transform.localPosition.x + speedDis;

			if(newMapPosXSpeed < leftPosX && newMapPosXSpeed > rightPosX)
			{
				if(Mathf.Abs(speed) > 1)
				{
					
					transform.SetLocalPosX(newMapPosXSpeed);
				}
				else
				{
					scrolling = false;
				}
			}
			else //移动的时候碰到了边缘
			{
				scrolling = false;
				if(newMapPosXSpeed < rightPosX)
				{
					transform.SetLocalPosX(rightPosX);
				}
				else if(newMapPosXSpeed > leftPosX)
				{
					transform.SetLocalPosX(leftPosX);
				}
			}
		}
		#endregion
	}

	public void MoveRight()
	{
		float newMapPosX = transform.localPosition.x + 0.2f;

		if(newMapPosX >= leftPosX)
			newMapPosX = leftPosX;
		
		transform.SetLocalPosX(newMapPosX);
	}

	public void MoveLeft()
	{
		float newMapPosX = transform.localPosition.x - 0.2f;

		if(newMapPosX <= rightPosX)
			newMapPosX = rightPosX;

		transform.SetLocalPosX(newMapPosX);
	}

  


    /// <summary>
    /// Layers are tested in this order and the first match wins; with no match the press drags the
    /// map.
    /// </summary>
    ControllType GetControllType()
    {
        ControllType ret = ControllType.controllMap;
     
        if (Singleton<GameHelper>.Instance.IsPointInRect(Input.mousePosition, "IapLayer"))
        {
            ret = ControllType.Iap;
        }else if (
            Singleton<GameHelper>.Instance.IsPointInRect(Input.mousePosition, "DragThingLayer") 
             ||
            Singleton<GameHelper>.Instance.IsPointInRect(Input.mousePosition, "PeopleLayer")
            )

        {
            ret = ControllType.controlDrag;
        }
        else if (Singleton<GameHelper>.Instance.IsPointInRect(Input.mousePosition, "TouchThingLayer"))
        {
            ret = ControllType.controlTouch;
        }

        return ret;
    }

	public void SetCurTouchSprite(ChangeTetureSprite cts)
		{
			this.cts = cts;
			avs = null;
			des = null;
		}

		public void SetCurActiveableSprite(ActiveableSprite avs)
		{
			this.avs = avs;
			cts = null;
			des = null;
		}

		public void SetCurEventSprite(DoEventSprite des)
		{
			this.des = des;
			cts = null;
			avs = null;
		}

    void OnDestroy()
	{
        Singleton<GameData>.Instance.IsHomeCome = false;
        Singleton<GameData>.Instance.MapPositionX = transform.position.x;
	    // Once this is cleared, later Starts here and in Dinosaur take the restore path unless
	    // IsHomeCome is true.
	    if (Singleton<GameData>.Instance.IsFirstInGame)
	    {
	        Singleton<GameData>.Instance.IsFirstInGame = false;
	    }

	}
}
