using UnityEngine;
using System;

/// <summary>
/// One match pattern: the non-null lattices of the matrix are the cells the pattern covers.
/// </summary>
[Serializable]
public class MatchData : LatticeMatrix {
	[HideInInspector] [SerializeField]  int m_score;	// score of the match
	[HideInInspector] [SerializeField]  MatchEventType m_eventType;	// what the match does
	[HideInInspector] [SerializeField]  int m_increaseCount;	// count added to the items around
	[HideInInspector] [SerializeField]  Item m_eventItem;	// item spawned or composed by the match

	public int score {
		get {
			return m_score;
		}
	}

	public MatchEventType eventType {
		get {
			return m_eventType;
		}
	}

	public int increaseCount {
		get {
			return m_increaseCount;
		}
	}

	public Item eventItem {
		get {
			return m_eventItem;
		}
	}
}
