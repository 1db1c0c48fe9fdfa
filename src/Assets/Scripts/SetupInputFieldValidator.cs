using UnityEngine;
using TMPro;

public class SetupInputFieldValidator : MonoBehaviour
{
    public TMP_InputField inputField;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        // Skipped when left unassigned in the Inspector, avoiding a NullReferenceException.
        if (inputField != null)
        {
            FileNameInputValidator validator = new FileNameInputValidator();
            inputField.inputValidator = validator;
        }
    }
}
