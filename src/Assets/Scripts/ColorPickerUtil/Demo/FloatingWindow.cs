/*
 * Drags a target transform with the mouse while a pointer is held on this object. Pointer down
 * stores an offset, Update applies it each frame, and pointer up stops it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ColorPickerUtil.Demo
{
    // Attach this to a window UI object to make it draggable
    public class FloatingWindow : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private Transform target;

        private bool 
    isDragging;
    private Vector3 
    dragOffset;

        void Update()
        {
            if (!
    isDragging)
            {
                return;
            }
            
    target.position = UnityEngine.Input.mousePosition + 
    dragOffset;
        }

        // Drag Events ==============================================

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            
    isDragging = true;
            
    // Keeps the grab point under the cursor: target (100,200) and mouse (120,210) give offset
    // (-20,-10), so the window does not jump.
    dragOffset = target.position - UnityEngine.Input.mousePosition;
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            
    isDragging = false;
        }
    }
}
