using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The magic item prefabs that matches and boosters create (Resources prefab "ItemManger").
/// </summary>
public class ItemManager : MonoBehaviour {

    [HideInInspector]
    [SerializeField]
    List<Item> m_items = new List<Item>();

    /// <summary>
    /// The first magic item of the given magic type, or null.
    /// </summary>
    public Item GetItem(ItemMagicType magicType)
    {
        for (int i = 0; i < m_items.Count; i++)
        {
            // Standard items also carry a magic type (Line = 0), so only magic items count.
            if (m_items[i] != null && m_items[i].itemType == ItemType.MagicItem && m_items[i].magicItemType == magicType)
            {
                return m_items[i];
            }
        }
        return null;
    }
}
