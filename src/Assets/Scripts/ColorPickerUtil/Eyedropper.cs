/*
 * Samples the on-screen color under the pointer once per frame while active, reports each new
 * color through onValueChanged and applies it to an optional image. StartSampling stretches the
 * blocker over the root transform, records the graphic's color and starts a coroutine that reads
 * screen pixels after rendering. Update ends sampling on Escape, which cancels and restores the
 * recorded color, or on a left-button press or a single touch, which commits. The isSampling flag
 * links Update, the coroutine and both public methods. The sample texture is built in Awake, shown
 * by the preview and destroyed with the component.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ColorPickerUtil
{
    public class Eyedropper : MonoBehaviour
    {
        /// <summary>
        /// Both StartSampling and StopSampling return at once when this is null, so sampling needs
        /// it.
        /// </summary>
        [SerializeField]
        private RectTransform blocker;

        public Image targetGraphic;

        public EyedropperPreview preview;

        public ColorPickerColorEvent onValueChanged;

        public ColorPickerColorEvent onEndSampling;

        [HideInInspector]
        public Color currentColor;

        [HideInInspector]
        public Color newColor;

        [Tooltip("Keep/Discard preview image when sampling ends")]
        public bool keepPreview = true;

        private Texture2D sampleTexture;

        /// <summary>
        /// Stays zero without a preview, so only the one pixel under the pointer is read.
        /// </summary>
        private int sampleRadius;

        private bool isSampling;

        private void Awake()
        {
            this.CreateSampleTexture();
        }

        private void CreateSampleTexture()
        {
            if (this.preview == null)
            {
                this.sampleTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
                return;
            }
            this.sampleRadius = this.preview.resolution;
            // A preview resolution of 4 gives a 9x9 texture whose center pixel is (4,4).
            int size = this.sampleRadius * 2 + 1;
            this.sampleTexture = new Texture2D(size, size, TextureFormat.RGB24, false);
            // Point filtering keeps each sampled pixel a sharp block when the preview enlarges the
            // small texture.
            this.sampleTexture.filterMode = FilterMode.Point;
            this.preview.image.texture = this.sampleTexture;
        }

        private void OnDestroy()
        {
            if (this.sampleTexture != null)
            {
                UnityEngine.Object.Destroy(this.sampleTexture);
            }
        }

        private void Update()
        {
            if (!this.isSampling)
            {
                return;
            }
            // Escape is checked first, so it cancels even while the mouse button is held.
            if (Input.GetKey(KeyCode.Escape))
            {
                this.StopSampling(true);
                return;
            }
            if (Input.GetMouseButton(0) || Input.touchCount == 1)
            {
                this.StopSampling(false);
                return;
            }
        }

        public void StartSampling()
        {
            if (this.blocker == null)
            {
                return;
            }
            // With worldPositionStays false, the zero offsets and full anchors below make the
            // blocker fill the root.
            this.blocker.SetParent(base.transform.root, false);
            this.blocker.gameObject.SetActive(true);
            this.blocker.anchorMin = Vector2.zero;
            this.blocker.anchorMax = Vector2.one;
            this.blocker.anchoredPosition = Vector2.zero;
            this.blocker.sizeDelta = Vector2.zero;
            if (this.targetGraphic != null)
            {
                this.currentColor = this.targetGraphic.color;
            }
            if (this.preview != null)
            {
                this.preview.image.texture = this.sampleTexture;
            }
            this.isSampling = true;
            base.StartCoroutine(this.SamplingRoutine());
        }

        public void StopSampling(bool cancel = false)
        {
            if (this.blocker == null)
            {
                return;
            }
            this.blocker.SetParent(base.transform, false);
            this.blocker.gameObject.SetActive(false);
            if (cancel)
            {
                // Restores the color captured at StartSampling.
                this.newColor = this.currentColor;
            }
            if (this.targetGraphic != null)
            {
                this.targetGraphic.color = this.newColor;
            }
            if (this.preview != null && !this.keepPreview)
            {
                this.preview.image.texture = null;
            }
            // Fires before isSampling clears, and the coroutine ends at its next loop check.
            this.onEndSampling.Invoke(this.newColor);
            this.isSampling = false;
        }

        private IEnumerator SamplingRoutine()
        {
            // ReadPixels reads the active render target, so it waits until the frame has been
            // drawn.
            yield return new WaitForEndOfFrame();
            while (this.isSampling)
            {
                Vector3 mousePosition = Input.mousePosition;
                // Keeps the whole square on screen: with radius 4 and a width of 1920, x must lie
                // strictly between 4 and 1915.
                if (mousePosition.x > this.sampleRadius
                    && mousePosition.y > this.sampleRadius
                    && mousePosition.x < Screen.width - this.sampleRadius - 1
                    && mousePosition.y < Screen.height - this.sampleRadius - 1)
                {
                    int size = this.sampleRadius * 2 + 1;
                    Rect area = new Rect(mousePosition.x - this.sampleRadius, mousePosition.y - this.sampleRadius, size, size);
                    this.sampleTexture.ReadPixels(area, 0, 0, false);
                    // Apply uploads the read pixels so the preview image shows them, and GetPixel
                    // then takes the center of the square.
                    this.sampleTexture.Apply();
                    this.newColor = this.sampleTexture.GetPixel(this.sampleRadius, this.sampleRadius);
                    this.onValueChanged.Invoke(this.newColor);
                    if (this.targetGraphic != null)
                    {
                        this.targetGraphic.color = this.newColor;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
