/*
 * A calendar day cell that swaps its background sprite and day-number colour by state, and hands a
 * click to the nearest listener among its parents. Select does nothing unless
 * LocalGallery.currentImageDrariTec is set. If that image's captureTimeYear is not -1 and cal is
 * assigned, the image's time and date are cleared on the calendar before the listener is told.
 */
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Paroxe.SuperCalendar.Internal
{
    public class CalendarCell : UIBehaviour
    {
        public enum CellState
        {
            Current,
            Other,
            Selected
        }

        public Text m_DayNumber;
        public Sprite m_OtherSprite;
        public Sprite m_CurrentSprite;
        public Sprite m_SelectedSprite;

        public Calendar cal;
        public ICalendarCellListener m_CalendarCellPicker;
        CellState m_State;

        public void Select()
        {
            if (LocalGallery.currentImageDrariTec)
            {
                if (LocalGallery.currentImageDrariTec.captureTimeYear != -1 && cal != null)
                {
                    cal.ClearTimeAndDateOfImage();
                }

                // The listener is searched for only on first use, then cached in this field for
                // later selections.
                if (m_CalendarCellPicker == null) m_CalendarCellPicker = GetComponentInParent<ICalendarCellListener>();
                m_CalendarCellPicker.OnCellSelected(this);
            }
        }

        public void SetState(CellState state)
        {
            m_State = state;
            switch (m_State)
            {
                case CellState.Current:
                    GetComponent<Image>().sprite = m_CurrentSprite;
                    m_DayNumber.color = Color.white;
                    break;
                case CellState.Other:
                    GetComponent<Image>().sprite = m_OtherSprite;
                    // Each channel is 100/255, about 0.39, so the day number is a mid grey at full
                    // opacity.
                    m_DayNumber.color = new Color(100 / 255f, 100 / 255f, 100 / 255f, 255 / 255f);
                    break;
                case CellState.Selected:
                    GetComponent<Image>().sprite = m_SelectedSprite;
                    m_DayNumber.color = Color.white;
                    break;
            }
        }
    }
}
