// Stand-in for UnityEngine.UI's selectables: Selectable, Button, Toggle, Slider, Scrollbar and InputField hold values and fire their events as Unity does.
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public struct ColorBlock
    {
        public Color highlightedColor { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
    }

    public class AnimationTriggers
    {
        public string normalTrigger { get; set; } = "Normal";
    }

    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        [SerializeField] Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };
        [SerializeField] ColorBlock m_Colors = new ColorBlock { highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f) };
        [SerializeField] SpriteState m_SpriteState;
        [SerializeField] AnimationTriggers m_AnimationTriggers = new AnimationTriggers();
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public Navigation navigation { get => m_Navigation; set => m_Navigation = value; }
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
        public SpriteState spriteState { get => m_SpriteState; set => m_SpriteState = value; }
        public AnimationTriggers animationTriggers { get => m_AnimationTriggers; set => m_AnimationTriggers = value; }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
        public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }
        public Animator animator => GetComponent<Animator>();

        /// <summary>Unity's editor sets the target graphic to the object's own graphic when the component is added.</summary>
        protected override void Awake() { if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>(); }

        /// <summary>Interactable, and no CanvasGroup above it turns interaction off.</summary>
        public virtual bool IsInteractable() => m_Interactable && GetComponentsInParent<CanvasGroup>(true).All(g => !g.enabled || g.interactable);

        public virtual void Select()
        {
            var system = EventSystem.current;
            if (system == null || system.alreadySelecting) return;
            system.SetSelectedGameObject(gameObject);
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            var next = FindSelectable(eventData.moveDir);
            if (next != null && next.IsActive()) next.Select();
        }

        /// <summary>Explicit navigation names its neighbour; automatic takes the nearest selectable in that direction, as Unity does.</summary>
        Selectable FindSelectable(MoveDirection direction)
        {
            var nav = m_Navigation;
            if (nav.mode == Navigation.Mode.Explicit)
                return direction == MoveDirection.Up ? nav.selectOnUp : direction == MoveDirection.Down ? nav.selectOnDown
                    : direction == MoveDirection.Left ? nav.selectOnLeft : direction == MoveDirection.Right ? nav.selectOnRight : null;
            var horizontal = direction == MoveDirection.Left || direction == MoveDirection.Right;
            if (direction == MoveDirection.None || nav.mode == Navigation.Mode.None || nav.mode == (horizontal ? Navigation.Mode.Vertical : Navigation.Mode.Horizontal)) return null;
            var dir = direction == MoveDirection.Left ? Vector3.left : direction == MoveDirection.Right ? Vector3.right : direction == MoveDirection.Up ? Vector3.up : Vector3.down;
            Selectable best = null;
            float bestScore = 0;
            // Distances run between transform positions. Unity measures from the point on this
            // selectable's rect edge that faces the move direction, so large or close elements can
            // be chosen differently.
            foreach (var s in FindObjectsOfType<Selectable>())
            {
                if (s == this || !s.IsActive() || !s.IsInteractable() || s.navigation.mode == Navigation.Mode.None) continue;
                var v = s.transform.position - transform.position;
                var dot = Vector3.Dot(dir, v);
                if (dot <= 0) continue;
                var score = dot / v.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = s; }
            }
            return best;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && m_Navigation.mode != Navigation.Mode.None && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }
        /// <summary>
        /// These handlers do nothing here. In Unity they move the selectable through its
        /// highlighted, pressed and selected transition states, tinting or swapping the target
        /// graphic.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [SerializeField] UnityEvent m_OnClick = new UnityEvent();
        public UnityEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [SerializeField] bool m_IsOn;
        [SerializeField] UnityEvent<bool> m_OnValueChanged = new UnityEvent<bool>();
        public UnityEvent<bool> onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; m_OnValueChanged.Invoke(value); }
        }

        void InternalToggle() { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) InternalToggle(); }
        public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
        [SerializeField] UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();
        public UnityEvent<float> onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }

        /// <summary>Clamped to min and max; a change fires onValueChanged.</summary>
        public virtual float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_Value == v) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Value;
        [SerializeField] UnityEvent<float> m_OnValueChanged = new UnityEvent<float>();
        public UnityEvent<float> onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>Between 0 and 1; a change fires onValueChanged.</summary>
        public float value { get => m_Value; set { if (Set(value)) m_OnValueChanged.Invoke(m_Value); } }
        internal bool Set(float value)
        {
            var v = Mathf.Clamp01(value);
            if (m_Value == v) return false;
            m_Value = v;
            return true;
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] UnityEvent<string> m_OnValueChanged = new UnityEvent<string>();
        [SerializeField] UnityEvent<string> m_OnEndEdit = new UnityEvent<string>();
        bool focused, replaceOnType;

        public UnityEvent<string> onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public UnityEvent<string> onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }

        /// <summary>A change fires onValueChanged, as in Unity.</summary>
        public string text
        {
            get => m_Text;
            set { value ??= ""; if (m_Text == value) return; m_Text = value; m_OnValueChanged.Invoke(value); }
        }

        /// <summary>Selecting the field starts an edit with its text selected, so typing replaces it.</summary>
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            if (IsInteractable()) focused = replaceOnType = true;
        }

        /// <summary>Leaving the field ends the edit: onEndEdit with the text.</summary>
        public override void OnDeselect(BaseEventData eventData)
        {
            if (focused) { focused = false; m_OnEndEdit.Invoke(m_Text); }
            base.OnDeselect(eventData);
        }

        /// <summary>Backspace in the field being edited deletes its selected text, else the character before the caret.</summary>
        void Update()
        {
            // Only Backspace is read, and it always deletes from the end of the text. Unity's
            // field also moves a caret and handles Delete, Enter and the other edit keys.
            if (!focused || !Input.GetKeyDown(KeyCode.Backspace)) return;
            text = replaceOnType || m_Text.Length == 0 ? "" : m_Text.Substring(0, m_Text.Length - 1);
            replaceOnType = false;
        }

        /// <summary>Types the characters one by one into the field being edited.</summary>
        internal bool Type(string characters)
        {
            if (!focused) return false;
            foreach (var c in characters)
            {
                text = (replaceOnType ? "" : m_Text) + c;
                replaceOnType = false;
            }
            return true;
        }
    }
}
