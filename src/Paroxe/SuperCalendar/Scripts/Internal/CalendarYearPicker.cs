/*
 * Shows consecutive years starting at the calendar's first year, one per child cell, and
 * highlights the cell matching the given date's year. Clicking a cell moves the calendar's current
 * date to that year, then notifies the calendar. Cells are gathered from children once and cached.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Paroxe.SuperCalendar.Internal
{
    /// <summary>
    /// Normally used as a child of a Calendar instance
    /// </summary>
    public class CalendarYearPicker : UIBehaviour, ICalendarCellListener
    {
        public Calendar m_Calendar;

        private CalendarCell[] m_Cells;

        public void SetupCellsLayout(System.DateTime date)
        {
            FindCells();
            int year = m_Calendar.FirstYear;
            for (int i = 0; i < m_Cells.Length; i++)
            {
                // Cell i shows FirstYear + i, so with FirstYear N the fourth cell reads N+3.
                m_Cells[i].m_DayNumber.text = (year + i).ToString();
            }

            for (int i = 0; i < m_Cells.Length; i++)
            {
                // Highlighting needs a selection mode above None or an existing selection;
                // otherwise every cell becomes Current.
                if (m_Calendar.SelectionMode > Calendar.SelectionModeType.None || m_Calendar.IsDateSelected)
                {
                    // Cells hold their year only as text, so the match compares strings.
                    if(m_Cells[i].m_DayNumber.text == date.Year.ToString(CultureInfo.CurrentCulture))
                    {
                        m_Cells[i].SetState(CalendarCell.CellState.Selected);
                        continue;
                    }
                }

                m_Cells[i].SetState(CalendarCell.CellState.Current);
            }
        }
        public void SetupCellsCulture(CultureInfo culture)
        {
        }
        public void OnCellSelected(CalendarCell cell)
        {
            // Day is clamped to the new month length, so February 29 in a non-leap year becomes
            // 28; month, time and Kind are kept.
            m_Calendar.CurrentDate = new System.DateTime(int.Parse(cell.m_DayNumber.text), m_Calendar.CurrentDate.Month, Mathf.Clamp(m_Calendar.CurrentDate.Day, 1, System.DateTime.DaysInMonth(int.Parse(cell.m_DayNumber.text), m_Calendar.CurrentDate.Month)), m_Calendar.CurrentDate.Hour, m_Calendar.CurrentDate.Minute, m_Calendar.CurrentDate.Second, m_Calendar.CurrentDate.Millisecond, m_Calendar.CurrentDate.Kind);

            m_Calendar.OnYearSelected();
        }
        private void FindCells()
        {
            // Refills only while empty, so the first non-empty lookup is reused.
            if (m_Cells == null || m_Cells.Length == 0) m_Cells = GetComponentsInChildren<CalendarCell>();
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            FindCells();
        }
    }
}
