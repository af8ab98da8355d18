/*
 * Plays a scene's background clip on one shared AudioSource that persists across scenes. It fades
 * the clip in over its first seconds and out over its last, then waits a random 3 to 7 seconds
 * before replaying. The static fields carry the source and the timing across scenes, and each
 * scene's Start swaps in its own bgm. When the audio manager's music-off flag is set, Update stops
 * and silences the source.
 */
using UnityEngine;

public class Cyvotor_SceneAudioPlay : Cyvotor_ComponentSingletonObject<Cyvotor_SceneAudioPlay>
{
    [SerializeField]
    AudioClip bgm;
    /// <summary>
    /// Shared across scenes; the first Start creates it and it is never replaced.
    /// </summary>
    public static AudioSource audioSource = null;

    private static bool isPlaying = false;
    /// <summary>
    /// Time.time when the current wait began; Update replays once waitTime seconds have passed
    /// since then.
    /// </summary>
    private static float time = 0;
    private static float waitTime = 0;

    [SerializeField]
    private float maxVolume = 1;
    void Start()
    {
        if (audioSource == null)
        {
            var audioO = new GameObject();
            audioO.name = "BGMSource";

            DontDestroyOnLoad(audioO);
            audioSource = audioO.AddComponent<AudioSource>();
        }

        // A new clip starts silent with the wait timer reset; the same clip keeps playing
        // undisturbed across a scene change.
        if (audioSource.clip != bgm)
        {
            audioSource.clip = bgm;
            audioSource.playOnAwake = false;
            audioSource.spatialBlend = 0.0f;
            audioSource.volume = 0;

            time = Time.time;
        }

    }

    void Update()
    {
        if (Cyvotor_AudioManager.musiceOff)
        {
            if (audioSource.isPlaying == true)
            {
                Stop();
                // A zero wait means playback resumes on the first frame after music is turned back
                // on, since Time.time - time is never negative.
                waitTime = 0;

                audioSource.volume = 0;
            }
        }
        else
        {
            if (isPlaying == true)
            {
                // The clip ended on its own, so a random 3 to 7 second pause begins before Play
                // runs again.
                if (audioSource.isPlaying == false)
                {
                    time = Time.time;
                    isPlaying = false;
                    waitTime = Random.Range(3.0f, 7.0f);
                }

                if (audioSource.time < 8.0f)//前8秒降高音量
                {
                    if (audioSource.volume < maxVolume)
                    {
                        // At 0.2 per second the volume climbs from 0 to 1 in 5 seconds, well
                        // inside the first 8.
                        audioSource.volume += 0.2f * Time.deltaTime;
                    }
                    else
                    {
                        audioSource.volume = maxVolume;
                    }
                }
                else if (audioSource.clip.length - audioSource.time < 8.0f)//后8秒降低音量
                {
                    if (audioSource.volume > 0)
                    {
                        // Fades at the same rate, so from 1 it reaches 0 about 5 seconds after the
                        // last-8-seconds window starts.
                        audioSource.volume -= 0.2f * Time.deltaTime;
                    }
                    else
                    {
                        audioSource.volume = 0;
                    }
                }
            }
            else
            {
                if (Time.time - time >= waitTime)
                {
                    Play();
                }
            }
        }
    }

    public void Stop()
    {
        audioSource.Stop();
        isPlaying = false;
    }

    public void Play()
    {
        isPlaying = true;

        gameObject.SetActive(true);
        audioSource.Play();
    }

    /// <summary>
    /// Deactivating this object stops its Update, so automatic replay also halts until Play
    /// reactivates it.
    /// </summary>
    public void StopMusic()
    {
        Stop();
        gameObject.SetActive(false);
    }
}
