/*
 * Plays its assigned clip as a sound effect through the shared audio manager.
 */
using UnityEngine;

public class Cyvotor_PlayAudio : MonoBehaviour
{
    public AudioClip audioClip;

    public void Play()
    {
        Cyvotor_AudioManager.inter.Play(audioClip, false, false, 0);
    }
}
