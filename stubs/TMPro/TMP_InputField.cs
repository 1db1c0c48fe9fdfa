// Stand-in for TextMeshPro input widgets: TMP_InputField (text, validation, events, focus), TMP_InputValidator, TMP_Dropdown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Digit, Integer, Decimal, Alphanumeric, Name, Regex, EmailAddress, CustomValidator }
        public enum LineType { SingleLine }

        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] ContentType m_ContentType;
        [SerializeField] TMP_Text m_TextComponent;
        [SerializeField] Graphic m_Placeholder;

        public SubmitEvent onEndEdit = new SubmitEvent();
        public SubmitEvent onSubmit = new SubmitEvent();
        public SelectionEvent onSelect = new SelectionEvent();
        public SelectionEvent onDeselect = new SelectionEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public TMP_InputValidator inputValidator;
        public CharacterValidation characterValidation;
        public InputType inputType;
        public LineType lineType;
        public int characterLimit;
        public bool readOnly;
        public char asteriskChar = '*';

        public bool isFocused { get; private set; }
        public int caretPosition { get; set; }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set
            {
                m_ContentType = value;
                switch (value)
                {
                    case ContentType.IntegerNumber: characterValidation = CharacterValidation.Integer; break;
                    case ContentType.DecimalNumber: characterValidation = CharacterValidation.Decimal; break;
                    case ContentType.Alphanumeric: characterValidation = CharacterValidation.Alphanumeric; break;
                    case ContentType.Name: characterValidation = CharacterValidation.Name; break;
                    case ContentType.EmailAddress: characterValidation = CharacterValidation.EmailAddress; break;
                    case ContentType.Pin: characterValidation = CharacterValidation.Digit; break;
                    case ContentType.Custom: break;
                    default: characterValidation = CharacterValidation.None; break;
                }
                inputType = value == ContentType.Password || value == ContentType.Pin ? InputType.Password : InputType.Standard;
                if (value != ContentType.Custom && value != ContentType.Standard && value != ContentType.Autocorrected)
                {
                    lineType = LineType.SingleLine;
                }
                UpdateLabel();
            }
        }

        public bool multiLine
        {
            get { return lineType != LineType.SingleLine; }
        }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        protected virtual void SetText(string value, bool sendCallback)
        {
            value = (value ?? "").Replace("\0", string.Empty);
            if (m_Text == value)
            {
                return;
            }
            m_Text = value;
            caretPosition = Math.Min(caretPosition, m_Text.Length);
            if (sendCallback)
            {
                onValueChanged.Invoke(m_Text);
            }
            UpdateLabel();
        }

        internal string Typed(string input)
        {
            string result = "";
            foreach (char c in input ?? "")
            {
                if (characterLimit > 0 && result.Length >= characterLimit)
                {
                    break;
                }
                int pos = result.Length;
                if (inputValidator != null && (characterValidation == CharacterValidation.CustomValidator || characterValidation == CharacterValidation.None))
                {
                    inputValidator.Validate(ref result, ref pos, c);
                    continue;
                }
                char v = Validate(result, pos, c);
                if (v != '\0')
                {
                    result += v;
                }
            }
            return characterLimit > 0 && result.Length > characterLimit ? result.Substring(0, characterLimit) : result;
        }

        char Validate(string text, int pos, char ch)
        {
            if (!multiLine && (ch == '\n' || ch == '\r'))
            {
                return '\0';
            }
            switch (characterValidation)
            {
                case CharacterValidation.Digit:
                    return char.IsDigit(ch) ? ch : '\0';
                case CharacterValidation.Integer:
                    return char.IsDigit(ch) || (ch == '-' && pos == 0 && !text.Contains("-")) ? ch : '\0';
                case CharacterValidation.Decimal:
                    if (char.IsDigit(ch) || (ch == '-' && pos == 0 && !text.Contains("-")))
                    {
                        return ch;
                    }
                    return (ch == '.' || ch == ',') && !text.Contains(".") && !text.Contains(",") ? ch : '\0';
                case CharacterValidation.Alphanumeric:
                    return char.IsLetterOrDigit(ch) ? ch : '\0';
                case CharacterValidation.Name:
                    if (char.IsLetter(ch))
                    {
                        return pos == 0 || text[pos - 1] == ' ' ? char.ToUpperInvariant(ch) : char.ToLowerInvariant(ch);
                    }
                    return (ch == ' ' || ch == '\'') && pos > 0 && text[pos - 1] != ' ' && text[pos - 1] != '\'' ? ch : '\0';
                case CharacterValidation.EmailAddress:
                    if (char.IsLetterOrDigit(ch) || "!#$%&'*+-/=?^_`{|}~".IndexOf(ch) >= 0)
                    {
                        return ch;
                    }
                    if (ch == '@')
                    {
                        return text.IndexOf('@') == -1 ? ch : '\0';
                    }
                    return ch == '.' && pos > 0 && text[pos - 1] != '.' ? ch : '\0';
                default:
                    return ch;
            }
        }

        public void ForceLabelUpdate()
        {
            UpdateLabel();
        }

        void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = inputType == InputType.Password ? new string(asteriskChar, m_Text.Length) : m_Text;
            }
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
            }
        }

        protected override void OnEnable()
        {
            UpdateLabel();
        }

        /// <summary>
        /// Focus is taken at once in this stub, while the TextMeshPro field only requests
        /// activation and becomes focused on a later update.
        /// </summary>
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable() || isFocused)
            {
                return;
            }
            isFocused = true;
            caretPosition = m_Text.Length;
        }

        /// <summary>
        /// This stub ignores clearSelection, while TextMeshPro uses it to drop the current text
        /// selection.
        /// </summary>
        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!isFocused)
            {
                return;
            }
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            onSelect.Invoke(m_Text);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
            onDeselect.Invoke(m_Text);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                ActivateInputField();
            }
        }

        /// <summary>
        /// Not part of TextMeshPro: it simulates a user typing a whole string, which passes through
        /// validation and the character limit in Typed, then ends editing and submits in one step.
        /// </summary>
        internal void UserEdit(string typed)
        {
            Select();
            ActivateInputField();
            text = Typed(typed);
            isFocused = false;
            onEndEdit.Invoke(m_Text);
            onSubmit.Invoke(m_Text);
        }
    }

    public class TMP_Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }

            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;

        public DropdownEvent onValueChanged = new DropdownEvent();
        public TMP_Text captionText { get; set; }
        public Graphic placeholder { get; set; }
        public bool IsExpanded { get; private set; }

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; RefreshShownValue(); }
        }

        public int value
        {
            get { return m_Value; }
            set { SetValue(value, true); }
        }

        public void SetValueWithoutNotify(int input)
        {
            SetValue(input, false);
        }

        void SetValue(int input, bool sendCallback)
        {
            if (input == m_Value || m_Options.Count == 0)
            {
                return;
            }
            m_Value = Mathf.Clamp(input, placeholder ? -1 : 0, m_Options.Count - 1);
            RefreshShownValue();
            if (sendCallback)
            {
                onValueChanged.Invoke(m_Value);
            }
        }

        public string shownText
        {
            get { return m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text : ""; }
        }

        public void RefreshShownValue()
        {
            OptionData data = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
            if (captionText != null)
            {
                captionText.text = data?.text ?? "";
            }
            if (placeholder != null)
            {
                placeholder.enabled = m_Options.Count == 0 || m_Value == -1;
            }
        }

        public void AddOptions(List<string> newOptions)
        {
            newOptions.ForEach(s => m_Options.Add(new OptionData(s)));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = placeholder ? -1 : 0;
            RefreshShownValue();
        }

        protected override void Start()
        {
            RefreshShownValue();
        }

        /// <summary>
        /// Only sets the flag; TextMeshPro's dropdown also builds and shows the option list, which
        /// this stub never creates.
        /// </summary>
        public void Show()
        {
            if (IsActive() && IsInteractable())
            {
                IsExpanded = true;
            }
        }

        public void Hide()
        {
            IsExpanded = false;
        }

        /// <summary>
        /// In this stub a click toggles between open and closed, whereas TextMeshPro's dropdown
        /// only opens on click.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsExpanded)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }
    }
}
