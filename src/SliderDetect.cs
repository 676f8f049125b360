/*
 * Detects a swipe that starts and ends on the object named chooseCar and raises one of four
 * direction callbacks. Update records the press position; on release it classifies the drag with
 * GetMoveDirection and fires the matching callback if the drag covered more than 100 screen
 * pixels. GetisScroll then reports that a swipe happened. Instance points at the most recently
 * awakened component.
 */
using UnityEngine;
using UnityEngine.Events;

public class SliderDetect : MonoBehaviour {
    public static SliderDetect Instance;
    //滑动方向
    public enum moveDirection
    {
        left, right, up, down, none, all
    }
    public UnityEngine.Events.UnityAction onSlideLeftEvent;
    public UnityEngine.Events.UnityAction onSlideRightEvent;
    public UnityEngine.Events.UnityAction onSlideUpEvent;
    public UnityEngine.Events.UnityAction onSlideDownEvent;
   
    /// <summary>
    /// Screen position of the press; Vector2.zero means no press on chooseCar is pending.
    /// </summary>
    private Vector2 firstPos = Vector2.zero;
    /// <summary>
    /// Set when a swipe fires and cleared by GetisScroll, so each swipe is reported once.
    /// </summary>
    private bool isScroll = false;


    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if(hit.collider!=null)
            {
                if(hit.collider.gameObject.name=="chooseCar")
                {
                    firstPos = Input.mousePosition;
                }
            }
        }
        if(Input.GetMouseButtonUp(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if(hit.collider!=null)
            {
                if(hit.collider.gameObject.name == "chooseCar")
                {
                    // A release with no recorded press, or a drag of 100 pixels or less, raises
                    // nothing; only the first matching direction fires.
                    if (firstPos != Vector2.zero)
                    {
                        if (GetMoveDirection(firstPos, Input.mousePosition) == moveDirection.left && Vector2.Distance(firstPos, Input.mousePosition) > 100)
                        {
                            isScroll = true;
                            if(onSlideLeftEvent != null)
                            {
                                onSlideLeftEvent();
                            }
                        }
                        else if (GetMoveDirection(firstPos, Input.mousePosition) == moveDirection.right && Vector2.Distance(firstPos, Input.mousePosition) > 100)
                        {
                            isScroll = true;
                            if(onSlideRightEvent != null)
                            {
                                onSlideRightEvent();
                            }
                        }
                        else if (GetMoveDirection(firstPos, Input.mousePosition) == moveDirection.up && Vector2.Distance(firstPos, Input.mousePosition) > 100)
                        {
                            isScroll = true;
                            if(onSlideUpEvent != null)
                            {
                                onSlideUpEvent();
                            }
                        }
                        else if (GetMoveDirection(firstPos, Input.mousePosition) == moveDirection.down && Vector2.Distance(firstPos, Input.mousePosition) > 100)
                        {
                            isScroll = true;
                            if(onSlideDownEvent != null)
                            {
                                onSlideDownEvent();
                            }
                        }
                    }
                }
            }

            // Cleared on every release, hit or not, so each swipe needs a fresh press.
            firstPos = Vector2.zero;
           
        }
	}
    public moveDirection GetMoveDirection(Vector2 startPos, Vector2 mousePos)
    {
        // Vector2.Angle returns 0..180 on either side, so downward drags are mirrored to 180..360,
        // measured anticlockwise from the right. A drag of (100,-100) measures 45, becomes 315 and
        // counts as right.
        float angle = Vector2.Angle(mousePos - startPos, Vector2.right);

        if (startPos.y > mousePos.y)
            angle = 360 - angle;

        // Right spans 130 degrees, up 65, left 90 and down 75. An angle of exactly 70, 135, 225 or
        // 300 matches no range and returns none.
        if ((angle > 300 && angle <= 360) || (angle >= 0 && angle < 70))
        {
            return moveDirection.right;// 向右
        }
        else if (angle > 70 && angle < 135)
        {
            return moveDirection.up; // 向上
        }
        else if (angle > 135 && angle < 225)
        {
            return moveDirection.left;// 向左
        }
        else if (angle > 225 && angle < 300)
        {
            return moveDirection.down;// 向下
        }
        return moveDirection.none;
    }

    public bool GetisScroll()
    {
        if (isScroll)
        {
            isScroll = false;
            return true;
        }
        return false;
    }
}
