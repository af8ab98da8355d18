/*
 * Groups the four effects an item uses for click, pop, spawn and highlight. The fields have no
 * initializer, so each one holds only what serialization or the inspector assigns.
 */
using System;

using UnityEngine;

[Serializable]
public class ItemEffectSetting
{
	#region
	[HideInInspector][SerializeField] private ItemEffect	m_clickEffect; 							// 點擊特效
	[HideInInspector][SerializeField] private ItemEffect 	m_popEffect;							// 爆炸時的效果
	[HideInInspector][SerializeField] private ItemEffect	m_spawnEffect; 							// 初次產生的效果
	[HideInInspector][SerializeField] private ItemEffect	m_highlightEffect; 						// 指針接觸的效果
	#endregion
	
	#region Get屬性 (前面加上property keyword)
	public ItemEffect clickEffect
	{
		get {
			return m_clickEffect;
		}
	}

	public ItemEffect popEffect
	{
		get {
			return m_popEffect;
		}
	}

	public ItemEffect spawnEffect
	{
		get {
			return m_spawnEffect;
		}
	}

	public ItemEffect highlightEffect
	{
		get {
			return m_highlightEffect;
		}
	}
	#endregion
}
