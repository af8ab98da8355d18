/*
 * Rotates its transform between two Euler-angle vectors, applying the base class's
 * currentCurveValue each frame while isPlaying is set. It works in local or world space depending
 * on isLocal.
 */
using UnityEngine;

public class Cyvotor_RotateTween : Cyvotor_TweenBase {

	public Vector3 fromVector = Vector3.zero;
	public Vector3 toVector = Vector3.zero;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(isPlaying) {

			PlayAtTime(currentCurveValue);
		}
	}

	public override void PlayAtTime (float curveValue)
	{
		if(isLocal) {
			// Each axis is blended linearly, so a curve value of 0.5 from (0,0,0) to (0,0,90)
			// gives (0,0,45).
			transform.localEulerAngles = (toVector - fromVector) * curveValue + fromVector;
		} else {
			transform.eulerAngles = ( toVector - fromVector ) * curveValue + fromVector;
		}
	}

	public override void StopPlay() {

		base.StopPlay();
	}

	public override void Play() {

		base.Play();

		if(isLocal) {
			transform.localEulerAngles = fromVector;
		} else {
			transform.eulerAngles = fromVector;
		}
	}


}
