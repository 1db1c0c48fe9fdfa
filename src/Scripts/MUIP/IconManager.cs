/*
 * Sets the sprite of the Image on this object from an icon library, matching an icon title and
 * taking one of four size variants (index 0 to 3 for 32, 64, 128 or 256). Awake loads the library
 * from Resources when none is assigned, caches the Image and calls UpdateElement. Update reruns it
 * while the library's alwaysUpdate flag is set. ChangeIcon finds an icon by title and hands its
 * index to UpdateSpriteSize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Michsky.MUIP
{
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    [AddComponentMenu("Modern UI Pack/Image/Icon Manager")]
    [RequireComponent(typeof(Image))]
    public class IconManager : MonoBehaviour
    {
        // Resources
        public IconLibrary iconLibrary;
        /// <summary>
        /// Compared with each entry's iconTitle by UpdateElement; the first equal title wins.
        /// </summary>
        public string selectedIconID;
        public int selectedIconIndex;
        /// <summary>
        /// Picks the variant: 0 gives iconSprite32, 3 gives iconSprite256.
        /// </summary>
        [Range(0, 3)] public int spriteSize;
        Image baseImage;

        // Helpers
        [HideInInspector] public string currentSize;
        [HideInInspector] public bool size32, size64, size128, size256;

        void Awake()
        {
            try
            {
                #region Required
                if (iconLibrary == null) { iconLibrary = Resources.Load<IconLibrary>("Icon Library"); }
                if (baseImage == null) { baseImage = gameObject.GetComponent<Image>(); }
                // Turned on before UpdateElement, which may turn the component off again when
                // alwaysUpdate is false.
                this.enabled = true;
                #endregion

                UpdateElement();
            }

            catch
            {
                // Any exception thrown while loading or updating ends here with this same warning.
                Debug.LogWarning("<b>Icon Library</b> is missing, but it should be assigned.", this);
            }
        }

        void Update()
        {
            if (iconLibrary.alwaysUpdate) { UpdateElement(); }
            // In play mode with optimizeUpdates set, the component turns itself off after a single
            // Update.
            if (Application.isPlaying == true && iconLibrary.optimizeUpdates == true) { this.enabled = false; }
        }

        // 0: 32
        // 1: 64
        // 2: 128
        // 3: 256
        public void UpdateSpriteSize(int iconIndex, int size)
        {
            // A size outside 0 to 3, such as 4, matches no branch and keeps the current sprite;
            // iconIndex must lie within icons.
            if (size == 0) { baseImage.sprite = iconLibrary.icons[iconIndex].iconSprite32; }
            else if (size == 1) { baseImage.sprite = iconLibrary.icons[iconIndex].iconSprite64; }
            else if (size == 2) { baseImage.sprite = iconLibrary.icons[iconIndex].iconSprite128; }
            else if (size == 3) { baseImage.sprite = iconLibrary.icons[iconIndex].iconSprite256; }
        }

        #region Custom Updater
        public void UpdateElement()
        {
            if (iconLibrary == null)
            {
                this.enabled = false;
                return;
            }

            else
            {
                for (int i = 0; i < iconLibrary.icons.Count; ++i)
                {
                    // Objects inactive in the hierarchy are passed over, so their sprite is not
                    // changed.
                    if (selectedIconID == iconLibrary.icons[i].iconTitle && gameObject.activeInHierarchy == true)
                    {
                        if (spriteSize == 0)
                        {
                            baseImage.sprite = iconLibrary.icons[i].iconSprite32;
                            break;
                        }

                        else if (spriteSize == 1)
                        {
                            baseImage.sprite = iconLibrary.icons[i].iconSprite64;
                            break;
                        }

                        else if (spriteSize == 2)
                        {
                            baseImage.sprite = iconLibrary.icons[i].iconSprite128;
                            break;
                        }

                        else if (spriteSize == 3)
                        {
                            baseImage.sprite = iconLibrary.icons[i].iconSprite256;
                            break;
                        }

                        // Reached only when spriteSize is outside 0 to 3; the scan stops and the
                        // sprite stays as it was.
                        break;
                    }
                }
            }

            // Without alwaysUpdate the component disables itself, so Update no longer runs until
            // it is enabled again.
            if (iconLibrary.alwaysUpdate == false)
            {
                this.enabled = false;
            }
        }
        #endregion

        #region Change Icon Events
        public void ChangeIcon(string iconTitle, int size)
        {
            // -1 stands for no match; the loop keeps the first entry whose title is equal.
            int iconIndex = -1;
            for (int i = 0; i < iconLibrary.icons.Count; ++i)
            {
                if (iconTitle == iconLibrary.icons[i].iconTitle)
                {
                    iconIndex = i;
                    break;
                }
            }

            if (iconIndex != -1)
            {
                UpdateSpriteSize(iconIndex, size);
            }

            else
            {
                // An unknown title is only logged and the current sprite stays.
                Debug.Log("<b>[Icon Manager]</b> Cannot find an icon named '" + iconTitle + "'");
            }
        }
        #endregion
    }
}
