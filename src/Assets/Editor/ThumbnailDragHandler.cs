/*
 * Holds a timeline Scrollbar reference that no method here reads.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ThumbnailDragHandler : MonoBehaviour
{
    public Scrollbar timelineScroll;
}
