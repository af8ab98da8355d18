using System;

using UnityEngine;

/// <summary>
/// Spawn parameters of one lattice layer: the level, the footprint scale and the expand-match item.
/// </summary>
[Serializable]
public class ItemSpawnInfo
{
	#region
	[HideInInspector][SerializeField] private int						m_itemLevel;				// level the item spawns at
	[HideInInspector][SerializeField] private int						m_scale				= 1;	// multiplies the item's lattice footprint
	[HideInInspector][SerializeField] private Item						m_assignExpandItem;			// item the expand match is bound to
	#endregion

	#region Get properties
	public int itemLevel
	{
		get{
			return m_itemLevel;
		}
	}

	public int scale
	{
		get{
			return m_scale;
		}
	}

	public Item assignExpandItem
	{
		get{
			return m_assignExpandItem;
		}
	}
	#endregion

	/// <summary>
	/// A null source gives the defaults: level 0, scale 1, no expand item.
	/// </summary>
	public void Copy( ItemSpawnInfo copyInfo )
	{
		if( copyInfo == null )
		{
			m_itemLevel = 0;
			m_scale = 1;
			m_assignExpandItem = null;
			return;
		}
		m_itemLevel = copyInfo.itemLevel;
		m_scale = copyInfo.scale;
		m_assignExpandItem = copyInfo.assignExpandItem;
	}
}
