/*
 * Forwards drag and button events from a window UI to WindowController. Drags add pointer deltas
 * to a stored position and pass it on with the screen size. The border buttons, gated on
 * WindowController.IsWindowed, change the size by borderSize. The maximize button alternates
 * between two calls using a local flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using SRF;

public class WindowScript : MonoBehaviour, IDragHandler
{
    public Vector2Int defaultWindowSize;
    public Vector2Int borderSize;

    /// <summary>
    /// Running sum of all drag deltas; nothing in this class resets it.
    /// </summary>
    Vector2 position = Vector2.zero;

    bool isMaximized = false;

    public void OnDrag(PointerEventData eventData)
    {
        if (WindowController.IsWindowed)
            return;

        position += eventData.delta;

        if (eventData.dragging)
        {
            WindowController.MoveActiveWindowNoRepaintI(position, Screen.width, Screen.height);
        }
    }


    public void OnMinimizeBtnClick()
    {
        EventSystem.current.SetSelectedGameObject(null);
        WindowController.ShowWindowCommand6C();
    }

    public void OnMaximizeBtnClick()
    {
        EventSystem.current.SetSelectedGameObject(null);

        // The flag starts false, so the first click calls ShowWindowCommand3A and the next calls
        // ShowWindowCommand9.
        if (isMaximized)
        {
            WindowController.ShowWindowCommand9();
        }
        else
        {
            WindowController.ShowWindowCommand3A();
        }

        //When OnClick fired, change isMaximized state;
        isMaximized = !isMaximized;
    }

    public void OnCloseBtnClick()
    {
        EventSystem.current.SetSelectedGameObject(null);
        Application.Quit();
    }

    public void OnBorderBtnClick()
    {
        if(WindowController.IsWindowed)
            return;

        WindowController.ApplyWindowLongMinus16B();
        // Grows the size by borderSize, for example 1280x720 with borderSize (16,39) becomes
        // 1296x759.
        WindowController.MoveActiveWindowNoRepaintI(Vector2.zero, Screen.width + borderSize.x, Screen.height + borderSize.y);
    }


    public void OnNoBorderBtnClick()
    {
        if (!WindowController.IsWindowed)
            return;

        WindowController.ApplyWindowLongMinus16A();
        // Shrinks the size by borderSize, undoing the growth from OnBorderBtnClick.
        WindowController.MoveActiveWindowNoRepaintI(Vector2.zero, Screen.width - borderSize.x, Screen.height - borderSize.y);
    }

    public void ResetWindowSize()
    {
        WindowController.MoveActiveWindowNoRepaintI(Vector2.zero, defaultWindowSize.x, defaultWindowSize.y);
    }
}
