using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AudioPlaybackManager : MonoBehaviour
{
    // ************ Background audio section ********************
    public Button backgroundPlayButton;
    public Button backgroundStopButton;
    public Toggle backgroundLoopButton;
    public Image backgroundVolumeIcon;
    public Slider backgroundVolumeSlider;
    public Slider backgroundTimelineSlider;
    public TMP_InputField backgroundAudioInputField;
    public TextMeshProUGUI backgroundElapsedText;
    public TextMeshProUGUI backgroundTotalLengthText;
    public TextMeshProUGUI backgroundVolumePercentage;
    public TMP_Dropdown builtInSounds;

    // ************ Voiceover audio section ********************
    public Button voiceoverPlayButton;
    public Button voiceoverStopButton;
    public Toggle voiceoverLoopButton;
    public Image voiceoverVolumeIcon;
    public Slider voiceoverVolumeSlider;
    public Slider voiceoverTimelineSlider;
    public TMP_InputField voiceoverAudioInputField;
    public TextMeshProUGUI voiceoverElapsedText;
    public TextMeshProUGUI voiceoverTotalLengthText;
    public TextMeshProUGUI voiceoverVolumePercentage;

    public GlobalAudioSource globalAudioSource;


    /************************* Start ***********************/

    // Start is called before the first frame update
    void Start()
    {
        // Applies the sliders' starting values to both sources and their percentage labels before
        // the user touches them.
        AdjustBackgroundVolume();
        AdjustVoiceoverVolume();

    }


    // *************************************************
    //  BACKGROUND AUDIO
    // *************************************************
    public void OnBackgroundTimelineSliderValueChanged()
    {
        float sliderValue = backgroundTimelineSlider.value;
        globalAudioSource.backgroundAudio.time = sliderValue; // Update the song position to match the slider value
    }

    public void BackgroundAudioPlay()
    {
        // Playback needs a current image with a background clip. The check also loads that clip
        // onto the source.
        if (GlobalAudioConditionsBackground())
        {


            // Skipped while the source is already playing, so a second timeline coroutine is not
            // started for the same source.
            if (!globalAudioSource.backgroundAudio.isPlaying)
            {
                globalAudioSource.backgroundAudio.Play();
                //set the backgroundPlayButton to false and the backgroundStopButton to true
                backgroundPlayButton.gameObject.SetActive(false);
                backgroundStopButton.gameObject.SetActive(true);
                //play animation
                StartCoroutine(HandleTimelineSlider(globalAudioSource.backgroundAudio, backgroundPlayButton, backgroundStopButton, backgroundTimelineSlider, backgroundElapsedText, backgroundTotalLengthText));
            }
        }
    }



    public void BackgroundAudioStop()
    {
        if (globalAudioSource.backgroundAudio.isPlaying)
        {
            globalAudioSource.backgroundAudio.Stop();
            //set the playButton to true and the stopButton to false
            backgroundPlayButton.gameObject.SetActive(true);
            backgroundStopButton.gameObject.SetActive(false);
            StopCoroutine(HandleTimelineSlider(globalAudioSource.backgroundAudio, backgroundPlayButton, backgroundStopButton, backgroundTimelineSlider, backgroundElapsedText, backgroundTotalLengthText));
        }

    }

    public void AdjustBackgroundVolume()
    {
        float sliderValue = backgroundVolumeSlider.value;
        globalAudioSource.backgroundAudio.volume = sliderValue; // Update the volume to match the slider value
                                                                // Update the displayed percentage
        backgroundVolumePercentage.text = GetVolumePercentage(backgroundVolumeSlider);
    }

    public bool GlobalAudioConditionsBackground()
    {
        //check if the global audio source has a backgroundAudio clip.
        //check if the image has a background audio clip
        bool check = false;
        ImageDrariTec thisImageDrariTec = LocalGallery.currentImageDrariTec;
        if (thisImageDrariTec == null)
        {
            return false;
        }
        else
        {
            // Unity's bool conversion on UnityEngine.Object is false for destroyed objects as well
            // as null ones. This tests both the image and its clip.
            if (thisImageDrariTec && thisImageDrariTec.audioBackgroundClip)
            {
                check = true;
                // The source takes the clip of whichever image is current. It is reassigned only
                // when that clip differs.
                if (globalAudioSource.backgroundAudio.clip != thisImageDrariTec.audioBackgroundClip)
                    globalAudioSource.backgroundAudio.clip = thisImageDrariTec.audioBackgroundClip;

                if (thisImageDrariTec.audioBackgroundClip)
                {
                    check = true;
                }
                else
                {
                    check = false;
                }

            }
            else
            {
                check = false;
            }
            return check;
        }

    }

    // *************************************************
    //  VOICEOVER AUDIO
    // *************************************************
    public void OnVoiceoverTimelineSliderValueChanged()
    {
        float sliderValue = voiceoverTimelineSlider.value;
        globalAudioSource.voiceoverAudio.time = sliderValue; // Update the song position to match the slider value
    }

    public void VoiceoverAudioPlay()
    {
        // Playback needs a current image with a voiceover clip. The check also loads that clip
        // onto the source.
        if (GlobalAudioConditionsVoiceover())
        {


            // Skipped while the source is already playing, so a second timeline coroutine is not
            // started for the same source.
            if (!globalAudioSource.voiceoverAudio.isPlaying)
            {
                globalAudioSource.voiceoverAudio.Play();
                //set the voiceoverPlayButton to false and the voiceoverStopButton to true
                voiceoverPlayButton.gameObject.SetActive(false);
                voiceoverStopButton.gameObject.SetActive(true);
                //play animation
                StartCoroutine(HandleTimelineSlider(globalAudioSource.voiceoverAudio, voiceoverPlayButton, voiceoverStopButton, voiceoverTimelineSlider, voiceoverElapsedText, voiceoverTotalLengthText));
            }
        }
    }

    /// <summary>
    /// Writes the slider position, the elapsed label and the total-length label. The total is taken
    /// from the slider's own maxValue.
    /// </summary>
    private void UpdateTimelineSlider(Slider thisSlider, float currentValue, float maxValue, TextMeshProUGUI thisText, TextMeshProUGUI thisTotalLengthText)
    {
        //reset the slider position
        thisSlider.value = currentValue;

        //update sliders
        string currentAsString = FormatTime(currentValue);
        string maxAsString = FormatTime(thisSlider.maxValue);
        thisText.text = currentAsString;
        thisTotalLengthText.text = maxAsString;
    }

    public void VoiceoverAudioStop()
    {
        if (globalAudioSource.voiceoverAudio.isPlaying)
        {
            globalAudioSource.voiceoverAudio.Stop();
            //set the playButton to true and the stopButton to false
            voiceoverPlayButton.gameObject.SetActive(true);
            voiceoverStopButton.gameObject.SetActive(false);
            StopCoroutine(HandleTimelineSlider(globalAudioSource.voiceoverAudio, voiceoverPlayButton, voiceoverStopButton, voiceoverTimelineSlider, voiceoverElapsedText, voiceoverTotalLengthText));
        }

    }
    public void AdjustVoiceoverVolume()
    {
        float sliderValue = voiceoverVolumeSlider.value;
        globalAudioSource.voiceoverAudio.volume = sliderValue; // Update the volume to match the slider value
                                                               // Update the displayed percentage
        voiceoverVolumePercentage.text = GetVolumePercentage(voiceoverVolumeSlider);
    }

    public bool GlobalAudioConditionsVoiceover()
    {
        //check if the global audio source has a voiceoverAudio clip.
        //check if the image has a voiceover audio clip
        bool check = false;
        ImageDrariTec thisImageDrariTec = LocalGallery.currentImageDrariTec;
        if (thisImageDrariTec == null)
        {
            return false;
        }
        else
        {
            // Same Unity bool conversion as the background check: false for null or destroyed
            // objects.
            if (thisImageDrariTec && thisImageDrariTec.audioVoiceOverClip)
            {
                check = true;
                if (globalAudioSource.voiceoverAudio.clip != thisImageDrariTec.audioVoiceOverClip)
                    globalAudioSource.voiceoverAudio.clip = thisImageDrariTec.audioVoiceOverClip;

                if (thisImageDrariTec.audioVoiceOverClip)
                {
                    check = true;
                }
                else
                {
                    check = false;
                }

            }
            else
            {
                check = false;
            }
            return check;
        }
    }

    /// <summary>
    /// Clears the background audio from the current image.
    /// </summary>
    public void ClearBackgroundAudio()
    {

        // When the image has no background file recorded, all of the resets below are skipped.
        if (LocalGallery.currentImageDrariTec.audioBackgroundFile != "")
        {
            LocalGallery.currentImageDrariTec.audioBackgroundFile = "";
            LocalGallery.currentImageDrariTec.audioBackgroundClip = null;
            backgroundAudioInputField.text = "";
            backgroundTimelineSlider.value = 0;
            globalAudioSource.backgroundAudio.Stop();
            backgroundElapsedText.text = "00:00";
            backgroundTotalLengthText.text = "00:00";
            // Puts the built-in sound dropdown back on its first entry.
            builtInSounds.value = 0;
        }
    }
    public void ClearVoiceoverdAudio()
    {
        // When the image has no voiceover file recorded, all of the resets below are skipped.
        if (LocalGallery.currentImageDrariTec.audioVoiceOverFile != "")
        {
            LocalGallery.currentImageDrariTec.audioVoiceOverFile = "";
            LocalGallery.currentImageDrariTec.audioVoiceOverClip = null;
            voiceoverAudioInputField.text = "";
            voiceoverTimelineSlider.value = 0;
            globalAudioSource.voiceoverAudio.Stop();
            voiceoverElapsedText.text = "00:00";
            voiceoverTotalLengthText.text = "00:00";
        }
    }

    public string GetVolumePercentage(Slider volumeSlider)
    {
        // The slider value is read as a fraction of full volume, so 0.456 shows as "46%".
        return Mathf.RoundToInt(volumeSlider.value * 100f).ToString() + "%";
    }

    public IEnumerator HandleTimelineSlider(AudioSource audioSource, Button playButton, Button stopButton, Slider timelineSlider, TextMeshProUGUI elapsedText, TextMeshProUGUI totalLengthText)
    {
        //match the slider range to the clip length
        timelineSlider.maxValue = audioSource.clip.length;
        //all the update to happen on the slider
        while (audioSource.isPlaying)
        {
            // SetValueWithoutNotify moves the slider without firing its change event. If that
            // event is bound to the timeline handler, a plain assignment would seek the audio back
            // to its own position every frame.
            timelineSlider.SetValueWithoutNotify(audioSource.time);
            UpdateTimelineSlider(timelineSlider, timelineSlider.value, timelineSlider.maxValue, elapsedText, totalLengthText);
            yield return null; //wait for the next frame
        }

        //then reset the slider value to 0 and set the buttons
        timelineSlider.value = 0f;
        elapsedText.text = FormatTime(timelineSlider.minValue);
        totalLengthText.text = FormatTime(timelineSlider.maxValue);
        stopButton.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Converts the float value from the audiosource object to format 24:35 for timelines.
    /// </summary>
    /// <param name="timeInSeconds"></param>
    /// <returns></returns>
    public static string FormatTime(float timeInSeconds)
    {
        int minutes = Mathf.FloorToInt(timeInSeconds / 60f);
        // For example, 125.7 s gives 2 minutes and 5 seconds, shown as "02:05". Minutes are not
        // capped, so 3725 s shows as "62:05".
        int seconds = Mathf.FloorToInt(timeInSeconds % 60f);

        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }
}
