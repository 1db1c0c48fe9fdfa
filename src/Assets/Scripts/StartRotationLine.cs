/*
 * Keeps a slider, a degree label and a line marker laid over a raw image in step. Each frame,
 * while the slider is interactable, the label text is parsed back into the slider value. Each
 * value change rewrites the label, shows the marker and moves it across the image width. The
 * marker's horizontal limits are recomputed at start and whenever the image's size or scale
 * changes. The marker is hidden on pointer exit or when the left mouse button is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class StartRotationLine : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    [SerializeField]
    private float delayTime = 1f;
    public GameObject lineMarker;
    public TextMeshProUGUI degreesText;
    private Slider slider;
    public RawImage rawImage;
    private float leftBound;
    private float rightBound;
    private Vector2 previousRawImageSize;
    private Vector3 previousRawImageScale;
    private void Start()
    {
        slider = GetComponent<Slider>();
        lineMarker.SetActive(false);
        slider.onValueChanged.AddListener(OnValueChange);
        // Cached so that Update can detect later size or scale changes and recompute the bounds
        // only then.
        previousRawImageSize = rawImage.rectTransform.rect.size;
        previousRawImageScale = rawImage.rectTransform.localScale;
        UpdateLineMarkerBounds();
    }
    public void HidePanelOnClickRelease()
    {
        if (Input.GetMouseButtonUp(0))
        {
            lineMarker.SetActive(false);
        }
    }
    private void UpdateLineMarkerBounds()
    {
        // Width includes the horizontal scale: a 200-wide image at scale 1.5 is 300 wide, and with
        // a 10-wide marker the bounds become -145 and 145, keeping the marker inside the edges.
        float width = rawImage.rectTransform.rect.width * rawImage.rectTransform.localScale.x;
        float lineWidth = lineMarker.GetComponent<RectTransform>().rect.width;
        leftBound = -width / 2 + lineWidth / 2;
        rightBound = width / 2 - lineWidth / 2;
        float value = slider.value;
        float range = slider.maxValue - slider.minValue;
        // Maps the value onto 0..1; with min -180, max 180 and value 90 this gives 0.75.
        float percentage = (value - slider.minValue) / range;
        float newX = Mathf.Lerp(leftBound, rightBound, percentage);
        Vector3 newPosition = lineMarker.transform.localPosition;
        newPosition.x = newX;
        lineMarker.transform.localPosition = newPosition;
    }
    public void HideHoverPanel()
    {
        lineMarker.SetActive(false);
    }
    private void Update()
    {
        HidePanelOnClickRelease();
        if (slider.interactable)
        {
            UpdateSliderValue();
        }
        if (rawImage.rectTransform.rect.size != previousRawImageSize || rawImage.rectTransform.localScale != previousRawImageScale)
        {
            UpdateLineMarkerBounds();
            previousRawImageSize = rawImage.rectTransform.rect.size;
            previousRawImageScale = rawImage.rectTransform.localScale;
        }
    }
    public void UpdateSliderValue()
    {
        if (slider.interactable)
        {
            // Access the text from the ValueText inside the slider
            string originalText = degreesText.text;
            // Strips the degree sign written by OnValueChange so the invariant-culture parse
            // accepts the text; if parsing fails, the slider keeps its value.
            string modifiedText = originalText.Replace("°", "");
            float originalValue = 0f;

            if (float.TryParse(modifiedText, NumberStyles.Float, CultureInfo.InvariantCulture, out originalValue))
            {
                slider.value = originalValue;
            }
        }
    }
    public void OnValueChange(float value)
    {
        // Update the ValueText to show the float value with two decimal places
        degreesText.text = (value < 0 ? "-" : "") + Mathf.Abs(value).ToString("F2", CultureInfo.InvariantCulture) + "°";
        // Any value change shows the marker, even when the slider is not interactable.
        ShowHoverPanel();
        // Calculate the new x position based on the slider value
        float range = slider.maxValue - slider.minValue;
        float percentage = (value - slider.minValue) / range;
        // Uses the bounds from the last UpdateLineMarkerBounds call, so it places the marker the
        // same way that method does.
        float newX = Mathf.Lerp(leftBound, rightBound, percentage);

        // Update the line marker's position
        Vector3 newPosition = lineMarker.transform.localPosition;
        newPosition.x = newX;
        lineMarker.transform.localPosition = newPosition;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        HideHoverPanel();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (slider.interactable)
        {
            ShowHoverPanel();
        }
    }
    public void ShowHoverPanel()
    {
        lineMarker.SetActive(true);
    }
}
