/*
 * Moves a ScrollRect's horizontal scrollbar from 1 toward 0 after a start delay, rests at 0 for a
 * second delay, then jumps back to 1 and repeats. Dragging clears ableToAutoScroll, which pauses
 * movement and keeps resetting the start delay, so movement resumes a full delay after release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AutoScroll : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{

    // Start is called before the first frame update
    void Start()
    {
        if (autoScrollRect == null)
        {
            autoScrollRect = GetComponent<ScrollRect>();
            timeToAutoScrollLeft = origTimeToAutoScroll;
            timeToReturnToStartLeft = origTimeToReturnToStart;
        }
    }

    // Update is called once per frame
    void Update()
    {
        AutoScrollToRight();
    }

    //actual behavior next
    void AutoScrollToRight()
    {
        if (ableToAutoScroll)
            if (ReachedLeftSide())
            {
                // The rest delay counts down only at the left end; when it runs out, the bar jumps
                // to 1 and the delay is rearmed, but the start delay is not.
                if (timeToReturnToStartLeft <= 0)
                {
                    autoScrollRect.horizontalScrollbar.value = 1;
                    timeToReturnToStartLeft = origTimeToReturnToStart;
                }
                else
                    timeToReturnToStartLeft -= Time.deltaTime;
            }
            else if (timeToAutoScrollLeft <= 0f)
                autoScrollRect.horizontalScrollbar.value -= autoScrollSpeed * Time.deltaTime;
            else
                timeToAutoScrollLeft -= Time.deltaTime;
        else
            timeToAutoScrollLeft = origTimeToAutoScroll;
    }

    /// <summary>
    /// Testing at or below 0 still catches a frame whose step overshoots past 0.
    /// </summary>
    bool ReachedLeftSide()
    {
        return autoScrollRect.horizontalScrollbar.value <= 0f;
    }

    //unity integration next
    public void OnBeginDrag(PointerEventData eventData)
    {
        ableToAutoScroll = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ableToAutoScroll = true;
    }


    public ScrollRect autoScrollRect;
    public bool ableToAutoScroll = true;
    public float autoScrollSpeed = 1f;
    public float origTimeToAutoScroll = 3f;
    public float origTimeToReturnToStart = 3f;
    float timeToReturnToStartLeft;
    float timeToAutoScrollLeft;
}
