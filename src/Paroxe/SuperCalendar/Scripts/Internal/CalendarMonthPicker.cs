/*
 * Runs a month grid for a calendar. It labels child cells with the culture's abbreviated month
 * names, highlights the month of a given date, and moves the calendar's date to a month when its
 * cell is clicked. Cells are gathered from children on first use, and a cell's sibling index plus
 * one is read as its month.
 */
using System;
using System.Globalization;


using UnityEngine;
using UnityEngine.EventSystems;


namespace Paroxe.SuperCalendar.Internal
{
    public class CalendarMonthPicker : UIBehaviour, ICalendarCellListener

    {
        public Calendar m_Calendar;
         private CalendarCell[] m_Cells;

        public void SetupCellsCulture(CultureInfo culture)
        {           
            CacheCells();
            for (int i = 0; i < m_Cells.Length; ++i)
            {
                // Labels follow array position, while selection uses sibling index, so the two
                // agree only when both orders match.
                m_Cells[i].m_DayNumber.text = culture.DateTimeFormat.GetAbbreviatedMonthName(i + 1);
            }
        }

        public void OnCellSelected(CalendarCell cell)
        {
            // The day is clamped to the target month's length: 31 March 2023 becomes 28 February
            // 2023. Year, time and Kind are kept.
            m_Calendar.CurrentDate = new DateTime(m_Calendar.CurrentDate.Year, cell.transform.GetSiblingIndex() + 1, Mathf.Clamp(m_Calendar.CurrentDate.Day, 1, DateTime.DaysInMonth(m_Calendar.CurrentDate.Year, cell.transform.GetSiblingIndex() + 1)), m_Calendar.CurrentDate.Hour, m_Calendar.CurrentDate.Minute, m_Calendar.CurrentDate.Second, m_Calendar.CurrentDate.Millisecond, m_Calendar.CurrentDate.Kind);
            m_Calendar.OnMonthSelected();
        }
        
        public void SetupCellsLayout(DateTime date)
        {
            CacheCells();
            for (int i = 0; i < m_Cells.Length; ++i)
            {
                // Only when the cast mode exceeds 2 or a date is selected does the cell for
                // date.Month become Selected; otherwise every cell stays Current.
                if ((int)m_Calendar.SelectionMode > 2 || m_Calendar.IsDateSelected)
                {
                    if (m_Cells[i].transform.GetSiblingIndex() + 1 == date.Month)
                    {
                        m_Cells[i].SetState(CalendarCell.CellState.Selected);
                    }
                    else
                    {
                        m_Cells[i].SetState(CalendarCell.CellState.Current);
                    }
                }
                else
                {
                    m_Cells[i].SetState(CalendarCell.CellState.Current);
                }
            }
        }

        void CacheCells()
        {
            // The cache refills only when it is null or empty, so cells added later are not seen.
            if (m_Cells == null || m_Cells.Length == 0)
                m_Cells = GetComponentsInChildren<CalendarCell>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            CacheCells();
        }
    }
}
