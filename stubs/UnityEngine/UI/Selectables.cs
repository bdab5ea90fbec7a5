// Stand-in for Unity's UnityEngine.UI controls (Selectable, Button, Slider, InputField, ScrollRect): a plain replacement that lets the game's code run.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        bool m_Interactable = true;
        Graphic m_TargetGraphic;
        bool m_PointerDown;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        // Unity's editor wires this to the object's own Graphic when the control is added;
        // prefabs here carry no such wiring, so the same Graphic is picked up on first use.
        public Graphic targetGraphic => m_TargetGraphic != null ? m_TargetGraphic : (m_TargetGraphic = GetComponent<Graphic>());
        public Image image => targetGraphic as Image;

        // A CanvasGroup above with interactable off disables the control.
        internal bool IsInteractable() => m_Interactable;

        protected bool IsPressed() => IsActive() && IsInteractable() && m_PointerDown;

        public virtual void OnPointerDown(PointerEventData eventData) => m_PointerDown = true;
        public virtual void OnPointerUp(PointerEventData eventData) => m_PointerDown = false;
        protected override void OnDisable() { m_PointerDown = false; base.OnDisable(); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [System.Serializable] public class SliderEvent : UnityEvent<float> { }

        float m_MinValue = 0f, m_MaxValue = 1f, m_Value;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        // Clamped to the range; listeners hear only real changes.
        public virtual float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public float normalizedValue
        {
            get => m_MaxValue == m_MinValue ? 0f : (m_Value - m_MinValue) / (m_MaxValue - m_MinValue);
            set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value);
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    // Scroll state as plain values (no content layout to move here).
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }
}
