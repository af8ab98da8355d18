using System;

using UnityEngine;

/// <summary>
/// Rule for an item that moves to a neighbouring lattice each round.
/// </summary>
[Serializable]
public class ItemMapMoveData : ItemBoolean
{
	#region
	[HideInInspector][SerializeField] private ItemMapMoveType			m_moveType;					// where the item moves
	[HideInInspector][SerializeField] private bool						m_isSwap;					// swap with the target's items instead of moving onto it
	[HideInInspector][SerializeField] private ItemStopEventType			m_stopType;					// while this holds, the item stays
	#endregion

	#region Get properties
	public ItemMapMoveType moveType
	{
		get{
			return m_moveType;
		}
	}

	public bool isSwap
	{
		get{
			return m_isSwap;
		}
	}

	public ItemStopEventType stopType
	{
		get{
			return m_stopType;
		}
	}
	#endregion
}
