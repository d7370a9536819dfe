/*
 * Puts a scene AudioSource under AudioManager. On Awake it silences the source, records its
 * inspector volume as the base Volume and registers a SoundBoxed wrapper. AudioManager then plays
 * that wrapper, or destroys it at once if its clip is already active. OnDestroy unregisters it.
 */
using UnityEngine;

public class AudioSourceExt : MonoBehaviour
{
    public float OnAwakeDelayMin;
    public float OnAwakeDelayMax;
    public SoundType SoundType;
    public float Volume;
    SoundBoxed soundBoxed;

    void Awake()
    {
        if (null != audio)
        {
            audio.Stop();
            Volume = audio.volume;
            soundBoxed = new SoundBoxed(SoundType, gameObject, audio, this);
            AudioManager.RegisterSoundBox(soundBoxed);
        }
    }

    void OnDestroy()
    {
        AudioManager.UnregisterSoundBox(soundBoxed);
    }

}

public class SoundBoxed
{
    public SoundType SoundType;
    public GameObject SourceObject;
    public AudioSource Source;
    public AudioSourceExt ExtSource;

    public SoundBoxed(SoundType soundType, GameObject sourceObject, AudioSource source, AudioSourceExt aext)
    {
        SoundType = soundType;
        SourceObject = sourceObject;
        Source = source;
        ExtSource = aext;
    }

    public void Volume(float volume)
    {
        // The Unity bool check skips a source that is already destroyed.
        if (Source)
        {
            Source.volume = volume;
        }
    }

    public void Mute(bool value)
    {
        if (Source)
        {
            Source.mute = value;
        }
    }
}
