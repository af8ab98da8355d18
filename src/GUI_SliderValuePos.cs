/*
 * Each frame places a marker along sliderImage's sizeDelta.x at its fill amount, clamped to 0 to
 * 1. For example, a sizeDelta.x of 200 at fill 0.25 puts the marker at local x 50.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_SliderValuePos : MonoBehaviour {

	public Image sliderImage;
	public Transform sliderValuePos;

	// Use this for initialization
	void Start () {

		SetPos(sliderImage.fillAmount);
	}
	
	// Update is called once per frame
	void Update () {
	
		SetPos(sliderImage.fillAmount);

	}

	private void SetPos(float setValue) {

		setValue = setValue > 1 ? 1 : setValue;
		setValue = setValue < 0 ? 0 : setValue;

		Vector3 vector = new Vector3((sliderImage.rectTransform.sizeDelta.x * setValue), 0, 0);

		sliderValuePos.localPosition = vector;
	}
}
