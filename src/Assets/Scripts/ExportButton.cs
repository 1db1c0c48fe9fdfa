/*
 * Every fixed physics step, the script counts the interactable buttons under timelineContent and
 * sets the export UI from that count: the number label, singular or plural wording, the phobia
 * buttons, both export buttons and the static shouldExportBeEnabled flag. The panel's export
 * button turns on only when LocalGallery.numLoadingImages is zero. Until then, the project stays
 * marked as just opened. Start disables everything until the first step recounts.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ExportButton : MonoBehaviour
{
    public ProjectManager projectManager;
    public TextMeshProUGUI numberOfImagesText;
    public GameObject timelineContent;
    public TextMeshProUGUI imagesText; //can be "ITEM"/"ITEMS" depending on the number of timeline images
    private Button exportButton; //on start, set to the button in ExportButtonPrefab
    public Button exportButtonFileMenu;
    /// <summary>
    /// Static, so other classes can read it; it mirrors whether the timeline has at least one
    /// interactable item, whatever the loading state.
    /// </summary>
    public static bool shouldExportBeEnabled = false;

    private void Start()
    {
        exportButton = GetComponentInChildren<Button>();
        if (!exportButton)
        {
            Debug.Log("ExportButton.Start: cannot find component button");
        }
        numberOfImagesText.gameObject.SetActive(false);
        exportButton.interactable = false;
        exportButtonFileMenu.interactable = false;
        shouldExportBeEnabled = false;
    }

    private void FixedUpdate()
    {
        int numTimelineImages = 0;
        // Only children whose Button is interactable count, so 3 children with one disabled give a
        // count of 2.
        foreach (Transform child in timelineContent.transform)
        {
            if (child.GetComponent<Button>().interactable)
            {
                numTimelineImages += 1;
            }
        }

        if (numTimelineImages == 0)
        {
            PhobiaButtonColorChanger.DisableAllPhobiasButtons();
            numberOfImagesText.gameObject.SetActive(false);
            imagesText.text = "ITEMS";
            exportButton.interactable = false;
            shouldExportBeEnabled = false;
            exportButtonFileMenu.interactable = false;
        }
        else if (numTimelineImages == 1)
        {
            PhobiaButtonColorChanger.EnableAllPhobiasButtons();
            numberOfImagesText.gameObject.SetActive(true);
            numberOfImagesText.text = numTimelineImages.ToString();
            imagesText.text = "ITEM";

            // ImportFinished and the flag resets run again on every step while nothing is loading,
            // not just once.
            if (LocalGallery.numLoadingImages == 0)
            {
                exportButton.interactable = true;
                projectManager.ImportFinished();
                ProjectManager.justOpenedAProject = false;
                MenuHandler.somethingChangeDuringOpeningProject = false;
            }
            else
            {
                exportButton.interactable = false;
                ProjectManager.justOpenedAProject = true;
            }
            // The file-menu export follows the item count alone, so it is enabled even while
            // images are still loading.
            shouldExportBeEnabled = true;
            exportButtonFileMenu.interactable = true;
        }
        else
        {
            PhobiaButtonColorChanger.EnableAllPhobiasButtons();
            numberOfImagesText.gameObject.SetActive(true);
            numberOfImagesText.text = numTimelineImages.ToString();
            imagesText.text = "ITEMS";
            if (LocalGallery.numLoadingImages == 0)
            {
                exportButton.interactable = true;
                projectManager.ImportFinished();
                ProjectManager.justOpenedAProject = false;
                MenuHandler.somethingChangeDuringOpeningProject = false;
                // Zeroing the start time after logging makes the load-time message print only once
                // per project load.
                if (LocalGallery.timeProjectLoadingStarted != 0)
                {
                    Debug.Log("Performance. Took " + (Time.realtimeSinceStartup - LocalGallery.timeProjectLoadingStarted).ToString() + " seconds to fully load the project with all images.");
                    LocalGallery.timeProjectLoadingStarted = 0;
                }
            }
            else
            {
                exportButton.interactable = false;
                ProjectManager.justOpenedAProject = true;
            }
            shouldExportBeEnabled = true;
            exportButtonFileMenu.interactable = true;
        }
    }

} //ExportButton
