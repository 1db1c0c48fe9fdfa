/*
 * Switches a TextMeshPro input field between masked and plain text, and swaps two button objects
 * so that exactly one of them is active after each call.
 */
using UnityEngine;
using TMPro;

public class PasswordToggle : MonoBehaviour
{
    public TMP_InputField inputField;
    public GameObject showButton;
    public GameObject hideButton;

    public void HidePassword()
    {
        inputField.contentType = TMP_InputField.ContentType.Password;
        // Redraws the text right away so the masking shows without waiting for the next edit.
        inputField.ForceLabelUpdate();
        showButton.SetActive(false);
        hideButton.SetActive(true);
    }

    public void ShowPassword()
    {
        inputField.contentType = TMP_InputField.ContentType.Standard;
        inputField.ForceLabelUpdate();
        showButton.SetActive(true);
        hideButton.SetActive(false);
    }
}
