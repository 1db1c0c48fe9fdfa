/*
 * Lets the user drag colored rectangles over a parent RawImage to mark regions by phobia kind, and
 * rebuilds such rectangles from saved normalized coordinates. A template instance clones itself
 * through CreatingDrawableRectangle or CreatingFinshedRectangle, and each clone is configured by
 * InstantiateNewRect, which fills its Image with a solid-color sprite. A drawing clone follows the
 * left mouse button in Update. On release it converts its box to bottom-left normalized
 * coordinates and appends a GraphicsOption to LocalGallery.currentImageDrariTec.phobiaElements.
 * The static currentActiveRects list holds the live rectangle objects for every instance, and
 * DeleteRectangle and CleanRectList remove entries from these stores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class PhobiaRect : MonoBehaviour
{
    /// <summary>
    /// Maps the stored phobiaType to its inspector color. None falls through with default(Color),
    /// which is transparent black (0,0,0,0).
    /// </summary>
    UnityEngine.Color GetPhobiaColor(PhobiaKind type)
    {
        UnityEngine.Color color;
        color = default(UnityEngine.Color);
        switch (phobiaType)
        {
            case PhobiaKind.Arachnophobia:
                color = arachnophobiaColor;
                break;
            case PhobiaKind.Carnophobia:
                color = carnophobiaColor;
                break;
            case PhobiaKind.Cynophobia:
                color = cynophobiaColor;
                break;
            case PhobiaKind.Entomophobia:
                color = entomophobiaColor;
                break;
            case PhobiaKind.Hematophobia:
                color = hematophobiaColor;
                break;
            case PhobiaKind.None:
                break;
        }
        return color;
    }
    /// <summary>
    /// isDrawing marks a clone waiting for or in a mouse drag, and isFinished marks one rebuilt
    /// from saved data. Start builds a sprite only when one of them is set, so the untouched
    /// template gets none.
    /// </summary>
    bool isDrawing, isFinished;
    Vector2 startMousePosition, currentMousePosition;
    public UnityEngine.Color arachnophobiaColor;
    public UnityEngine.Color carnophobiaColor;
    public UnityEngine.Color entomophobiaColor;
    public UnityEngine.Color cynophobiaColor;
    public UnityEngine.Color hematophobiaColor;
    PhobiaKind phobiaType = PhobiaKind.None;
    UnityEngine.UI.Image image;
    Sprite sprite;
    /// <summary>
    /// Static list, so every PhobiaRect shares it. It holds each committed or rebuilt rectangle so
    /// that DeleteRectangle and CleanRectList can find and destroy them.
    /// </summary>
    public static List<GameObject> currentActiveRects = new List<GameObject>();
    RectTransform rectTransform;
    bool isDragging;
    bool debugMode;
    /// <summary>
    /// Start is called here directly because this runs right after Object.Instantiate. Calling it
    /// sets image and rectTransform, so the caller can use them on the same frame.
    /// </summary>
    public void InstantiateNewRect(PhobiaRect.PhobiaKind type, bool finished)
    {
        if (finished)
        {
            isDrawing = false;
            isFinished = true;
        }
        else
        {
            isDrawing = true;
            isFinished = false;
        }
        phobiaType = type;
        Start();
    }
    /// <summary>
    /// Divides the anchored center by the image size, so a rectangle centered on the parent gives
    /// (0,0). For example, center (30,-10) on a 200x100 image gives x=0.15 and y=-0.1. Only the
    /// debug logging in Update calls this.
    /// </summary>
    public Vector4 NormalizeRectangleMiddlePoint(RectTransform rectTransform, UnityEngine.UI.RawImage rawImage)
    {
        float imageWidth = rawImage.rectTransform.rect.width;
        float imageHeight = rawImage.rectTransform.rect.height;
        if (imageWidth == 0 && debugMode)
        {
            if (debugMode)
            {
                Debug.Log("NormalizeRectangleMiddlePoint. imageWidth is 0.0f");
            }
            return Vector4.zero;
        }
        if (imageHeight == 0 && debugMode)
        {
            if (debugMode)
            {
                Debug.Log("NormalizeRectangleMiddlePoint. imageHeight is 0.0f");
            }
            return Vector4.zero;
        }
        float posX = rectTransform.anchoredPosition.x;
        float posY = rectTransform.anchoredPosition.y;
        float rectWidth = rectTransform.rect.width;
        float rectHeight = rectTransform.rect.height;
        float normX = posX / imageWidth;
        float normY = posY / imageHeight;
        float normWidth = rectWidth / imageWidth;
        float normHeight = rectHeight / imageHeight;
        return new Vector4(normX, normY, normWidth, normHeight);
    }
    /// <summary>
    /// Turns the centered anchored position into the rectangle's lower-left corner and shifts by
    /// half the image, so the image's lower-left corner is 0 and its upper-right corner is 1.
    /// Example: a 40x60 box at (30,-10) on a 200x100 image gives left 10 and bottom -40, then
    /// (0.55, 0.1, 0.2, 0.6).
    /// </summary>
    public Vector4 NormalizeRectangleBottomLeft(RectTransform rectTransform, UnityEngine.UI.RawImage rawImage)
    {
        float imageWidth = rawImage.rectTransform.rect.width;
        float imageHeight = rawImage.rectTransform.rect.height;
        if (imageWidth == 0 && debugMode)
        {
            if (debugMode)
            {
                Debug.Log("NormalizeRectangleBottomLeft. imageWidth is 0.0f");
            }
            return Vector4.zero;
        }
        if (imageHeight == 0 && debugMode)
        {
            if (debugMode)
            {
                Debug.Log("NormalizeRectangleBottomLeft. imageHeight is 0.0f");
            }
            return Vector4.zero;
        }
        float posX = rectTransform.anchoredPosition.x;
        float posY = rectTransform.anchoredPosition.y;
        float rectWidth = rectTransform.rect.width;
        float rectHeight = rectTransform.rect.height;
        float left = posX - rectWidth / 2;
        float bottom = posY - rectHeight / 2;
        float normX = (left + imageWidth / 2) / imageWidth;
        float normY = (bottom + imageHeight / 2) / imageHeight;
        float normWidth = rectWidth / imageWidth;
        float normHeight = rectHeight / imageHeight;
        return new Vector4(normX, normY, normWidth, normHeight);
    }
    /// <summary>
    /// Inverse of NormalizeRectangleBottomLeft. (0.55, 0.1, 0.2, 0.6) on 200x100 gives width 40,
    /// height 60, posX 110-100+20=30 and posY 10-50+30=-10, which is back to the original center.
    /// </summary>
    public Vector4 DenormalizeToCenter(Vector4 normalizedRect, UnityEngine.UI.RawImage rawImage)
    {
        float imageWidth = rawImage.rectTransform.rect.width;
        float imageHeight = rawImage.rectTransform.rect.height;
        if (imageWidth == 0 && debugMode)
        {
            if (debugMode)
            {
                Debug.Log("NormalizeRectangleBottomLeft. imageWidth is 0.0f");
            }
            return Vector4.zero;
        }
        if (imageHeight == 0 && debugMode)
        {
            if (debugMode)
            {
                Debug.Log("NormalizeRectangleBottomLeft. imageHeight is 0.0f");
            }
            return Vector4.zero;
        }
        float normX = normalizedRect.x;
        float normY = normalizedRect.y;
        float normWidth = normalizedRect.z;
        float normHeight = normalizedRect.w;
        float width = normWidth * imageWidth;
        float height = normHeight * imageHeight;
        float posX = normX * imageWidth - imageWidth / 2 + width / 2;
        float posY = normY * imageHeight - imageHeight / 2 + height / 2;
        return new Vector4(posX, posY, width, height);
    }
    /// <summary>
    /// Element names are saved in lower case by Update, so the match ignores case against the enum
    /// name.
    /// </summary>
    public void DeleteRectangle(PhobiaRect.PhobiaKind type)
    {
        List<GraphicsOption> matchingElements = LocalGallery.currentImageDrariTec.phobiaElements.FindAll(element => string.Equals(element.Name, type.ToString(), System.StringComparison.OrdinalIgnoreCase));
        // Scans from the end and removes only the last matching element whose ScreenRect is not
        // Rect.zero.
        for (int i = matchingElements.Count - 1; i >= 0; i--)
        {
            if (!matchingElements[i].ScreenRect.Equals(Rect.zero))
            {
                LocalGallery.currentImageDrariTec.phobiaElements.Remove(matchingElements[i]);
                break;
            }
        }
        // Likewise destroys only the most recently added live rectangle of this kind, then
        // returns.
        for (int j = currentActiveRects.Count - 1; j >= 0; j--)
        {
            PhobiaRect phobiaRect = currentActiveRects[j].GetComponent<PhobiaRect>();
            if (phobiaRect != null && phobiaRect.phobiaType.Equals(type))
            {
                GameObject rectObject = currentActiveRects[j];
                currentActiveRects.Remove(rectObject);
                Object.Destroy(rectObject);
                return;
            }
        }
    }
    /// <summary>
    /// Destroys every tracked object, then empties the list. This leaves phobiaElements untouched.
    /// </summary>
    public static void CleanRectList()
    {
        foreach (GameObject rectObject in currentActiveRects)
        {
            Object.Destroy(rectObject);
        }
        currentActiveRects.Clear();
    }
    public void Start()
    {
        image = GetComponent<UnityEngine.UI.Image>();
        rectTransform = image.GetComponent<RectTransform>();
        if (isDrawing || isFinished)
        {
            Color color = GetPhobiaColor(phobiaType);
            // A 1x1 texture with a centered pivot is stretched by the Image to fill the whole
            // RectTransform, giving a flat block of the phobia color.
            Texture2D texture = new Texture2D(1, 1);
            texture.SetPixel(0, 0, color);
            texture.Apply();
            sprite = Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        }
    }
    void Update()
    {
        if (isDrawing)
        {
            // Press records the anchor point, hold resizes the box each frame, and release commits
            // it. isDragging makes sure the release belongs to a press this clone saw while
            // drawing.
            if (Input.GetMouseButtonDown(0))
            {
                startMousePosition = Input.mousePosition;
                isDragging = true;
                image.enabled = true;
            }
            if (Input.GetMouseButton(0) && isDragging)
            {
                currentMousePosition = Input.mousePosition;
                UpdateRectFromMouse();
            }
            if (Input.GetMouseButtonUp(0) && isDragging)
            {
                currentMousePosition = Input.mousePosition;
                // isDrawing is cleared first, so this clone never reacts to the mouse again after
                // one drag.
                isDrawing = false;
                isDragging = false;
                UpdateRectFromMouse();
                RawImage rawImage = transform.parent.GetComponent<RawImage>();
                PhobiaButtonColorChanger.ResetAllPhobiasButtons();
                if (rawImage == null)
                {
                    if (debugMode)
                    {
                        Debug.Log("PhobiaRect: rawImage is null!");
                    }
                    return;
                }
                // A click without movement gives a zero-size box. It is discarded rather than
                // stored.
                if (rectTransform.sizeDelta.x == 0 || rectTransform.sizeDelta.y == 0)
                {
                    Object.Destroy(gameObject);
                    return;
                }
                currentActiveRects.Add(gameObject);
                Vector4 normalizedRect = NormalizeRectangleBottomLeft(rectTransform, rawImage);
                // The name is lowercased here, and DeleteRectangle's case-insensitive comparison
                // depends on that.
                LocalGallery.currentImageDrariTec.phobiaElements.Add(new GraphicsOption(phobiaType.ToString().ToLower(), normalizedRect.x, normalizedRect.y, normalizedRect.z, normalizedRect.w, false));
            }
        }
        if (debugMode)
        {
            Debug.Log("PhobiaRect: NormalizeRectangle: " + NormalizeRectangleMiddlePoint(rectTransform, transform.parent.GetComponent<RawImage>()).ToString());
            Debug.Log("PhobiaRect: NormalizeRectangleBottomLeft: " + NormalizeRectangleBottomLeft(rectTransform, transform.parent.GetComponent<RawImage>()).ToString());
        }
    }
    /// <summary>
    /// Camera is null, which matches a Screen Space Overlay canvas. Both points are clamped inside
    /// the parent, and the box spans them in either drag direction. Start (10,20) and current
    /// (50,-40) give size (40,60) and center (30,-10).
    /// </summary>
    void UpdateRectFromMouse()
    {
        // The parent is assumed to be the RawImage that the normalization methods measure, with
        // anchoredPosition taken from its center.
        RectTransform parentRect = transform.parent.GetComponent<RectTransform>();
        UnityEngine.Vector2 startLocal;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, startMousePosition, null, out startLocal);
        UnityEngine.Vector2 currentLocal;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, currentMousePosition, null, out currentLocal);
        startLocal = ClampToRect(startLocal, parentRect.rect);
        currentLocal = ClampToRect(currentLocal, parentRect.rect);
        UnityEngine.Vector2 size = new UnityEngine.Vector2(UnityEngine.Mathf.Abs(startLocal.x - currentLocal.x), UnityEngine.Mathf.Abs(startLocal.y - currentLocal.y));
        UnityEngine.Vector2 center = (startLocal + currentLocal) / 2;
        rectTransform.sizeDelta = size;
        rectTransform.anchoredPosition = center;
    }
    /// <summary>
    /// Clones this object under the same parent. x, y, width and height are the bottom-left
    /// normalized values that Update stores.
    /// </summary>
    public void CreatingFinshedRectangle(PhobiaRect.PhobiaKind type, float x, float y, float width, float height)
    {
        GameObject newRectObject = Object.Instantiate(gameObject, transform.parent);
        PhobiaRect newRect = newRectObject.GetComponent<PhobiaRect>();
        if (newRect == null)
        {
            Debug.LogError("newRect does not have a PhobiaRect component!");
            return;
        }
        // InstantiateNewRect runs Start, so newRect.rectTransform and newRect.image are assigned
        // before they are used below.
        newRect.InstantiateNewRect(type, true);
        RawImage rawImage = transform.parent.GetComponent<RawImage>();
        if (rawImage == null)
        {
            Debug.LogError("Parent does not have a RawImage component!");
            return;
        }
        Vector4 denormalized = DenormalizeToCenter(new Vector4(x, y, width, height), rawImage);
        RectTransform newRectTransform = newRect.rectTransform;
        newRectTransform.anchoredPosition = new Vector2(denormalized.x, denormalized.y);
        newRectTransform.sizeDelta = new Vector2(denormalized.z, denormalized.w);
        // The image is enabled explicitly here, because a finished rectangle never passes through
        // the mouse-press branch in Update that would enable it.
        newRect.image.enabled = true;
        currentActiveRects.Add(newRectObject);
    }
    /// <summary>
    /// The clone starts in drawing mode and does nothing visible until the next left-button press
    /// in its Update.
    /// </summary>
    public void CreatingDrawableRectangle(PhobiaRect.PhobiaKind type)
    {
        GameObject newRectObject = Object.Instantiate(gameObject, transform.parent);
        PhobiaRect newRect = newRectObject.GetComponent<PhobiaRect>();
        newRect.InstantiateNewRect(type, false);
    }
    /// <summary>
    /// Clamping to the parent rect keeps the bottom-left normalized values within 0 to 1.
    /// </summary>
    private Vector2 ClampToRect(Vector2 point, Rect bounds)
    {
        float clampedX = Mathf.Clamp(point.x, bounds.xMin, bounds.xMax);
        float clampedY = Mathf.Clamp(point.y, bounds.yMin, bounds.yMax);
        return new Vector2(clampedX, clampedY);
    }
    /// <summary>
    /// The enum names, via ToString, are the element names stored in phobiaElements. Renaming a
    /// member would stop saved elements from matching in DeleteRectangle.
    /// </summary>
    public enum PhobiaKind
    {
        Arachnophobia = 0,
        Carnophobia = 1,
        Entomophobia = 2,
        Cynophobia = 3,
        Hematophobia = 4,
        None = 5,
    }
}
