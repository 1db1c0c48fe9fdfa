/*
 * Loads audio clips by url and caches one entry per url, so repeated requests reuse the same clip.
 * It then assigns the clip to either the background or the voice-over field of an ImageDrariTec.
 * loadClip is a coroutine: it gets or creates the entry through getSoundData, waits while another
 * coroutine is loading that url, and otherwise loads the clip itself from Resources or through
 * UnityWebRequest. The entry's Status is the shared flag these coroutines coordinate on.
 * clearLoadedSounds destroys the cached clips and empties the cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;

/** Load sound from a url and insert it into the proper background audio or voice-over field of an ImageDrariTec. */
public class SoundLoader : MonoBehaviour
{
    /// <summary>
    /// A null clip or target only logs and returns. The flag picks which field is written, and the
    /// field is assigned only when it holds a different clip.
    /// </summary>
    private void setVoiceOverClipInImageList(AudioClip clip, ImageDrariTec imageDrariTec, bool backgroundAudio)
    {
        if (clip == null)
        {
            Debug.Log("setClipInImageList. clip is null");
            return;
        }
        if (imageDrariTec == null)
        {
            Debug.Log("setClipInImageList. imageDrariTec is null");
            return;
        }

        if (backgroundAudio)
        {
            if (imageDrariTec.audioBackgroundClip != clip)
            {
                imageDrariTec.audioBackgroundClip = clip;
            }
        }
        else
        {
            if (imageDrariTec.audioVoiceOverClip != clip)
            {
                imageDrariTec.audioVoiceOverClip = clip;
            }
        }
    }

    ////////////////////////////////
    ///////  Get a sound list ///////
    ////////////////////////////////

    public enum LoadState
    {
        notLoading,
        loading,
        loaded,
        error,
    }

    public class SoundEntry
    {
        public string Url;
        public AudioClip Clip;
        /// <summary>
        /// Status goes from notLoading to loading, then to loaded or error. An entry in error is
        /// retried by the next loadClip call for its url.
        /// </summary>
        public LoadState Status;
    }

    /// <summary>
    /// The cache is searched linearly. Entries are added only by getSoundData when no url matches,
    /// so each url appears once.
    /// </summary>
    private List<SoundEntry> soundDataList = new List<SoundEntry>();

    /// <summary>
    /// Matches with a case-sensitive string Equals. On a miss it adds a notLoading entry, so the
    /// result is never null.
    /// </summary>
    private SoundEntry getSoundData(string lookUpString)
    {
        // Search for the data in the list
        for (int i = 0; i < soundDataList.Count; i++)
        {
            if (soundDataList[i].Url.Equals(lookUpString))
            {
                return soundDataList[i];
            }
        }

        // The data is not in the list, so create a new data element
        SoundEntry soundData = new SoundEntry();
        soundData.Url = lookUpString;
        soundData.Clip = null;
        soundData.Status = LoadState.notLoading;
        soundDataList.Add(soundData);
        return soundData;
    }

    public void clearLoadedSounds()
    {
        for (int i = 0; i < soundDataList.Count; i++)
        {
            if (soundDataList[i].Clip)
            {
                // Clips are destroyed before the list is cleared. ImageDrariTec fields that were
                // given these clips still reference the destroyed objects.
                Destroy(soundDataList[i].Clip);
            }
        }
        soundDataList.Clear();
    }

    private void dumpSoundData()
    {
        for (int i = 0; i < soundDataList.Count; i++)
        {
            if (soundDataList[i].Clip)
            {
                Debug.Log("soundDataList[" + i + "].url: " + soundDataList[i].Url + " audioClip ID: " + soundDataList[i].Clip.GetInstanceID() + " soundStatus: " + soundDataList[i].Status);
            }
            else
            {
                Debug.Log("soundDataList[" + i + "].url: " + soundDataList[i].Url + " audioClip ID: null. soundStatus: " + soundDataList[i].Status);
            }
        }
    }

    public IEnumerator loadClip(string url, ImageDrariTec imageDrariTec, bool backgroundAudio)
    {
        SoundEntry sd = getSoundData(url);
        if (sd.Status == LoadState.loaded)
        {
            setVoiceOverClipInImageList(sd.Clip, imageDrariTec, backgroundAudio);
            yield break; // Exit the coroutine
        }

        int stop_check_loadClip = 0;
        // Yields one frame per pass while another coroutine loads the same url. The 5000-pass cap
        // is about 83 seconds at 60 fps. On timeout the target gets no clip and the entry stays in
        // loading.
        while (sd.Status == LoadState.loading)
        {
            stop_check_loadClip++;
            if (stop_check_loadClip > 5000)
            {
                Debug.Log("loadClip: looped too long for: " + url);
                yield break; // Exit the coroutine
            }
            yield return null;
        }

        // Did the loading fail possibly?
        if (sd.Status == LoadState.loaded)
        {
            setVoiceOverClipInImageList(sd.Clip, imageDrariTec, backgroundAudio);
            yield break; // Exit the coroutine
        }

        // We are the first instance - let's do a load here. Set the state to loading so that other method calls block
        sd.Status = LoadState.loading;

        // The type comes from a substring anywhere in the url, checked in the order wav, ogg, mp3.
        // For example, "a.mp3.wav" gives WAV. An unknown type still goes on to load.
        AudioType audioType = AudioType.UNKNOWN;
        if (url.Contains(".wav", StringComparison.OrdinalIgnoreCase))
        {
            audioType = AudioType.WAV;
        }
        else if (url.Contains(".ogg", StringComparison.OrdinalIgnoreCase))
        {
            audioType = AudioType.OGGVORBIS;
        }
        else if (url.Contains(".mp3", StringComparison.OrdinalIgnoreCase))
        {
            audioType = AudioType.MPEG;
        }
        else
        {
            Debug.Log("loadClip. audioType is unknown for " + url);
        }

        // The resource branch loads synchronously without yielding. The clip is named with the
        // rewritten url, not the original one.
        if (FileHelper.isResourceFile(url))
        {
            url = FileHelper.modifyStringForResourceLoading(url);
            sd.Clip = Resources.Load<AudioClip>(url);
            if (sd.Clip != null)
            {
                sd.Clip.name = url;
                sd.Status = LoadState.loaded;
                Debug.Log("loadClip. Resource loading " + url + " WORKED. audioType: " + audioType + " url: " + url);
                setVoiceOverClipInImageList(sd.Clip, imageDrariTec, backgroundAudio);
                yield break; // Exit the coroutine
            }
            else
            {
                sd.Status = LoadState.error;
                Debug.Log("loadClip. Resource loading " + url + " FAILED. audioType: " + audioType + " url: " + url);
                yield break; // Exit the coroutine
            }
        }

        if (!FileHelper.isFileStream(url))
        {
            Debug.Log("loadClip. Adding file:// to url: " + url);
            url = "file://" + url;
        }

        // The Unity Webrequest seems to fail when seeking on android unless streamAudio is set to true
        using (UnityWebRequest www_audio = UnityWebRequestMultimedia.GetAudioClip(url, audioType))
        {
            ((DownloadHandlerAudioClip)www_audio.downloadHandler).streamAudio = true;
            www_audio.SendWebRequest();

            // The wait ends on a network error, on completion, or once 1024 bytes have arrived.
            // Because streamAudio is set, the clip can be taken before the download finishes.
            while (!www_audio.isNetworkError && !www_audio.isDone && www_audio.downloadedBytes < 1024)
            {
                yield return null;
            }

            // A network error marks the entry as error and leaves the target's fields unchanged.
            if (www_audio.isNetworkError)
            {
                sd.Status = LoadState.error;
                Debug.LogError("loadClip www_audio.error: " + www_audio.error + " for url: " + url);
                yield break; // Exit the coroutine
            }

            sd.Clip = ((DownloadHandlerAudioClip)www_audio.downloadHandler).audioClip;
            // A null clip from the handler also marks the entry as error, so a later call retries
            // it.
            if (sd.Clip == null)
            {
                sd.Status = LoadState.error;
                Debug.LogError("loadClip audioClip is null for url: " + url);
                yield break; // Exit the coroutine
            }
            sd.Clip.name = url;

            sd.Status = LoadState.loaded;
            setVoiceOverClipInImageList(sd.Clip, imageDrariTec, backgroundAudio);
        }

        yield break; // Exit the coroutine
    }
}
