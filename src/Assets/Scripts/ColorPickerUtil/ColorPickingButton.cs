/*
 * Connects a shared ColorPicker to one button: opening seeds the picker with the target image's
 * color and subscribes, and either outcome updates the image if one is set, forwards to this
 * component's own events, then unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ColorPickerUtil
{
    public class ColorPickingButton : MonoBehaviour {
        public Image targetGraphic;
        public void OnColorPickerOpen() {
			if (targetGraphic != null) {
				colorPicker.initColor = targetGraphic.color;
			}

			// Each handler removes both listeners, so whichever outcome fires first ends this
			// button's subscription until the next open.
			colorPicker.onEndPick.AddListener(OnPickerEndPick);
			colorPicker.onCancel.AddListener(OnPickerCancel);
		}
        public ColorPicker colorPicker;
        private void OnPickerCancel() {
                    onCancel.Invoke();
                    colorPicker.onEndPick.RemoveListener(OnPickerEndPick);
                    colorPicker.onCancel.RemoveListener(OnPickerCancel);
                }
        public ColorPickerColorEvent onEndPick;
        public UnityEvent onCancel;
        private void OnPickerEndPick(Color color) {
			if (targetGraphic != null) {
				targetGraphic.color = color;
			}

			onEndPick.Invoke(color);
                    colorPicker.onEndPick.RemoveListener(OnPickerEndPick);
                    colorPicker.onCancel.RemoveListener(OnPickerCancel);
                }
    }
}
