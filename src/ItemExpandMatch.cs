/*
 * Holds an item's expand-match setup. It combines the inherited flag with a type and an ordered
 * list that pairs target items with optional replacement icons. Item walks this list to pick
 * textures and cycle items. Copy rebuilds the list entries from another instance, and the current
 * item is set separately through SetCurrentExpandItem.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class ItemExpandMatch : BooleanBase
{
	#region
	[HideInInspector][SerializeField] private ItemExpandMatchType 				m_expandType;			// 萃取指定類類別
	/// <summary>
	/// Set through SetCurrentExpandItem; Copy does not carry it over.
	/// </summary>
	[HideInInspector][SerializeField] private Item 							m_curExpandItem;		// 目前萃取支

	[HideInInspector][SerializeField] private bool								m_copyColor;			// 是否copy顏色
	[HideInInspector][SerializeField] private bool								m_replaceIcon;			// 是否直接更換圖片
	[HideInInspector][SerializeField] private List<ExpandMatch> 				m_expandMatchs 	= new List<ExpandMatch>();		// 指定要萃取的物件

	#endregion
	/// <summary>
	/// Pairs one target item with the icon to show for it. FormerlySerializedAs lets data saved
	/// under the old field name load into m_expandItem.
	/// </summary>
	[Serializable]
	public class ExpandMatch
	{
		#region
		// 改變名稱不影響原本數據
		[FormerlySerializedAs("m_expandItems")][HideInInspector][SerializeField] private Item 						m_expandItem;					// 要萃取的物件 // 20151214 已更換為單一物件
		[HideInInspector][SerializeField] private ItemSprite					m_expandIcon;					// 萃取支的圖
		#endregion
		#region Get屬性 (前面加上property keyword)
		public Item expandItem
		{
			get{
				return m_expandItem;
			}
		}

		public ItemSprite expandIcon
		{
			get{
				return m_expandIcon;
			}
		}
		#endregion
		public ExpandMatch(){
			
		}

		public ExpandMatch( Item setItem , ItemSprite setTexture ){
			m_expandItem = setItem;
			m_expandIcon = setTexture;
		}
	}

	#region Get屬性 (前面加上property keyword)
	public ItemExpandMatchType expandType					// 萃取指定類類別
	{
		get{
			return m_expandType;
		}
	}

	public int expandMatchCount
	{
		get{ 
			return m_expandMatchs.Count;
		}
	}

	public List<ExpandMatch> expandMatchs					// 指定要萃取的物件
	{
		get{ 
			return m_expandMatchs;
		}
	}
	
	public Item curExpandItem						// 目前萃取支
	{
		get{
			return m_curExpandItem;
		}
	}
	
	public bool copyColor								// 是否copy顏色
	{
		get{
			return m_copyColor;
		}
	}

	public bool replaceIcon
	{
		get{
			return m_replaceIcon;
		}
	}
	#endregion
	
	public void SetCurrentExpandItem( Item curItem )					// 指定萃取目前物件
	{
		m_curExpandItem = curItem;
	}
	
	/// <summary>
	/// Compares item references with ==. Passing null returns true if any entry has no item set.
	/// </summary>
	public bool Contains( Item item )
	{
		for( int i = 0 ; i < expandMatchs.Count ; i ++ )
		{
			if( expandMatchs[i].expandItem == item )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Appends to the existing list rather than replacing it. Copying 2 entries into a list that
	/// already holds 1 leaves 3. New ExpandMatch objects are made, but they share the same Item and
	/// ItemSprite references, and m_curExpandItem is left unchanged.
	/// </summary>
	public void Copy( ItemExpandMatch copyExpandMatch )
	{
		m_booleanValue = copyExpandMatch.m_booleanValue;

		m_expandType = copyExpandMatch.expandType;

		if( copyExpandMatch.expandMatchCount > 0 )
		{
			for( int i = 0 ; i < copyExpandMatch.expandMatchCount ; i ++ )
			{
				m_expandMatchs.Add( new ExpandMatch( copyExpandMatch.expandMatchs[ i ].expandItem , copyExpandMatch.expandMatchs[ i ].expandIcon ) ); // 加入群組
			}
		}

		m_copyColor = copyExpandMatch.copyColor;
		
		m_replaceIcon = copyExpandMatch.replaceIcon;
	}
}
