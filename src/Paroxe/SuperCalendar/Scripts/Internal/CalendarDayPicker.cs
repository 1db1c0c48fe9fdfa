namespace Paroxe.SuperCalendar.Internal
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    /// <summary>
    /// Display day of month cells.
    /// </summary>
    public class CalendarDayPicker : UIBehaviour, ICalendarCellListener
    {
        /// <summary>
        /// The calendar the day picker is linked to.
        /// </summary>
        public Calendar m_Calendar;

        // Day cells of the grid, in layout order.
        private CalendarCell[] m_Cells = null;

        /// <summary>
        /// Caches the cells once. Cell order must match the grid, because a cell's sibling index is
        /// taken as its position.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            InitCells();
        }

        private void InitCells()
        {
            if (m_Cells == null || m_Cells.Length == 0)
            {
                m_Cells = GetComponentsInChildren<CalendarCell>();
            }
        }

        public void SetupCellsCulture(System.Globalization.CultureInfo culture)
        {
        }

        /// <summary>
        /// Setup the day picker cells for the displayed month.
        /// </summary>
        public void SetupCellsLayout(System.DateTime displayedMonth)
        {
            // Fetched here too because a layout can be requested before OnEnable.
            if (m_Cells == null)
                m_Cells = GetComponentsInChildren<CalendarCell>();
            
            // First determine the number of cells we need.
            int dayCount = System.DateTime.DaysInMonth(displayedMonth.Year, displayedMonth.Month);

            // Then the first cell position
            var firstDayOfMonth = new System.DateTime(displayedMonth.Year, displayedMonth.Month, 1);

            // Sunday is 0.
            var firstCellOffset = (int)firstDayOfMonth.DayOfWeek;

            InitCells();

            // If month starts with one of the 6 last day of the previous month, fill begining of row with day from previous month
            if (firstCellOffset != 0)
            {
                var previousMonthDayCount = 0;
                if (displayedMonth.Month == 1) // Month 1 is January
                    previousMonthDayCount = System.DateTime.DaysInMonth(displayedMonth.Year - 1, 12);
                else
                    previousMonthDayCount = System.DateTime.DaysInMonth(displayedMonth.Year, displayedMonth.Month - 1);
                for (var i = 0; i < firstCellOffset; i++)
                {
                    // Example: a month starting on Wednesday (offset 3) after a 31-day month shows
                    // 29, 30 and 31 in cells 0 to 2.
                    m_Cells[i].m_DayNumber.text = string.Format("{0}", (previousMonthDayCount - firstCellOffset + i + 1));
                    m_Cells[i].SetState(CalendarCell.CellState.Other);
                }
            }
            
            // Set state of day cells (depends on month)
            for (int i = 0; i < dayCount; i++)
            {
                m_Cells[i + firstCellOffset].m_DayNumber.text = string.Format("{0}", (i + 1));
                m_Cells[i + firstCellOffset].SetState(CalendarCell.CellState.Current);

                // The picked day is highlighted only in Day mode or after the user has picked a
                // day.
                if (i + 1 == displayedMonth.Day && ((int)m_Calendar.m_CalendarSelectionMode > 4 || m_Calendar.m_DaySelectionMode))
                {
                    m_Cells[i + firstCellOffset].SetState(CalendarCell.CellState.Selected);
                }
            }

            // fill end of row with next month
            for (int i = dayCount + firstCellOffset; i < m_Cells.Length; i++)
            {
                // The trailing cells count on from 1, continuing into the next month.
                m_Cells[i].m_DayNumber.text = string.Format("{0}", (i - dayCount - firstCellOffset + 1));
                m_Cells[i].SetState(CalendarCell.CellState.Other);
            }
        }

        /// <summary>
        /// Called when a cell has been selected.
        /// </summary>
        /// <param name="cell">The selected cell.</param>
        public void OnCellSelected(CalendarCell cell)
        {
            // Assumes the cell is a direct child of the grid, in the same order SetupCellsLayout
            // filled.
            int cellIndex = cell.transform.GetSiblingIndex();

            // Determine the number of cells we need.
            int dayCount = System.DateTime.DaysInMonth(m_Calendar.m_CurrentDate.Year, m_Calendar.m_CurrentDate.Month);

            // Then the first cell position
            var firstDayOfMonth = new System.DateTime(m_Calendar.m_CurrentDate.Year, m_Calendar.m_CurrentDate.Month, 1);

            // Sunday is 0.
            var firstCellOffset = (int)firstDayOfMonth.DayOfWeek;

            // When the first day is not sunday, the first row can contains last day of previous month.
            int someFirstDaysFromPreviousMonth = 0;

            // First cell may display someday of day of previous month
            if (cellIndex < firstCellOffset)
            {
                // Determine day count of previous month to label cells
                if (m_Calendar.m_CurrentDate.Month == 1) // January?
                    someFirstDaysFromPreviousMonth = System.DateTime.DaysInMonth(m_Calendar.m_CurrentDate.Year - 1, 12);
                else
                    someFirstDaysFromPreviousMonth = System.DateTime.DaysInMonth(m_Calendar.m_CurrentDate.Year, m_Calendar.m_CurrentDate.Month - 1);
                
                // The month is moved first so the day lands in the previous month. Example: offset
                // 3, a 31-day month before, cell 1 gives 31 - 3 + 1 + 1 = 30.
                m_Calendar.m_CurrentDate = m_Calendar.m_CurrentDate.AddMonths(-1);
                m_Calendar.m_CurrentDate = new System.DateTime(m_Calendar.m_CurrentDate.Year, m_Calendar.m_CurrentDate.Month, (someFirstDaysFromPreviousMonth - firstCellOffset + cellIndex + 1), m_Calendar.m_CurrentDate.Hour, m_Calendar.m_CurrentDate.Minute, m_Calendar.m_CurrentDate.Second, m_Calendar.m_CurrentDate.Millisecond, m_Calendar.m_CurrentDate.Kind);
            }
            // Last cells may display day of next month
            else if (cellIndex > firstCellOffset + dayCount - 1)
            {
                m_Calendar.m_CurrentDate = m_Calendar.m_CurrentDate.AddMonths(1);
                // The first trailing cell (index = offset + day count) becomes day 1 of the next
                // month.
                m_Calendar.m_CurrentDate = new System.DateTime(m_Calendar.m_CurrentDate.Year, m_Calendar.m_CurrentDate.Month, (cellIndex - dayCount - firstCellOffset + 1), m_Calendar.m_CurrentDate.Hour, m_Calendar.m_CurrentDate.Minute, m_Calendar.m_CurrentDate.Second, m_Calendar.m_CurrentDate.Millisecond, m_Calendar.m_CurrentDate.Kind);
            }
            // Other cells display a day of the current month
            else
            {
                m_Calendar.m_CurrentDate = new System.DateTime(m_Calendar.m_CurrentDate.Year, m_Calendar.m_CurrentDate.Month, (cellIndex - firstCellOffset + 1), m_Calendar.m_CurrentDate.Hour, m_Calendar.m_CurrentDate.Minute, m_Calendar.m_CurrentDate.Second, m_Calendar.m_CurrentDate.Millisecond, m_Calendar.m_CurrentDate.Kind);
            }
            
            // Redraws the pickers, then raises m_OnDateSelected.
            m_Calendar.OnDaySelected();
        }
    }
}
