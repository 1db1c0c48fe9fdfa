/*
 * Scrolls a list while thumbnails are being dragged. The Move methods cache the content's
 * RectTransform and raise a direction flag, and StopMoving clears both flags. Each frame, Update
 * shifts the scrollbar and every selected thumbnail by the same time-scaled amount, then pins the
 * bar to 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollableListController : MonoBehaviour
{
    public Scrollbar slider;
    public ScrollRect scrollrect;
    public float incrementValue = 0.1f;
    bool leftArrow = false;
    bool rightArrow = false;
    private RectTransform rt;

    public void MoveLeft()
    {
        rt = scrollrect.GetComponent<ScrollRect>().content;
        // MoveLeft raises rightArrow, the flag whose Update branch lowers the slider value.
        rightArrow = true;
    }

    public void MoveRight()
    {
        rt = scrollrect.GetComponent<ScrollRect>().content;
        leftArrow = true;
    }

    public void StopMoving()
    {
        rightArrow = false;
        leftArrow = false;
    }

    private void Update()
    {
        if (rightArrow && slider.value > 0f && ImageSelector.draggingThumbnails) //if a thumbnail is being dragged
        {
            // Dividing by content width turns the per-second pixel step into a normalized
            // scrollbar step.
            slider.value -= incrementValue * Time.deltaTime / rt.sizeDelta.x;
            foreach (ImageDrariTec image in ImageSelector.currentlySelected)
            {
                // The step applies on x only, since the y term is multiplied by zero.
                image.gameObject.GetComponent<RectTransform>().anchoredPosition -= new Vector2(incrementValue * Time.deltaTime * 1f, incrementValue * Time.deltaTime * 0f);
            }
        }
        else if (leftArrow && slider.value < 1f && ImageSelector.draggingThumbnails) //if a thumbnail is being dragged
        {
            slider.value += incrementValue * Time.deltaTime / rt.sizeDelta.x;
            foreach (ImageDrariTec image in ImageSelector.currentlySelected)
            {
                image.gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(incrementValue * Time.deltaTime * 1f, incrementValue * Time.deltaTime * 0);
            }
        }
        // An increment can carry the value past 1 or below 0, so these checks pin it back.
        if (leftArrow && slider.value > 1f && ImageSelector.draggingThumbnails)
        {
            slider.value = 1f;
            return;
        }
        if (rightArrow && slider.value < 0f && ImageSelector.draggingThumbnails)
        {
            slider.value = 0f;
        }
    }
}
