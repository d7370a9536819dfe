/*
 * Plays one looping background clip and, on top of it, extra clips at random intervals, all
 * through the AudioSource this component requires. Awake sets that source up in both edit mode and
 * play mode. Start acts only in play mode: it starts the loop, launches one coroutine per
 * AmbientSound and registers with AudioManager, which then drives Mute and Volume. OnDestroy stops
 * the coroutines and unregisters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings for one occasional clip; the two delays bound the random wait, in seconds, before each
/// play.
/// </summary>
[System.Serializable]
public class AmbientSound
{
    [SerializeField]
    private AudioClip clip;
    [SerializeField]
    private float minDelaySecond;
    [SerializeField]
    private float maxDelaySecond;

    public AmbientSound(AudioClip clip, float minDelaySecond, float maxDelaySecond)
    {
        this.clip = clip;
        this.minDelaySecond = minDelaySecond;
        this.maxDelaySecond = maxDelaySecond;
    }

    public AudioClip Clip
    {
        get { return clip; }
        set { clip = value; }
    }

    public float MinDelaySecond
    {
        get { return minDelaySecond; }
        set { minDelaySecond = value; }
    }

    public float MaxDelaySecond
    {
        get { return maxDelaySecond; }
        set { maxDelaySecond = value; }
    }
}

[RequireComponent(typeof(AudioSource))]
[ExecuteInEditMode]
public class AmbientSoundController : MonoBehaviour
{
    /// <summary>
    /// Once SetOwnMute has run, this stays true and the Mute setter stops changing the
    /// source, so AudioManager's global mute no longer reaches it.
    /// </summary>
    private bool ownMute = false;

    public bool Mute
    {
        get { return audioSource.mute; }
        set
        {
            if (!ownMute)
                audioSource.mute = value;
        }
    }

    public float Volume
    {
        get { return audioSource.volume; }
        set { audioSource.volume = value; }
    }

    public List<AmbientSound> AmbientSounds;
    public AudioClip AmbientClip;
    private AudioSource audioSource;

    void Awake()
    {
        audioSource = audio;
        // The source plays only when Start calls Play, and it loops so the background clip
        // repeats; NotEditable locks it in the inspector.
        audioSource.hideFlags = HideFlags.NotEditable;
        audioSource.loop = true;
        audioSource.playOnAwake = false;
    }
    void Start()
    {
        if (Application.isPlaying)
        {
            audioSource.clip = AmbientClip;
            audioSource.Play();

            AmbientSounds.ForEach(x => StartCoroutine(PlayWithDelayCoroutine(x)));
            AudioManager.RegisterAmbient(this);
        }
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
        AudioManager.UnregisterAmbient(this);
    }

    /// <summary>
    /// Loops until the coroutines are stopped. Each pass waits Random.Range(min, max) seconds (min
    /// 5 and max 10 give 5 to 10 seconds), then plays the clip as a one-shot on the shared source,
    /// so it follows that source's mute and volume. A destroyed or disabled source skips that play.
    /// </summary>
    private IEnumerator PlayWithDelayCoroutine(AmbientSound ambientSound)
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(ambientSound.MinDelaySecond, ambientSound.MaxDelaySecond));
            if (audioSource && audioSource.enabled)
                audioSource.PlayOneShot(ambientSound.Clip);
        }
    }

    public void SetOwnMute(bool isMute)
    {
        ownMute = true;
        audioSource.mute = isMute;
    }
}
