/*
 * Extends BooleanBase with a type selector, a fixed value, a min/max pair and a referenced Item.
 * Its subclasses add fields of their own. The fields are protected and exposed only through
 * getters, so in this code they come from serialized data.
 */
using System;

using UnityEngine;

[Serializable]
public class ItemBoolean : BooleanBase
{
	#region
	[HideInInspector][SerializeField] protected ItemBooleanType	m_type;					// boolean類別
	[HideInInspector][SerializeField] protected float    				m_const	;				// 固定值
	[HideInInspector][SerializeField] protected float    				m_minConst ;			// 最小值
	[HideInInspector][SerializeField] protected float    				m_maxConst;				// 最大值
	/// <summary>
	/// A reference to another item definition, not a copy of it.
	/// </summary>
	[HideInInspector][SerializeField] protected Item				m_item;					// 要取值的變數
	#endregion
	#region Get屬性 (前面加上property keyword)
	public ItemBooleanType type											// boolean類別
	{
		get{
			return m_type;
		}
	}

	public float constValue											// 固定值
	{
		get{
			return m_const;
		}
	
	}
	
	public float minConst										// 最小值
	{
		get{
			return m_minConst;
		}
	}

	public float maxConst										// 最大值
	{
		get{
			return m_maxConst;
		}
	}

	public Item item											// 要取值的變數
	{
		get{ 
			return m_item;
		}
	}
	#endregion
}
