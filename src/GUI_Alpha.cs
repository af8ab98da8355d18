using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades every graphic under this object: alpha multiplies each graphic's original alpha.
/// </summary>
public class GUI_Alpha : MonoBehaviour {

	private float m_alpha = 1f;
	private Dictionary<Graphic, float> originalAlphas = new Dictionary<Graphic, float>();

	public float alpha {
		get { return m_alpha; }
		set {
			m_alpha = value;
			Graphic[] graphics = GetComponentsInChildren<Graphic>();
			for(int i = 0; i < graphics.Length; i++) {
				float original;
				// A graphic seen for the first time keeps its current alpha as its original.
				if(!originalAlphas.TryGetValue(graphics[i], out original)) {
					original = graphics[i].color.a;
					originalAlphas.Add(graphics[i], original);
				}
				Color color = graphics[i].color;
				color.a = original * value;
				graphics[i].color = color;
			}
		}
	}
}
