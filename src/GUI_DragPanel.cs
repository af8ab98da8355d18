using UnityEngine;

/// <summary>
/// Drags this panel vertically with the mouse, keeping localPosition.y within the limits set by
/// SetMaxMin.
/// </summary>
public class GUI_DragPanel : MonoBehaviour {

	private float minY = float.NegativeInfinity;
	private float maxY = float.PositiveInfinity;

	private float lastMouseY;

	private bool m_isMove;
	/// <summary>
	/// True from a move of the panel until this panel's next Update.
	/// </summary>
	public bool isMove { get { return m_isMove; } }

	void Update () {

		m_isMove = false;
		if(Input.GetMouseButtonDown(0)) {
			lastMouseY = Input.mousePosition.y;
		} else if(Input.GetMouseButton(0)) {
			float mouseY = Input.mousePosition.y;
			if(mouseY != lastMouseY) {
				// The screen delta is taken as a world delta and converted into the parent's space.
				float delta = mouseY - lastMouseY;
				if(transform.parent != null) {
					delta = transform.parent.InverseTransformPoint(new Vector3(0, delta, 0)).y - transform.parent.InverseTransformPoint(Vector3.zero).y;
				}
				lastMouseY = mouseY;
				SetY(transform.localPosition.y + delta);
			}
		}
	}

	public void SetMaxMin(float min, float max) {

		minY = min;
		maxY = max;
		SetY(transform.localPosition.y);
	}

	/// <summary>
	/// Moves the panel so the target sits at the parent's origin (the view's centre), within the
	/// limits.
	/// </summary>
	public void CenterOn(Transform target) {

		float targetY = transform.parent != null ? transform.parent.InverseTransformPoint(target.position).y : target.position.y;
		SetY(transform.localPosition.y - targetY);
	}

	private void SetY(float y) {

		Vector3 position = transform.localPosition;
		float clamped = Mathf.Clamp(y, minY, maxY);
		if(clamped != position.y) {
			position.y = clamped;
			transform.localPosition = position;
			m_isMove = true;
		}
	}
}
