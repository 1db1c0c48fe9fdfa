using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Persists the user's name and email from input fields into PlayerPrefs and stores each toggle
/// setting as 1 or 0 under a fixed key.
/// </summary>
public class GlobalConfig : MonoBehaviour {

    public TMP_InputField nameInputField;
    public TMP_InputField sendGalleryNameInputField;
    public TMP_InputField emailInputField;
    public TMP_InputField sendGalleryEmailInputField;
    public TMP_InputField sendGalleryAuthorInputField;
    public TMP_InputField adbInputPath;
    /// <summary>
    /// Last trimmed values seen; Update compares against these so PlayerPrefs is written only when
    /// the text actually changes.
    /// </summary>
    string latestNameString = string.Empty;
    string latestEmailString = string.Empty;

    void Start() {
        // Loading must come before remembering so the cached strings match the restored text; in
        // the other order the first Update would see a difference and write the same values back.
        setStoredValues();
        rememberCurrentValues();
    }

    /// <summary>
    /// Polls every frame: typing "  Ann " stores "Ann", and an edit that only adds surrounding
    /// spaces trims to the cached value and causes no write.
    /// </summary>
    void Update() {

        //if something is changed in the input field, save it to PlayerPrefs
        if (!nameInputField.text.Trim().Equals(latestNameString)) {
            latestNameString = nameInputField.text.Trim();
            PlayerPrefs.SetString("name", latestNameString);
        }

        if (!emailInputField.text.Trim().Equals(latestEmailString)) {
            latestEmailString = emailInputField.text.Trim();
            PlayerPrefs.SetString("email", latestEmailString);
        }
    }

    void rememberCurrentValues() {
        latestNameString = nameInputField.text.Trim();
        latestEmailString = emailInputField.text.Trim();
    }

    public void setHidePrefixPref(bool value) {
        // True is stored as 1 and false as 0.
        PlayerPrefs.SetInt("HidePrefix", value ? 1 : 0);
    }

    public void setTrimOriginalPrefix(bool value) {
        PlayerPrefs.SetInt("TrimOriginalPrefix", value ? 1 : 0);
    }

    public void setOpenFolderToggle(bool value) {
        PlayerPrefs.SetInt("OpenFolderAfterExport", value ? 1 : 0);
    }

    public void setOpenSendGalleryDialogue(bool value) {
        PlayerPrefs.SetInt("OpenSendGalleryDialogue", value ? 1 : 0);
    }

    public void setExportZipOnlyForDropbox(bool value) {
        PlayerPrefs.SetInt("OnlyExportZipToDropbox", value ? 1 : 0);
    }

    public void setDelPrevExports(bool value) {
        PlayerPrefs.SetInt("DeletePreviousExports", value ? 1 : 0);
    }

    public void setIncludeZipFiles(bool value) {
        PlayerPrefs.SetInt("IncludeZipFiles", value ? 1 : 0);
    }

    public void setRenameImagePref(bool value) {
        PlayerPrefs.SetInt("RenameImages", value ? 1 : 0);
    }

    void setStoredValues() {
        // Sentinel for "no stored value": a key that is missing, or that holds exactly "empty",
        // leaves its fields unchanged.
        string defaultFallbackString = "empty";

        if (!PlayerPrefs.GetString("email", defaultFallbackString).Equals(defaultFallbackString)) {
            emailInputField.text = PlayerPrefs.GetString("email");
            sendGalleryEmailInputField.text = PlayerPrefs.GetString("email");
        } 

        if (!PlayerPrefs.GetString("name", defaultFallbackString).Equals(defaultFallbackString)) {
            nameInputField.text = PlayerPrefs.GetString("name");
            sendGalleryNameInputField.text = PlayerPrefs.GetString("name");
            // The author field takes the name first and is overwritten below if a separate
            // "author" value is stored.
            sendGalleryAuthorInputField.text = PlayerPrefs.GetString("name");
        }

        if (!PlayerPrefs.GetString("author", defaultFallbackString).Equals(defaultFallbackString)) {
            sendGalleryAuthorInputField.text = PlayerPrefs.GetString("author");
        }

        if (!PlayerPrefs.GetString("adbPath", defaultFallbackString).Equals(defaultFallbackString)) {
            adbInputPath.text = PlayerPrefs.GetString("adbPath");
        }
    }
}
