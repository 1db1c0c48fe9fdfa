using UnityEngine;

public class GlobalClickListener : MonoBehaviour
{
    public delegate void ClickCallback();
    /// <summary>
    /// May stay null; Update then invokes nothing.
    /// </summary>
    public ClickCallback onGlobalClick;

    void Update()
    {
        
        
        // True only on the press frame, so holding fires once.
        if (Input.GetMouseButtonDown(0))
        {
            // This will trigger the function wherever you've assigned it.
            onGlobalClick?.Invoke();
        }

    }
}
