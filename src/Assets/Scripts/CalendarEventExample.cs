/*
 * Logs a serialized calendar's current date each time its handler runs, then overwrites that date
 * with a fixed value.
 */
using Paroxe.SuperCalendar;
using UnityEngine;

public class CalendarEventExample : MonoBehaviour
{

    [SerializeField] private Calendar m_Calendar;

    public void OnCalendarDateTimeChanged()
    {
        Debug.Log (this.m_Calendar.CurrentDate);
        this.m_Calendar.CurrentDate =new System.DateTime (2020, 5, 2);
    }

}
