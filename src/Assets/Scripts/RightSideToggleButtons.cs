using UnityEngine;
using UnityEngine.UI;

public class RightSideToggleButtons : MonoBehaviour
{
    // Assign in the Inspector
    public GameObject content;
    public Image arrowImage;

    // Sprites
    public Sprite roundBottomTopTexture;
    public Sprite roundTopOnlyTexture;

    /// <summary>
    /// Starts true, so the menu begins collapsed: content hidden, arrow unrotated.
    /// </summary>
    private bool isReversed = true;
    void Awake()
    {
        // Initialize state
        content.SetActive(!isReversed); // content is active when isReversed is false
        // Expanded turns the arrow a quarter clockwise.
        arrowImage.transform.rotation = Quaternion.Euler(0, 0, isReversed ? 0 : -90f);
    }

    public void ToggleMenu()
    {
        isReversed = !isReversed;

        // Show/hide content and update visuals
        content.SetActive(!isReversed);
        arrowImage.transform.rotation = Quaternion.Euler(0, 0, isReversed ? 0 : -90f);
        if (isReversed)
        {
            // Needs an Image on this same GameObject, or this throws.
            GetComponent<Image>().sprite = roundBottomTopTexture;
        }
        else
        {
            GetComponent<Image>().sprite = roundTopOnlyTexture;
        }
    }
}
