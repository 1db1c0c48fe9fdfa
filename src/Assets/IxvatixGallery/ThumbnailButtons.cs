/*
 * Per-thumbnail UI component that refreshes the gallery's controls every frame and swaps hover
 * highlights. Each Update enables the close-all and close-inactive buttons from the timeline's
 * children, relabels the activate/deactivate button from this thumbnail's interactable state, and
 * sets a shared flag for whether a project path exists. The inactive-child scan is shared through
 * static fields, so with many thumbnails only the first one to update in a frame runs it. Pointer
 * enter and exit show the hovered or selected image's URL and swap the "Highlighted" and "Normal"
 * child images unless "Selected" is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ThumbnailButtons : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public GameObject timelineContent;
	public TMP_InputField displayImageName;
	public Button timelinePrefab;
    public Button statusButton;
	public Button closeInactiveImages;
	public RawImage rawImage;
	public GameObject importScreen;
    public Button closeAllImages;
	private Animator animator;
    private Button button;
    public TextMeshProUGUI activateAndDeactivateButton;

	public static bool closeProjectShouldBeEnabled = true;

    [HideInInspector]
    public SelectionManager selectionManager;

	/// <summary>
	/// Frame number of the last inactive-button scan; -1 makes the scan run on the first frame.
	/// </summary>
	public static int lastFrameLookedForInactiveObjects = -1;

	public static bool inactiveButtons = false;

    public void CloseImage() {
        selectionManager.closeImage(gameObject);
    }

	public void Start() {
		this.closeInactiveImages.interactable = false;

		this.button = GetComponent<Button>();
    }

    private void CreateTimelineThumbnails() {

        if (timelineContent.transform.childCount == 0) {
			closeAllImages.interactable = false;
		} else {
			closeAllImages.interactable = true;
		}

		// Example: if three thumbnails update in frame 120, the first scans and stores 120, and
		// the other two skip the loop and reuse inactiveButtons.
		if (lastFrameLookedForInactiveObjects != Time.frameCount) {
			lastFrameLookedForInactiveObjects = Time.frameCount;
		
			inactiveButtons = false;
			foreach (Transform t in timelineContent.transform) {

				Button b = t.gameObject.GetComponent<Button>();
				
				if (b != null) {
					// One non-interactable child is enough, so the scan stops at the first one
					// found.
					if (!b.interactable) {
						inactiveButtons = true;
						break;
					}
				}
			}
		}


		if (!inactiveButtons) {
			closeInactiveImages.interactable = false;
		} else {
			closeInactiveImages.interactable = true;
		}


		if (this.button.interactable) {
			// The text is written only when it differs, so an unchanged label is not reassigned
			// every frame.
			if (activateAndDeactivateButton.text != "Deactivate image") activateAndDeactivateButton.text = "Deactivate image";
        }
		else {
			if (activateAndDeactivateButton.text != "Activate image") activateAndDeactivateButton.text = "Activate image";
        }

		if (!string.IsNullOrEmpty(selectionManager.projectManager.projectFileNameAndPath)) {
			closeProjectShouldBeEnabled = true;
		} else {
			closeProjectShouldBeEnabled = false;
		}

	}

	public void OnPointerEnter(PointerEventData eventData) {
		// A non-interactable thumbnail gets no hover effect and no name display.
		if (!this.button.interactable) return;
		ImageDrariTec imageDrariTec = gameObject.GetComponent<ImageDrariTec>();

		if (imageDrariTec) {	
			selectionManager.projectManager.localGallery.displayImageName.text = imageDrariTec.imageURL;
		}
		
		// Passing false leaves out inactive children, so an inactive "Selected" object is never
		// found and counts as not selected.
		Image[] helperImages = gameObject.GetComponentsInChildren<Image>(false);
		
		bool hasSelectedComponent = false;
		for (int i = 0; i < helperImages.Length; i++) {
			if (helperImages[i].gameObject.name == "Selected") {
				// A "Selected" image that is found but disabled ends the search with no selection.
				if (!helperImages[i].enabled) break;
				hasSelectedComponent = true;
				break;
			}
		}

		for (int i = 0; i < helperImages.Length; i++) {
			if (helperImages[i].gameObject.name == "Highlighted" && !hasSelectedComponent) {
				helperImages[i].enabled = true;
			}
			else if (helperImages[i].gameObject.name == "Normal" && !hasSelectedComponent) {
				helperImages[i].enabled = false;
			}
		}
	}
	/// <summary>
	/// This method does not check interactable, so the highlight is restored and the selection's
	/// URL is shown even for a deactivated thumbnail.
	/// </summary>
	public void OnPointerExit(PointerEventData eventData) {
		Image[] helperImages = gameObject.GetComponentsInChildren<Image>(false);

		if (selectionManager.currentSelectedGameObject) {
			selectionManager.projectManager.localGallery.displayImageName.text = selectionManager.currentSelectedGameObject.GetComponent<ImageDrariTec>().imageURL;
		}

		bool hasSelectedComponent = false;
		for (int i = 0; i < helperImages.Length; i++) {
			if (helperImages[i].gameObject.name == "Selected") {
				if (!helperImages[i].enabled) break;
				hasSelectedComponent = true;
				break;
			}
		}

		for (int i = 0; i < helperImages.Length; i++) {
			if (helperImages[i].gameObject.name == "Highlighted" && !hasSelectedComponent) {
				helperImages[i].enabled = false;
			}
			else if (helperImages[i].gameObject.name == "Normal" && !hasSelectedComponent) {
				helperImages[i].enabled = true;
			}
		}

	}

	public void Update() {
		CreateTimelineThumbnails();
	}


	/// <summary>
	/// The current interactable state decides the direction. The status button's click handler runs
	/// in both cases. The label and imageTimelineActive are then set to the opposite state.
	/// </summary>
	public void ActivateAndDeactivateImage() {
	
		if (this.button.interactable) {
            statusButton.onClick.Invoke();
            activateAndDeactivateButton.text = "Activate image";
            GetComponent<ImageDrariTec>().imageTimelineActive = false;
        }
		else {
            statusButton.onClick.Invoke();
			activateAndDeactivateButton.text = "Deactivate image";
            GetComponent<ImageDrariTec>().imageTimelineActive = true;
        }

	}


}
