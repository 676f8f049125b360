// Stand-in for Unity UI (uGUI): Canvas, Material, Font and the UnityEngine.UI components the scripts use.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>Always Screen Space Overlay at scale 1: a root canvas is placed at the screen centre when it
    /// wakes and its rect is the screen, so UI world positions are screen pixels.</summary>
    public class Canvas : Behaviour
    {
        internal override void OnAwake()
        {
            if (!(transform is RectTransform)) gameObject.AddComponent<RectTransform>();
            if (transform.parent == null) transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }

    /// <summary>Keeps the values set on it; it draws nothing.</summary>
    public class Material : Object
    {
        /// <summary>
        /// Only integer properties are stored, whereas Unity's Material also holds floats, colours,
        /// vectors, textures and a shader.
        /// </summary>
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Material() { }
        public Material(Material source)
        {
            name = source.name;
            ints = new Dictionary<string, int>(source.ints);
        }
        public void SetInt(string name, int value) => ints[name] = value;
        public int GetInt(string name) => ints.TryGetValue(name, out int v) ? v : 0;
        internal static Material Create(string name) => new Material { name = name };
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material s_Default;
        /// <summary>The one material every Graphic without its own shares, as Unity's default UI material.</summary>
        internal static Material defaultGraphicMaterial => s_Default != null ? s_Default : (s_Default = Material.Create("Default UI Material"));
        internal static void ResetDefault() => s_Default = null;

        Color m_Color = Color.white;
        Material m_Material;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual Material material { get => m_Material != null ? m_Material : defaultGraphicMaterial; set => m_Material = value; }
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;

        internal override void OnAwake()
        {
            if (!(transform is RectTransform)) gameObject.AddComponent<RectTransform>();
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public Font font { get; set; }
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        /// <summary>The sprite's size in pixels, scaled by the canvas reference of 100 pixels per unit.</summary>
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = sprite.rect.size * (sprite.pixelsPerUnit > 0 ? 100f / sprite.pixelsPerUnit : 1f);
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>
        /// Only the interactable flag is checked, unlike Unity, whose IsInteractable is also false
        /// when a parent CanvasGroup disallows interaction.
        /// </summary>
        public virtual bool IsInteractable() => interactable;
        internal bool Accepts(PointerEventData e) => e.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable();
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (Accepts(eventData)) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup m_Group;
        bool m_IsOn;

        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group = value; if (value != null && m_IsOn && IsActive()) value.NotifyToggleOn(this); }
        }
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            // In an active group one toggle stays on unless the group allows all off.
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
            {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this, sendCallback);
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (Accepts(eventData)) isOn = !isOn; }
    }

    /// <summary>Its members are the enabled toggles on active objects whose group is this one.</summary>
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }
        IEnumerable<Toggle> Members() => Object.FindObjectsOfType<Toggle>().Where(t => t.group == this);
        public bool AnyTogglesOn() => Members().Any(t => t.isOn);
        /// <summary>
        /// A toggle that is not in this group is not rejected here, while Unity throws an
        /// ArgumentException for it.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle t in Members())
                if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float m_MinValue, m_MaxValue = 1, m_Value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }
        /// <summary>
        /// There is no wholeNumbers rounding and no visual update here, unlike Unity's Slider,
        /// which rounds the value when wholeNumbers is on and moves its fill and handle.
        /// </summary>
        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    /// <summary>Dragging moves the content with the pointer along the allowed axes (no elasticity, inertia or clamping).</summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        Vector2 m_PointerStart, m_ContentStart;
        bool m_Dragging;

        Vector2 Local(PointerEventData e)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, e.position, e.pressEventCamera, out Vector2 p);
            return p;
        }
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            m_PointerStart = Local(eventData);
            m_ContentStart = content.anchoredPosition;
            m_Dragging = true;
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            Vector2 p = m_ContentStart + (Local(eventData) - m_PointerStart), now = content.anchoredPosition;
            content.anchoredPosition = new Vector2(horizontal ? p.x : now.x, vertical ? p.y : now.y);
        }
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) m_Dragging = false;
        }
        internal override void OnAwake()
        {
            if (!(transform is RectTransform)) gameObject.AddComponent<RectTransform>();
        }
    }
}
