/*
 * Lets the user pick an audio file through an asynchronous file dialog and attaches it as either
 * background or voice-over audio of the gallery item currently held in
 * LocalGallery.currentImageDrariTec. Each Open method subscribes its own handler to the browser's
 * shared OnOpenFilesComplete event before opening the dialog. Each handler unsubscribes on every
 * return path, so one selection runs it once. On a valid pick the handler stores the path on the
 * item, starts soundLoader.loadClip as a coroutine, and shows the path in the matching input
 * field.
 */
using UnityEngine;
using UnityEngine.Networking;
using Crosstales.FB;
using UnityEngine.UI;
using TMPro;

public class AudioFileBrowser : MonoBehaviour
{
	public LocalGallery localGallery;
	public TMP_InputField backgroundAudioInputField;
	public SoundLoader soundLoader;
	public TMP_InputField voiceoverInputField;
	public GlobalAudioSource globalAudioSource;
	public AudioPlaybackManager audioPlaybackManager;

	/// <summary>
	/// Shared by both dialogs: the first filter combines all three audio extensions, the rest
	/// narrow to one each.
	/// </summary>
	private ExtensionFilter[] extensionsE = {
		new ExtensionFilter ("All audio (*.mp3, *.ogg, *.wav)", "mp3", "ogg", "wav"),
		new ExtensionFilter ("mp3 (*.mp3)", "mp3"),
		new ExtensionFilter ("ogg (*.ogg)", "ogg"),
		new ExtensionFilter ("wav (*.wav)", "wav")
	};

	public void OpenBackgroundAudioFile ()
	{
		// Is called, when the selection is done
		FileBrowser.Instance.OnOpenFilesComplete += onOpenBackgroundFilesComplete;

		// The call returns before the user chooses; the choice arrives later through the event
		// subscribed above, so that subscription has to come first.
		FileBrowser.Instance.OpenSingleFileAsync("Open file", "", "", extensionsE);

	}

	private void onOpenBackgroundFilesComplete (bool selected, string path, string[] paths)
	{

		// A null or empty path leaves everything unchanged, but the handler still unsubscribes.
		if (string.IsNullOrEmpty (path)) {
			FileBrowser.Instance.OnOpenFilesComplete -= onOpenBackgroundFilesComplete;
			return;
		}

		// Case-insensitive, so "photo.PNG" is rejected while "clip.MP3" passes; extensions not
		// listed here, audio or not, are not filtered out.
		if (path.EndsWith (".jpg", System.StringComparison.OrdinalIgnoreCase)
		    || path.EndsWith (".jpeg", System.StringComparison.OrdinalIgnoreCase)
		    || path.EndsWith (".png", System.StringComparison.OrdinalIgnoreCase)
		    || path.EndsWith (".mp4", System.StringComparison.OrdinalIgnoreCase)
		    || path.EndsWith (".mkv", System.StringComparison.OrdinalIgnoreCase)
		) {
			FileBrowser.Instance.OnOpenFilesComplete -= onOpenBackgroundFilesComplete;
			return;
		}

		// Without a selected item there is nowhere to store the path, so the pick is dropped.
		if (!LocalGallery.currentImageDrariTec) {
			Debug.Log ("onOpenBackgroundFilesComplete. Background Audio cannot be loaded unless image selected");
			FileBrowser.Instance.OnOpenFilesComplete -= onOpenBackgroundFilesComplete;
			return;
		}

        LocalGallery.currentImageDrariTec.audioBackgroundFile = path;
		// The final argument is the only difference from the voice-over load: true here, false
		// there.
		StartCoroutine (soundLoader.loadClip (path, LocalGallery.currentImageDrariTec, true));

		Debug.Log ("onOpenBackgroundFilesComplete. Background Audio selection is " + path);

		backgroundAudioInputField.text = path;

		// Deregister, so further selections don't trigger callback redundantly 
		FileBrowser.Instance.OnOpenFilesComplete -= onOpenBackgroundFilesComplete;
	}

	/// <summary>
	/// Uses a separate handler so the chosen path goes to the voice-over fields rather than the
	/// background ones.
	/// </summary>
	public void OpenVoiceOverAudioFile ()
	{
		FileBrowser.Instance.OnOpenFilesComplete += onOpenVoiceOverFilesComplete;

		FileBrowser.Instance.OpenSingleFileAsync ("Open file", "", "", extensionsE);

	}

	private void onOpenVoiceOverFilesComplete (bool selected, string path, string[] paths)
	{

		if (string.IsNullOrEmpty (path)) {
			FileBrowser.Instance.OnOpenFilesComplete -= onOpenVoiceOverFilesComplete;
			return;
		}


		if (path.EndsWith (".jpg", System.StringComparison.OrdinalIgnoreCase)
		    || path.EndsWith (".jpeg", System.StringComparison.OrdinalIgnoreCase)
		    || path.EndsWith (".png", System.StringComparison.OrdinalIgnoreCase)
		    || path.EndsWith (".mp4", System.StringComparison.OrdinalIgnoreCase)
		    || path.EndsWith (".mkv", System.StringComparison.OrdinalIgnoreCase)
		) {
			FileBrowser.Instance.OnOpenFilesComplete -= onOpenVoiceOverFilesComplete;
			return;
		}

		if (!LocalGallery.currentImageDrariTec) {
			Debug.Log ("onOpenVoiceOverFilesComplete. VoiceOver Audio cannot be loaded unless image selected");
			FileBrowser.Instance.OnOpenFilesComplete -= onOpenVoiceOverFilesComplete;
			return;
		}

        LocalGallery.currentImageDrariTec.audioVoiceOverFile = path;
		// False marks this load as voice-over, matching the field set just above.
		StartCoroutine (soundLoader.loadClip (path, LocalGallery.currentImageDrariTec, false));

		Debug.Log ("onOpenVoiceOverFilesComplete. VoiceOver Audio selection is " + path);

		voiceoverInputField.text = path;

		// Deregister, so further selections don't trigger callback redundantly 
		FileBrowser.Instance.OnOpenFilesComplete -= onOpenVoiceOverFilesComplete;
	}
}
