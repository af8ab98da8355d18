/*
 * Base for UI spots that collected items fly to, playing an optional tween and an event when
 * something arrives.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameGetTarget : MonoBehaviour {
	[System.Serializable]
	public class OnPlay : UnityEvent { }
	[SerializeField]
	OnPlay m_onPlay;
	public bool playGetAnimation = true;

	Cyvotor_TweenRuntime tween;

	public virtual void Awake() {
		tween = GetComponent<Cyvotor_TweenRuntime>();
	}

	/// <summary>
	/// Returns early when playGetAnimation is off; the tween plays only if Awake found one.
	/// </summary>
	public virtual void PlayGetAnimation() {
		if (!playGetAnimation) {
			return;
		}
		if (tween != null) {
			tween.Play();
		}
		m_onPlay.Invoke();
	}

	public virtual Transform TargetGetTransform() {
		return transform;
	}
}
