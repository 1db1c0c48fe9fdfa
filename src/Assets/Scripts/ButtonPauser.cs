/*
 * Disables one of seven UI buttons for a fixed real-time interval after it is pressed, and mirrors
 * each button's state in a public static flag that other code can read. PauseButton matches the
 * pressed Button against the assigned button fields to pick an internal action. It then starts a
 * coroutine that sets that button's flag and interactable property to false, waits pauseTime
 * unscaled seconds, and sets both back to true. The flags are static, so every instance of this
 * component shares them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonPauser : MonoBehaviour
{
    /// <summary>
    /// Seconds to keep a button disabled, counted with WaitForSecondsRealtime so a changed
    /// Time.timeScale does not stretch or freeze it; with the default 3, a button pressed at t=10s
    /// becomes clickable again at t=13s.
    /// </summary>
    public float pauseTime = 3;

    public Button applyCopyRightToAllButton;
    public Button applyAudioToAllButton;

    public Button resetGPSButton;
    public Button applyGPSToAllButton;

    public Button resetTimeAndDateButton;
    public Button applyTimeAndDateButton;

    public Button exportCSVButton;
    
    /// <summary>
    /// Each flag is false only while its button's pause coroutine is between its two switches, and
    /// true otherwise.
    /// </summary>
    public static bool applyCopyRightToAllButtonIsAllowedToBeInteractable = true;
    public static bool applyAudioToAllButtonIsAllowedToBeInteractable = true;

    public static bool resetGPSButtonIsAllowedToBeInteractable = true;
    public static bool applyGPSToAllButtonIsAllowedToBeInteractable = true;

    public static bool resetTimeAndDateButtonIsAllowedToBeInteractable = true;
    public static bool applyTimeAndDateButtonIsAllowedToBeInteractable = true;

    public static bool exportCSVButtonIsAllowedToBeInteractable = true;
    
    /// <summary>
    /// One value per button field, plus None for a button that matches none of them.
    /// </summary>
    private enum ButtonAction
    {
        ApplyCopyRightToAll,
        ApplyAudioToAll,
        ResetGPS,
        ApplyGPSToAll,
        ResetTimeAndDate,
        ApplyTimeAndDate,
        ExportCSV,
        None
    }

    private void Start()
    {
    }

    /// <summary>
    /// The checks run in order and the first match wins, so a Button assigned to two fields takes
    /// the earlier branch. An unmatched button leaves None, and the coroutine then waits pauseTime
    /// without changing anything. A null argument throws at the first Equals call.
    /// </summary>
    public void PauseButton(Button other)
    {
        ButtonAction other2 = ButtonAction.None;
        if (other.Equals(applyCopyRightToAllButton))
        {
            other2 = ButtonAction.ApplyCopyRightToAll;
        }
        else if (other.Equals(applyAudioToAllButton))
        {
            other2 = ButtonAction.ApplyAudioToAll;
        }
        else if (other.Equals(resetGPSButton))
        {
            other2 = ButtonAction.ResetGPS;
        }
        else if (other.Equals(applyGPSToAllButton))
        {
            other2 = ButtonAction.ApplyGPSToAll;
        }
        else if (other.Equals(resetTimeAndDateButton))
        {
            other2 = ButtonAction.ResetTimeAndDate;
        }
        else if(other.Equals(applyTimeAndDateButton))
        {
            other2 = ButtonAction.ApplyTimeAndDate;
        }
        else if(other.Equals(exportCSVButton))
        {
            other2 = ButtonAction.ExportCSV;
        }
        
        
        // Unity stops the coroutine if this component is disabled or destroyed, or its GameObject
        // is deactivated, before the wait ends; the restoring switch then never runs, and the
        // button and its flag stay false.
        StartCoroutine(NowIsInBussyState(other2));
    }

    private IEnumerator NowIsInBussyState(ButtonAction nameOfButton)
    {
        // The flag is cleared first and then copied into interactable, so the two agree for the
        // whole pause.
        switch (nameOfButton)
        {
            case ButtonAction.ApplyCopyRightToAll:
                applyCopyRightToAllButtonIsAllowedToBeInteractable = false;
                applyCopyRightToAllButton.interactable = applyCopyRightToAllButtonIsAllowedToBeInteractable;
                break;
            case ButtonAction.ApplyAudioToAll:
                applyAudioToAllButtonIsAllowedToBeInteractable = false;
                applyAudioToAllButton.interactable = applyAudioToAllButtonIsAllowedToBeInteractable;
                break;
            case ButtonAction.ResetGPS:
                resetGPSButtonIsAllowedToBeInteractable = false;
                resetGPSButton.interactable = resetGPSButtonIsAllowedToBeInteractable;
                break;
            case ButtonAction.ApplyGPSToAll:
                applyGPSToAllButtonIsAllowedToBeInteractable = false;
                applyGPSToAllButton.interactable = applyGPSToAllButtonIsAllowedToBeInteractable;
                break;
            case ButtonAction.ResetTimeAndDate:
                resetTimeAndDateButtonIsAllowedToBeInteractable = false;
                resetTimeAndDateButton.interactable = resetTimeAndDateButtonIsAllowedToBeInteractable;
                break;
            case ButtonAction.ApplyTimeAndDate:
                applyTimeAndDateButtonIsAllowedToBeInteractable = false;
                applyTimeAndDateButton.interactable = applyTimeAndDateButtonIsAllowedToBeInteractable;
                break;
            case ButtonAction.ExportCSV:
                exportCSVButtonIsAllowedToBeInteractable = false;
                exportCSVButton.interactable = exportCSVButtonIsAllowedToBeInteractable;
                break;
        }

        yield return new WaitForSecondsRealtime(pauseTime);

        // Restores to true without checking other pauses: if PauseButton is called twice for one
        // button, the earlier coroutine re-enables it while the later one is still waiting.
        switch (nameOfButton)
        {
            case ButtonAction.ApplyCopyRightToAll:
                applyCopyRightToAllButtonIsAllowedToBeInteractable = true;
                applyCopyRightToAllButton.interactable = true;
                break;
            case ButtonAction.ApplyAudioToAll:
                applyAudioToAllButtonIsAllowedToBeInteractable = true;
                applyAudioToAllButton.interactable = true;
                break;
            case ButtonAction.ResetGPS:
                resetGPSButtonIsAllowedToBeInteractable = true;
                resetGPSButton.interactable = true;
                break;
            case ButtonAction.ApplyGPSToAll:
                applyGPSToAllButtonIsAllowedToBeInteractable = true;
                applyGPSToAllButton.interactable = true;
                break;
            case ButtonAction.ResetTimeAndDate:
                resetTimeAndDateButtonIsAllowedToBeInteractable = true;
                resetTimeAndDateButton.interactable = true;
                break;
            case ButtonAction.ApplyTimeAndDate:
                applyTimeAndDateButtonIsAllowedToBeInteractable = true;
                applyTimeAndDateButton.interactable = true;
                break;
            case ButtonAction.ExportCSV:
                exportCSVButtonIsAllowedToBeInteractable = true;
                exportCSVButton.interactable = true;
                break;
        }
    }
}
