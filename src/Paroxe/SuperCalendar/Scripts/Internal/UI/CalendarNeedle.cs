/*
 * Provides a draggable clock hand for a calendar's time picker. When idle, the hand eases toward
 * an angle computed from the calendar's current time, which arrives through the DateTimeChanged
 * event it subscribes to in OnEnable and drops in OnDisable. While dragged, it rotates to follow
 * the pointer and writes the matching second, minute or hour back into the calendar's CurrentDate.
 * Crossing twelve o'clock carries into the neighbouring minute or hour. Update skips easing during
 * a drag so the two rotations don't fight.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Paroxe.SuperCalendar.Internal
{
    public class CalendarNeedle : UIBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public enum NeedleHand
        {
            Second,
            Minute,
            Hour
        }
        /// <summary>
        /// Chooses which time component this hand displays in OnTimeChanged and edits in OnDrag.
        /// </summary>
        public NeedleHand m_NeedleType;

        /// <summary>
        /// Written by OnTimeChanged and approached gradually by Update.
        /// </summary>
        Quaternion m_TargetRotation = Quaternion.identity;
        /// <summary>
        /// Screen-space pointer position, rebuilt from the press position plus each drag delta.
        /// </summary>
        Vector2 m_DragPosition;
        Calendar m_Calendar;
        /// <summary>
        /// Keeps the event handler from being added twice or removed when it was never added.
        /// </summary>
        private bool m_IsRegistered = false;

        bool m_IsDragging;

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_DragPosition = eventData.pressPosition;
            m_IsDragging = true;
        }

        void Update()
        {
            if (m_IsDragging)
            {
                return;
            }

            // The factor is deltaTime times 5, about 0.083 at 60 fps, so the hand closes a fixed
            // share of the remaining gap each frame.
            transform.localRotation = Quaternion.Lerp(transform.localRotation, m_TargetRotation, Time.deltaTime * 5f);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            m_IsDragging = false;
        }

        void OnTimeChanged(DateTime time)
        {
            if (m_NeedleType == NeedleHand.Minute)
            {
                // Six degrees per minute, plus a fraction for the seconds, negated to turn
                // clockwise: 15:30 gives -15*6 - 0.5*6 = -93.
                m_TargetRotation = Quaternion.Euler(0f, 0f, -time.Minute * 6f - time.Second / 60f * 6f);
            }
            else if (m_NeedleType == NeedleHand.Second)
            {
                m_TargetRotation = Quaternion.Euler(0f, 0f, -time.Second * 6f);
            }
            else if (m_NeedleType == NeedleHand.Hour)
            {
                // Thirty degrees per hour, plus the minute fraction: 3:30 gives -90 - 15 = -105.
                // Hour 15 gives -450, which is the same pose as -90.
                m_TargetRotation = Quaternion.Euler(0f, 0f, -time.Hour * 6f * 5f - time.Minute / 60f * 30f);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // The press position plus every delta so far gives the pointer's current screen
            // position.
            m_DragPosition += eventData.delta;

            Vector3 worldPoint;

            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, m_DragPosition,
                    eventData.pressEventCamera, out worldPoint))
            {
                var direction = (transform.position - worldPoint).normalized;
                // 57.29578 is 180/π, so the angle is in degrees, then folded into 0..360 below.
                var angle = Mathf.Atan2(direction.y, direction.x) * 57.29578f;
                if (angle < 0f)
                {
                    angle = 360f + angle;
                }

                angle = 360f - angle;
                var previousRotation = transform.localRotation;
                transform.localRotation = Quaternion.Euler(0f, 0f, -angle + 90f);
                if (m_NeedleType == NeedleHand.Minute)
                {
                    // eulerAngles.z lies in 0..360 and falls as the hand turns clockwise, six
                    // degrees per unit: z=270 gives 60-45 = 15, and z=0 gives 60%60 = 0.
                    var previousMinute = (60 - (int) previousRotation.eulerAngles.z / 6) % 60;
                    var newMinute = (60 - (int) transform.localRotation.eulerAngles.z / 6) % 60;
                    var hourDelta = 0;
                    // Moving from above 45 to below 15 means passing twelve clockwise, so one hour
                    // is added. The reverse subtracts one.
                    if (previousMinute < 60 && previousMinute > 45 && newMinute < previousMinute && newMinute < 15)
                    {
                        hourDelta = 1;
                    }
                    else if (newMinute < 60 && newMinute > 45 && previousMinute < newMinute && previousMinute < 15)
                    {
                        hourDelta = -1;
                    }

                    // The carry goes through AddHours so day and month rollover is handled, then
                    // the minute is replaced and the other fields, including Kind, are kept.
                    var shifted = m_Calendar.CurrentDate.AddHours(hourDelta);
                    m_Calendar.CurrentDate = new DateTime(shifted.Year, shifted.Month, shifted.Day, shifted.Hour,
                        newMinute, shifted.Second, shifted.Millisecond, shifted.Kind);
                }
                else if (m_NeedleType == NeedleHand.Second)
                {
                    var previousSecond = (60 - (int) previousRotation.eulerAngles.z / 6) % 60;
                    var newSecond = (60 - (int) transform.localRotation.eulerAngles.z / 6) % 60;
                    var minuteDelta = 0;
                    // Same carry rule as for minutes, applied to seconds and carrying into the
                    // minute.
                    if (previousSecond < 60 && previousSecond > 45 && newSecond < previousSecond && newSecond < 15)
                    {
                        minuteDelta = 1;
                    }
                    else if (newSecond < 60 && newSecond > 45 && previousSecond < newSecond && previousSecond < 15)
                    {
                        minuteDelta = -1;
                    }

                    var shifted = m_Calendar.CurrentDate.AddMinutes(minuteDelta);
                    m_Calendar.CurrentDate = new DateTime(shifted.Year, shifted.Month, shifted.Day, shifted.Hour,
                        shifted.Minute, newSecond, shifted.Millisecond, shifted.Kind);
                }
                else if (m_NeedleType == NeedleHand.Hour)
                {
                    var currentHour = m_Calendar.CurrentDate.Hour;
                    // The hour dial is 12-hour at 30 degrees per hour: z=270 gives 12-9 = 3.
                    var previousHour = (12 - (int) previousRotation.eulerAngles.z / 30) % 12;
                    var newHour = (12 - (int) transform.localRotation.eulerAngles.z / 30) % 12;
                    var hourDelta = 0;
                    // Unwraps a crossing of twelve so the difference stays small: previous 11, new
                    // 1 becomes new 13.
                    if (previousHour < 12 && previousHour > 9 && newHour < previousHour && newHour < 3)
                    {
                        newHour += 12;
                    }
                    else if (newHour < 12 && newHour > 9 && previousHour < newHour && previousHour < 3)
                    {
                        newHour -= 12;
                    }

                    if (currentHour != previousHour)
                    {
                        previousHour += 12;
                        newHour += 12;
                    }

                    // For example, 11 to 13 gives +2, so 23:00 becomes 01:00 on the next day
                    // through AddHours.
                    hourDelta = newHour - previousHour;
                    var shifted = m_Calendar.CurrentDate.AddHours(hourDelta);
                    m_Calendar.CurrentDate = new DateTime(shifted.Year, shifted.Month, shifted.Day, shifted.Hour,
                        shifted.Minute, shifted.Second, shifted.Millisecond, shifted.Kind);
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Calendar == null)
            {
                // Found lazily from the parent hierarchy on first enable.
                m_Calendar = GetComponentInParent<Calendar>();
            }

            if (!m_IsRegistered)
            {
                m_Calendar.DateTimeChanged += OnTimeChanged;
                m_IsRegistered = true;
                // Syncs the target rotation at once instead of waiting for the next change event.
                OnTimeChanged(m_Calendar.CurrentDate);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (m_IsRegistered)
            {
                // The flag is reset so that re-enabling subscribes again.
                m_Calendar.DateTimeChanged -= OnTimeChanged;
                m_IsRegistered = false;
            }
        }
    }
}
