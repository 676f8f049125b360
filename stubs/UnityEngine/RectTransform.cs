// Stand-in for Unity's RectTransform and RectTransformUtility (UI layout: anchors, pivot, size, anchored position).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The pivot's localPosition is kept by Transform; anchoredPosition is read from it as in Unity:
    /// localPosition.xy = parentRect.min + parentRect.size * Lerp(anchorMin, anchorMax, pivot) + anchoredPosition.
    /// With centred anchors under a centred parent (the defaults) anchoredPosition == localPosition.xy.
    /// Changing this rect's size, anchors or pivot keeps the anchoredPosition of it and its RectTransform
    /// descendants, as Unity's layout does. A root Canvas is as large as the screen.
    /// </summary>
    public class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f), m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchorMin { get => m_AnchorMin; set => Change(() => m_AnchorMin = value); }
        public Vector2 anchorMax { get => m_AnchorMax; set => Change(() => m_AnchorMax = value); }
        public Vector2 pivot { get => m_Pivot; set => Change(() => m_Pivot = value); }
        public Vector2 sizeDelta { get => IsRootCanvas ? Size() : m_SizeDelta; set => Change(() => m_SizeDelta = value); }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPos - AnchorRef(parentT);
            set { Vector2 p = AnchorRef(parentT) + value; localPos = new Vector3(p.x, p.y, localPos.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPos.z); }
            set { anchoredPosition = value; localPos.z = value.z; }
        }
        public Vector2 offsetMin
        {
            get => anchoredPosition - sizeDelta * pivot;
            set
            {
                Vector2 ap = anchoredPosition, off = value - (ap - sizeDelta * pivot);
                sizeDelta -= off;
                anchoredPosition = ap + off * (Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + sizeDelta * (Vector2.one - pivot);
            set
            {
                Vector2 ap = anchoredPosition, off = value - (ap + sizeDelta * (Vector2.one - pivot));
                sizeDelta += off;
                anchoredPosition = ap + off * pivot;
            }
        }
        /// <summary>The rect in local space, relative to the pivot.</summary>
        public Rect rect { get { Vector2 s = Size(); return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y); } }

        bool IsRootCanvas => gameObject != null && !(parentT is RectTransform) && gameObject.GetComponent<Canvas>() != null;
        Vector2 Size() => IsRootCanvas ? new Vector2(Screen.width, Screen.height) : ParentRect(parentT).size * (m_AnchorMax - m_AnchorMin) + m_SizeDelta;
        static Rect ParentRect(Transform p) => p is RectTransform r ? r.rect : new Rect(0, 0, 0, 0);
        Vector2 AnchorRef(Transform p)
        {
            Rect pr = ParentRect(p);
            Vector2 a = new Vector2(Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x), Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
            return pr.position + pr.size * a;
        }

        void Change(Action set)
        {
            var kept = new List<(RectTransform, Vector2)>();
            Collect(this, kept);
            set();
            foreach (var (r, ap) in kept) r.anchoredPosition = ap;
        }
        static void Collect(Transform t, List<(RectTransform, Vector2)> list)
        {
            if (t is RectTransform r) list.Add((r, r.anchoredPosition));
            foreach (Transform c in t.children) Collect(c, list);
        }

        /// <summary>Hook for Transform.SetParent (call after the parent switch): without worldPositionStays a
        /// RectTransform keeps its anchoredPosition under the new parent, as in Unity.</summary>
        internal void Reparented(Transform oldParent, bool worldPositionStays)
        {
            if (worldPositionStays) return;
            Vector2 ap = (Vector2)localPos - AnchorRef(oldParent);
            anchoredPosition = ap;
        }
    }

    /// <summary>Canvases are Screen Space Overlay: a UI object's world position is in screen pixels, so the
    /// camera is not needed (it is used only for a rect under no Canvas).</summary>
    public static class RectTransformUtility
    {
        static Vector3 ToWorld(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 w = cam == null || rect.GetComponentInParent<Canvas>() != null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            w.z = rect.position.z;
            return w;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(ToWorld(rect, screenPoint, cam));
            return true;
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = ToWorld(rect, screenPoint, cam);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 p);
            return rect.rect.Contains(p);
        }
    }
}
