using System;

using UnityEngine;

/// <summary>
/// One level goal: pop targetCount of targetItem.
/// </summary>
[Serializable]
public class GameLevelTarget
{
	#region
	[HideInInspector][SerializeField] private Item						m_targetItem;				// item to collect
	[HideInInspector][SerializeField] private int						m_targetCount;				// how many
	#endregion

	#region Get properties
	public Item targetItem
	{
		get{
			return m_targetItem;
		}
	}

	public int targetCount
	{
		get{
			return m_targetCount;
		}
	}
	#endregion

	// Copies item and count (the name is the callers' spelling of Copy).
	public void Cope( GameLevelTarget copyTarget )
	{
		m_targetItem = copyTarget.targetItem;
		m_targetCount = copyTarget.targetCount;
	}
}
