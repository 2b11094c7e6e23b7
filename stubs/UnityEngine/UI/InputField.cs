// Stand-in for Unity's UnityEngine.UI.InputField (engine stand-in): the text with onValueChanged and
// onEndEdit, the character limit, and the text and placeholder components kept in step with it.
// Typing comes from whoever sets text; there is no on-screen keyboard.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
        NumbersAndPunctuation = 2,
        URL = 3,
        NumberPad = 4,
        PhonePad = 5,
        NamePhonePad = 6,
        EmailAddress = 7
    }
}

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        protected string m_Text = string.Empty;
        int m_CharacterLimit;
        [NonSerialized] bool m_Focused;

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public TouchScreenKeyboardType keyboardType { get; set; }
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                SetText(m_Text, true);
            }
        }

        public bool isFocused
        {
            get { return m_Focused; }
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        void SetText(string value, bool sendCallback)
        {
            value = value ?? string.Empty;
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit)
            {
                value = value.Substring(0, m_CharacterLimit);
            }
            if (m_Text == value)
            {
                return;
            }
            m_Text = value;
            UpdateLabel();
            if (sendCallback)
            {
                onValueChanged.Invoke(m_Text);
            }
        }

        protected void UpdateLabel()
        {
            if (textComponent != null)
            {
                // The raw text is copied to the label as is; Unity's label also masks password
                // content and handles the caret and horizontal scrolling, which this stub does
                // not.
                textComponent.text = m_Text;
            }
            if (placeholder != null)
            {
                placeholder.enabled = string.IsNullOrEmpty(m_Text);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        public void ActivateInputField()
        {
            if (IsActive() && IsInteractable())
            {
                // Focus takes effect at once here; Unity's ActivateInputField only requests it and
                // activates in its next LateUpdate, so there isFocused stays false until then.
                m_Focused = true;
            }
        }

        public void DeactivateInputField()
        {
            if (!m_Focused)
            {
                return;
            }
            m_Focused = false;
            onEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                ActivateInputField();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable() && !m_Focused)
            {
                ActivateInputField();
            }
            else
            {
                DeactivateInputField();
            }
        }
    }
}
