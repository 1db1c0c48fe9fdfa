/*
 * Keeps the thumbnails under timelineContent in a consistent visual and selection state. Each
 * thumbnail shows its state through child Images named "Selected", "Normal", "Disabled",
 * "Highlighted" and "Light icon". Its Button's interactable flag marks whether it is on. Selecting
 * a thumbnail sets its images to the selected look and puts every other thumbnail back to normal.
 * Closing a thumbnail removes it from ImageSelector's static lists and destroys it. When the shown
 * thumbnail goes away or is switched off, ExecuteClickOnNextViableThumb calls OnClickDown on the
 * nearest interactable neighbour. If none is left, the preview is blanked and importScreen is
 * shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
public class SelectionManager : MonoBehaviour
{
    /// <summary>
    /// Its direct children are the thumbnails, and their sibling order is the order the
    /// next-thumbnail search walks.
    /// </summary>
    public GameObject timelineContent;

    [HideInInspector]
    public GameObject currentSelectedGameObject;

    public TMP_InputField displayImageName;
    public RawImage rawImage;
    /// <summary>
    /// Texture put into rawImage when no thumbnail is left to show.
    /// </summary>
    public Texture2D textureBlack;

    public GameObject importScreen;
    public ProjectManager projectManager;

    // Start is called before the first frame update
    void Start()
    {
    }

    void Update()
    {
        // Runs every frame, so a thumbnail never stays the EventSystem's selected object for long.
        clearEventSystemSelectionsOutsideOfContent();
    }

    public void closeSelectedImages()
    {

        // The objects are copied out first because the loop below removes entries from
        // currentlySelected, so that collection is never changed while it is being enumerated.
        List<GameObject> gameObjectsList = new List<GameObject>();
        foreach(ImageDrariTec go in ImageSelector.currentlySelected)
        {
            gameObjectsList.Add(go.gameObject);
        }
        int objectIndex = 0;
        foreach(GameObject go in gameObjectsList)
        {
            ImageDrariTec imageToClose = go.GetComponent<ImageDrariTec>();
            ImageSelector.allMySelectables.Remove(imageToClose);
            ImageSelector.currentlySelected.Remove(imageToClose);
            Destroy(go);
            // Unity's Destroy is carried out at the end of the frame, so the sibling index can
            // still be read here; objectIndex ends up as the index of the last object enumerated.
            objectIndex = go.transform.GetSiblingIndex();
        }

        projectManager.SetUnsavedChangesTrue();

        // When nothing was selected, objectIndex stays 0, so the search covers index 1 upward and
        // has nothing to check below.
        ExecuteClickOnNextViableThumb(objectIndex);

    }
    public void CloseAllImages()
    {
        // When timelineContent has no children, the loop body never runs, so the preview, import
        // screen and name field are left unchanged.
        foreach (Transform timelinecontentChild in timelineContent.transform)
        {
            ImageSelector.allMySelectables.Remove(timelinecontentChild.gameObject.GetComponent<ImageDrariTec>());
            ImageSelector.currentlySelected.Remove(timelinecontentChild.gameObject.GetComponent<ImageDrariTec>());
            // closeImage may click a later thumbnail if this one shows Selected, and this same
            // loop then closes that thumbnail too.
            closeImage(timelinecontentChild.gameObject);
            rawImage.enabled = false;
            Debug.Log("disabling rawImage for some reason2");
            importScreen.SetActive(true);

            displayImageName.text = "";
        }
    }

    public void CloseInactiveImages()
    {
        foreach (Transform timelinecontentChild in timelineContent.transform)
        {
            // Closes the thumbnails that ClickedStatusButton switched off; each child is expected
            // to carry a Button.
            if (!timelinecontentChild.gameObject.GetComponent<Button>().interactable)
            {
                closeImage(timelinecontentChild.gameObject);
            }
        }
    }

    /// <summary>
    /// Returns true when no child is interactable, which includes a timelineContent with no
    /// children.
    /// </summary>
    public bool areCurrenltlyAllThumbsDisabled()
    {
        foreach (Transform timelinecontentChild in timelineContent.transform)
        {
            if (isThumbInteractable(timelinecontentChild.gameObject))
            {
                return false;
            }
        }
        return true;
    }

    public void selectClickedObject(GameObject clickedGameObject)
    {
        clearEventSystemSelectionsOutsideOfContent();
        currentSelectedGameObject = clickedGameObject;

        setThumbToSelected(clickedGameObject);
        setThumbOfAllOtherToOthered(clickedGameObject);
    }

    public void closeImage(GameObject clickedGameObject)
    {
        // The neighbour is clicked first, while the object is still in the hierarchy, so its
        // sibling index is valid.
        if (hasThumbCertainState(clickedGameObject, "Selected"))
        {
            ExecuteClickOnNextViableThumb(clickedGameObject);
        }
        ImageSelector.allMySelectables.Remove(clickedGameObject.GetComponent<ImageDrariTec>());
        ImageSelector.currentlySelected.Remove(clickedGameObject.GetComponent<ImageDrariTec>());
        Destroy(clickedGameObject);

        projectManager.SetUnsavedChangesTrue();
    }

    public bool hasThumbCertainState(GameObject _clickedGameObject, string _state)
    {
        // Images on inactive child objects are skipped; the result is the enabled flag of the
        // first image whose object name matches, or false if no name matches.
        Image[] imgs = _clickedGameObject.GetComponentsInChildren<Image>(false);

        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i].gameObject.name == _state)
            {
                if (imgs[i].enabled)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }

        }
        return false;
    }

    public void ClickedStatusButton(GameObject _clickedGameObject)
    {
        clearEventSystemSelectionsOutsideOfContent();

        // Read before this thumbnail's state is flipped, so it tells whether every thumbnail was
        // off before the click.
        bool currentlyAllThumbsAreInactive = areCurrenltlyAllThumbsDisabled();

        Image[] imgs = _clickedGameObject.GetComponentsInChildren<Image>(false);
        Button button = _clickedGameObject.GetComponent<Button>();

        bool isDisabled = hasThumbCertainState(_clickedGameObject, "Disabled");

        // isInactive is true when the "Disabled" image is not enabled, meaning the thumbnail is on
        // now; that branch switches it off.
        bool isInactive = !isDisabled;
        bool thumbIsCurrentlySelected = hasThumbCertainState(_clickedGameObject, "Selected");

        RawImage[] _debugRawImages = _clickedGameObject.GetComponentsInChildren<RawImage>(false);

        if (isInactive)
        {
            for (int i = 0; i < imgs.Length; i++)
            {
                if (imgs[i].gameObject.name == "Selected")
                {
                    imgs[i].enabled = false;
                }
                else if (imgs[i].gameObject.name == "Normal")
                {
                    imgs[i].enabled = false;
                }
                else if (imgs[i].gameObject.name == "Disabled")
                {
                    imgs[i].enabled = true;
                    // The interactable flag set here is what isThumbInteractable and
                    // CloseInactiveImages read.
                    button.interactable = false;
                }
                else if (imgs[i].gameObject.name == "Light icon")
                {
                    // A red light icon and a gray preview mark a switched-off thumbnail; the other
                    // branch uses green and white.
                    imgs[i].color = Color.red;
                }
                else if (imgs[i].gameObject.name == "Highlighted")
                {
                    imgs[i].enabled = false;
                }

            }
            for (int i = 0; i < _debugRawImages.Length; i++)
            {
                if (_debugRawImages[i].gameObject.name == "Image")
                {
                    _debugRawImages[i].color = Color.gray;
                }

            }
        }
        else
        {
            for (int i = 0; i < imgs.Length; i++)
            {
                if (imgs[i].gameObject.name == "Selected")
                {
                    imgs[i].enabled = false;
                }
                else if (imgs[i].gameObject.name == "Normal")
                {
                    imgs[i].enabled = true;
                }
                else if (imgs[i].gameObject.name == "Disabled")
                {
                    imgs[i].enabled = false;
                    button.interactable = true;
                }
                else if (imgs[i].gameObject.name == "Light icon")
                {
                    imgs[i].color = Color.green;
                }
                else if (imgs[i].gameObject.name == "Highlighted")
                {
                    imgs[i].enabled = false;
                }
            }
            for (int i = 0; i < _debugRawImages.Length; i++)
            {
                if (_debugRawImages[i].gameObject.name == "Image")
                {
                    _debugRawImages[i].color = Color.white;
                }

            }
        }

        // A selected thumbnail that was just switched off passes the selection to the next
        // interactable one.
        if (thumbIsCurrentlySelected && isInactive)
        {
            ExecuteClickOnNextViableThumb(_clickedGameObject);
        }

        // If every thumbnail was off and this one has just been switched on, the preview comes
        // back and this thumbnail is clicked so that it becomes selected.
        if (currentlyAllThumbsAreInactive && !isInactive)
        {
            rawImage.enabled = true;
            importScreen.SetActive(false);

            if (button)
            {
                _clickedGameObject.GetComponent<ImageSelector>().OnClickDown();
            }
        }
    }

    public bool isThumbInteractable(GameObject _clickedGameObject)
    {
        // GetComponentInChildren also checks the object itself; a thumbnail without a Button
        // counts as not interactable.
        Button button = _clickedGameObject.GetComponentInChildren<Button>();
        if (button != null && button.interactable) return true;
        return false;
    }

    /// <summary>
    /// Returns the exact negation of isThumbInteractable.
    /// </summary>
    public bool IsThumbNotInteractable(GameObject _clickedGameObject)
    {
        Button button = _clickedGameObject.GetComponentInChildren<Button>();
        if (button != null && button.interactable) return false;
        return true;
    }

    void setThumbToSelected(GameObject _clickedGameObject)
    {
        // Passing true includes images on inactive children, unlike setThumbToOthers.
        Image[] imgs = _clickedGameObject.GetComponentsInChildren<Image>(true);

        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i].gameObject.name == "Selected")
            {
                imgs[i].enabled = true;
            }
            else if (imgs[i].gameObject.name == "Normal")
            {
                imgs[i].enabled = false;
            }
            else if (imgs[i].gameObject.name == "Disabled")
            {
                if (imgs[i].enabled)
                {
                    imgs[i].enabled = true;
                }
                else
                {
                    imgs[i].enabled = false;
                }
            }
            else if (imgs[i].gameObject.name == "Highlighted")
            {
                imgs[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Only other children that contain an image named "Selected" are reset, and setThumbToOthers
    /// runs once for each such image.
    /// </summary>
    void setThumbOfAllOtherToOthered(GameObject _clickedGameObject)
    {
        foreach (Transform _child in timelineContent.transform)
        {
            GameObject childObject = _child.gameObject;
            if (childObject != _clickedGameObject)
            {
                foreach (Image img in childObject.GetComponentsInChildren<Image>(true))
                {
                    if (img.gameObject.name == "Selected")
                    {
                        setThumbToOthers(childObject);
                    }
                }
            }
        }
    }

    void setThumbToOthers(GameObject _clickedGameObject)
    {
        Image[] imgs = _clickedGameObject.GetComponentsInChildren<Image>(false);

        for (int i = 0; i < imgs.Length; i++)
        {
            if (imgs[i].gameObject.name == "Selected")
            {
                imgs[i].enabled = false;
            }
            else if (imgs[i].gameObject.name == "Normal")
            {
                imgs[i].enabled = true;
            }
            else if (imgs[i].gameObject.name == "Disabled")
            {
                if (imgs[i].enabled)
                {
                    imgs[i].enabled = true;
                }
                else
                {
                    imgs[i].enabled = false;
                }
            }
            else if (imgs[i].gameObject.name == "Highlighted")
            {
                imgs[i].enabled = false;
            }
        }
    }

    void ExecuteClickOnNextViableThumb(GameObject _clickedGameObject)
    {
        // Example: with five children and the clicked one at index 2, the search checks 3 and 4,
        // then 1 and 0, and the first interactable one wins.
        int lastSelectedIndex = _clickedGameObject.transform.GetSiblingIndex();

        GameObject executeClickObject = null;
        for (int i = lastSelectedIndex + 1; i < timelineContent.transform.childCount; i++)
        {
            GameObject thisChild = timelineContent.transform.GetChild(i).gameObject;
            bool isThumbInteratble = isThumbInteractable(thisChild);
            Debug.Log("looking for next thumbnail to click. image at " + i + " isInteractable " + isThumbInteratble);
            if (isThumbInteratble)
            {
                executeClickObject = thisChild;
                break;
            }
        }

        if (!executeClickObject)
        {
            for (int i = lastSelectedIndex - 1; i >= 0; i--)
            {
                GameObject thisChild = timelineContent.transform.GetChild(i).gameObject;
                if (isThumbInteractable(thisChild))
                {
                    executeClickObject = thisChild;
                    break;
                }
            }
        }

        // When no candidate is found, the name is cleared, the preview is hidden and set to
        // textureBlack, and the import screen is shown.
        if (executeClickObject is null)
        {
            Debug.Log("ExecuteClickOnNextViableThumb. No viable thumb active anymore!");
            displayImageName.text = "";
            rawImage.enabled = false;
            Debug.Log("disabling RawImage for some reason1");
            rawImage.texture = textureBlack;
            importScreen.SetActive(true);
        }
        else
        {
            if (executeClickObject)
            {
                executeClickObject.GetComponent<ImageSelector>().OnClickDown();
            }
        }
    }

    void ExecuteClickOnNextViableThumb(int lastSelectedIndex)
    {
        GameObject executeClickObject = null;

        for (int i = lastSelectedIndex + 1; i < timelineContent.transform.childCount; i++)
        {
            GameObject thisChild = timelineContent.transform.GetChild(i).gameObject;

            // This overload also needs an ImageSelector that is not marked selected, so thumbnails
            // still in the selection being closed are passed over.
            if (isThumbInteractable(thisChild) && thisChild.GetComponent<ImageSelector>() != null && !thisChild.GetComponent<ImageSelector>().selected)
            {
                executeClickObject = thisChild;
                break;
            }
        }

        if (!executeClickObject)
        {
            for (int i = lastSelectedIndex - 1; i >= 0; i--)
            {
                GameObject thisChild = timelineContent.transform.GetChild(i).gameObject;
                if (isThumbInteractable(thisChild) && thisChild.GetComponent<ImageSelector>() != null && !thisChild.GetComponent<ImageSelector>().selected)
                {
                    executeClickObject = thisChild;
                    break;
                }
            }
        }

        if (executeClickObject is null)
        {
            Debug.Log("ExecuteClickOnNextViableThumb. No viable thumb active anymore! disabling RawImage");
            displayImageName.text = "";
            rawImage.enabled = false;
            rawImage.texture = textureBlack;
            importScreen.SetActive(true);
        }
        else
        {
            if (executeClickObject)
            {
                executeClickObject.GetComponent<ImageSelector>().OnClickDown();
            }
        }
    }

    void clearEventSystemSelectionsOutsideOfContent()
    {
        for (int i = 0; i < timelineContent.transform.childCount; i++)
        {
            // Only a selection that is a direct child of timelineContent is cleared; other
            // selected objects, such as an input field, keep focus.
            if (timelineContent.transform.GetChild(i).gameObject == EventSystem.current.currentSelectedGameObject)
            {
                EventSystem.current.SetSelectedGameObject(null);
                break;
            }
        }
    }
}
