/*
 * Describes one action an item runs for a round, player-death or self-death trigger. It records
 * the target item, its level and a count. ChangeLevel cycles the stored level through the target's
 * levels, and GetItemLevelSprite resolves the picture for it.
 */
using System;

using UnityEngine;

[Serializable]
public class ItemEvent
{
	#region
	[HideInInspector][SerializeField] protected Item						m_eventItem;			// 要被消除的物件
	[HideInInspector][SerializeField] protected ItemEventType 				m_eventType;			// 事件的類別
	[HideInInspector][SerializeField] protected ItemStopEventType 			m_stopType;				// 事件發生的時間點
	[HideInInspector][SerializeField] protected int							m_itemLevel;			// 物件的等級
	[HideInInspector][SerializeField] protected int							m_count;				// 消除的物件數
	[HideInInspector][SerializeField] protected bool						m_clearLattice;			// 清除lattice資料
	#endregion
	
	#region Get屬性 (前面加上property keyword)
	public Item item
	{
		get{
			return m_eventItem;
		}
	}

	public ItemEventType eventType
	{
		get{ 
			return m_eventType;
		}
	}
	
	public ItemStopEventType stopType 
	{
		get{ 
			return m_stopType;
		}
	}
	
	public int itemLevel
	{
		get{ 
			return m_itemLevel;
		}
	}
	
	public int count
	{
		get{
			return m_count;
		}
	}
	
	public bool clearLattice
	{
		get{ 
			return m_clearLattice;
		}
	}
	#endregion
	
	/// <summary>
	/// Wraps like Item.GetSwtichItemLevel. With 3 levels: 0→1, 1→2, 2→0. A level already past the
	/// last index also resets to 0, and a null item leaves the level unchanged.
	/// </summary>
	public virtual void ChangeLevel() 
	{ 
		if( item == null ) { return; }

		if( itemLevel < item.itemLevelCount - 1 )
		{
			m_itemLevel ++;
		}
		else
		{
			m_itemLevel = 0;
		}
	}
	
	/// <summary>
	/// Returns null when there is no item, when the level is at or past the level count, or when
	/// that level entry is null.
	/// </summary>
	public virtual Sprite GetItemLevelSprite()
	{
		if( item == null )
		{
			return null;
		}
		
		if( itemLevel < item.itemLevelCount )
		{
			ItemSprite levelSprite = item.GetItemLevelSprite( itemLevel );
			return levelSprite == null ? null : levelSprite.sprite;
		}
		
		return null;
	}
	
	/// <summary>
	/// Always builds a base ItemEvent. A subclass that overrides Copy also needs to override this
	/// method, or its duplicates lose their subclass type.
	/// </summary>
	public virtual ItemEvent NewEvent()
	{
		ItemEvent newEvent = new ItemEvent();
		newEvent.Copy( this );
		
		return newEvent;
	}

	/// <summary>
	/// Copies field by field. The Item reference is shared, not duplicated.
	/// </summary>
	public virtual void Copy( ItemEvent copyData )
	{
		m_eventType		= copyData.eventType;
		m_stopType		= copyData.stopType;
		m_eventItem 	= copyData.item;
		m_itemLevel		= copyData.itemLevel;
		m_count			= copyData.count;
		m_clearLattice	= copyData.clearLattice;
	}
}
