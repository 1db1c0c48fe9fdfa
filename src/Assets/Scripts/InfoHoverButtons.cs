using UnityEngine;
using UnityEngine.EventSystems;


public class InfoHoverButtons : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public GameObject hoverPanel; 
    /// <summary>
    /// Seconds the pointer must stay over the button before the panel appears; leaving sooner
    /// cancels it.
    /// </summary>
    [SerializeField]
    private float delayTime = 1.0f; // Delay time in seconds for the hover panel to appear  
    ImageDrariTec imgDrariTec; 

    void Start() {
        // Hide the hover panel initially
        hoverPanel.SetActive(false);
        imgDrariTec = GetComponent<ImageDrariTec>();
    }

    // Called when the mouse pointer enters the button area
    public void OnPointerEnter(PointerEventData data) {
        // Invoke the method to show the hover panel after the delay
        Invoke("ShowHoverPanel", delayTime);
    }

    // Called when the mouse pointer exits the button area
    public void OnPointerExit(PointerEventData data) {
        // Cancel the invoke to prevent the hover panel from appearing if it hasn't already
        CancelInvoke("ShowHoverPanel");
        // Hide the hover panel
        hoverPanel.SetActive(false);
    }

    /// <summary>
    /// Called by name from OnPointerEnter and cancelled by name on exit, so renaming this method
    /// silently breaks the delayed show.
    /// </summary>
    public void ShowHoverPanel() {
        // Show the hover panel
        hoverPanel.SetActive(true);
    }
}
