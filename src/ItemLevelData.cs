/*
 * Declares the per-level picture entry as an ItemSprite with nothing added.
 */
using System;

using UnityEngine;

[Serializable]
public class ItemLevelData : ItemSprite 			// 等級的圖案設定
{
}
