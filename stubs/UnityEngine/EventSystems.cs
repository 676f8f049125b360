// Stand-in for Unity's UnityEngine.EventSystems: EventSystem, pointer event data, the handler interfaces and
// the UI raycast (which Graphic is under a screen point).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }
        public EventSystem currentEventSystem { get; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; } = -1;
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public int clickCount { get; set; }
        /// <summary>Null: every canvas is Screen Space Overlay.</summary>
        public Camera pressEventCamera => null;
    }

    /// <summary>
    /// current is the first enabled EventSystem (as Unity's list). IsPointerOverGameObject is true while this
    /// system is enabled and the mouse is inside the rect of an active, enabled Graphic with raycastTarget on,
    /// under an active, enabled Canvas. A pointer id of 0 or more (a touch) counts only while pressed.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        static readonly List<EventSystem> allSystems = new List<EventSystem>();
        public static EventSystem current => enabledSystems.Count > 0 ? enabledSystems[0] : null;

        internal override void OnAwake() => allSystems.Add(this);
        void OnEnable() { if (!enabledSystems.Contains(this)) enabledSystems.Add(this); }
        void OnDisable() => enabledSystems.Remove(this);

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        public bool IsPointerOverGameObject(int pointerId)
        {
            if (!isActiveAndEnabled || (pointerId >= 0 && Input.touchCount == 0)) return false;
            return RaycastUI(Input.mousePosition) != null;
        }

        /// <summary>Host input is lost while EventSystems exist and none is enabled (e.g. a screen lock); with no
        /// EventSystem at all the host still delivers, so tests need not build one.</summary>
        internal static bool Blocked => current == null && allSystems.Any(e => e != null && e.gameObject.activeInHierarchy);
        internal static void ResetAll() { enabledSystems.Clear(); allSystems.Clear(); }

        /// <summary>The topmost raycast-target Graphic under a screen point (later in the hierarchy = on top).</summary>
        internal static GameObject RaycastUI(Vector2 screen)
        {
            Graphic best = null;
            int[] bestKey = null;
            foreach (Graphic g in Object.FindObjectsOfType<Graphic>())
            {
                if (!g.raycastTarget || g.rectTransform == null) continue;
                Canvas c = g.GetComponentInParent<Canvas>();
                if (c == null || !c.isActiveAndEnabled || !RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, screen, null)) continue;
                int[] key = DrawOrder(g.transform);
                if (best == null || Compare(key, bestKey) > 0) { best = g; bestKey = key; }
            }
            return best?.gameObject;
        }
        static int[] DrawOrder(Transform t)
        {
            var key = new List<int>();
            for (; t.parent != null; t = t.parent) key.Insert(0, t.GetSiblingIndex());
            key.Insert(0, t.gameObject.GetInstanceID());
            return key.ToArray();
        }
        static int Compare(int[] a, int[] b)
        {
            for (int i = 0; i < Math.Min(a.Length, b.Length); i++) if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Length.CompareTo(b.Length);
        }

        // ExecuteEvents: the first object up from go with an enabled handler, and sending to all its handlers.
        internal static GameObject Handler<T>(GameObject go) where T : IEventSystemHandler
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Targets<T>(t.gameObject).Any()) return t.gameObject;
            return null;
        }
        static IEnumerable<T> Targets<T>(GameObject go) => go.GetComponents<T>().Where(c => !(c is Behaviour b) || b.isActiveAndEnabled);
        /// <summary>Exceptions in a handler are logged and kept, as Unity's ExecuteEvents does.</summary>
        internal static void Send<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (T h in Targets<T>(go).ToList())
            {
                try { call(h); }
                catch (Exception e) { Host.Exceptions.Add(e); Host.Write(LogType.Exception, e); }
            }
        }
    }
}
