using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the single-value tweens. enabled doubles as the "still playing" flag: Play sets it, the
/// end clears it and calls the finished listeners.
/// </summary>
public class Cyvotor_TweenBase : MonoBehaviour {

	[SerializeField]
	private float duration = 1f;
	[SerializeField]
	private float delay = 0f;

	public bool isLocal = true;

	private bool m_isPlaying;
	public bool isPlaying { get { return m_isPlaying; } }

	private float startTime;
	private UnityAction onFinished;

	/// <summary>
	/// Linear 0..1 progress since Play, after the delay. The subclasses' Update reads it once per
	/// frame, so the end is detected here: it stops the tween, disables it and calls the finished
	/// listeners (which may start it again).
	/// </summary>
	public float currentCurveValue {
		get {
			float value = duration > 0 ? Mathf.Clamp01((Time.time - startTime - delay) / duration) : 1f;
			if(value >= 1f && m_isPlaying) {
				m_isPlaying = false;
				enabled = false;
				if(onFinished != null) {
					onFinished();
				}
			}
			return value;
		}
	}

	// An idle tween starts disabled, so enabled reads false until Play.
	protected virtual void Awake () {

		if(!m_isPlaying) {
			enabled = false;
		}
	}

	public virtual void Play() {

		startTime = Time.time;
		m_isPlaying = true;
		enabled = true;
	}

	public virtual void StopPlay() {

		m_isPlaying = false;
		enabled = false;
	}

	public virtual void PlayAtTime (float curveValue) {
	}

	public void AddOnFinished(UnityAction call) {

		onFinished += call;
	}
}
