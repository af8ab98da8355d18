using UnityEngine;

public class Cyvotor_PositionTween : Cyvotor_TweenBase {

	public Vector3 fromVector = Vector3.zero;
	public Vector3 toVector = Vector3.zero;

	// Deactivates the GameObject when the tween ends (the flying icons of UI_ItemUI_ReplacedItemUI).
	public bool hideOnFinish = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(isPlaying) {

			PlayAtTime(currentCurveValue);

			if(!isPlaying && hideOnFinish) {
				gameObject.SetActive(false);
			}
		}
	}

	public override void PlayAtTime (float curveValue)
	{
		if(isLocal) {
			transform.localPosition = (toVector - fromVector) * curveValue + fromVector;
		} else {
			transform.position = ( toVector - fromVector ) * curveValue + fromVector;
		}
	}

	public override void StopPlay() {

		base.StopPlay();
	}

	public override void Play() {

		base.Play();

		if(isLocal) {
			transform.localPosition = fromVector;
		} else {
			transform.position = fromVector;
		}
	}


}
