/*
 * Copies selector colors and a font from a shared UIManager asset onto the assigned images and
 * texts, keeping each target's own alpha. Awake loads the asset if none is set. With dynamic
 * update off, it applies once and disables itself; with it on, Update reapplies every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Michsky.MUIP
{
    [ExecuteInEditMode]
    public class UIManagerHSelector : MonoBehaviour
    {
        [SerializeField]
        [HeaderAttribute("Resources")]
        private List<GameObject> images = new List<GameObject>();
        [SerializeField]
        private List<GameObject> imagesHighlighted = new List<GameObject>();
        [SerializeField]
        private List<GameObject> texts = new List<GameObject>();

        [HeaderAttribute("Settings")]
        [SerializeField]
        private UIManager UIManagerAsset;
        [HideInInspector]
        public bool overrideColors;
        [HideInInspector]
        public bool overrideFonts;

        /// <summary>
        /// Last selectorColor written to the images, so image loops run only when it changes; a
        /// change to selectorHighlightedColor alone does not trigger them.
        /// </summary>
        Color selectorColorTracker;

        void Awake()
        {
            if (UIManagerAsset == null)
                UIManagerAsset = Resources.Load<UIManager>("MUIP Manager");

            // Turns the component back on so Update can run when dynamic update is enabled.
            this.enabled = true;

            if (!UIManagerAsset.enableDynamicUpdate)
            {
                UpdateSelector();
                // Stops Update after the single pass, since static mode needs no per-frame
                // refresh.
                this.enabled = false;
            }
        }

        void Update()
        {
            if (UIManagerAsset == null)
                return;

            if (UIManagerAsset.enableDynamicUpdate)
                UpdateSelector();
        }

        void UpdateSelector()
        {
            if (!overrideColors && selectorColorTracker != UIManagerAsset.selectorColor)
            {
                for (int i = 0; i < images.Count; ++i)
                {
                    Image tempImage = images[i].GetComponent<Image>();
                    // Only RGB comes from the manager; for example, a half-transparent image stays
                    // at alpha 0.5.
                    tempImage.color = new Color(UIManagerAsset.selectorColor.r, UIManagerAsset.selectorColor.g, UIManagerAsset.selectorColor.b, tempImage.color.a);
                }

                for (int i = 0; i < imagesHighlighted.Count; ++i)
                {
                    Image tempImage = imagesHighlighted[i].GetComponent<Image>();
                    tempImage.color = new Color(UIManagerAsset.selectorHighlightedColor.r, UIManagerAsset.selectorHighlightedColor.g, UIManagerAsset.selectorHighlightedColor.b, tempImage.color.a);
                }

                selectorColorTracker = UIManagerAsset.selectorColor;
            }

            // Texts are not gated by the tracker, so their color and font are rewritten on every
            // pass.
            for (int i = 0; i < texts.Count; ++i)
            {
                TextMeshProUGUI tempText = texts[i].GetComponent<TextMeshProUGUI>();

                if (!overrideColors)
                    tempText.color = new Color(UIManagerAsset.selectorColor.r, UIManagerAsset.selectorColor.g, UIManagerAsset.selectorColor.b, tempText.color.a);

                if (!overrideFonts)
                    tempText.font = UIManagerAsset.selectorFont;
            }
        }
    }
}
