using UnityEngine;
using UnityEngine.UI;

public class SliderArrowButton : MonoBehaviour
{
    public Scrollbar slider;
    /// <summary>
    /// Fraction of the 0–1 range per click; 0.1 takes ten clicks end to end.
    /// </summary>
    public float incrementValue = 0.1f;

    public void IncrementSlider()
    {
        // Storing the slider size before the increment
        var tmp = slider.size;

        // Incrementing the value
        slider.value += incrementValue;

        if (slider.value > 1)
        {
            slider.value = 1;
            // Reset to previous slider size
            slider.size = tmp;
        }
    }

    public void DecrementSlider()
    {
        // Storing the slider size before the decrement
        var tmp = slider.size;

        // Decrementing the value
        slider.value -= incrementValue;

        if (slider.value < 0)
        {
            slider.value = 0;
            // Reset to previous slider size
            slider.size = tmp;
        }
    }

    public void OnMouseOver()
    {
        Debug.Log("Mouse is over hover gameobject");
        // Runs every frame while hovered; scaling by deltaTime makes the speed incrementValue per
        // second (0.1 crosses the range in ten seconds) whatever the frame rate.
        if (ImageSelector.draggingThumbnails)
            slider.value += incrementValue * Time.deltaTime;
    }

    public void OnMouseExit()
    {
    }
}
