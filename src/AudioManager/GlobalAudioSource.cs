/*
 * A Unity component holding background and voiceover audio sources plus a pause flag.
 */
using UnityEngine;

public class GlobalAudioSource : MonoBehaviour {
    public AudioSource backgroundAudio;
    public AudioSource voiceoverAudio;

    public bool isPaused;
}
