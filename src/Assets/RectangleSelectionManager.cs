using UnityEngine;
using UnityEngine.UI; // Importante para componetes UI
using UnityEngine.EventSystems; // Necesario para detectar eventos del puntero (mouse)

public class RectangleSelectionManager : MonoBehaviour
{
    public GameObject rectanglePrefab; // Prefab del rectángulo
    public RawImage mainImage;
    private RectTransform canvasRect; // El RectTransform del Canvas padre
    private RectTransform currentRectangle; // El rectángulo actual que se está manipulando
    private Vector2 startPoint; // Punto de inicio del dibujo/selección
    private bool dibujando = false; // Indica si se está dibujando el rectángulo

    void Start()
    {
        // Obtener el RectTransform del Canvas padre
        canvasRect = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
        // The rectangle is created once and reused, so ToggleRectangleTool must not run before
        // Start has assigned currentRectangle.
        CreateRectangle();
    }

    // Crea el rectángulo como hijo de este objeto, oculto hasta que se active la herramienta
    void CreateRectangle()
    {
        GameObject rect = Instantiate(rectanglePrefab, transform);
        currentRectangle = rect.GetComponent<RectTransform>();
        rect.SetActive(false);
    }

    // Método llamado cuando se presiona el botón del puntero (mouse) sobre la imagen
    public void OnPointerDown(PointerEventData eventData)
    {
        startPoint = GetLocalMousePosition(); // Record the starting point
        dibujando = true; // Mark as drawing
    }

    // Método llamado mientras se arrastra el puntero (mouse) con el botón presionado
    public void OnDrag(PointerEventData eventData)
    {
        // Ignores drags that did not begin with OnPointerDown, which sets the start point.
        if (dibujando) // Usar la bandera `dibujando`
        {
            Vector2 currentPoint = GetLocalMousePosition();
            // Size is the signed offset from the start point, so it goes negative on either axis
            // when dragging left or down.
            Vector2 size = currentPoint - startPoint;

            currentRectangle.sizeDelta = size;
            // Places the center midway between both points: start (10,20) and current (50,80) give
            // size (40,60) and position (30,50).
            currentRectangle.anchoredPosition = startPoint + size / 2;
        }
    }

    // Método llamado cuando se suelta el botón del puntero (mouse)
     public void OnPointerUp(PointerEventData eventData)
     {
         dibujando = false;
     }

    // Convierte posición del mouse a coordenadas locales del Canvas
    private Vector2 GetLocalMousePosition()
    {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvasRect, Input.mousePosition, Camera.main, out localPoint);
        return localPoint;
    }

     // --- Métodos públicos para ser llamados por el Toggler ---
     // Muestra u oculta el rectángulo de selección y restablece el cursor
     public void ToggleRectangleTool(bool isOn) {
          // Both branches restore the default system cursor.
          if (isOn) {
            	currentRectangle.gameObject.SetActive(true); 
                UnityEngine.Cursor.SetCursor(null, Vector2.zero, UnityEngine.CursorMode.Auto);
          } else {
                currentRectangle.gameObject.SetActive(false); 
                UnityEngine.Cursor.SetCursor(null, Vector2.zero, UnityEngine.CursorMode.Auto); 
          }
     }
}
