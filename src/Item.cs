/*
 * Describes one kind of board item as serialized editor data: icons, sizes, flags, sounds,
 * effects, per-level images, expand-match entries and three lists of events. The private fields
 * are exposed through read-only getters. The Get methods resolve which picture to show by falling
 * back from the icon to the level images. GetExpandTexture and GetNextExpandItem walk the ordered
 * expand-match list, and GetNextExpandItem wraps back to its first entry. Index lookups return
 * null when the index is at or past the end of a list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Item : MonoBehaviour {
	#region
	[HideInInspector][SerializeField] private ItemSprite			m_itemIcon			= new ItemSprite();			// 普通圖示
	[HideInInspector][SerializeField] private ItemSprite			m_itemGetIcon		= new ItemSprite();			// 收集物圖示
	
	// 編輯器變數
	[HideInInspector][SerializeField] private ItemType				m_itemType;												// 物件的類別
	[HideInInspector][SerializeField] private ItemMagicType			m_magicItemType;										// 在道類別下的特殊效果
	[HideInInspector][SerializeField] private Cyvotor_MultiLanguage 	m_itemName;												// 物件名稱
	[HideInInspector][SerializeField] private ItemSpecialPrefab		m_specialPrefab;										// 物件的特殊前置物

	/// <summary>
	/// Defaults to 1 for a newly added component.
	/// </summary>
	[HideInInspector][SerializeField] private int					m_life				= 1;								// 生命期
	[HideInInspector][SerializeField] private int					m_score;												// 分數
	[HideInInspector][SerializeField] private int					m_depth;												//  深度
	[HideInInspector][SerializeField] private int					m_height			= 128;								// 高度
	[HideInInspector][SerializeField] private int					m_width				= 128;								// 寬度
	[HideInInspector][SerializeField] private int					m_thick;												// 厚度
	/// <summary>
	/// Stored scales may be zero or negative; the scaleX and scaleY getters turn anything below 1
	/// into 0.
	/// </summary>
	[HideInInspector][SerializeField] private int					m_scaleX			= 1;
	[HideInInspector][SerializeField] private int					m_scaleY			= 1;

	[HideInInspector][SerializeField] private bool					m_isLevelThick;											// 厚度是看等級的?
	[HideInInspector][SerializeField] private bool					m_isShowThick = true;									// 是否要 show thick
	[HideInInspector][SerializeField] private Color					m_itemColor			= Color.white;
	
	/// <summary>
	/// Index in this list is the item level. Entry 0 is the fallback picture when no icon sprite is
	/// set.
	/// </summary>
	[HideInInspector][SerializeField] private List<ItemLevelData>	m_itemLevelData 	= new List<ItemLevelData> ();

	[HideInInspector][SerializeField] private ItemBooleanSetting 	m_itemBoolean 		= new ItemBooleanSetting();
	
	[HideInInspector][SerializeField] private ItemExpandMatch 		m_expandMatch 		= new ItemExpandMatch();

	[HideInInspector][SerializeField] private ItemSoundSetting		m_soundSetting 		= new ItemSoundSetting();
	[HideInInspector][SerializeField] private ItemEffectSetting		m_effectSetting 	= new ItemEffectSetting();
	
	[HideInInspector][SerializeField] private List<ItemEvent> 		m_roundEvents 		= new List<ItemEvent>();			// 回合開始的時候會做的事
	[HideInInspector][SerializeField] private List<ItemEvent> 		m_playerDeathEvents = new List<ItemEvent>();			// 換左右player的時候會觸發的事
	[HideInInspector][SerializeField] private List<ItemEvent> 		m_selfDeathEvents 	= new List<ItemEvent>();			// 當自己死亡時會觸發的事
	#endregion

	#region Get屬性 (前面加上property keyword)
	public ItemSprite itemIcon															// 依據模式不同需要Show的Icon
	{
		get{ 
			return m_itemIcon;
		}
	}
	
	public ItemSprite itemGetIcon														// 依據模式不同需要Show的Icon
	{
		get{ 
			return m_itemGetIcon;
		}
	}
	
	public ItemType itemType															// 物件的類別
	{
		get{ 
			return m_itemType;
		}
	}

	public ItemMagicType magicItemType													// 物件在道具類別下的類別
	{
		get{ 
			return m_magicItemType;
		}
	}

	public string itemName																// 物件的名字
	{
		get{
			return m_itemName.ToString();
		}
	}
	
	public ItemSpecialPrefab specialPrefab												// 物件的特殊類別
	{
		get{
			return m_specialPrefab;
		}
	}

	/***************************************************/
	public int life																		// 物件的的生命力
	{
		get{ 
			return m_life;
		}
	}
	
	public int score																	// 物件的分數
	{
		get{ 
			return m_score;
		}
	}
	
	public int depth																	// 深度
	{
		get{ 
			return m_depth;
		}
	}
	public int height																	// 高度
	{
		get{ 
			return m_height;
		}
	}
	
	public int width																	// 寬度
	{
		get{ 
			return m_width;
		}
	}
	/// <summary>
	/// Values at or below zero read as 0, so -3 gives 0 and 2 gives 2.
	/// </summary>
	public int scaleX																	// 複數
	{
		get{ 
			return m_scaleX <= 0 ? 0 : m_scaleX;
		}
	}

	public int scaleY																	// 複數
	{
		get{ 
			return m_scaleY <= 0 ? 0 : m_scaleY;
		}
	}
	
	public int thick																		// 厚度
	{
		get{ 
			return m_thick;
		}
	}

	/***********************************************/
	/*******************BOOLEAN********************/
	/***********************************************/

	public bool isLevelThick
	{
		get{ 
			return m_isLevelThick;
		}
	}

	public bool isShowThick
	{
		get{ 
			return m_isShowThick;
		}
	}

	public Color itemColor
	{
		get{ 
			return m_itemColor;
		}
	}

	public ItemBooleanSetting itemBoolean 				
	{
		get{
			return m_itemBoolean;
		}
	}

	/// <summary>
	/// Uses the check inherited from BooleanBase. The number of listed entries is reported
	/// separately by expandMatchCount.
	/// </summary>
	public bool haveExpandMatch
	{
		get{ 
			return m_expandMatch.isTrue();
		}
	}

	public ItemExpandMatch getExpandMatch
	{
		get{ 
			return m_expandMatch;
		}
	}

	public int expandMatchCount
	{
		get{ 
			return m_expandMatch.expandMatchCount;
		}
	}

	public ItemSoundSetting soundSetting
	{
		get{ 
			return m_soundSetting;
		}
	}

	public ItemEffectSetting effectSetting
	{
		get{ 
			return m_effectSetting;
		}
	}

	public int roundEventCount
	{
		get{ 
			return m_roundEvents.Count;
		}
	}

	public int playerDeathEventCount
	{
		get{ 
			return m_playerDeathEvents.Count;
		}
	}
	
	public int selfDeathEventCount
	{
		get{ 
			return m_selfDeathEvents.Count;
		}
	}

	public int itemLevelCount
	{
		get{ 
			return m_itemLevelData.Count;
		}
	}

	#endregion

	// Get
	public Texture2D GetFirstItemLevelTexture()
	{
		if( itemLevelCount > 0 )
		{
			return m_itemLevelData[0].texture;
		}

		return null; 
	}

	/// <summary>
	/// Only the upper bound is checked. An index at or past the count returns null, but a negative
	/// index reaches the list indexer and throws.
	/// </summary>
	public Texture2D GetItemLevelTexture( int inex )
	{
		if( inex < itemLevelCount )
		{
			return m_itemLevelData[ inex ].texture;
		}
		
		return null;
	}

	/// <summary>
	/// The icon is preferred when it has a sprite. Otherwise the first level texture is used, and
	/// that is null when no levels exist.
	/// </summary>
	public Texture2D GetUIShowTexture()
	{
		if( itemIcon.sprite != null )
		{
			return itemIcon.texture;	// 如果有預設圖的話就 show icon
		}

		return GetFirstItemLevelTexture();	// 沒有就 show 等級圖
	}

	/// <summary>
	/// Entries are scanned in order. The first entry whose expandItem equals currentExpandItem and
	/// has a non-null icon wins; an equal entry without an icon is passed over. With entries [A
	/// without icon, A with icon X] and A, X is returned. With no hit, the texture for
	/// itemLevelIndex is used.
	/// </summary>
	public Texture2D GetExpandTexture( Item currentExpandItem , int itemLevelIndex )
	{
		if( expandMatchCount > 0 )
		{
			for( int i = 0 ; i < expandMatchCount ; i++ )
			{	
			   	ItemExpandMatch.ExpandMatch match = GetExpandMatch( i );

				if( match.expandItem == currentExpandItem )
				{
					if( match.expandIcon != null )
					{ 
						return match.expandIcon.texture;
					}
				}
			}
		}
		
		return GetItemLevelTexture( itemLevelIndex );
	}

	// Get
	public ItemSprite GetFirstItemLevelSprite()
	{
		if( itemLevelCount > 0 )
		{
			return m_itemLevelData[0];
		}

		return null; 
	}
	
	public ItemSprite GetItemLevelSprite( int inex )
	{
		if( inex < itemLevelCount )
		{
			return m_itemLevelData[ inex ];
		}
		
		return null;
	}
	
	public ItemSprite GetUIShowSprite()
	{
		if( itemIcon.sprite != null )
		{
			return itemIcon;	// 如果有預設圖的話就 show icon
		}
		
		return GetFirstItemLevelSprite();	// 沒有就 show 等級圖
	}
	
	/// <summary>
	/// Same lookup as GetItemLevelSprite, but it keeps the ItemLevelData type.
	/// </summary>
	public ItemLevelData GetItemLevelData( int inex )
	{
		if( inex < itemLevelCount )
		{
			return m_itemLevelData[ inex ];
		}
		
		return null;
	}
	
	/// <summary>
	/// Appends an empty level, so the new level is the highest index.
	/// </summary>
	public void AddItemLevel()
	{
		m_itemLevelData.Add( new ItemLevelData() );
	}

	/// <summary>
	/// Does nothing on an empty list.
	/// </summary>
	public void RemoveLastItemLevel()
	{
		if( itemLevelCount > 0 )
		{
			m_itemLevelData.RemoveAt( itemLevelCount - 1 );
		}
	}
	
	/// <summary>
	/// An index at or past the end gives null rather than throwing.
	/// </summary>
	public ItemEvent GetRoundEvent( int index )
	{
		return index < m_roundEvents.Count ? m_roundEvents[index] : null;
	}
	
	public ItemEvent GetPlayerDeathEvent( int index )
	{
		return index < playerDeathEventCount ? m_playerDeathEvents[index] : null;
	}
	
	public ItemEvent GetSelfDeathEvent( int index )
	{
		return index < selfDeathEventCount ? m_selfDeathEvents[index] : null;
	}

	public ItemExpandMatch.ExpandMatch GetExpandMatch( int index )
	{
		if( index < expandMatchCount )
		{
			return m_expandMatch.expandMatchs[ index ];
		}

		return null;
	}

	public bool ContainExpandMatchItem( Item thisItem )
	{
		return getExpandMatch.Contains( thisItem );
	}

	/// <summary>
	/// Advances a level and wraps. With 3 levels: 0→1, 1→2, 2→0. A null item, an item with 0 or 1
	/// level, or a curLevel already at or past the last index all give 0.
	/// </summary>
	public static int GetSwtichItemLevel( Item thisItem, int curLevel )
	{
		int returnInt = 0;

		if (thisItem == null) {
			return 0;
		}
		
		if( curLevel < thisItem.itemLevelCount - 1 )
		{
			returnInt = curLevel + 1;
		}
		else
		{
			returnInt = 0;
		}

		return returnInt;
	}


	/// <summary>
	/// Treats the expand-match list as a cycle. A null current item gives the first entry's item,
	/// or null if the list is empty. Otherwise the first equal entry is found and the next one is
	/// returned, wrapping at the end. With [A, B, C]: A→B, C→A, and an item not in the list gives
	/// null.
	/// </summary>
	public Item GetNextExpandItem( Item currentExpandItem)
	{
		if( currentExpandItem == null )
		{
			if( expandMatchCount > 0 )
			{	// 直接回傳一般圖案
				return GetExpandMatch(0).expandItem;
			}
		}
		else
		{ 	// 有擴張的
			for( int i = 0 ; i < expandMatchCount ; i++ )
			{	
			   	Item expItem = GetExpandMatch( i ).expandItem;

				if( expItem == currentExpandItem )
				{	// 如果找到一樣的
					if( i < expandMatchCount - 1 )
					{	// 不是萃取支最後一個
						return GetExpandMatch( i + 1 ).expandItem;
					}
					else
					{	// 是萃取集中最後一個就回到一般狀態
						return GetExpandMatch( 0 ).expandItem;
					}
				}
			}
		}

		return null;
	}
}
