/*
 * Wraps one AudioSource on a named child object of a given parent. When a child of that name
 * already exists, it is reused instead of created, so a channel can be rebuilt over the same
 * object. AudioManager keeps a pool of these and picks one whose IsPlaying is false.
 */
using UnityEngine;

public class AudioChannel
{
    public const string PrefixChannelName = "AudioChannel";

    AudioSource audioSource;
    GameObject gameObject;

    /// <summary>
    /// Index 3 gives the child name AudioChannel_3.
    /// </summary>
    public AudioChannel(GameObject gameObject, int index)
        : this(gameObject, string.Format("{0}_{1}", PrefixChannelName, index))
    {

    }

    public AudioChannel(GameObject gameObject, string name)
    {
        if (!FindSelfInScene(gameObject, name))
            Create(gameObject, name);
    }

    public System.DateTime LastUsing { get; private set; }

    public bool IsPlaying { get { return audioSource.isPlaying; } }


    /// <summary>
    /// Looks the child up by the path parentName/name and accepts it only if it carries an
    /// AudioSource; otherwise the constructor creates a new child.
    /// </summary>
    bool FindSelfInScene(GameObject gameObject, string name)
    {
        if (GameObject.Find(gameObject.name + "/" + name) != null)
        {
            this.gameObject = GameObject.Find(gameObject.name + "/" + name);
            if (this.gameObject.GetComponent<AudioSource>() != null)
            {
                audioSource = this.gameObject.GetComponent<AudioSource>();
                return true;
            }
        }
        return false;
    }

    void Create(GameObject gameObject, string name)
    {
        this.gameObject = new GameObject(name);
        this.gameObject.transform.position = Vector3.zero;
        this.gameObject.transform.rotation = Quaternion.identity;
        this.gameObject.transform.parent = gameObject.transform;
        audioSource = this.gameObject.AddComponent<AudioSource>();
        audioSource.Stop();
    }

    public void Play(AudioClip audioClip)
    {
        // Stopping first means the clip is never swapped on a playing source.
        Stop();
        SetClip(audioClip);
        Play();
    }

    public void SetClip(AudioClip audioClip)
    {
            audioSource.clip = audioClip;
    }

    public void Play()
    {
        // LastUsing is stamped even when no clip is set and nothing plays.
        LastUsing = System.DateTime.Now;
        if (audioSource.clip == null)
        {
            Logger.Log("Audio clip not set");
        }
        else
            audioSource.Play();
    }

    public void Stop()
    {
        audioSource.Stop();
    }

    public void Pause()
    {
        audioSource.Pause();
    }

    public void Volume(float volume)
    {
        // The implicit bool check is false once the Unity object is destroyed, so the call logs
        // instead of throwing.
        if (!audioSource)
        {
            Logger.Log("reference to an object is destroyed: AudioSource");
            return;
        }
        audioSource.volume = volume;
    }

    public void Mute(bool value)
    {
        if (!audioSource)
        {
            Logger.Log("reference to an object is destroyed: AudioSource");
            return;
        }
        audioSource.mute = value;
    }
}
