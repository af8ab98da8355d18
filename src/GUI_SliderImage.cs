/*
 * Moves a filled Image's fillAmount toward sliderValue at speed units per second instead of
 * jumping.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUI_SliderImage : MonoBehaviour {

	[Range(0f, 1f)]
	public float m_sliderValue;
	public Image image;

	public float sliderValue {
		get { return m_sliderValue; }
		set 
		{
			m_sliderValue = value;
			time = Time.time;
		}
	}

	private float time ;
	public float speed = 0.6f;

	// Use this for initialization
	void Start () {
	
		if(image != null) {
			image.type = Image.Type.Filled;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(m_sliderValue != image.fillAmount) {

			float fValue = m_sliderValue - image.fillAmount;

			float value1 = image.fillAmount + Mathf.Sign(fValue) * speed * Time.deltaTime;

			// A flipped sign means the step overshot, so the fill snaps to the target. At speed
			// 0.6 and 0.1 s per frame, a gap of 0.05 closes in one frame.
			if(Mathf.Sign(fValue) != Mathf.Sign(m_sliderValue - value1)) {
				image.fillAmount = m_sliderValue;
			} else {
				image.fillAmount = value1;
			}
		}
		
	}
}
