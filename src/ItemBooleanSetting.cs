/*
 * Groups an item's behaviour switches into one serialized object that Item exposes as itemBoolean.
 * Each switch is an ItemBoolean or a more specific type such as ItemAssignPop, ItemCount or
 * ItemOutToPop. The getters return the held instances themselves.
 */
using UnityEngine;

[System.Serializable]
public class ItemBooleanSetting {
	
	#region
	/// <summary>
	/// Every field starts as a new instance. A freshly constructed setting therefore returns an
	/// object from each getter, not null, until serialized data replaces it.
	/// </summary>
	[HideInInspector][SerializeField] private ItemBoolean 		m_isDrop			= new ItemBoolean();					// 是否掉落
	/// <summary>
	/// Uses ItemMoveData instead of ItemBoolean, so it carries its own settings type rather than
	/// the const/min/max set.
	/// </summary>
	[HideInInspector][SerializeField] private ItemMoveData		m_isPlayerGetMove	= new ItemMoveData();					// 是否會被搶走 (switch map時)
	/// <summary>
	/// Uses ItemMapMoveData, a type distinct from the one used for isPlayerGetMove.
	/// </summary>
	[HideInInspector][SerializeField] private ItemMapMoveData	m_isRoundMove 		= new ItemMapMoveData(); 				// 是否可以搬移的

	[HideInInspector][SerializeField] private ItemBoolean 		m_isCanPop 			= new ItemBoolean();					// 是否可消除的
	/// <summary>
	/// This one is an ItemAssignPop, so callers can ask it through IsPopType which pop kinds may
	/// remove the item.
	/// </summary>
	[HideInInspector][SerializeField] private ItemAssignPop 	m_isAssignPop		= new ItemAssignPop();					// 指定消除道具只有某些道具才能消除這個物件
	[HideInInspector][SerializeField] private ItemBoolean		m_isAroundPop		= new ItemBoolean();					// 周圍只要兌現道具就直接被消除了
	[HideInInspector][SerializeField] private ItemBoolean 		m_isMagicPop		= new ItemBoolean();					// 魔術消除
	[HideInInspector][SerializeField] private ItemBoolean		m_isStopPop			= new ItemBoolean();					// 是否可以被道具消除數量計數

	/// <summary>
	/// An ItemCount, which adds the maximum count and the fixed-count switch to the ItemBoolean
	/// fields.
	/// </summary>
	[HideInInspector][SerializeField] private ItemCount 		m_isVarCount		= new ItemCount();						// 是否有存活數量限制
	/// <summary>
	/// A plain BooleanBase, without the type, constants or item reference that ItemBoolean adds.
	/// </summary>
	[HideInInspector][SerializeField] private BooleanBase 		m_isAutoPop 		= new BooleanBase();					// 是否為自動消除的

	[HideInInspector][SerializeField] private ItemBoolean 		m_isMatch			= new ItemBoolean();					// 是否可以被List消除
	[HideInInspector][SerializeField] private ItemBoolean 		m_isStopMatch		= new ItemBoolean();					// 是否阻擋（某方向）消除
	[HideInInspector][SerializeField] private ItemBoolean 		m_isLine			= new ItemBoolean();					// 是否Line上（上面直接鎖定）
	[HideInInspector][SerializeField] private ItemBoolean 		m_isStopLine		= new ItemBoolean();					// 是否擋住Line
	[HideInInspector][SerializeField] private ItemBoolean 		m_isFollowLine		= new ItemBoolean();					// 的如果生存期最後一次第二個Lattice是false就關閉
	/// <summary>
	/// Its own type, ItemOutToPop, unlike the neighbouring ItemBoolean switches.
	/// </summary>
	[HideInInspector][SerializeField] private ItemOutToPop 		m_isOutToPop		= new ItemOutToPop();					// 是否當被消除之後道具要被消除

	[HideInInspector][SerializeField] private ItemBoolean 		m_isTouch			= new ItemBoolean();					// 是否按的下去
	[HideInInspector][SerializeField] private ItemBoolean		m_isFull			= new ItemBoolean();					// 是否是滿的

	[HideInInspector][SerializeField] private ItemBoolean		m_isPlayAnimation	= new ItemBoolean();					// 是否會播放動畫
	[HideInInspector][SerializeField] private ItemBoolean		m_isPlayAroundAnim	= new ItemBoolean();					// 周圍的道具是否可以播放反應動畫
	#endregion
	#region Get屬性 (前面加上property keyword)
	/// <summary>
	/// Returns the stored instance, so changes made through it change this setting.
	/// </summary>
	public ItemMoveData isPlayerGetMove
	{
		get{ 
			return m_isPlayerGetMove;
		}
	}

	public ItemBoolean isDrop												// 是否為DROP的
	{
		get{ 
			return m_isDrop;
		}
	}

	public ItemMapMoveData	isRoundMove 
	{										
		get{ 
			return m_isRoundMove;
		}
	}

	public ItemBoolean isCanPop												// 是否可消除的
	{
		get{ 
			return m_isCanPop;
		}
	}
	
	public ItemAssignPop isAssignPop								// 指定消除道具只有某些道具才能消除這個物件
	{
		get{ 
			return m_isAssignPop;
		}
	}

	public ItemBoolean isAroundPop									// 周圍只要兌現道具就直接被消除了
	{
		get{ 
			return m_isAroundPop;
		}
	}

	public ItemBoolean isMagicPop											// 魔術消除
	{
		get{ 
			return m_isMagicPop;
		}
	}

	public ItemBoolean isStopPop											// 是否可以被道具消除數量計數
	{
		get{ 
			return m_isStopPop;
		}
	}

	public ItemCount isVarCount												// 是否有存活數量限制
	{
		get{ 
			return m_isVarCount;
		}
	}
	
	public BooleanBase isAutoPop											// 是否為自動消除的
	{
		get{ 
			return m_isAutoPop;
		}
	}
	
	public ItemBoolean isMatch												// 是否可以被List消除
	{
		get{
			return m_isMatch;
		}
	}

	public ItemBoolean isStopMatch											// 是否阻擋（某方向）消除
	{
		get{ 
			return m_isStopMatch;
		}
	}

	public ItemBoolean isLine												// 是否Line上（上面直接鎖定）
	{
		get{
			return m_isLine;
		}
	}
	
	public ItemBoolean isStopLine											// 是否擋住Line
	{
		get{
			return m_isStopLine;
		}
	}
	
	public ItemBoolean isFollowLine											// 的如果生存期最後一次第二個Lattice是false就關閉
	{
		get{
			return m_isFollowLine;
		}
	}

	public ItemOutToPop isOutToPop											// 是否當被消除之後道具要被消除
	{
		get{ 
			return m_isOutToPop;
		}
	}
	
	public ItemBoolean isTouch 												// 是否按的下去
	{
		get{
			return m_isTouch;
		}
	}

	public ItemBoolean isFull												// 是否是滿的
	{
		get{ 
			return m_isFull;
		}
	}

	public ItemBoolean isPlayAnimation										// 是否會播放動畫
	{
		get{ 
			return m_isPlayAnimation;
		}
	}

	public ItemBoolean isPlayAroundAnim										// 周圍的道具是否可以播放反應動畫
	{
		get{ 
			return m_isPlayAroundAnim;
		}
	}
	#endregion
}
