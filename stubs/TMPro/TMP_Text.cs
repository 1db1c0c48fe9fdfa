// Stand-in for TextMeshPro text: TMP_Text, TextMeshProUGUI, TMP_FontAsset and FontStyles (text kept, not drawn).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Bold = 1
    }

    public class TMP_FontAsset : ScriptableObject
    {
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        /// <summary>
        /// Only stores the string; TextMeshPro also re-lays out and redraws it.
        /// </summary>
        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public TMP_FontAsset font { get; set; }
        public FontStyles fontStyle { get; set; }

    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
