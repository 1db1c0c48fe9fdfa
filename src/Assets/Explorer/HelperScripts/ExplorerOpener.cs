/*
 * Unity component whose static method only logs a warning.
 */
using UnityEngine;

public class ExplorerOpener : MonoBehaviour
{
    /// <summary>
    /// The path argument is never used.
    /// </summary>
    public static void OpenExplorer(string path) {  Debug.Log("OpenExplorer should not be used anymore!!"); }
}
