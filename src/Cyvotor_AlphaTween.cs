using UnityEngine;
using UnityEngine.UI;

public class Cyvotor_AlphaTween : Cyvotor_TweenBase {

	public float fromAlpha = 1f;
	public float toAlpha = 0f;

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
		SetAlpha(( toAlpha - fromAlpha ) * curveValue + fromAlpha);
	}

	public override void StopPlay() {
		
		base.StopPlay();
	}
	
	public override void Play() {
		
		base.Play();
		
		SetAlpha(fromAlpha);

	}

	// Sets the alpha of every graphic under this object.
	private void SetAlpha(float alpha) {

		Graphic[] graphics = GetComponentsInChildren<Graphic>();
		for(int i = 0; i < graphics.Length; i++) {
			Color color = graphics[i].color;
			color.a = alpha;
			graphics[i].color = color;
		}
	}

}
