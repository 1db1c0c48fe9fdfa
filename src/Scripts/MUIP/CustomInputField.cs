// Project class (Modern UI Pack, missing from the first commit): an input field that raises onSubmit when its text is entered.
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Michsky.MUIP
{
    public class CustomInputField : MonoBehaviour
    {
        public TMP_InputField inputText;

        public bool processSubmit = false;
        public bool clearOnSubmit = true;
        public UnityEvent onSubmit = new UnityEvent();

        private void Awake()
        {
            if (inputText == null)
                inputText = GetComponent<TMP_InputField>();
            if (inputText != null)
                inputText.onSubmit.AddListener(OnInputSubmit);
        }

        private void OnInputSubmit(string text)
        {
            if (!processSubmit || string.IsNullOrEmpty(text))
                return;
            onSubmit.Invoke();
            if (clearOnSubmit)
                inputText.text = "";
        }
    }
}
