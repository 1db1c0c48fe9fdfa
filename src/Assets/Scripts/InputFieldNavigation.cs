using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFieldNavigation : MonoBehaviour
{
    public TMP_InputField[] inputFields; //array einmal selbst initialisieren, nachdem weitere inputfelder hinzugefügt wurden
    private bool inputFieldProcessing = false;
    public TMP_Dropdown[] dropdowns;
    public Slider[] sliders;
    private bool sliderProcessing = false;
    public ProjectManager projectManager;

    #region focus input field
    /// <summary>
    /// Deselecting can end the current edit and raise onEndEdit synchronously. The flag stops
    /// OnInputFieldEndEdit from moving focus a second time during this switch.
    /// </summary>
    private void FocusInputField(int index)
    {
        // Sperre die Navigation, solange der Fokus gewechselt wird
        inputFieldProcessing = true;

        // Deaktiviere den Fokus vom EventSystem, um das Input-Feld zu deaktivieren
        EventSystem.current.SetSelectedGameObject(null);

        // Synchronisiere den UI-Änderungen mit dem EventSystem
        EventSystem.current.SetSelectedGameObject(inputFields[index].gameObject);
        inputFields[index].ActivateInputField();

        // Gib die Navigation wieder frei
        inputFieldProcessing = false;
    }

    #endregion
    #region expanded selected input field necessary for tab key
    private int getSelectedInputFieldIndexforTab() {

        for (int i = 0; i < inputFields.Length; i++)
        {
            if (EventSystem.current.currentSelectedGameObject == inputFields[i].gameObject)
            {
                return i; // Das ausgewählte Eingabefeld gefunden
            }
        }

        // This also covers a selected dropdown or slider, and then Tab moves to the first or
        // wrapped field.
        return -1; // Kein Eingabefeld ausgewählt

    }

    #endregion



    #region "Next Row"


    private int getNextRowFromRow(int CurSelectedInputFieldIndex)
    {
        //gets the next input field from CurSelectedInputFieldIndex in a circle way, i.e, from the last goes to the first

        var newIndex = ((CurSelectedInputFieldIndex + 1) % inputFields.Length + inputFields.Length) % inputFields.Length;


        var PreNewIndex = newIndex;

        // A field is skipped when it is not interactable or when its parent, not the field itself,
        // is inactive in the hierarchy.
        while (!inputFields[newIndex].interactable ||
                !inputFields[newIndex].transform.parent.gameObject.activeInHierarchy)
        {

            // Nächsten Index ermitteln 
            newIndex = ((newIndex + 1) % inputFields.Length + inputFields.Length) % inputFields.Length;

            //Abbruchbedingung,falls alle welche nicht interagiert werden können
            if (newIndex == PreNewIndex)
            {
                break; // Brechen, wenn alle Eingabefelder durchsucht wurden
            }
        }

        return newIndex;
    }
    #endregion "Next Row"


    #region "Prev Row"

    private int getPrevRowFromRow(int CurSelectedInputFieldIndex)
    {
        //gets the previous input field from CurSelectedInputFieldIndex in a circle way, i.e, from the first goes to the last

        var newIndex = ((CurSelectedInputFieldIndex - 1) % inputFields.Length + inputFields.Length) % inputFields.Length;


        var PreNewIndex = newIndex;

        while (!inputFields[newIndex].interactable ||
                !inputFields[newIndex].transform.parent.gameObject.activeInHierarchy)
        {

            // Vorherigen Index ermitteln 
            newIndex = ((newIndex - 1) % inputFields.Length + inputFields.Length) % inputFields.Length;

            //Abbruchbedingung,falls alle welche nicht interagiert werden können
            if (newIndex == PreNewIndex)
            {
                break; // Brechen, wenn alle Eingabefelder durchsucht wurden
            }
        }

        return newIndex;
    }



    #endregion "Prev Row"



    #region inputFieldNav Methoden

    private void Update()
    {
        #region key down Tabulator traversal logic 

        if (!inputFieldProcessing &&
            Input.GetKeyDown(KeyCode.Tab) &&
            (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)))
        {
            //navigate from right to left via tab key 
            int selectedIndex = getSelectedInputFieldIndexforTab();
            int prevInpFieldIndex = getPrevRowFromRow(selectedIndex);
            FocusInputField(prevInpFieldIndex);
        }
        else
        if (!inputFieldProcessing &&
            Input.GetKeyDown(KeyCode.Tab))
        {
            //navigate from left to right via tab key
            int selectedIndex = getSelectedInputFieldIndexforTab();
            int nextInpFieldIndex = getNextRowFromRow(selectedIndex);
            FocusInputField(nextInpFieldIndex);

        }

        #endregion
    }

    #endregion



    #region Start

    private void Start()
    {
        foreach (TMP_InputField input in inputFields)
        {
            // Only fields present in the array at Start get this listener.
            input.onEndEdit.AddListener(OnInputFieldEndEdit);
        }
    }

    #endregion



    private void OnInputFieldEndEdit(string value)
    {
        // GetKeyDown stays true for the whole frame, so a Tab that ends an edit is handled here
        // unless a focus switch is already running.
        if (!inputFieldProcessing &&
    Input.GetKeyDown(KeyCode.Tab))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                int selectedIndex = getSelectedInputFieldIndexforTab();
                int prevInpFieldIndex = getPrevRowFromRow(selectedIndex);
                FocusInputField(prevInpFieldIndex);
            }
            else
            {
                int selectedIndex = getSelectedInputFieldIndexforTab();
                int nextInpFieldIndex = getNextRowFromRow(selectedIndex);
                FocusInputField(nextInpFieldIndex);
            }
        }

        // This runs on every end of an edit, even when the text did not change.
        projectManager.SetUnsavedChangesTrue();
    }

    #region slider state

    public void SelectSlider(Slider sliderItem)
    {
        // A non-interactable slider never sets the flag, but DisableSlider always clears it.
        if (sliderItem.interactable)
        {
            sliderProcessing = true;
        }
    }

    public void DisableSlider()
    {
        sliderProcessing = false;
    }

    #endregion

    #region clear

    public void clearAllEntries()
    {
        TMP_InputField[] inputFields = this.inputFields;
        for (int i = 0; i < inputFields.Length; ++i)
        {
            // The WithoutNotify setters reset the values without raising value-change listeners.
            inputFields[i].SetTextWithoutNotify(string.Empty);
        }
        var componentsInChildren = dropdowns;
        for (int i = 0; i < componentsInChildren.Length; ++i)
        {
            componentsInChildren[i].SetValueWithoutNotify(0);
        }
    }

    #endregion

    #region input replacement

    public void ChangeTextToLowerCase(TMP_InputField inputField)
    {
        // Assigning text raises onValueChanged. ToLower uses the current culture.
        inputField.text = inputField.text.ToLower();
    }

    #endregion

    #region focus state

    /// <summary>
    /// This returns false only when no slider is held, no field is focused and no dropdown is
    /// expanded.
    /// </summary>
    public bool LrSwitchShouldBeDisabled()
    {
        if (!sliderProcessing)
        {
            if (!anyInputFieldFocused())
            {
                TMP_Dropdown[] dropdowns = this.dropdowns;
                for (int i = 0; i < dropdowns.Length; ++i)
                {
                    if (dropdowns[i].IsExpanded)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        return true;
    }

    public bool anyInputFieldFocused()
    {
        foreach (TMP_InputField input in inputFields)
        {
            if (input.isFocused)
            {
                return true;
            }
        }
        return false;
    }

    #endregion
}
