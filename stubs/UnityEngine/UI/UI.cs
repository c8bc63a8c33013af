// Stand-in for Unity's UI components (UnityEngine.UI): Graphic, Image, Text, Button, Toggle, InputField, GraphicRaycaster.
// Inspector state lives in [SerializeField] fields so Object.Instantiate copies it; listeners are runtime-only.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        // Art is a blank placeholder with no pixel size, so there is nothing to resize to.
        public virtual void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = string.Empty;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        private ButtonClickedEvent m_OnClick;
        public ButtonClickedEvent onClick { get { return m_OnClick ??= new ButtonClickedEvent(); } set { m_OnClick = value; } }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] private bool m_IsOn;
        private ToggleEvent m_OnValueChanged;
        public ToggleEvent onValueChanged { get { return m_OnValueChanged ??= new ToggleEvent(); } set { m_OnValueChanged = value; } }
        // As in Unity, setting a different value raises onValueChanged.
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = string.Empty;
        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class GraphicRaycaster : UIBehaviour { }
}
