/*
 * Holds a level's tutorial steps, each with a prefab, a guide type and the board coordinates it
 * points at. OnFinsingStep advances the step and, after the last one, hides the guide and marks it
 * as shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class GameGuide : MonoBehaviour {
	[System.Serializable]
	public class GuideData {
		[SerializeField]
		GameGuidePrefab m_prefab;
		[SerializeField]
		GuideType m_guideType = GuideType.LatticeSwap;
		[SerializeField]
		List<IntVector2> m_latticeCoord = new List<IntVector2>();
		public GuideData() { }

		public GuideType guideType {
			get {
				return m_guideType;
			}
		}

		public GameGuidePrefab prefab {
			get {
				return m_prefab;
			}
		}

		public int coordCount {
			get {
				return m_latticeCoord.Count;
			}
		}

		/// <summary>
		/// An index at or past the coordinate count gives null.
		/// </summary>
		public IntVector2 GetCoord(int index) {
			if (index < coordCount) {
				return m_latticeCoord[index];
			}
			return null;
		}

		/// <summary>
		/// Matches a board cell by its x and y against the listed coordinates; a null cell never
		/// matches.
		/// </summary>
		public bool Contains(Lattice thisLattice) {
			if (Lattice.IsNull(thisLattice)) {
				return false;
			}
			for (int i = 0; i < m_latticeCoord.Count; i++) {
				IntVector2 tempLCoord = m_latticeCoord[i];
				if (thisLattice.x == tempLCoord.x && thisLattice.y == tempLCoord.y) {
					return true;
				}
			}
			return false;
		}
	}
	public enum GuideType {
		GuidePage, LatticeSwap, LatticeLine,
	}

	public bool isShowed = false;

	[SerializeField]
	private GuideData[] m_guides;
	private int curStep;

	#region Logic
	private GuideData[] guides {
		get {
			return m_guides;
		}
	}

	/// <summary>
	/// With three steps, the third call brings curStep to 3 and closes the guide; curStep is never
	/// reset here.
	/// </summary>
	public void OnFinsingStep() {
		curStep += 1;
		if (curStep >= guides.Length) {
			gameObject.SetActive(false);
			isShowed = true;
		}
	}

	/// <summary>
	/// An index at or past the step count gives null.
	/// </summary>
	public GuideData GetGuideData(int index) {
		if (index < m_guides.Length) {
			return m_guides[index];
		}
		return null;
	}

	public void HideAllGuide() {
		for (int i = 0; i < m_guides.Length; i++) {
			if (m_guides[i].prefab != null) {
				m_guides[i].prefab.gameObject.SetActive(false);
			}
		}
	}
	private void SkinButton_OnClick(GameObject go) {
	}
	#endregion
}
