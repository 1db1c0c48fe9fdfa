// Project class (ColorPickerUtil, missing from the first commit): the zoomed view of the pixels around the eyedropper.
using UnityEngine;
using UnityEngine.UI;

namespace ColorPickerUtil
{
    public class EyedropperPreview : MonoBehaviour
    {
        public RawImage image;

        // Pixels sampled on each side of the cursor.
        public int resolution = 5;

        private void Awake()
        {
            if (image == null)
                image = GetComponent<RawImage>();
        }
    }
}
