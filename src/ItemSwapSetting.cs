/*
 * Holds the designer-defined swap combinations. Each entry pairs two item specs with an effect,
 * sound, score and effect type. HaveSwitchData checks two swapped lattices against the list, using
 * IsSameItem to match a cell's GameItem either exactly or through the default-item wildcard. Add,
 * Get, Set and Remove edit the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemSwapSetting : MonoBehaviour
{
    #region 交换

    public enum SwapType
    {
        None,//没有交换效果
        CrossPop,//某Item向上下左右四个方向扩散百搭
        Vertical3,//某Item爆Value*Value字型
        Horizontal3,//某Item爆T字型
        Bomb5x5, //某Item爆5*5
        AllColorItemAddVorToPop,//某Item爆彩虹爆炸
        AllColorItemAddHorToPop,//某Item爆彩虹爆炸
        AllColorItemAddBomb,//某Item爆彩虹爆炸
        PopAllLattice,//消除地图中所有块
        ColorItemPop//消除地图中所有与某Item颜色相同的Item
    }

    public enum SwapItemType
    {
        Assign,//指定类型
        AllDefulItem//全部消除
    }

    [System.Serializable]
    public class SwapItemData //可交换物品数据
    {
        public Item item;
        public SwapItemType itemType = SwapItemType.Assign;
    }

    [System.Serializable]
    public class SwapData //可交换物品
    {
        public ItemEffect effect;//特效
        public AudioClip effectSound;//音效
        public int effectScore;//积分
        public SwapItemData item01 = new SwapItemData();
        public SwapItemData item02 = new SwapItemData();
        public SwapType effectType = SwapType.CrossPop;
    }

    /// <summary>
    /// Serialized so the list can be edited in the inspector.
    /// </summary>
    [SerializeField]
    private List<SwapData> switchDatas = new List<SwapData>();

    public int switchDataCount
    {
        get
        {
            return switchDatas.Count;
        }
    }

    /// <summary>
    /// Contains uses reference equality here, so the same instance is never added twice.
    /// Equal-looking copies are still added.
    /// </summary>
    public void AddData(SwapData addData)
    {
        if (!switchDatas.Contains(addData))
        {
            switchDatas.Add(addData);
        }
    }

    /// <summary>
    /// An index at or past the end returns null.
    /// </summary>
    public SwapData GetData(int index)
    {
        if (index < switchDataCount)
        {
            return switchDatas[index];
        }
        return null;
    }

    /// <summary>
    /// An index at or past the end is silently ignored.
    /// </summary>
    public void SetData(SwapData setData, int index)
    {
        if (index < switchDataCount)
        {
            switchDatas[index] = setData;
        }
    }

    public void RemoveData(SwapData removeData)
    {
        if (switchDatas.Contains(removeData))
        {
            switchDatas.Remove(removeData);
        }
    }

    #endregion 交换

    #region 判断是否有可交换方块

    //判断是否有满足交换条件的格子
    public SwapData HaveSwitchData(Lattice lattice01, Lattice lattice02)
    {
        // Checks the last entry first, so when several entries match, the one added later wins.
        for (int i = switchDatas.Count - 1; i >= 0; --i)
        {
            SwapData swapData = switchDatas[i];
            bool hasItem01 = false;
            bool hasItem02 = false;
            //获取到格子01上的物品类型
            for (int j = 0; j < lattice01.layerCount; j++)
            {
                Lattice.LatticeLayer currLayer = lattice01.GetLayer(j);
                GameItem itemCache = currLayer.layerObject == null ? null : currLayer.layerObject.GetComponent<GameItem>();
                if (itemCache != null)
                {
                    if (IsSameItem(itemCache, swapData.item01))
                    {
                        hasItem01 = true;
                        break;
                    }
                    if (IsSameItem(itemCache, swapData.item02))
                    {
                        hasItem02 = true;
                        break;
                    }
                }
            }
            //获取到格子02上的物品类型
            for (int j = 0; j < lattice02.layerCount; j++)
            {
                Lattice.LatticeLayer currLayer = lattice02.GetLayer(j);
                GameItem itemCache = currLayer.layerObject == null ? null : currLayer.layerObject.GetComponent<GameItem>();
                if (itemCache != null)
                {
                    if (!hasItem01 && IsSameItem(itemCache, swapData.item01))
                    {
                        hasItem01 = true;
                        break;
                    }
                    if (!hasItem02 && IsSameItem(itemCache, swapData.item02))
                    {
                        hasItem02 = true;
                        break;
                    }
                }
            }
            if (hasItem01 && hasItem02)
            {
                return swapData;
            }

        }
        return null;
    }

    /// <summary>
    /// Matches when the cell holds exactly the configured item. An AllDefulItem spec also accepts
    /// any item whose itemType is DefaultItem.
    /// </summary>
    bool IsSameItem(GameItem thisItemUI, SwapItemData data)
    {
        if (thisItemUI.item == data.item)
        {
            return true;
        }
        if (data.itemType == SwapItemType.AllDefulItem)
        {
            if (thisItemUI.item.itemType == ItemType.DefaultItem)
            {
                return true;
            }
        }
        return false;
    }

    #endregion 判断是否有可交换方块
}
