using System;

using UnityEngine;

/// <summary>
/// Rule for an item that counts down each round and pops by itself at 0.
/// </summary>
[Serializable]
public class ItemOutToPop : ItemBoolean
{
	#region
	[HideInInspector][SerializeField] private int						m_outValue;					// starting countdown shown on the item
	[HideInInspector][SerializeField] private ItemStopEventType			m_stopLessenType;			// while this holds, the countdown cannot go down
	#endregion

	#region Get properties
	public int outValue
	{
		get{
			return m_outValue;
		}
	}

	public ItemStopEventType stopLessenType
	{
		get{
			return m_stopLessenType;
		}
	}
	#endregion
}
