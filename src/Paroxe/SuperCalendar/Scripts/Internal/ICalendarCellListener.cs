// Project class (SuperCalendar, missing from the first commit): a picker that its cells report a click to.
using System;
using System.Globalization;

namespace Paroxe.SuperCalendar.Internal
{
    public interface ICalendarCellListener
    {
        void OnCellSelected(CalendarCell cell);

        void SetupCellsLayout(DateTime date);

        void SetupCellsCulture(CultureInfo culture);
    }
}
