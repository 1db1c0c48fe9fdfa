// Project classes (ColorPickerUtil, missing from the first commit): the picker's serializable UnityEvents.
using UnityEngine;
using UnityEngine.Events;

namespace ColorPickerUtil
{
    [System.Serializable]
    public class ColorPickerColorEvent : UnityEvent<Color>
    {
    }

    [System.Serializable]
    public class ColorPickerFloatEvent : UnityEvent<float>
    {
    }

    [System.Serializable]
    public class ColorPickerVector2Event : UnityEvent<Vector2>
    {
    }
}
