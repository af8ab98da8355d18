using System;

using UnityEngine;

/// <summary>
/// A hidden board area (startLattice to endLattice, inclusive) that opens once unlockCount of
/// unlockItem are collected.
/// </summary>
[Serializable]
public class GameLevelHideMap
{
	#region
	[HideInInspector][SerializeField] private Item						m_unlockItem;				// item that opens the area
	[HideInInspector][SerializeField] private int						m_unlockCount;				// how many of it
	[HideInInspector][SerializeField] private bool						m_unlockClearItem;			// on opening, clear that item and stop spawning it
	[HideInInspector][SerializeField] private IntVector2				m_startLattice		= new IntVector2();	// first corner
	[HideInInspector][SerializeField] private IntVector2				m_endLattice		= new IntVector2();	// opposite corner
	#endregion

	#region Get properties
	public Item unlockItem
	{
		get{
			return m_unlockItem;
		}
	}

	public int unlockCount
	{
		get{
			return m_unlockCount;
		}
	}

	public bool unlockClearItem
	{
		get{
			return m_unlockClearItem;
		}
	}

	public IntVector2 startLattice
	{
		get{
			return m_startLattice;
		}
	}

	public IntVector2 endLattice
	{
		get{
			return m_endLattice;
		}
	}
	#endregion

	// The corners are copied, not shared.
	public void Copy( GameLevelHideMap copyMap )
	{
		m_unlockItem = copyMap.unlockItem;
		m_unlockCount = copyMap.unlockCount;
		m_unlockClearItem = copyMap.unlockClearItem;
		m_startLattice = copyMap.startLattice.New();
		m_endLattice = copyMap.endLattice.New();
	}
}
