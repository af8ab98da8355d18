using System;

using UnityEngine;

/// <summary>
/// One spawn rule of a level: which item may spawn where, and at most how many at once.
/// </summary>
[Serializable]
public class GameLevelSpawnItems
{
	#region
	[HideInInspector][SerializeField] private Item						m_spawnItem;				// item to spawn
	[HideInInspector][SerializeField] private ItemSpawnInfo				m_itemSpawnInfo		= new ItemSpawnInfo();	// level and scale it spawns with
	[HideInInspector][SerializeField] private int						m_maxCount;					// most on the board at once; 0 = no cap
	[HideInInspector][SerializeField] private LatticeSpawnItemType		m_spawnType;				// kind of lattice it spawns from
	#endregion

	#region Get properties
	public Item spawnItem
	{
		get{
			return m_spawnItem;
		}
	}

	public ItemSpawnInfo itemSpawnInfo
	{
		get{
			return m_itemSpawnInfo;
		}
	}

	public int maxCount
	{
		get{
			return m_maxCount;
		}
	}

	public LatticeSpawnItemType spawnType
	{
		get{
			return m_spawnType;
		}
	}
	#endregion

	// Rule for one queued preset item.
	public void SetItem( Item setItem )
	{
		m_spawnItem = setItem;
	}
}
