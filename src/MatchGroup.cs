/*
 * A serializable group of levels. It stores an icon, an unlock type, an unlock price and an
 * ordered MatchData list that is edited by AddMatch, GetMatch and RemoveMatch.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MatchGroup
{
    [SerializeField, HideInInspector]
    private Sprite m_groupIcon;

    [SerializeField, HideInInspector]
    private MatchGroupUnlockedType m_unlockedType;

    [SerializeField, HideInInspector]
    private int m_unlockPrice;

    [SerializeField, HideInInspector]
    private List<MatchData> m_matchs = new List<MatchData>();

    //是否已解锁
    public bool isUnlocked
    {
        get
        {
            if (m_unlockedType == MatchGroupUnlockedType.StandardUnlocked)
            {
                return true;
            }
            return false;
        }
    }

    //分组图标
    public Sprite groupIcon
    {
        get
        {
            return m_groupIcon;
        }
    }

    //分组解锁类型
    public MatchGroupUnlockedType unlockType
    {
        get
        {
            return m_unlockedType;
        }
    }

    //解锁价格
    public int unlockPrice
    {
        get
        {
            return m_unlockPrice;
        }
    }

    //当前关卡数量
    public int matchCount
    {
        get
        {
            return m_matchs.Count;
        }
    }

    //添加关卡
    public void AddMatch()
    {
        m_matchs.Add(new MatchData());
    }

    //获取关卡
    public MatchData GetMatch(int inex)
    {
        if (inex < m_matchs.Count)
        {
            return m_matchs[inex];
        }
        return null;
    }

    //删除关卡
    public void RemoveMatch(MatchData removeMatch)
    {
        if (m_matchs.Contains(removeMatch))
        {
            m_matchs.Remove(removeMatch);
        }
    }
}
