using System;
using UnityEngine;

/// <summary>
/// A pooled player with its own AudioSource. It reports onPlayFinish when a sound ends (it then
/// deactivates) or when it is deactivated; Stop only pauses it, without a report.
/// </summary>
public class Cyvotor_AudioObject : MonoBehaviour
{
    public AudioClip audioClip;
    public bool isMusice;
    /// <summary>
    /// Time of the last stop by the manager.
    /// </summary>
    public float time;

    public Action<Cyvotor_AudioObject> onPlayFinish;

    private AudioSource audioSource;
    private bool isStopped = true;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
    }

    void Update()
    {
        if (!isStopped && !audioSource.isPlaying)
        {
            if (isMusice)
            {
                // Music loops.
                audioSource.Play();
            }
            else
            {
                isStopped = true;
                gameObject.SetActive(false);
            }
        }
    }

    public void Play(AudioClip clip, bool isMusic)
    {
        audioClip = clip;
        isMusice = isMusic;
        gameObject.SetActive(true);
        Play();
    }

    public void Play()
    {
        audioSource.clip = audioClip;
        audioSource.Play();
        isStopped = false;
    }

    public void Stop()
    {
        audioSource.Stop();
        isStopped = true;
    }

    void OnDisable()
    {
        isStopped = true;
        if (onPlayFinish != null)
        {
            onPlayFinish(this);
        }
    }
}
