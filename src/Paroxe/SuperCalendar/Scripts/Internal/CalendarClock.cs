/*
 * Scales each direct child of this UI element by the ratio between the element's drawn width and
 * its Image sprite's source width. The scales are recomputed on enable and whenever the
 * RectTransform's size changes, in edit mode as well as in play mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Paroxe.SuperCalendar.Internal
{
    [ExecuteInEditMode]
    public class CalendarClock : UIBehaviour
    {
        private Image cachedImage;

        private RectTransform[] childTransforms;

        private RectTransform cachedRectTransform;

        /// <summary>
        /// Each lookup runs only while its field is null, so repeated resizes reuse the found
        /// components.
        /// </summary>
        private void CacheComponents()
        {
            if (this.cachedImage == null)
            {
                this.cachedImage = base.GetComponent<Image>();
            }
            if (this.childTransforms == null)
            {
                this.childTransforms = base.GetComponentsInChildren<RectTransform>();
            }
            if (this.cachedRectTransform == null)
            {
                this.cachedRectTransform = (base.transform as RectTransform);
            }
        }

        private void UpdateChildScales()
        {
            this.CacheComponents();
            for (int i = 0; i < this.cachedRectTransform.childCount; i++)
            {
                // Uniform scale on all axes, for example a rect 200 wide over a sprite 100 wide
                // gives a scale of 2 for every child.
                this.cachedRectTransform.GetChild(i).localScale = Vector3.one * (this.cachedRectTransform.rect.width / this.cachedImage.sprite.textureRect.width);
            }
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            this.UpdateChildScales();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.UpdateChildScales();
        }
    }
}
