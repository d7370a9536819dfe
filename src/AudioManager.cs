/*
 * Central sound hub, found by the scene object name AudioManager and kept across scene loads. It
 * plays short clips by enum name through a fixed pool of AudioChannel objects. It also tracks
 * scene sound boxes and ambient controllers that register themselves, and fans global mute and
 * volume out to all three groups. Sound boxes are played by a coroutine on this manager, and their
 * GameObjects are destroyed when playback ends. After this component is destroyed, the static
 * isDestroyed flag makes the guarded entry points return early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private const string InstanceName = "AudioManager";
    private const float ChangingVolumeTime = 1f;
    /// <summary>
    /// Set to true only in OnDestroy; being static, the guards can test it before touching
    /// Instance.
    /// </summary>
    private static bool isDestroyed = false;
    readonly List<SoundBoxed> activeSounds = new List<SoundBoxed>();
    readonly List<AmbientSoundController> ambientSonds = new List<AmbientSoundController>();
    List<AudioChannel> channels;
    static AudioManager curentInstance;
    static GameObject instanceGameObject;
    static GameObject instancePrefab;
    private bool globalMute;
    public int MaxAudioChannels = 8;
    public float NormalVolume = 1f;
    public float DecreasedVolume = 0.3f;

    public static bool Mute
    {
        get { return Instance.IsMute; }
        set { Instance.IsMute = value; }
    }

    /// <summary>
    /// Every channel, sound box and ambient controller gets the same absolute volume. A box
    /// registered with ExtSource.Volume 0.5 and NormalVolume 1 starts at 0.5, but SetVolume(0.8)
    /// makes it 0.8.
    /// </summary>
    public static void SetVolume(float volume)
    {
        foreach (var channel in Instance.channels)
        {
            channel.Volume(volume);
        }

        foreach (var soundBox in Instance.activeSounds)
        {
            soundBox.Volume(volume);
        }

        Instance.SetAmbientVolume(volume);
    }

    public static AudioManager Instance
    {
        get
        {
            if (curentInstance == null)
            {
                instanceGameObject = GameObject.Find(InstanceName);
                curentInstance = instanceGameObject.GetComponent<AudioManager>();
            }
            return curentInstance;
        }
    }

    bool IsMute
    {
        get { return globalMute; }
        // Stores the flag and pushes it to channels, sound boxes and ambient controllers;
        // controllers that called SetOwnMute ignore it.
        set
        {
            globalMute = value;
            foreach (var channel in channels)
            {
                channel.Mute(value);
            }
            foreach (var soundBox in activeSounds)
            {
                soundBox.Mute(value);
            }
            SetAmbientMute(value);
        }
    }

    void Awake()
    {
        // The channel list must exist before IsMute is set, because the setter iterates it; the
        // stored preference is the inverse of mute.
        channels = new List<AudioChannel>();
        IsMute = !PlayerPreferences.GetBool("SoundsIsOn");
        DontDestroyOnLoad(gameObject);
        InitChannels();
    }

    void InitChannels()
    {
        for (int i = 0; i < MaxAudioChannels; i++)
        {
            var ac = new AudioChannel(gameObject, i);
            ac.Mute(IsMute);
            channels.Add(ac);
        }
    }

    public static void PlaySound(BoardActionFileNames soundName)
    {
        if (isDestroyed)
            return;
        PlaySound(System.Enum.GetName(typeof(BoardActionFileNames), soundName));
    }

    public static void PlaySound(UIActionFileNames soundName)
    {
        if (isDestroyed)
            return;
        PlaySound(System.Enum.GetName(typeof(UIActionFileNames), soundName));
    }

    public static void PlaySound(MenusBackgroundFileNames soundName)
    {
        if (isDestroyed)
            return;
        PlaySound(System.Enum.GetName(typeof(MenusBackgroundFileNames), soundName));
    }

    /// <summary>
    /// A free channel is found before the clip is loaded. When all MaxAudioChannels channels are
    /// busy (a ninth sound with the default 8), the request is dropped with no log. The clip comes
    /// from Resources at Sounds/ followed by the enum name.
    /// </summary>
    static void PlaySound(string fileName)
    {
        var channel = GetFreeChannel();


        if (channel != null)
        {
            var audioClip = (AudioClip)Resources.Load(string.Format("Sounds/{0}", fileName));
            if (null == audioClip)
            {
                Logger.Log(string.Format("There is no such sound file in Assets/Resources/Sounds/{0} check resources", fileName));
                return;
            }
            channel.Play(audioClip);
        }
    }


    private static AudioChannel GetFreeChannel()
    {
        for (int i = 0; i < Instance.channels.Count; i++)
        {
            var ac = Instance.channels[i];
            if (!ac.IsPlaying)
            {
                return ac;
            }
        }
        return null;
    }

    /// <summary>
    /// A box whose clip is already held by an active box is destroyed outright, so one clip plays
    /// from one box while the first stays active. A valid box is tracked, set to ExtSource.Volume
    /// times NormalVolume, given the global mute and handed to DelayPlay. An invalid box goes to
    /// DestroySoundBox, which does nothing for a box not yet tracked.
    /// </summary>
    public static void RegisterSoundBox(SoundBoxed soundBox)
    {
        if (isDestroyed)
            return;
        if (soundBox != null && Include(soundBox.Source.clip))
            Destroy(soundBox.SourceObject);
        else if (soundBox != null && soundBox.SourceObject != null && soundBox.Source != null && soundBox.Source.clip != null)
        {
            Instance.activeSounds.Add(soundBox);

            soundBox.Source.volume = soundBox.ExtSource.Volume * Instance.NormalVolume;
            soundBox.Source.mute = Instance.IsMute;
            Instance.StartCoroutine(Instance.DelayPlay(soundBox));


        }
        else DestroySoundBox(soundBox);
    }

    public static void UnregisterSoundBox(SoundBoxed soundBoxed)
    {
        if (isDestroyed)
            return;
        DestroySoundBox(soundBoxed);
    }

    /// <summary>
    /// Each pass reads the clip length, waits a random delay between the two ExtSource bounds taken
    /// in either order (min 3 and max 1 still give 1 to 3 seconds), plays the clip once, then waits
    /// its length plus one frame end. The loop repeats only while the box object lives and its
    /// source has loop set. A non-looping box therefore plays once and then its GameObject is
    /// destroyed.
    /// </summary>
    IEnumerator DelayPlay(SoundBoxed soundBox)
    {
        do
        {
            float playTime = soundBox.Source.clip.length;
            float randomDelay = UnityEngine.Random.Range(Mathf.Min(soundBox.ExtSource.OnAwakeDelayMin, soundBox.ExtSource.OnAwakeDelayMax), Mathf.Max(soundBox.ExtSource.OnAwakeDelayMin, soundBox.ExtSource.OnAwakeDelayMax));
            yield return new WaitForSeconds(randomDelay);

            if (soundBox.Source != null && soundBox.Source.clip != null)
            {
                soundBox.Source.PlayOneShot(soundBox.Source.clip);
                yield return new WaitForSeconds(playTime);
                yield return new WaitForEndOfFrame();
            }
            else
            {
                DestroySoundBox(soundBox);
                // Waiting a frame lets the deferred Destroy finish, so the loop condition then
                // sees the object as gone.
                yield return null;
            }
        }
        while (soundBox.SourceObject != null && soundBox.Source != null && soundBox.Source.loop);

        DestroySoundBox(soundBox);
    }

    private static void DestroySoundBox(SoundBoxed soundBoxed)
    {
        // The Contains check makes a repeat call for the same box do nothing, as when
        // AudioSourceExt.OnDestroy follows the end of DelayPlay.
        if (soundBoxed != null && Instance.activeSounds.Contains(soundBoxed))
        {
            Instance.activeSounds.Remove(soundBoxed);
            if (null != soundBoxed.SourceObject)
                Destroy(soundBoxed.SourceObject);
        }
    }

    private static bool Include(AudioClip audioClip)
    {
        foreach (var soundBoxed in Instance.activeSounds)
        {
            if (soundBoxed.SourceObject != null && soundBoxed.Source != null &&
                soundBoxed.Source.clip == audioClip)
                return true;
        }
        return false;
    }

    public void SetAmbientMute(bool value)
    {
        if (isDestroyed)
            return;
        foreach (var controller in ambientSonds)
        {
            controller.Mute = value;
        }
    }

    public void SetAmbientVolume(float value)
    {
        if (isDestroyed)
            return;
        foreach (var controller in ambientSonds)
        {
            controller.Volume = value;
        }
    }

    public void SetAmbientVolumeSmoothly(float value)
    {
        if (isDestroyed)
            return;
        if (ambientSonds.Count > 0)
        {
            // Started and stopped by name so a new fade cancels one already running.
            StopCoroutine("UpdateAmbientVolumeSmoothly");
            StartCoroutine("UpdateAmbientVolumeSmoothly", value);
        }
    }

    /// <summary>
    /// Fades from the first controller's volume to the target over ChangingVolumeTime, updating
    /// every controller every 0.02 s. Mathf.Lerp clamps t, so a fade from 1 to 0.3 reads 0.65 at
    /// half a second and exactly 0.3 once t reaches 1.
    /// </summary>
    IEnumerator UpdateAmbientVolumeSmoothly(float value)
    {
        float startTime = Time.time;
        var startValue = ambientSonds[0].Volume;
        if (startValue != value)
            while (true)
            {
                var t = (Time.time - startTime) / ChangingVolumeTime;
                var newValue = Mathf.Lerp(startValue, value, t);

                foreach (var ambientSound in ambientSonds)
                {
                    ambientSound.Volume = newValue;
                }
                if (t >= ChangingVolumeTime)
                    break;
                yield return new WaitForSeconds(0.02f);
            }
    }

    public static void RegisterAmbient(AmbientSoundController ambientSoundController)
    {
        if (isDestroyed)
            return;
        Instance.ambientSonds.Add(ambientSoundController);
        ambientSoundController.Mute = Mute;
    }

    public static void UnregisterAmbient(AmbientSoundController ambientSoundController)
    {
        if (isDestroyed)
            return;
        Instance.ambientSonds.Remove(ambientSoundController);
    }

    void OnDestroy()
    {
        isDestroyed = true;
    }
}
