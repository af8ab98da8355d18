using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tween of this object over several tracks. enabled means "still playing": Play and Rewind set
/// it (as does enabling the component), the end clears it.
/// </summary>
public class Cyvotor_TweenRuntime : MonoBehaviour {

	/// <summary>
	/// One track. Colour tweens use from/to as r,g,b; alpha tweens use x.
	/// </summary>
	[Serializable]
	public class Tween {
		public Cyvotor_TweenType type;
		public Vector3 from = Vector3.zero;
		public Vector3 to = Vector3.zero;
		public float duration = 1f;
		public float delay = 0f;
	}

	public Tween[] tweens = new Tween[0];

	private bool isPlaying;
	private bool isRewind;
	private float startTime;

	/// <summary>
	/// Time from the start to the end of the last track.
	/// </summary>
	private float totalTime {
		get {
			float total = 0;
			for (int i = 0; i < tweens.Length; i++) {
				total = Mathf.Max(total, tweens[i].delay + tweens[i].duration);
			}
			return total;
		}
	}

	// An idle tween starts disabled, so enabled reads false until it plays.
	void Awake() {

		if (!isPlaying) {
			enabled = false;
		}
	}

	// Enabling an idle tween plays it from the start (LightningStrike only sets enabled).
	void OnEnable() {

		if (!isPlaying) {
			Play();
		}
	}

	void OnDisable() {

		isPlaying = false;
	}

	void Update() {

		if (!isPlaying) {
			return;
		}
		float total = totalTime;
		float elapsed = Mathf.Min(Time.time - startTime, total);
		ApplyAtTime(isRewind ? total - elapsed : elapsed);
		if (elapsed >= total) {
			isPlaying = false;
			enabled = false;
		}
	}

	public void Play() {

		isRewind = false;
		Begin();
	}

	/// <summary>
	/// Plays backwards, from the end of the last track to the start.
	/// </summary>
	public void Rewind() {

		isRewind = true;
		Begin();
	}

	public void SetFirstTweenValue(Vector3 from, Vector3 to) {

		tweens[0].from = from;
		tweens[0].to = to;
	}

	private void Begin() {

		startTime = Time.time;
		isPlaying = true;
		ApplyAtTime(isRewind ? totalTime : 0);
		enabled = true;
	}

	/// <summary>
	/// Applies, in order, every track that has started by time t, so a later track of the same kind
	/// overrides an earlier finished one.
	/// </summary>
	private void ApplyAtTime(float t) {

		for (int i = 0; i < tweens.Length; i++) {
			Tween tween = tweens[i];
			if (t < tween.delay) {
				continue;
			}
			float f = tween.duration > 0 ? Mathf.Clamp01((t - tween.delay) / tween.duration) : 1f;
			Vector3 value = (tween.to - tween.from) * f + tween.from;
			switch (tween.type) {
			case Cyvotor_TweenType.PositionTween:
				transform.localPosition = value;
				break;
			case Cyvotor_TweenType.RotateTween:
				transform.localEulerAngles = value;
				break;
			case Cyvotor_TweenType.ScaleTween:
				transform.localScale = value;
				break;
			case Cyvotor_TweenType.ColorTween:
				SetGraphicColor(value, false);
				break;
			case Cyvotor_TweenType.AlphaTween:
				SetGraphicColor(value, true);
				break;
			// FieldOfViewTween: no object of the game tweens a camera.
			}
		}
	}

	// Sets the colour (r,g,b from value) or the alpha (value.x) of every graphic under this object.
	private void SetGraphicColor(Vector3 value, bool alphaOnly) {

		Graphic[] graphics = GetComponentsInChildren<Graphic>();
		for (int i = 0; i < graphics.Length; i++) {
			Color color = graphics[i].color;
			if (alphaOnly) {
				color.a = value.x;
			} else {
				color.r = value.x;
				color.g = value.y;
				color.b = value.z;
			}
			graphics[i].color = color;
		}
	}
}
