using System;

using UnityEngine;

/// <summary>
/// How a collected item flies to its goal; None (the default) is a straight line.
/// </summary>
[Serializable]
public class ItemMoveData : ItemBoolean
{
	#region
	[HideInInspector][SerializeField] private ItemMoveType				m_moveType;					// path of the flight
	#endregion

	#region Get properties
	public ItemMoveType moveType
	{
		get{
			return m_moveType;
		}
	}
	#endregion
}
