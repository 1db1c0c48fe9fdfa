/*
 * Handles selecting, keyboard navigation and drag-reordering for the thumbnails in a timeline
 * strip. The static sets and flags are shared by every thumbnail, so each instance reads and
 * writes one common selection, kept in step with each thumbnail's own `selected` flag. Only the
 * thumbnail that the gallery's selection manager reports as current reacts to keys in Update. A
 * click goes through OnPointerClick to OnClickDown, which applies plain, Ctrl or Shift selection
 * and then reports the clicked image to the gallery. Dragging shifts every selected thumbnail
 * sideways and shows drop indicators, and on release MoveSibling rebuilds the sibling order from x
 * positions with the selected block inserted at the mouse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SRDebugger;
using TMPro;
using System.Linq;

public class ImageSelector : MonoBehaviour,  IPointerClickHandler, ISelectHandler, IDragHandler,  IEndDragHandler
{
    public LocalGallery localGallery;
    public ProjectManager projectManager;
    /// <summary>
    /// Shared by all instances: each thumbnail adds its own ImageDrariTec component in Awake, and
    /// being a HashSet it ignores repeated adds.
    /// </summary>
    public static HashSet<ImageDrariTec> allMySelectables = new HashSet<ImageDrariTec>();
    /// <summary>
    /// Shared selection set, kept alongside each thumbnail's `selected` flag; the selection methods
    /// below set the flag and add to this set together.
    /// </summary>
    public static HashSet<ImageDrariTec> currentlySelected = new HashSet<ImageDrariTec>();
    /// <summary>
    /// Set by Shift-clicks and reset at the end of OnClickDown, so every click starts without Shift
    /// assumed.
    /// </summary>
    public static bool shiftPressed = false;
    public bool selected = false;
    /// <summary>
    /// True from the first OnDrag call until OnEndDrag.
    /// </summary>
    public static bool draggingThumbnails = false;
    public GameObject timelineContent;
    public InputFieldNavigation inputManager;
    public ThumbnailSorter thumbnailSorter;
    public Scrollbar timelineScroll;
    private RectTransform myRectTransform;
    private Canvas _canvas;
    private int myOriginalPosition;
    /// <summary>
    /// Recomputed every frame in Update.
    /// </summary>
    private bool isCurrentSelection;
    /// <summary>
    /// Per-instance latch: set on Delete down and cleared on Delete up, so holding the key closes
    /// images once rather than on every press event.
    /// </summary>
    private bool pressedDelete;
    /// <summary>
    /// Set by the Click* navigation methods and cleared in LateUpdate; if another thumbnail becomes
    /// current later in the same frame, it won't act again on the same arrow release.
    /// </summary>
    static bool arrowKeyHandledThisFrame=false;
    /// <summary>
    /// Because pressedDelete is per instance, this shared frame number is what stops a second
    /// thumbnail from handling the same Delete press in one frame.
    /// </summary>
    static int lastDeleteFrame= -1;
    /// <summary>
    /// When true, Previous and Next move to the opposite end of the strip rather than stopping at
    /// the edge.
    /// </summary>
    private static bool wrapAroundSelection = false;
    private static bool disableArrowKeysBecauseOfPopUp = false;
	
	
	
	#region Unity Functions
	/// <summary>
	/// Registers this thumbnail and caches its RectTransform and parent Canvas; OnDrag uses the
	/// canvas scale factor to convert pointer movement.
	/// </summary>
	void Awake () 
	{
        allMySelectables.Add(gameObject.GetComponent<ImageDrariTec>());
        myRectTransform = GetComponent<RectTransform>();
        _canvas = GetComponentInParent<Canvas>();
        myOriginalPosition = transform.GetSiblingIndex();
    }
	
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Every thumbnail runs Update, but only the one the selection manager holds as current
        // goes on to handle keys.
        isCurrentSelection = localGallery.selectionManager.currentSelectedGameObject == gameObject;
        if (isCurrentSelection)
        {
            // Arrows act on key release and are skipped when the input manager disables left/right
            // switching or a popup has turned arrows off.
            if (arrowKeyHandledThisFrame == false && !inputManager.LrSwitchShouldBeDisabled() && !disableArrowKeysBecauseOfPopUp)
            {
                if (Input.GetKeyUp(KeyCode.RightArrow))
                {
                    ClickNextImage();
                }
                else if (Input.GetKeyUp(KeyCode.LeftArrow))
                {
                    ClickPreviousImage();
                }
            }
            // End selects the last thumbnail, or with Shift extends the selection to it; a scroll
            // value of 1 is the far right. The index is counted in timelineContent but applied to
            // this thumbnail's parent, so the two must be the same container.
            if (Input.GetKeyDown(KeyCode.End) && !inputManager.anyInputFieldFocused())
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    AddAllImagesFromTo(timelineContent.transform.childCount - 1);
                    timelineScroll.value = 1.0f;
                }
                else
                {
                    ClickLastImage();
                    timelineScroll.value = 1.0f;
                }
            }
            // Home mirrors End toward index 0 and scrolls to the left end.
            if (Input.GetKeyDown(KeyCode.Home) && !inputManager.anyInputFieldFocused())
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    AddAllImagesFromTo(0);
                    timelineScroll.value = 0.0f;
                }
                else
                {
                    ClickFirstImage();
                    timelineScroll.value = 0.0f;
                }
            }
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))//CTRL
            {
                if (Input.GetKeyDown(KeyCode.A) && !inputManager.anyInputFieldFocused())
                {
                    Debug.Log("ctrl + A was pressed");
                    SelectAll();
                }
            }
            // A press is handled only when this instance's latch is open, no input field has focus
            // and no thumbnail has already handled Delete this frame.
            if ((pressedDelete==false) && Input.GetKeyDown(KeyCode.Delete) && !inputManager.anyInputFieldFocused() && Time.frameCount != lastDeleteFrame)
            {
                lastDeleteFrame = Time.frameCount;
                pressedDelete = true;
                Debug.Log("pressed Delete at frame " + Time.frameCount + ", pressedDelete is " + pressedDelete + ". I am " + gameObject.name + " with parent: " + gameObject.transform.parent.gameObject.name);
                localGallery.selectionManager.closeSelectedImages();
            }
            if (Input.GetKeyUp(KeyCode.Delete))
            {
                Debug.Log("GetKeyUp of Delete was called, pressedDelete is switched back to false");
                pressedDelete = false;
            }
        }
	}

    /// <summary>
    /// LateUpdate runs after every Update, so clearing the flag here lets the next frame handle a
    /// new arrow key.
    /// </summary>
    private void LateUpdate()
    {
        arrowKeyHandledThisFrame = false;
    }
	#endregion
	
	
	#region Unity Methods
	/// <summary>
	/// Shift-click without Ctrl picks an anchor, keeps only that anchor selected and then fills up
	/// to this thumbnail. The anchor is the last selected thumbnail at or before this one, or, if
	/// there is none, the first selected one after it. For example, with 2 and 7 selected and a
	/// click on 5, index 2 becomes the anchor (7 fails i &lt;= 5), so the result is 2..5.
	/// Ctrl+Shift extends from the existing selection without clearing it.
	/// </summary>
	public void ThumbnailClicked(PointerEventData data)
    {
        // See if the shift key is presently down
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            shiftPressed = true;
            if (!(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
            {
                int anchorIndex = -1;
                for (int i = 0; i < transform.parent.childCount; i++)
                {
                    if (transform.parent.GetChild(i).GetComponent<ImageSelector>().selected && (anchorIndex == -1 || i <= transform.GetSiblingIndex()))
                    {
                        anchorIndex = i;
                    }
                }
                DeselectAll();
                if (anchorIndex != -1)
                {
                    GameObject anchor = transform.parent.GetChild(anchorIndex).gameObject;
                    anchor.GetComponent<ImageSelector>().selected = true;
                    currentlySelected.Add(anchor.GetComponent<ImageDrariTec>());
                }
                SelectFromClickedTo();
            }
            else
            {
                SelectFromClickedTo();
            }
            Debug.Log("OnSelect the sibling index of this object is " + (transform.GetSiblingIndex()).ToString() + ", shiftPressed is set to " + shiftPressed);
        }

        if (!(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) && !shiftPressed)
        {
            Debug.Log("no control or shift was pressed in OnSelect");
            return;
        }
    }
	#endregion

    /// <summary>
    /// Static so popup code can turn arrow navigation off and on without holding a reference to any
    /// thumbnail.
    /// </summary>
    public static void SetDisableArrowKeysBecauseOfPopUpInputSelection(bool disable)
    {
        disableArrowKeysBecauseOfPopUp = disable;
    }

    /// <summary>
    /// Returns the index of the first sibling whose rect contains the mouse, skipping the given
    /// rect, or -1 when the mouse is over none.
    /// </summary>
    private int GetOverlappingThumbnailIndex(RectTransform rect)
    {
        int result = -1;
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            RectTransform thumb = transform.parent.GetChild(i).GetComponent<RectTransform>();
            if (RectTransformUtility.RectangleContainsScreenPoint(thumb, Input.mousePosition) && thumb != rect)
            {
                result = i;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Prefers a selected thumbnail under the mouse, then any selected one (HashSet order is
    /// unspecified), and falls back to this thumbnail.
    /// </summary>
    private GameObject GetSelectedThumbnailUnderMouse()
    {
        foreach (ImageDrariTec iB in currentlySelected)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(iB.GetComponent<RectTransform>(), Input.mousePosition))
            {
                return iB.gameObject;
            }
        }
        foreach (ImageDrariTec iB in currentlySelected)
        {
            return iB.gameObject;
        }
        return gameObject;
    }

    /// <summary>
    /// For every sibling, checks whether the mouse is inside child 11's rect (ignoring the rect
    /// being dragged). If so, it enables child 9 when the mouse is left of that child's position
    /// and child 10 otherwise; all other siblings get both turned off. Dividing by lossyScale
    /// converts to local units, but only the sign of x decides the branch.
    /// </summary>
    private void ManageIndicators(RectTransform rect)
    {
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            RectTransform thumbInd = transform.parent.GetChild(i).GetChild(11).GetComponent<RectTransform>();
            if (RectTransformUtility.RectangleContainsScreenPoint(thumbInd, Input.mousePosition) && thumbInd.parent.GetComponent<RectTransform>() != rect)
            {
                Vector2 difference = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - new Vector2(thumbInd.position.x, thumbInd.position.y);
                difference = new Vector2(difference.x / thumbInd.lossyScale.x, difference.y / thumbInd.lossyScale.y);
                if (difference.x < 0)
                {
                    transform.parent.transform.GetChild(i).transform.GetChild(9).GetComponent<RawImage>().enabled = true;
                    transform.parent.transform.GetChild(i).transform.GetChild(10).GetComponent<RawImage>().enabled = false;
                }
                else
                {
                    transform.parent.transform.GetChild(i).transform.GetChild(9).GetComponent<RawImage>().enabled = false;
                    transform.parent.transform.GetChild(i).transform.GetChild(10).GetComponent<RawImage>().enabled = true;
                }
            }
            else
            {
                transform.parent.transform.GetChild(i).transform.GetChild(9).GetComponent<RawImage>().enabled = false;
                transform.parent.transform.GetChild(i).transform.GetChild(10).GetComponent<RawImage>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Extends the selection from the existing selection to targetIndex. The scan stops at the
    /// first selected child. If that child lies after the target, everything from the target to it
    /// is selected: with 6 selected and target 2, 2..6 is selected. If it lies before the target,
    /// the range starts at the last selected index below the target: with 1 and 4 selected and
    /// target 8, 4..8 is selected. If nothing is selected, or only the target is, nothing changes.
    /// </summary>
    public void AddAllImagesFromTo(int targetIndex)
    {
        GameObject thumbnailHolder = transform.parent.gameObject;
        for (int i = 0; i < thumbnailHolder.transform.childCount; i++)
        {
            if (thumbnailHolder.transform.GetChild(i).gameObject.GetComponent<ImageSelector>().selected && targetIndex < i)
            {
                for (int k = targetIndex; k <= i; k++)
                {
                    currentlySelected.Add(thumbnailHolder.transform.GetChild(k).gameObject.GetComponent<ImageDrariTec>());
                    thumbnailHolder.transform.GetChild(k).gameObject.GetComponent<ImageSelector>().selected = true;
                    selected = true;

                    Image[] allImages = thumbnailHolder.transform.GetChild(k).gameObject.GetComponentsInChildren<Image>(true);
                    MakeImagesForSelection(allImages);
                }
                break;
            }
            else if (thumbnailHolder.transform.GetChild(i).gameObject.GetComponent<ImageSelector>().selected && i < targetIndex)
            {
                int nextSelectedIndex = i;
                for (int k = i; k < targetIndex; k++)
                {
                    if (thumbnailHolder.transform.GetChild(k).gameObject.GetComponent<ImageSelector>().selected)
                    {
                        nextSelectedIndex = k;
                    }
                }
                for (int k = nextSelectedIndex; k <= targetIndex; k++)
                {
                    currentlySelected.Add(thumbnailHolder.transform.GetChild(k).gameObject.GetComponent<ImageDrariTec>());
                    thumbnailHolder.transform.GetChild(k).gameObject.GetComponent<ImageSelector>().selected = true;
                    selected = true;

                    Image[] allImages = thumbnailHolder.transform.GetChild(k).gameObject.GetComponentsInChildren<Image>(true);
                    MakeImagesForSelection(allImages);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Dragging an unselected thumbnail first runs OnClickDown, so a plain drag makes it the
    /// selection. Each selected thumbnail then moves by the pointer's x delta divided by the canvas
    /// scale factor, for example 20 screen pixels at scale 2 moves 10 canvas units. Vertical
    /// movement is ignored.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        draggingThumbnails = true;
        if (!eventData.pointerDrag.gameObject.GetComponent<ImageSelector>().selected)
        {
            OnClickDown();
        }
        foreach (ImageDrariTec i in currentlySelected)
        {
            i.gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(eventData.delta.x / _canvas.scaleFactor, 0);
        }

        ManageIndicators(gameObject.GetComponent<RectTransform>());
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        draggingThumbnails = false;
        // The drop target becomes the first selected sibling in hierarchy order, or stays the
        // dragged object if none is selected; MoveSibling uses it only to reach the parent and
        // confirm membership.
        GameObject target = eventData.pointerDrag.gameObject;
        for (int i = 0; i < target.transform.parent.childCount; i++)
        {
            var comp = target.transform.parent.GetChild(i).GetComponent<ImageSelector>();
            if (comp != null && comp.selected)
            {
                target = target.transform.parent.GetChild(i).gameObject;
                break;
            }
        }
        MoveSibling(target, Input.mousePosition);
        projectManager.SetUnsavedChangesTrue();

        // Hides every indicator named leftIndicator or rightIndicator across the timeline once the
        // drop is done.
        foreach (ImageDrariTec iB in timelineContent.transform.GetComponentsInChildren<ImageDrariTec>())
        {
            RawImage[] allChildren = iB.GetComponentsInChildren<RawImage>(true);
            for (int i = 0; i < allChildren.Length; i++)
            {
                RawImage rawImageGO = allChildren[i];
                if (rawImageGO.gameObject.name.Equals("leftIndicator") || rawImageGO.gameObject.name.Equals("rightIndicator"))
                {
                    rawImageGO.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Switches a thumbnail's child images to the selected look by name: Selected on, Normal and
    /// Highlighted off, and Disabled left as it was. Images with other names are untouched.
    /// </summary>
    private void MakeImagesForSelection(Image[] allImages)
    {
        for (int i = 0; i < allImages.Length; i++)
        {
            if (allImages[i].gameObject.name == "Selected")
            {
                allImages[i].enabled = true;
            }
            else if (allImages[i].gameObject.name == "Normal")
            {
                allImages[i].enabled = false;
            }
            else if (allImages[i].gameObject.name == "Disabled")
            {
                if (allImages[i].enabled == true)
                {
                    allImages[i].enabled = true;
                }
                else
                {
                    allImages[i].enabled = false;
                }
            }
            else if (allImages[i].gameObject.name == "Highlighted")
            {
                allImages[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Shift extends the selection to this thumbnail. With neither Ctrl nor Shift, the selection is
    /// cleared and this thumbnail selected. Ctrl on an already selected thumbnail removes it only
    /// while more than one is selected, so the last selection can't be Ctrl-removed and falls to
    /// the final branch, which (re)adds this thumbnail with selected visuals. In every case the
    /// gallery then receives this button and its image URL with backslashes turned into forward
    /// slashes.
    /// </summary>
    public void OnClickDown()
    {
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            shiftPressed = true;
            AddAllImagesFromTo(transform.GetSiblingIndex());
        }

        if (!(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) && !shiftPressed)
        {
            DeselectAll();
            selected = true;
            currentlySelected.Add(gameObject.GetComponent<ImageDrariTec>());
        }
        else if (!shiftPressed && selected && currentlySelected.Count > 1)
        {
            currentlySelected.Remove(gameObject.GetComponent<ImageDrariTec>());
            Deselect();
            MakeImagesDeselected(gameObject.GetComponentsInChildren<Image>(true));
        }
        else
        {
            currentlySelected.Add(gameObject.GetComponent<ImageDrariTec>());
            MakeImagesForSelection(gameObject.GetComponentsInChildren<Image>(true));
            selected = true;
        }
        localGallery.clickedButton(gameObject.GetComponent<Button>(), gameObject.GetComponent<ImageDrariTec>().imageURL.Replace("\\", "/"));
        shiftPressed = false;
    }

    /// <summary>
    /// Reverse of MakeImagesForSelection: Selected off, Normal on, Highlighted off, and Disabled
    /// unchanged.
    /// </summary>
    private void MakeImagesDeselected(Image[] allImages)
    {
        for (int i = 0; i < allImages.Length; i++)
        {
            if (allImages[i].gameObject.name == "Selected")
            {
                allImages[i].enabled = false;
            }
            else if (allImages[i].gameObject.name == "Normal")
            {
                allImages[i].enabled = true;
            }
            else if (allImages[i].gameObject.name == "Disabled")
            {
                if (allImages[i].enabled == true)
                {
                    allImages[i].enabled = true;
                }
                else
                {
                    allImages[i].enabled = false;
                }
            }
            else if (allImages[i].gameObject.name == "Highlighted")
            {
                allImages[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Despite its name, selectedImages holds every sibling; beforeSorting keeps the original order
    /// so any change can be detected at the end.
    /// </summary>
    public void MoveSibling(GameObject thumbnail, Vector3 mousePosition)
    {
        List<Transform> selectedImages = new List<Transform>();
        List<Transform> beforeSorting = new List<Transform>();
        for (int i = 0; i < thumbnail.transform.parent.childCount; i++)
        {
            selectedImages.Add(thumbnail.transform.parent.GetChild(i));
            beforeSorting.Add(thumbnail.transform.parent.GetChild(i));
        }
        // Sorting by world x and applying the indices makes the hierarchy match where the drag
        // left each thumbnail.
        selectedImages.Sort(delegate (Transform a, Transform b)
        {
            return a.position.x.CompareTo(b.position.x);
        });
        for (int i = 0; i < selectedImages.Count; i++)
        {
            selectedImages[i].SetSiblingIndex(i);
        }
        if (selectedImages.FindIndex(t => t == thumbnail.transform) == -1)
        {
            Debug.LogError("Dragged thumbnail not found in the list");
            return;
        }
        // Pulls the selected thumbnails out as one block, keeping their x order, so they can be
        // reinserted together.
        List<Transform> toMoveBack = selectedImages.Where(t => t.gameObject.GetComponent<ImageSelector>().selected).ToList();
        foreach (Transform currentTransform in toMoveBack)
            selectedImages.Remove(currentTransform);

        // The block goes before the first remaining thumbnail to the right of the mouse, or at the
        // end if there is none. For example, unselected thumbnails at x 100, 200 and 300 with the
        // mouse at 250 give index 2, so the order becomes 100, 200, block, 300.
        int newIndex = selectedImages.FindIndex(t => t.position.x > mousePosition.x);
        if (newIndex == -1)
        {
            newIndex = selectedImages.Count;
        }
        else
            newIndex = Mathf.Clamp(newIndex, 0, selectedImages.Count);

        selectedImages.InsertRange(newIndex, toMoveBack);

        for (int i = 0; i < selectedImages.Count; i++)
        {
            selectedImages[i].SetSiblingIndex(i);
        }

        // Any position that differs from the original order means the manual arrangement no longer
        // matches a sort, so the sorter's checkmarks are reset.
        for (int i = 0; i < beforeSorting.Count; i++)
        {
            if (beforeSorting[i].Equals(selectedImages[i]) == false)
            {
                thumbnailSorter.resetSortingCheckmarksAndBools();
                break;
            }
        }
        // Rebuilds the parent's layout right away instead of at the end of the frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(thumbnail.transform.parent.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Selects every active ImageDrariTec under the parent, setting its flag, adding it to the
    /// shared set and applying selected visuals.
    /// </summary>
    public void SelectAll()
    {
        GameObject thumbnailHolder = transform.parent.gameObject;
        ImageDrariTec[] allThumbnailInstances = thumbnailHolder.GetComponentsInChildren<ImageDrariTec>();
        foreach (ImageDrariTec thumbComp in allThumbnailInstances)
        {
            currentlySelected.Add(thumbComp);
            thumbComp.gameObject.GetComponent<ImageSelector>().selected = true;
            selected = true;

            Image[] allImages = thumbComp.gameObject.GetComponentsInChildren<Image>(true);
            MakeImagesForSelection(allImages);
        }
    }

    /// <summary>
    /// Does nothing in an empty strip; otherwise it replaces the selection with the last thumbnail,
    /// reports it to the gallery and scrolls to the right end.
    /// </summary>
    public void ClickLastImage()
    {
        if (timelineContent.transform.childCount <= 0)
        {
            return;
        }
        arrowKeyHandledThisFrame = true;
        DeselectAll();
        GameObject image = timelineContent.transform.GetChild(timelineContent.transform.childCount - 1).gameObject;
        image.GetComponent<ImageSelector>().selected = true;
        currentlySelected.Add(image.GetComponent<ImageDrariTec>());
        localGallery.clickedButton(image.GetComponent<Button>(), image.GetComponent<ImageDrariTec>().imageURL.Replace("\\", "/"));
        timelineScroll.value = 1.0f;
    }
    /// <summary>
    /// Moves the selection one thumbnail left of this one and lowers the scrollbar by one
    /// thumbnail's share, for example 0.1 with 10 thumbnails. At index 0 it wraps to the last
    /// thumbnail only when wrapAroundSelection is set; otherwise the selection is just cleared.
    /// </summary>
    public void ClickPreviousImage()
    {
        if (timelineContent.transform.childCount <= 0)
        {
            return;
        }
        arrowKeyHandledThisFrame = true;
        DeselectAll();

        if (transform.GetSiblingIndex() - 1 >= 0)
        {
            GameObject image = timelineContent.transform.GetChild(this.gameObject.transform.GetSiblingIndex() - 1).gameObject;
            image.GetComponent<ImageSelector>().selected = true;
            currentlySelected.Add(image.GetComponent<ImageDrariTec>());
            localGallery.clickedButton(image.GetComponent<Button>(), image.GetComponent<ImageDrariTec>().imageURL.Replace("\\", "/"));
            timelineScroll.value -= 1.0f / (timelineContent.transform.childCount);
        }
        else if (wrapAroundSelection)
        {
            GameObject image = timelineContent.transform.GetChild(timelineContent.transform.childCount - 1).gameObject;
            currentlySelected.Add(image.GetComponent<ImageDrariTec>());
            localGallery.clickedButton(image.GetComponent<Button>(), image.GetComponent<ImageDrariTec>().imageURL.Replace("\\", "/"));
            timelineScroll.value = 1.0f;
        }
    }

    /// <summary>
    /// Mirror of ClickPreviousImage: steps one thumbnail right, raises the scrollbar by
    /// 1/childCount, and at the last index wraps to the first only when wrapping is on.
    /// </summary>
    public void ClickNextImage()
    {
        if (timelineContent.transform.childCount <= 0)
        {
            return;
        }
        arrowKeyHandledThisFrame = true;
        DeselectAll();

        if (timelineContent.transform.childCount > this.gameObject.transform.GetSiblingIndex() + 1)
        {
            GameObject image = timelineContent.transform.GetChild(this.gameObject.transform.GetSiblingIndex() + 1).gameObject;
            image.GetComponent<ImageSelector>().selected = true;
            currentlySelected.Add(image.GetComponent<ImageDrariTec>());
            localGallery.clickedButton(image.GetComponent<Button>(), image.GetComponent<ImageDrariTec>().imageURL.Replace("\\", "/"));
            timelineScroll.value += 1.0f / (timelineContent.transform.childCount);
        }
        else if (wrapAroundSelection)
        {
            GameObject image = timelineContent.transform.GetChild(0).gameObject;
            currentlySelected.Add(image.GetComponent<ImageDrariTec>());
            localGallery.clickedButton(image.GetComponent<Button>(), image.GetComponent<ImageDrariTec>().imageURL.Replace("\\", "/"));
            timelineScroll.value = 0;
        }
    }


    /// <summary>
    /// Replaces the selection with the first thumbnail, reports it to the gallery and scrolls to
    /// the left end.
    /// </summary>
    public void ClickFirstImage()
    {
        if (timelineContent.transform.childCount <= 0)
        {
            return;
        }
        arrowKeyHandledThisFrame = true;
        DeselectAll();

        GameObject image = timelineContent.transform.GetChild(0).gameObject;
        image.GetComponent<ImageSelector>().selected = true;
        currentlySelected.Add(image.GetComponent<ImageDrariTec>());
        localGallery.clickedButton(image.GetComponent<Button>(), image.GetComponent<ImageDrariTec>().imageURL.Replace("\\", "/"));
        timelineScroll.value = 0f;
    }

    /// <summary>
    /// Each unit of vertical wheel delta moves the scrollbar by 0.1.
    /// </summary>
    public void ScrollThroughTheImages()
    {
        float scroll = Input.mouseScrollDelta.y;
        timelineScroll.value += scroll * 0.1f;

    }

    /// <summary>
    /// Works like AddAllImagesFromTo with this thumbnail as the target, but when the selection lies
    /// before it, the search includes the target and filling starts one past the last selected
    /// index. For example, with 2 selected and a click on 5, 3..5 are added. If this thumbnail is
    /// itself already selected, nothing is added.
    /// </summary>
    public void SelectFromClickedTo()
    {
        GameObject thumbnailHolder = transform.parent.gameObject;
        int targetIndex = transform.GetSiblingIndex();
        for (int i = 0; i < thumbnailHolder.transform.childCount; i++)
        {
            if (thumbnailHolder.transform.GetChild(i).gameObject.GetComponent<ImageSelector>().selected && targetIndex < i)
            {
                for (int k = targetIndex; k <= i; k++)
                {
                    currentlySelected.Add(thumbnailHolder.transform.GetChild(k).gameObject.GetComponent<ImageDrariTec>());
                    thumbnailHolder.transform.GetChild(k).gameObject.GetComponent<ImageSelector>().selected = true;
                    selected = true;

                    Image[] allImages = thumbnailHolder.transform.GetChild(k).gameObject.GetComponentsInChildren<Image>(true);
                    MakeImagesForSelection(allImages);
                }
                break;
            }
            else if (thumbnailHolder.transform.GetChild(i).gameObject.GetComponent<ImageSelector>().selected && i < targetIndex)
            {
                int nextSelectedIndex = i;
                for (int k = i; k <= targetIndex; k++)
                {
                    if (thumbnailHolder.transform.GetChild(k).gameObject.GetComponent<ImageSelector>().selected)
                    {
                        nextSelectedIndex = k;
                    }
                }
                for (int k = nextSelectedIndex + 1; k <= targetIndex; k++)
                {
                    currentlySelected.Add(thumbnailHolder.transform.GetChild(k).gameObject.GetComponent<ImageDrariTec>());
                    thumbnailHolder.transform.GetChild(k).gameObject.GetComponent<ImageSelector>().selected = true;
                    selected = true;

                    Image[] allImages = thumbnailHolder.transform.GetChild(k).gameObject.GetComponentsInChildren<Image>(true);
                    MakeImagesForSelection(allImages);
                }
                break;
            }
        }
    }

    public void OnSelect(BaseEventData data)
    {
    }

    /// <summary>
    /// Clears only the flag; selected visuals are switched separately by MakeImagesDeselected.
    /// </summary>
    public void Deselect()
    {
        selected = false;
    }

    /// <summary>
    /// Iterates over a copy of the set and skips null entries, which include destroyed Unity
    /// objects, then empties the shared set.
    /// </summary>
    public void DeselectAll()
    {
        ImageDrariTec[] allToDeselect = currentlySelected.ToArray();
        foreach (ImageDrariTec currentSelect in allToDeselect)
        {
            if (currentSelect != null)
            {
                currentSelect.gameObject.GetComponent<ImageSelector>().Deselect();
            }
        }
        currentlySelected.Clear();
    }

    /// <summary>
    /// A click that ends a drag is ignored, so dropping thumbnails doesn't also change the
    /// selection; OnEndDrag handles the drop.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.dragging)
            return;

        OnClickDown();
    }
}
