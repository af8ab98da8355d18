/*
 * Scales the transform's localScale between fromVector and toVector, applying the base class's
 * currentCurveValue each frame while isPlaying is set. Play first resets the scale to fromVector.
 */
using UnityEngine;

public class Cyvotor_ScaleTween : Cyvotor_TweenBase {

	public Vector3 fromVector = Vector3.one;
	public Vector3 toVector = Vector3.one;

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

		transform.localScale = ( toVector - fromVector ) * curveValue + fromVector;
	}

	public override void StopPlay() {
		
		base.StopPlay();
	}
	
	public override void Play() {
		
		base.Play();
		
		transform.localScale = fromVector;

	}

}
