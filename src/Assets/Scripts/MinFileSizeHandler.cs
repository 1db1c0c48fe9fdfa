using UnityEngine;
/// <summary>
/// Provides the minimum file size.
/// </summary>
public class MinFileSizeHandler : MonoBehaviour
{
    const float sanitationFileSize = 0f;

    /// <summary>
    /// Always returns zero, so no non-negative size falls below it.
    /// </summary>
    public static float getMinFileSize() {
        return sanitationFileSize;
    }
}
