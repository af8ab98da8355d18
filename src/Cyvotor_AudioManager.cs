/*
 * Plays music and sound-effect clips through a pool of Cyvotor_AudioObject children. The pool is
 * owned by a manager that is created on first use and kept across scene loads, and the manager
 * also stores music-off and sound-off flags in PlayerPrefs. Every Play overload leads to the
 * clip-based Play, which takes an object from GetAudioObject. That object stays in playAudios
 * until its onPlayFinish event moves it back to hideAudios. The first playing object flagged as
 * music is the current music track. The flags are loaded the first time inter is read and saved on
 * quit, disable or destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cyvotor_AudioManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for the lazily created instance; it stays null until inter is first read.
    /// </summary>
    private static Cyvotor_AudioManager _inter;
    public static Cyvotor_AudioManager inter
    {
        get
        {
            // The first read builds a new GameObject, keeps it across scene loads and loads the
            // saved flags before any caller sees the instance. Reading the static flag properties
            // below therefore also creates the manager.
            if (_inter == null)
            {
                GameObject obj = new GameObject();
                obj.name = "Cyvotor_AudioManger";
                obj.AddComponent<Cyvotor_AudioManager>();
                DontDestroyOnLoad(obj);
                _inter = obj.GetComponent<Cyvotor_AudioManager>();

                _inter.Load();
                return _inter;
            }

            return _inter;
        }
    }

    /// <summary>
    /// Objects handed out for playback; an entry leaves only through OnAudioPlayFinish. The list is
    /// static, so the pool is shared whichever instance runs.
    /// </summary>
    private static List<Cyvotor_AudioObject> playAudios = new List<Cyvotor_AudioObject>();
    /// <summary>
    /// Idle objects ready for reuse; GetAudioObject takes from the end of this list.
    /// </summary>
    private static List<Cyvotor_AudioObject> hideAudios = new List<Cyvotor_AudioObject>();

    [SerializeField]
    private bool _musiceOff = false;
    public static bool musiceOff
    {
        set
        {
            // Only a real change touches playback: turning music on restarts the current music
            // object and turning it off stops it. The new value reaches PlayerPrefs later, through
            // Save.
            if (inter._musiceOff != value)
            {
                if (musicAudioObject != null)
                {
                    if (value == false)
                    {
                        musicAudioObject.Play();
                    }
                    else
                    {
                        musicAudioObject.Stop();
                    }
                }

                inter._musiceOff = value;
            }
        }
        get
        {
            return inter._musiceOff;
        }
    }


    [SerializeField]
    private bool _soundOff = false;
    public static bool soundOff
    {
        set { inter._soundOff = value; }
        get { return inter._soundOff; }
    }


    /// <summary>
    /// Unpacks the inspector-configured clip and flags into the clip-based Play with no delay.
    /// </summary>
    public Cyvotor_AudioObject Play(Cyvotor_AudioSetting audioSetting)
    {
        return Play(audioSetting.audioClip, audioSetting.isMusic, audioSetting.isOnlyOnePlay, 0);
    }

    public Cyvotor_AudioObject Play(AudioClip audioClip)
    {
        return Play(audioClip, false, false, 0);
    }

    public Cyvotor_AudioObject Play(string audionName)
    {
        return Play(audionName, false, false);
    }

    public Cyvotor_AudioObject Play(string audionName, bool isMusice)
    {
        return Play(audionName, isMusice, false);
    }

    /// <summary>
    /// Looks the name up under a Resources subfolder chosen by isMusice, e.g. Play("click") loads
    /// "Sound/click". Resources.Load returns null for a missing asset, and the clip overload then
    /// returns null instead of playing.
    /// </summary>
    public Cyvotor_AudioObject Play(string audionName, bool isMusice, bool isOnlyOne)
    {
        AudioClip audioClip;
        try
        {

            if (isMusice)
            {
                audionName = "Musice/" + audionName;
            }
            else
            {
                audionName = "Sound/" + audionName;
            }

            audioClip = Resources.Load(audionName) as AudioClip;
        }
        catch
        {
            Debug.Log("Not Found Audion:" + audionName);
            return null;
        }

        return Play(audioClip, isMusice, isOnlyOne);
    }

    public Cyvotor_AudioObject Play(AudioClip audionClip, bool isMusice, bool isOnlyOne)
    {
        return Play(audionClip, isMusice, isOnlyOne, 0);
    }

    /// <summary>
    /// Returns the object now playing the clip, or null when the clip is null or the matching off
    /// flag is set. When a music object is already playing, a music request swaps the clip on it
    /// instead of taking another pooled object. A sound gets a pooled object unless isOnlyOne finds
    /// one already playing the same clip.
    /// </summary>
    public Cyvotor_AudioObject Play(AudioClip audionClip, bool isMusice, bool isOnlyOne, float waitTime)
    {
        if (audionClip == null)
        {
            return null;
        }

        Cyvotor_AudioObject audioObj = null;
        if (isMusice)
        {
            if (musiceOff)
            {
                return null;
            }

            audioObj = musicAudioObject;
            if (audioObj != null)
            {
                audioObj.audioClip = audionClip;
                audioObj.Play();
            }
            else
            {
                audioObj = GetAudioObject();
                audioObj.Play(audionClip, true);
            }
        }
        else
        {
            if (soundOff)
            {
                return null;
            }

            // With isOnlyOne, an object already in playAudios with this clip is returned as it is
            // and is not restarted.
            if (isOnlyOne)
            {
                audioObj = PlayListHaveAudio(audionClip);
                if (audioObj != null)
                {
                    return audioObj;
                }
            }
            if (audioObj == null)
            {
                audioObj = GetAudioObject();
                audioObj.Play(audionClip, false);
            }
        }

        return audioObj;
    }


    /// <summary>
    /// Linear scan that returns the first playing object whose clip matches, or null.
    /// </summary>
    public Cyvotor_AudioObject PlayListHaveAudio(AudioClip clip)
    {
        for (int i = 0; i < playAudios.Count; i++)
        {
            if (playAudios[i].audioClip == clip)
            {
                return playAudios[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Moves one object from the idle pool to playAudios, first creating a child object when the
    /// pool is empty. The caller must start playback on the object it gets.
    /// </summary>
    public Cyvotor_AudioObject GetAudioObject()
    {
        Cyvotor_AudioObject audioObj = null;
        if (hideAudios.Count <= 0)
        {
            GameObject obj = new GameObject();
            obj.transform.SetParent(transform);
            audioObj = obj.AddComponent<Cyvotor_AudioObject>();
            hideAudios.Add(audioObj);
            // The finish handler is attached only here, at creation. A reused object keeps its
            // single subscription and does not gain another each time it is handed out.
            audioObj.onPlayFinish += OnAudioPlayFinish;
        }


        // Taking from the end of hideAudios means the most recently returned object is reused
        // first.
        audioObj = hideAudios[hideAudios.Count - 1];
        hideAudios.Remove(audioObj);

        playAudios.Add(audioObj);

        return audioObj;
    }

    /// <summary>
    /// Returns a finished object to the idle pool. The Contains checks keep at most one copy of
    /// each object in each list, even if the event fires twice.
    /// </summary>
    private void OnAudioPlayFinish(Cyvotor_AudioObject finishAudio)
    {
        if (playAudios.Contains(finishAudio))
        {
            playAudios.Remove(finishAudio);
        }

        if (!hideAudios.Contains(finishAudio))
        {
            hideAudios.Add(finishAudio);
        }
    }

    /// <summary>
    /// Records the stop time on the object and deactivates its GameObject; this method does not
    /// itself move the object between the lists.
    /// </summary>
    public void Stop(Cyvotor_AudioObject audionObj)
    {
        audionObj.time = Time.time;
        audionObj.gameObject.SetActive(false);
    }

    public void StopMusice()
    {
        if (musicAudioObject != null)
            Stop(musicAudioObject);
    }




    /// <summary>
    /// Current music track: the first entry in playAudios flagged isMusice, or null when none is
    /// playing.
    /// </summary>
    private static Cyvotor_AudioObject musicAudioObject
    {
        get
        {
            for (int i = 0; i < playAudios.Count; i++)
            {
                if (playAudios[i].isMusice)
                {
                    return playAudios[i];
                }
            }

            return null;
        }
    }

    const string musiceSaveID = "AudionSetting_MusiceOff";
    const string soundSaveID = "AudionSetting_SoundOff";

    /// <summary>
    /// Any stored value other than the exact string "True", including a missing key, reads as not
    /// muted.
    /// </summary>
    void Load()
    {
        if (PlayerPrefs.GetString(musiceSaveID) == "True")
        {
            _musiceOff = true;
        }
        else
        {
            _musiceOff = false;
        }

        if (PlayerPrefs.GetString(soundSaveID) == "True")
        {
            _soundOff = true;
        }
        else
        {
            _soundOff = false;
        }
    }

    /// <summary>
    /// Writes both flags as "True" or "False" strings under the same keys that Load reads.
    /// </summary>
    void Save()
    {
        if (musiceOff)
        {
            PlayerPrefs.SetString(musiceSaveID, "True");
        }
        else
        {
            PlayerPrefs.SetString(musiceSaveID, "False");
        }

        if (soundOff)
        {
            PlayerPrefs.SetString(soundSaveID, "True");
        }
        else
        {
            PlayerPrefs.SetString(soundSaveID, "False");
        }
    }

    /// <summary>
    /// Save runs on quit, disable and destroy, so the flags are written on whichever of these
    /// happens first.
    /// </summary>
    void OnApplicationQuit()
    {
        Save();
    }

    void OnDisable()
    {
        Save();
    }

    void OnDestroy()
    {
        Save();
    }
}
