// Project class (SuperCalendar, missing from the first commit): the calendar that holds the picked date and time and its day/month/year pickers.
using System;
using System.Collections.Generic;
using System.Globalization;
using Paroxe.SuperCalendar.Internal;
using UnityEngine;
using UnityEngine.Events;

namespace Paroxe.SuperCalendar
{
    /// <summary>
    /// Holds the picked date and time, sends picker selections back to the pickers, and keeps
    /// exactly one panel showing. The picker layouts are rebuilt on every date change.
    /// </summary>
    public class Calendar : MonoBehaviour
    {
        // The pickers highlight the current day/month/year when the mode reaches them (Year > 0, Month > 2, Day > 4).
        public enum SelectionModeType
        {
            /// <summary>
            /// The pickers compare these values as numbers (&gt; 2 for month, &gt; 4 for day), so
            /// renumbering them changes what gets highlighted.
            /// </summary>
            None = 0,
            Year = 1,
            Month = 3,
            Day = 5
        }

        /// <summary>
        /// Indexes into m_Panels. CalendarBottomTransform reads m_Panels[1] directly as the day
        /// panel.
        /// </summary>
        private const int k_MonthPanel = 0;
        private const int k_DayPanel = 1;
        private const int k_YearPanel = 2;

        public SelectionModeType m_CalendarSelectionMode = SelectionModeType.None;

        // True once the user picked a day (cleared with the image's date).
        public bool m_DaySelectionMode;

        // Animate the panel changes.
        public bool m_AnimatePanels = true;

        public CalendarBottomContent[] m_Panels;

        public CalendarDayPicker m_DayPicker;
        public CalendarMonthPicker m_MonthPicker;
        public CalendarYearPicker m_YearPicker;

        // Raised when the user picks a day (e.g. CalendarEventExample.OnCalendarDateTimeChanged).
        public UnityEvent m_OnDateSelected = new UnityEvent();

        /// <summary>
        /// Assigning this field directly skips OnDateTimeChanged. The day picker does that and then
        /// calls OnDaySelected to redraw.
        /// </summary>
        public DateTime m_CurrentDate = DateTime.Now;

        // Raised on every change of the date or time (the clock needles follow it).
        public event Action<DateTime> DateTimeChanged;

        /// <summary>
        /// -1 means no panel has been shown yet, so the first ShowPanel appears without animation.
        /// </summary>
        private int m_ShownPanel = -1;

        public DateTime CurrentDate
        {
            get { return m_CurrentDate; }
            set
            {
                m_CurrentDate = value;
                OnDateTimeChanged();
            }
        }

        public SelectionModeType SelectionMode
        {
            get { return m_CalendarSelectionMode; }
        }

        public bool IsDateSelected
        {
            get { return m_DaySelectionMode; }
        }

        // The year picker pages by decade: one year before the decade to one after (12 cells).
        public int FirstYear
        {
            // Example: for 2024, 2024 / 10 * 10 = 2020, so the first cell is 2019 and the last is
            // 2030.
            get { return m_CurrentDate.Year / 10 * 10 - 1; }
        }

        private void Start()
        {
            // Pickers that can't be found are skipped by Pickers(), so setup continues without
            // them.
            FindPickers();
            foreach (ICalendarCellListener picker in Pickers())
                picker.SetupCellsCulture(CultureInfo.CurrentCulture);
            ShowPanel(k_DayPanel);
            OnDateTimeChanged();
        }

        public void OnDaySelected()
        {
            // Set before redrawing so the day picker draws the picked day as Selected.
            m_DaySelectionMode = true;
            OnDateTimeChanged();
            m_OnDateSelected.Invoke();
        }

        public void OnMonthSelected()
        {
            OnDateTimeChanged();
            ShowPanel(k_DayPanel);
        }

        public void OnYearSelected()
        {
            OnDateTimeChanged();
            ShowPanel(k_MonthPanel);
        }

        public void ShowMonthPicker()
        {
            ShowPanel(k_MonthPanel);
        }

        public void ShowYearPicker()
        {
            ShowPanel(k_YearPanel);
        }

        // Clear button (and a new pick over a dated image): the selected images lose their capture date and time.
        public void ClearTimeAndDateOfImage()
        {
            foreach (ImageDrariTec image in TargetImages())
                ClearCaptureTime(image);
            m_DaySelectionMode = false;
            UpdatePickers();
        }

        // Apply button: the selected images take the calendar's date and time as their capture time.
        public void ApplyTimeAndDateToImage()
        {
            foreach (ImageDrariTec image in TargetImages())
            {
                image.captureTimeYear = m_CurrentDate.Year;
                image.captureTimeMonth = m_CurrentDate.Month;
                image.captureTimeDay = m_CurrentDate.Day;
                image.captureTimeHour = m_CurrentDate.Hour;
                image.captureTimeMinute = m_CurrentDate.Minute;
                image.captureTimeSecond = m_CurrentDate.Second;
            }
        }

        // Default button: the current image goes back to the date and time of its EXIF data.
        public void SetDefaultTimeAndDate()
        {
            ImageDrariTec image = LocalGallery.currentImageDrariTec;
            if (image == null)
                return;
            ClearCaptureTime(image);
            m_DaySelectionMode = false;
            MetadataInspector.handleJpegDateAndTime(image);
            // A date is built only when year, month and day are all positive. Missing time parts
            // (-1) become 0.
            if (image.captureTimeYear > 0 && image.captureTimeMonth > 0 && image.captureTimeDay > 0)
            {
                m_CurrentDate = new DateTime(image.captureTimeYear, image.captureTimeMonth, image.captureTimeDay, Mathf.Max(0, image.captureTimeHour), Mathf.Max(0, image.captureTimeMinute), Mathf.Max(0, image.captureTimeSecond));
                m_DaySelectionMode = true;
            }
            OnDateTimeChanged();
        }

        private static void ClearCaptureTime(ImageDrariTec image)
        {
            // -1 marks a part as unset. SetDefaultTimeAndDate relies on this through its > 0 test.
            image.captureTimeYear = -1;
            image.captureTimeMonth = -1;
            image.captureTimeDay = -1;
            image.captureTimeHour = -1;
            image.captureTimeMinute = -1;
            image.captureTimeSecond = -1;
        }

        private List<ImageDrariTec> TargetImages()
        {
            // Uses a copy of the current selection. With nothing selected it falls back to the
            // gallery's current image, and with neither it returns an empty list.
            List<ImageDrariTec> images = new List<ImageDrariTec>(ImageSelector.currentlySelected);
            if (images.Count == 0 && LocalGallery.currentImageDrariTec != null)
                images.Add(LocalGallery.currentImageDrariTec);
            return images;
        }

        private void OnDateTimeChanged()
        {
            UpdatePickers();
            // Null when nothing has subscribed.
            if (DateTimeChanged != null)
                DateTimeChanged(m_CurrentDate);
        }

        private void FindPickers()
        {
            if (m_DayPicker == null)
                m_DayPicker = GetComponentInChildren<CalendarDayPicker>(true);
            if (m_MonthPicker == null)
                m_MonthPicker = GetComponentInChildren<CalendarMonthPicker>(true);
            if (m_YearPicker == null)
                m_YearPicker = GetComponentInChildren<CalendarYearPicker>(true);
        }

        private IEnumerable<ICalendarCellListener> Pickers()
        {
            if (m_DayPicker != null)
                yield return m_DayPicker;
            if (m_MonthPicker != null)
                yield return m_MonthPicker;
            if (m_YearPicker != null)
                yield return m_YearPicker;
        }

        private void UpdatePickers()
        {
            // Looked up again because a date change can arrive before Start has run.
            FindPickers();
            foreach (ICalendarCellListener picker in Pickers())
                picker.SetupCellsLayout(m_CurrentDate);
        }

        private void ShowPanel(int index)
        {
            // Does nothing for an out-of-range index, a missing panel, or the panel already
            // showing.
            if (m_Panels == null || index >= m_Panels.Length || m_Panels[index] == null || index == m_ShownPanel)
                return;
            for (int i = 0; i < m_Panels.Length; i++)
            {
                if (m_Panels[i] == null || i == index)
                    continue;
                // Only the outgoing panel animates out. Every other panel is hidden at once so no
                // stale panel stays visible.
                if (i == m_ShownPanel)
                    m_Panels[i].Hide(false, 0f);
                else
                    m_Panels[i].HideImmediate();
            }
            // The very first panel appears instantly rather than fading in.
            if (m_ShownPanel < 0)
                m_Panels[index].ShowImmediate();
            else
                m_Panels[index].Show(true, 0f);
            m_ShownPanel = index;
        }
    }
}
