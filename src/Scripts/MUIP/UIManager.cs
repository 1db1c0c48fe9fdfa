// Project class (Modern UI Pack, missing from the first commit): the "MUIP Manager" asset with the colours and fonts the UI helpers read.
using TMPro;
using UnityEngine;

namespace Michsky.MUIP
{
    public class UIManager : ScriptableObject
    {
        public bool enableDynamicUpdate = true;

        public Color animatedIconColor = Color.white;

        public TMP_FontAsset dropdownItemFont;
        public Color dropdownItemPrimaryColor = Color.white;
        public Color dropdownItemBackgroundColor = new Color(0.16f, 0.16f, 0.16f, 1f);

        public TMP_FontAsset selectorFont;
        public Color selectorColor = Color.white;
        public Color selectorHighlightedColor = new Color(0.36f, 0.65f, 1f, 1f);
    }
}
