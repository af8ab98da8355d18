/*
 * Extends ItemBoolean with a maximum amount and a fixed-count switch for items whose number is
 * limited.
 */
using System;

using UnityEngine;

[Serializable]
public class ItemCount : ItemBoolean
{
	#region
	[SerializeField][HideInInspector] private int						m_maxCount;					// 道具的最大量
	[SerializeField][HideInInspector] private bool						m_fixedCount;				// 道具會有固定量（道具屬性如果有數值的話就被覆蓋）
	#endregion

	#region Get屬性 (前面加上property keyword)
	public int maxCount													// 道具的最大量
	{
		get{
			return m_maxCount;
		}
	}

	public bool fixedCount												// 道具會有固定量（道具屬性如果有數值的話就被覆蓋）
	{
		get{ 
			return m_fixedCount;
		}
	}
	#endregion

}
