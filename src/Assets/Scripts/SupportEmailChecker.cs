/*
 * Shows a success notice for a given number of seconds while disabling the email button; a
 * cooldown flag shared with the setter keeps the button off until the wait ends.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SupportEmailChecker : MonoBehaviour
{

    public TMP_InputField inputFieldEmail;
    public TMP_InputField inputFieldName;
    public TMP_InputField inputFieldMessage;
    public TMP_Text successNotif;

    [HideInInspector]
    public GallerySubmitter gallerySubmitter;

    [SerializeField]
    public bool isGallerySubmitterEmailChecker;
    private bool notisCooldown;
    public Button emailButton;
    public IEnumerator showMessageSentNotification(int seconds)
    {
        notisCooldown = true;
        SetEmailButtonInteractable(false);
        successNotif.gameObject.SetActive(true);
        yield return new WaitForSeconds(seconds);

        // Cleared before re-enabling, since the setter forces the button to false while the
        // cooldown flag is set.
        notisCooldown = false;
        SetEmailButtonInteractable(true);
        successNotif.gameObject.SetActive(false);
    }
    void Start()
    {
        if (isGallerySubmitterEmailChecker)
        {
            // Looked up only when the flag is set; otherwise gallerySubmitter stays unassigned.
            gallerySubmitter = FindAnyObjectByType<GallerySubmitter>();
        }
    }
    private void SetEmailButtonInteractable(bool state)
    {
        if(notisCooldown)
        {
            emailButton.interactable = false;
            return;
        }

        emailButton.interactable = state;
    }
}
