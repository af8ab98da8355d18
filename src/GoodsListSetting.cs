/*
 * Keeps a serialized list of StoreGoods and gives access by count and by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoodsListSetting : MonoBehaviour
{
    [SerializeField, HideInInspector]
    private List<StoreGoods> m_goods = new List<StoreGoods>();

    public int goodsCount
    {
        get
        {
            return m_goods.Count;
        }
    }

    /// <summary>
    /// An index at or past the end returns null.
    /// </summary>
    public StoreGoods GetGoods(int index)
    {
        if(index < goodsCount)
        {
            return m_goods[index];
        }
        return null;
    }
}
