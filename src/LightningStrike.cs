/*
 * Fires a lightning effect at random intervals. Each time the current interval has passed, it
 * picks a new one, enables the tween and plays the effect sound.
 */
using UnityEngine;

public class LightningStrike : MonoBehaviour
{
    public Cyvotor_TweenRuntime tween;
    public AudioClip effectAudio;
    private float time;
    private float waitTime;
	// Use this for initialization
	void Start ()
    {
        Restart();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(Time.time - time >= waitTime)
        {
            Restart();
            tween.enabled = true;
            Cyvotor_AudioManager.inter.Play(effectAudio, false, false, 0.5f);
        }
    }

    private void Restart()
    {
        time = Time.time;
        // Random.Range with float bounds, so the interval can be any value from 5.0 to 15.0
        // seconds.
        waitTime = Random.Range(5.0f, 15.0f);
    }
}
