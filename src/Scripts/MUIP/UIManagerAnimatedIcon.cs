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
                if (!((UnityEngine.Object)images[a] == (UnityEngine.Object)null)) {
                    ((UnityEngine.UI.Graphic)images[a].GetComponent<UnityEngine.UI.Image>()).color = UIManagerAsset.animatedIconColor;
                }
            }
            for (int b = 0; b < imagesWithAlpha.Count; b++) {
                if (!((UnityEngine.Object)imagesWithAlpha[b] == (UnityEngine.Object)null)) {
                    UnityEngine.UI.Image g = imagesWithAlpha[b].GetComponent<UnityEngine.UI.Image>();
                    ((UnityEngine.UI.Graphic)g).color = new UnityEngine.Color(UIManagerAsset.animatedIconColor.r, UIManagerAsset.animatedIconColor.g, UIManagerAsset.animatedIconColor.b, ((UnityEngine.UI.Graphic)g).color.a);
                }
            }
        }

        private void Awake()
        {
            if ((UnityEngine.Object)UIManagerAsset == (UnityEngine.Object)null) {
                UIManagerAsset = UnityEngine.Resources.Load<UIManager>("MUIP Manager");
            }
            base.enabled = true;
            if (!UIManagerAsset.enableDynamicUpdate) {
                UpdateAnimatedIcon();
                base.enabled = false;
            }
        }

        private void Update()
        {
            if ((UnityEngine.Object)UIManagerAsset == (UnityEngine.Object)null) {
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
        public System.Collections.Generic.List<UnityEngine.GameObject> imagesWithAlpha = new System.Collections.Generic.List<UnityEngine.GameObject>();
    }
}
