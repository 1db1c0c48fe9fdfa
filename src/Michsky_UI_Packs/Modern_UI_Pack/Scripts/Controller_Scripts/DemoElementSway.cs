/*
 * Makes a UI element drift toward the mouse while hovered and ease back to its starting anchored
 * position otherwise, and cross-fades three CanvasGroup layers (normal, highlighted, selected)
 * with coroutines. Pointer enter and exit set the hover flag and call DissolveAll or HighlightAll
 * on a DemoElementSwayParent, which Awake finds or adds on the parent transform. Dissolve,
 * Highlight and Active each stop the three hover fades by name before starting one, and they do
 * nothing while the window-manager selection flag is set. Update runs each frame and picks a
 * position routine by the canvas render mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.Events;

namespace Michsky.MUIP
{
    public class DemoElementSway : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        // Resources
        [Header("Resources")]    
        [SerializeField] private DemoElementSwayParent swayParent;
        [SerializeField] private Canvas mainCanvas;
        [SerializeField] private RectTransform swayObject;
        [SerializeField] private CanvasGroup normalCG;
        [SerializeField] private CanvasGroup highlightedCG;
        [SerializeField] private CanvasGroup selectedCG;

        // Events
        [Header("Events")]
        [SerializeField] private UnityEvent onClick;

        // Helpers
        bool isHovering = false;
        /// <summary>
        /// While true, the hover fades are ignored so the selected look stays. WindowManagerSelect
        /// sets it and WindowManagerDeselect clears it.
        /// </summary>
        [HideInInspector] public bool wmSelected = false;

        // Settings
        [Header("Settings")]
    	[SerializeField] private float smoothness = 10;
        /// <summary>
        /// Alpha change per unscaled second. At 8, a full 0 to 1 fade takes about 0.125 s whatever
        /// Time.timeScale is.
        /// </summary>
        [SerializeField] private float transitionSpeed = 8;

        [Range(0, 1)]
        [SerializeField] private float dissolveAlpha = 0.5f;

        /// <summary>
        /// Last mouse screen position. It is refreshed only while hovering.
        /// </summary>
        Vector3 pos;
        /// <summary>
        /// Resting anchored position captured in Awake, which the sway object returns to.
        /// </summary>
        Vector2 defPos;

        // Custom functions

        public void Dissolve()
        {
            if (wmSelected) { return; }

            // These are stopped by name because StopCoroutine(string) only stops coroutines
            // started with the string overload. This keeps two fades from fighting over the same
            // alphas.
            StopCoroutine("DissolveFadeOut");
            StopCoroutine("NormalFadeIn");
            StopCoroutine("HighlightFadeIn");
            StartCoroutine("DissolveFadeOut");
        }

        IEnumerator DissolveFadeOut()
        {
            // At 60 fps and speed 8, each frame removes about 0.133, so alpha goes 1, 0.867,
            // 0.733, 0.6, 0.467 and the loop exits after four frames.
            while (normalCG.alpha > dissolveAlpha)
            {
                normalCG.alpha -= Time.unscaledDeltaTime * transitionSpeed;
                highlightedCG.alpha -= Time.unscaledDeltaTime * transitionSpeed;
                yield return null;
            }
            // The last step usually overshoots, so the values are snapped to their targets here.
            highlightedCG.alpha = 0;
            normalCG.alpha = dissolveAlpha;
            highlightedCG.gameObject.SetActive(false);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            isHovering = true;
            swayParent.DissolveAll(this);
        }

        IEnumerator NormalFadeIn()
        {
            while (normalCG.alpha < 1)
            {
                normalCG.alpha += Time.unscaledDeltaTime * transitionSpeed;
                highlightedCG.alpha -= Time.unscaledDeltaTime * transitionSpeed;
                yield return null;
            }

            normalCG.alpha = 1;
            highlightedCG.alpha = 0;
            highlightedCG.gameObject.SetActive(false);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            isHovering = false;
            swayParent.HighlightAll();
        }

        IEnumerator HighlightFadeIn()
        {
            // Other fades deactivate this layer, so it must be reactivated before it can become
            // visible.
            highlightedCG.gameObject.SetActive(true);

            while (highlightedCG.alpha < 1)
            {
                normalCG.alpha -= Time.unscaledDeltaTime * transitionSpeed;
                highlightedCG.alpha += Time.unscaledDeltaTime * transitionSpeed;
                yield return null;
            }

            highlightedCG.alpha = 1;
            normalCG.alpha = 0;
        }

        /// <summary>
        /// Awake runs before any pointer event, so swayParent and defPos are ready before first
        /// use.
        /// </summary>
        void Awake()
        {
            if (swayParent == null) 
            {
                var tempSwayParent = transform.parent.GetComponent<DemoElementSwayParent>();
                if (tempSwayParent == null) { tempSwayParent = transform.parent.gameObject.AddComponent<DemoElementSwayParent>(); }
                swayParent = tempSwayParent;
            }

            defPos = swayObject.anchoredPosition;

            normalCG.alpha = 1;
            highlightedCG.alpha = 0;
        }

        /// <summary>
        /// This is not one of the implemented pointer interfaces, so the event system won't call
        /// it. onClick fires only when something invokes this method directly.
        /// </summary>
        public void OnPointerClickOld(PointerEventData eventData)
        {
            onClick.Invoke();
        }

        public void Highlight()
        {
            if (wmSelected) { return; }

            StopCoroutine("DissolveFadeOut");
            StopCoroutine("NormalFadeIn");
            StopCoroutine("HighlightFadeIn");
            // Highlight returns to the normal look. Active is the method that fades in the
            // highlighted layer.
            StartCoroutine("NormalFadeIn");
        }

        public void Active()
        {
            if (wmSelected) { return; }

            StopCoroutine("DissolveFadeOut");
            StopCoroutine("NormalFadeIn");
            StopCoroutine("HighlightFadeIn");
            StartCoroutine("HighlightFadeIn");
        }

        public void WindowManagerSelect()
        {
            wmSelected = true;
            // The flag is set first, so hover calls arriving during this fade return early.
            StopCoroutine("HighlightFadeIn");
            StopCoroutine("NormalFadeIn");
            StartCoroutine("SelectedFadeIn");
        }

        public void WindowManagerDeselect()
        {
            wmSelected = false;
            // Both fades run together: the selected layer fades out while the normal layer dims to
            // dissolveAlpha.
            StartCoroutine("SelectedFadeOut");
            StartCoroutine("DissolveFadeOut");
        }

        IEnumerator SelectedFadeIn()
        {
            selectedCG.gameObject.SetActive(true);

            // Each frame lowers the normal and highlighted layers and raises the selected layer by
            // the same step, then snaps them to 0, 0 and 1.
            while (selectedCG.alpha < 1)
            {
                normalCG.alpha -= Time.unscaledDeltaTime * transitionSpeed;
                highlightedCG.alpha -= Time.unscaledDeltaTime * transitionSpeed;
                selectedCG.alpha += Time.unscaledDeltaTime * transitionSpeed;
                yield return null;
            }

            highlightedCG.alpha = 0;
            normalCG.alpha = 0;
            selectedCG.alpha = 1;
        }

        IEnumerator SelectedFadeOut()
        {
            while (selectedCG.alpha > 0)
            {
                selectedCG.alpha -= Time.unscaledDeltaTime * transitionSpeed;
                yield return null;
            }

            selectedCG.alpha = 0;
            selectedCG.gameObject.SetActive(false);
        }

        // Unity Methods

        void Update() 
        {
            if (isHovering) { pos = Input.mousePosition; }

            // Each render mode needs its own conversion from screen position to a world position.
            if (mainCanvas.renderMode == RenderMode.ScreenSpaceOverlay) 
            {
                overlayUpdate();
            }
            else if (mainCanvas.renderMode == RenderMode.ScreenSpaceCamera) 
            {
                screenUpdate();
            }

            else if (mainCanvas.renderMode == RenderMode.WorldSpace) 
            {
                worldSpaceUpdate();
            }
        }

        // Canvas Updates

        void overlayUpdate()
        {
            // In overlay mode, screen pixels match world position, so pos is used directly. With
            // smoothness 10 at 60 fps, each frame covers about 17% of the remaining distance,
            // which gives an ease-out.
            if (isHovering) { swayObject.position = Vector2.Lerp(swayObject.position, pos, Time.deltaTime * smoothness); }
            else { swayObject.localPosition = Vector2.Lerp(swayObject.localPosition, defPos, Time.deltaTime * smoothness); }
        }

        void screenUpdate()
        {
            // ScreenToWorldPoint at the canvas planeDistance puts the target on the canvas plane
            // seen by Camera.main.
            if (isHovering) { swayObject.position = Vector2.Lerp(swayObject.position, Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, mainCanvas.planeDistance)), Time.deltaTime * smoothness); }
            else { swayObject.localPosition = Vector2.Lerp(swayObject.localPosition, defPos, Time.deltaTime * smoothness); }
        }

        void worldSpaceUpdate()
        {
            if (isHovering) 
            { 
                // The depth passed to ScreenToWorldPoint is derived from the canvas's world z
                // rather than from a plane distance.
                Vector3 fixedMousePos = new Vector3(pos.x, pos.y, mainCanvas.transform.position.z / 6); 
                swayObject.position = Vector3.Lerp(swayObject.position, Camera.main.ScreenToWorldPoint(fixedMousePos), Time.deltaTime * smoothness); 
            }
            
            else { swayObject.localPosition = Vector3.Lerp(swayObject.localPosition, defPos, Time.deltaTime * smoothness); }
        }
    }
}
