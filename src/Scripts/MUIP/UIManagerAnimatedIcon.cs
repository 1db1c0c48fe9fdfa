/*
 * Tints the Image components on listed GameObjects with the shared UIManager asset's animated icon
 * color. Awake resolves the asset, loading it from Resources when none is assigned. With dynamic
 * updates off, Awake applies the color once and disables the component; otherwise Update reapplies
 * it every frame, including in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Michsky.MUIP
{
    [ExecuteInEditMode]
    public class UIManagerAnimatedIcon : MonoBehaviour
    {
        [Header("Settings")]
        public UIManager UIManagerAsset;

        private void UpdateAnimatedIcon() {
            for (int a = 0; a < images.Count; a++) {
                if (!(images[a] == null)) {
                    images[a].GetComponent<UnityEngine.UI.Image>().color = UIManagerAsset.animatedIconColor;
                }
            }
            for (int b = 0; b < imagesWithAlpha.Count; b++) {
                if (!(imagesWithAlpha[b] == null)) {
                    UnityEngine.UI.Image g = imagesWithAlpha[b].GetComponent<UnityEngine.UI.Image>();
                    // Only RGB is taken from the manager, so an image at alpha 0.3 stays at 0.3
                    // while its hue follows the theme.
                    g.color = new UnityEngine.Color(UIManagerAsset.animatedIconColor.r, UIManagerAsset.animatedIconColor.g, UIManagerAsset.animatedIconColor.b, g.color.a);
                }
            }
        }

        private void Awake()
        {
            if (UIManagerAsset == null) {
                UIManagerAsset = UnityEngine.Resources.Load<UIManager>("MUIP Manager");
            }
            // The component is enabled first, so it stays on and keeps running Update when dynamic
            // updates are on.
            base.enabled = true;
            if (!UIManagerAsset.enableDynamicUpdate) {
                UpdateAnimatedIcon();
                base.enabled = false;
            }
        }

        private void Update()
        {
            if (UIManagerAsset == null) {
                return;
            }
            if (UIManagerAsset.enableDynamicUpdate)
            {
                UpdateAnimatedIcon();
            }
        }

        // Resources
        [Header("Resources")]
        public System.Collections.Generic.List<UnityEngine.GameObject> images = new System.Collections.Generic.List<UnityEngine.GameObject>();
        /// <summary>
        /// These entries get the manager's color but keep each Image's own alpha.
        /// </summary>
        public System.Collections.Generic.List<UnityEngine.GameObject> imagesWithAlpha = new System.Collections.Generic.List<UnityEngine.GameObject>();
    }
}
