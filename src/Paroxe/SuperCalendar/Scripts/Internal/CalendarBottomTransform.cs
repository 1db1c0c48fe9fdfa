/*
 * Resizes this element's height to follow the content of the parent calendar's second panel,
 * listening for that panel's layout changes while enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Paroxe.SuperCalendar.Internal
{
	[ExecuteInEditMode]
	public class CalendarBottomTransform : UIBehaviour
	{
		private Calendar m_Calendar;
		protected override void OnEnable()
		{
			m_Calendar = this.GetComponentInParent<Calendar>();
			if (m_Calendar.m_Panels[1].GetContentLayoutGroup() != null)
			{
				m_Calendar.m_Panels[1].GetContentLayoutGroup().LayoutChanged += OnLayoutChanged;
			}
		}
		/// <summary>
		/// Unsubscribing here stops the layout group from resizing a disabled object.
		/// </summary>
		protected override void OnDisable()
		{
			if (m_Calendar.m_Panels[1].GetContentLayoutGroup() != null)
			{
				m_Calendar.m_Panels[1].GetContentLayoutGroup().LayoutChanged -= OnLayoutChanged;
			}
		}
		private void OnLayoutChanged(object sender)
		{
			if (m_Calendar.m_Panels[1].GetContentLayoutGroup() == null)
			{
				return;
			}
			RectTransform a = (object)base.transform as RectTransform;
			// Width is kept, and height is the content height plus the top padding minus 3. For
			// example, 200 and 10 give 207.
			a.sizeDelta = new Vector2(a.sizeDelta.x, m_Calendar.m_Panels[1].GetContentLayoutGroup().ContentSize.y + m_Calendar.m_Panels[1].m_TopPadding - 3f);
		}
	}
}
