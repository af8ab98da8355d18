/*
 * Adds to ItemBoolean one setting, the assign-pop category. IsPopType uses it to decide whether a
 * given pop kind is accepted.
 */
using System;

using UnityEngine;

[Serializable]
public class ItemAssignPop : ItemBoolean
{
	#region
	[HideInInspector][SerializeField] private ItemAssignPopType m_popType;							// 指定列品要消除道具的類別
	#endregion
	
	#region Get屬性 (前面加上property keyword)
	public ItemAssignPopType popType									// 指定列品要消除道具的類別
	{ 
		get{ 
			return m_popType;
		}
	}
	#endregion
	
	/// <summary>
	/// Maps the configured category to the pop kinds it accepts. Each specific category accepts
	/// exactly its matching ItemPopType. MagicPop accepts any of HorizontalPop, VerticalPop, Cross,
	/// Bomb or ColorPop, but not StandardPop. Any combination not matched here falls through to
	/// false.
	/// </summary>
	public bool IsPopType( ItemPopType itemPopType )
	{
		switch( m_popType )
		{
		case ItemAssignPopType.StandardPop:		// 普通 需要符合普通類別
		
			if( itemPopType == ItemPopType.StandardPop )
			{
				return true;
			}
			
			break;

		case  ItemAssignPopType.MagicPop: 			// 魔術道具只要不符合普通類別

			if( itemPopType == ItemPopType.HorizontalPop	||
				itemPopType == ItemPopType.VerticalPop		||
				itemPopType == ItemPopType.Cross			||
				itemPopType == ItemPopType.Bomb				||
				itemPopType == ItemPopType.ColorPop
				)
			{
				return true;
			}
			
			break;
			
		case  ItemAssignPopType.HorizontalPop: 		// 指定橫向消除道具
			
			if( itemPopType == ItemPopType.HorizontalPop )
			{
				return true;
			}
			break;
			
		case  ItemAssignPopType.VerticalPop: 			// 指定縱向消除道具
			
			if( itemPopType == ItemPopType.VerticalPop )
			{
				return true;
			}
			break;
			
		case  ItemAssignPopType.CrossPop: 				// 指定十字消除道具
			
			if( itemPopType == ItemPopType.Cross )
			{
				return true;
			}
			break;
			
		case  ItemAssignPopType.BombPop: 				// 指定炸彈消除道具
			
			if( itemPopType == ItemPopType.Bomb )
			{
				return true;
			}
			
			break;
			
		case  ItemAssignPopType.ColorPop: 				// 只有當其班檢的時候才能消除道具
			
			if( itemPopType == ItemPopType.ColorPop )
			{
				return true;
			}

			
			break;
			
		}
		
		return false;
	}
}
