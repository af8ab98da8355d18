/*
 * Inspector-serialized, read-only bundle of a clip plus music and play-once flags. The manager's
 * Play(Cyvotor_AudioSetting) overload unpacks it.
 */
using UnityEngine;

[System.Serializable]
public class Cyvotor_AudioSetting
{
    [HideInInspector]
    [SerializeField]
    private AudioClip m_audioClip;
    public AudioClip audioClip
    {
        get { return m_audioClip; }
    }

    [HideInInspector]
    [SerializeField]
    private bool m_isOnlyOnePlay;
    public bool isOnlyOnePlay
    {
        get { return m_isOnlyOnePlay; }
    }

    [HideInInspector]
    [SerializeField]
    private bool m_isMusic;
    public bool isMusic
    {
        get { return m_isMusic; }
    }
}
