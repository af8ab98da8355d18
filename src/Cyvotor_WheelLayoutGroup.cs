/*
 * Fans its children out around the local Z axis, dividing angle evenly among them. The layout is
 * recomputed on awake, on enable, when children change, and when angle is set to a new value, in
 * edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Layout/Wheel Layout Group", 153)]
[ExecuteInEditMode]
public class Cyvotor_WheelLayoutGroup : MonoBehaviour {

	[SerializeField] protected float m_angle = 360;

	public float angle { get { return m_angle; } set { SetProperty(ref m_angle, value); }}

	void Awake() {
		Reset ();
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable() {
		Reset ();
	}

	void OnTransformChildrenChanged()
	{
		Reset ();
	}
	
	void Reset() {

		// With 4 children and an angle of 360, the children get 0, 90, 180 and 270 degrees. With
		// no children the float division gives infinity, but the loop body never runs.
		float fAngle = angle / transform.childCount ;

		for(int i = 0 ; i < transform.childCount; i ++) {

			Transform child = transform.GetChild(i);
			child.localEulerAngles = new Vector3 (0, 0, i * fAngle);
		}
	}

	protected void SetProperty<T>(ref T currentValue, T newValue)
	{
		if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
		{
			return;
		}
		currentValue = newValue;
		this.Reset();
	}

}
