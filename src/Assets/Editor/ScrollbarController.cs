/*
 * Each frame, disables the EventTrigger on every direct child of timelineContent while the mouse
 * wheel moves and re-enables them otherwise, so pointer events on timeline items are ignored
 * during a wheel scroll.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollbarController : MonoBehaviour
{
    public Transform timelineContent;
    void Update()
    {
        // Any nonzero vertical wheel delta counts as scrolling; triggers return on the first frame
        // with no delta.
        if (Mathf.Abs(Input.mouseScrollDelta.y) > 0f)
            DisableChildTriggers();
        else
            EnableChildTriggers();
    }
    private void EnableChildTriggers()
    {
        foreach (Transform child in timelineContent)
        {
            EventTrigger eventTrigger = child.GetComponent<EventTrigger>();
            if (eventTrigger != null)
            {
                eventTrigger.enabled = true;
            }
        }
    }
    private void DisableChildTriggers()
    {
        foreach (Transform child in timelineContent)
        {
            EventTrigger eventTrigger = child.GetComponent<EventTrigger>();
            if (eventTrigger != null)
            {
                eventTrigger.enabled = false;
            }
        }
    }
}
