/*
 * Animates a calendar panel in and out by scaling it and fading its CanvasGroup. Show and Hide set
 * the starting scale, alpha and direction, and set the animation value to minus the delay. Update
 * then advances that value each frame, eases it, and interpolates scale and alpha until it reaches
 * 1. Show and Hide use the CanvasGroup cached in OnEnable or by the immediate methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Paroxe.SuperCalendar.Internal
{
    public class CalendarBottomContent : UIBehaviour
    {
        public float m_TopPadding = 23f;

        public CalendarLayoutGroup m_CalendarLayoutGroup;

        private CanvasGroup m_CanvasGroup;

        private float m_AnimationValue;

        private bool m_IsShowing;

        private bool m_IsHiding;

        private bool m_AppearingFromBottom;

        private bool m_DisapearToBottom;

        /// <summary>
        /// The start or end scale for the "not bottom" direction; the bottom direction uses 0.75
        /// instead.
        /// </summary>
        private readonly Vector3 m_BigScale = Vector3.one * 2f;

        private readonly Vector3 m_SmallScale = Vector3.one * 0.75f;

        private readonly float m_DefaultDuration = 0.5f;

        private Calendar m_Calendar;

        /// <summary>
        /// Cubic ease-out: c * ((t/d - 1)^3 + 1) + b. With b=0, c=1, d=1 and t=0.5: (-0.5)^3 =
        /// -0.125, so the result is 0.875.
        /// </summary>
        private float EaseOutCubic(float t, float b, float c, float d)
        {
            float num = c;
            float num2 = t / d - 1f;
            t = num2;
            return num * (num2 * t * t + 1f) + b;
        }

        private void Update()
        {
            if (!m_IsShowing && !m_IsHiding)
            {
                return;
            }

            if (m_Calendar == null)
            {
                m_Calendar = GetComponentInParent<Calendar>();
            }

            if (m_Calendar.m_AnimatePanels)
            {
                // The value starts at minus the delay, so it stays below zero for the delay
                // period. For example, a delay of 0.25 lasts 0.125 s at this 0.5 s duration, and
                // Clamp01 holds the easing at 0 until then.
                m_AnimationValue += Time.deltaTime / m_DefaultDuration;
                if (m_AnimationValue >= 1f)
                {
                    m_AnimationValue = 1f;
                }
            }
            else
            {
                // With animation off, the panel jumps to its final state on the next frame, and
                // any delay is skipped.
                m_AnimationValue = 1f;
            }

            float alpha = 0f;
            float t = 0f;
            if (m_IsShowing)
            {
                alpha = EaseOutCubic(Mathf.Clamp01(m_AnimationValue), 0f, 1f, 1f);
                t = EaseOutCubic(Mathf.Clamp01(m_AnimationValue), 0f, 1f, 1f);
            }
            else
            {
                alpha = EaseOutCubic(Mathf.Clamp01(m_AnimationValue), 0f, 1f, 1f);
                t = EaseOutCubic(Mathf.Clamp01(m_AnimationValue), 0f, 1f, 1f);
            }

            if (m_IsShowing)
            {
                // Grows from 0.75 or shrinks from 2 down to the normal size of 1.
                base.transform.localScale = Vector3.Lerp(m_AppearingFromBottom ? m_SmallScale : m_BigScale, Vector3.one, t);
            }
            else
            {
                base.transform.localScale = Vector3.Lerp(Vector3.one, m_DisapearToBottom ? m_SmallScale : m_BigScale, t);
            }

            // Hiding uses the same eased curve but inverts it, so alpha runs from 1 to 0.
            m_CanvasGroup.alpha = (m_IsShowing ? alpha : (1f - alpha));
            // The flags are cleared only after the final values have been applied, so the last
            // frame always lands exactly on scale 1 or the end scale.
            if (m_AnimationValue >= 1f)
            {
                m_IsShowing = false;
                m_IsHiding = false;
            }
        }

        public void Hide(bool toBottom, float delay)
        {
            if (!toBottom)
            {
                // Later siblings draw on top in Unity UI, so a panel leaving "upward" is rendered
                // above the others.
                base.gameObject.transform.SetAsLastSibling();
            }

            m_AnimationValue = 0f - delay;
            m_IsShowing = false;
            m_IsHiding = true;
            // The panel restarts from its fully shown state, even if a show animation was still in
            // progress.
            base.transform.localScale = Vector3.one;
            m_CanvasGroup.alpha = 1f;
            // Input is cut off as soon as the hide starts, not when the fade ends.
            m_CanvasGroup.interactable = false;
            m_CanvasGroup.blocksRaycasts = false;
            m_DisapearToBottom = toBottom;
        }

        protected override void OnEnable()
        {
            if (m_CanvasGroup == null)
            {
                m_CanvasGroup = GetComponent<CanvasGroup>();
            }

            if (m_Calendar == null)
            {
                m_Calendar = GetComponentInParent<Calendar>();
            }
        }

        public void ShowImmediate()
        {
            if (m_CanvasGroup == null)
            {
                m_CanvasGroup = GetComponent<CanvasGroup>();
            }

            m_CanvasGroup.alpha = 1f;
            m_CanvasGroup.interactable = true;
            m_CanvasGroup.blocksRaycasts = true;
        }

        public CalendarLayoutGroup GetContentLayoutGroup()
        {
            return m_CalendarLayoutGroup;
        }

        public void HideImmediate()
        {
            if (m_CanvasGroup == null)
            {
                m_CanvasGroup = GetComponent<CanvasGroup>();
            }

            m_CanvasGroup.alpha = 0f;
            m_CanvasGroup.interactable = false;
            m_CanvasGroup.blocksRaycasts = false;
        }

        public void Show(bool fromBottom, float delay)
        {
            if (!base.gameObject.activeInHierarchy)
            {
                // Activating the object runs OnEnable, which caches the CanvasGroup used below.
                base.gameObject.SetActive(value: true);
            }

            if (!fromBottom)
            {
                base.gameObject.transform.SetAsLastSibling();
            }

            m_AnimationValue = 0f - delay;
            m_IsShowing = true;
            m_IsHiding = false;
            base.transform.localScale = (fromBottom ? m_SmallScale : m_BigScale);
            m_CanvasGroup.alpha = 0f;
            // Input is enabled at once, while the panel is still invisible.
            m_CanvasGroup.interactable = true;
            m_CanvasGroup.blocksRaycasts = true;
            m_AppearingFromBottom = fromBottom;
        }
    }
}
