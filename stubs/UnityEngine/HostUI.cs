// Stand-in host API for Unity UI input (tests and examples/Player only): click a Button, set a Toggle,
// drag a UI object through its pointer and drag handlers, as Unity's input module sends them.
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        static partial void ResetUI()
        {
            EventSystem.ResetAll();
            Graphic.ResetDefault();
        }

        static PointerEventData Pointer(Vector2 at) => new PointerEventData(EventSystem.current)
        {
            position = at, pressPosition = at, button = PointerEventData.InputButton.Left, eligibleForClick = true, clickCount = 1
        };
        static Vector2 ScreenCentre(Component c) => c.transform.position;

        /// <summary>A click on the button (its pointer click handlers): onClick runs if the button is active,
        /// enabled and interactable and input is not locked. Returns whether the click was taken.</summary>
        public static bool ClickButton(Button b)
        {
            if (b == null || !b.IsActive() || !b.IsInteractable() || EventSystem.Blocked) return false;
            PointerEventData e = Pointer(ScreenCentre(b));
            EventSystem.Send<IPointerClickHandler>(b.gameObject, h => h.OnPointerClick(e));
            return true;
        }

        /// <summary>Clicks the toggle if its state differs from on (a group may keep it on). Returns whether it is now on == on.</summary>
        public static bool SetToggle(Toggle t, bool on)
        {
            if (t == null) return false;
            if (t.isOn != on && t.IsActive() && t.IsInteractable() && !EventSystem.Blocked)
            {
                PointerEventData e = Pointer(ScreenCentre(t));
                EventSystem.Send<IPointerClickHandler>(t.gameObject, h => h.OnPointerClick(e));
            }
            return t.isOn == on;
        }

        /// <summary>
        /// Presses on go at fromScreen, moves in steps to toScreen and releases, moving the mouse of Input too and
        /// running a frame after the press, each step and the release. Sent as Unity's input module does: pointer
        /// down (first handler up from go), begin drag once the pointer is 10 px from the press, drag, pointer up,
        /// click (if released over the pressed object and no other object took the drag), drop (on the handler
        /// under the release point) and end drag.
        /// </summary>
        public static void DragUI(GameObject go, Vector2 fromScreen, Vector2 toScreen, int steps = 5)
        {
            if (go == null || !go.activeInHierarchy || EventSystem.Blocked) return;
            PointerEventData e = Pointer(fromScreen);
            SetMouse(fromScreen, true);
            e.pointerEnter = go;
            GameObject down = EventSystem.Handler<IPointerDownHandler>(go);
            EventSystem.Send<IPointerDownHandler>(down, h => h.OnPointerDown(e));
            e.pointerPress = down ?? EventSystem.Handler<IPointerClickHandler>(go);
            e.pointerDrag = EventSystem.Handler<IDragHandler>(go);
            Frame();

            Vector2 prev = fromScreen;
            for (int i = 1; i <= steps; i++)
            {
                Vector2 p = Vector2.Lerp(fromScreen, toScreen, i / (float)steps);
                SetMouse(p, true);
                e.position = p;
                e.delta = p - prev;
                prev = p;
                if (e.pointerDrag != null && !e.dragging && (p - fromScreen).sqrMagnitude >= 100)
                {
                    EventSystem.Send<IBeginDragHandler>(e.pointerDrag, h => h.OnBeginDrag(e));
                    e.dragging = true;
                }
                if (e.dragging)
                {
                    if (e.pointerPress != e.pointerDrag)
                    {
                        EventSystem.Send<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
                        e.eligibleForClick = false;
                        e.pointerPress = null;
                    }
                    EventSystem.Send<IDragHandler>(e.pointerDrag, h => h.OnDrag(e));
                }
                Frame();
            }

            SetMouse(toScreen, false);
            e.delta = Vector2.zero;
            EventSystem.Send<IPointerUpHandler>(e.pointerPress, h => h.OnPointerUp(e));
            GameObject over = EventSystem.RaycastUI(toScreen);
            if (e.eligibleForClick && e.pointerPress != null && e.pointerPress == EventSystem.Handler<IPointerClickHandler>(over))
                EventSystem.Send<IPointerClickHandler>(e.pointerPress, h => h.OnPointerClick(e));
            if (e.dragging && e.pointerDrag != null)
            {
                EventSystem.Send<IDropHandler>(EventSystem.Handler<IDropHandler>(over), h => h.OnDrop(e));
                EventSystem.Send<IEndDragHandler>(e.pointerDrag, h => h.OnEndDrag(e));
            }
            e.dragging = false;
            e.pointerPress = e.pointerDrag = null;
            Frame();
        }
    }
}
