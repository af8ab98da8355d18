/*
 * Keeps the ordered list of MatchGroup entries. It adds, removes and swaps groups, and also treats
 * all groups' matches as one flat sequence, both for counting and for lookup by a global index.
 */
using UnityEngine;
using System.Collections.Generic;

//关卡分组
public class MatchPopSetting : MonoBehaviour
{
    //关卡分组
    [SerializeField, HideInInspector]
    private List<MatchGroup> m_matchGroups = new List<MatchGroup>();

    //分组数量
    public int matchGroupCount
    {
        get
        {
            return m_matchGroups.Count;
        }
    }

    //添加分组
    public void AddMatchGroup()
    {
        m_matchGroups.Add(new MatchGroup());
    }

    //获取分组
    public MatchGroup GetMatchGroup(int index)
    {
        if (index < matchGroupCount)
        {
            return m_matchGroups[index];
        }
        return null;
    }

    //交换分组
    public void MatchGroupSwitch(MatchGroup group01, MatchGroup group02)
    {
        if (m_matchGroups.Contains(group01) && m_matchGroups.Contains(group02))
        {
            int indexOfGroup01 = 0;
            int indexOfGroup02 = 0;
            for (int i = 0; i < matchGroupCount; i++)
            {
                MatchGroup indexGroup = GetMatchGroup(i);
                if (indexGroup == group01)
                {
                    indexOfGroup01 = i;
                }
                if (indexGroup == group02)
                {
                    indexOfGroup02 = i;
                }
            }
            m_matchGroups[indexOfGroup02] = group01;
            m_matchGroups[indexOfGroup01] = group02;
        }
    }

    //删除某组
    public void RemoveMatchGroup(MatchGroup removeGroup)
    {
        if (m_matchGroups.Contains(removeGroup))
        {
            m_matchGroups.Remove(removeGroup);
        }
    }

    /// <summary>
    /// Adds up the match counts of all groups, which gives the length of the flat sequence read by
    /// GetMatch.
    /// </summary>
    public int allMatchCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < m_matchGroups.Count; i++)
            {
                if (m_matchGroups[i].matchCount > 0)
                {
                    count += m_matchGroups[i].matchCount;
                }
            }
            return count;
        }
    }

    //获取某个关卡数据（跨组）
    public MatchData GetMatch(int inex)
    {
        int currCount = 0;
        for (int i = 0; i < m_matchGroups.Count; i++)
        {
            if (m_matchGroups[i].matchCount > 0)
            {
                for (int j = 0; j < m_matchGroups[i].matchCount; j++)
                {
                    if (currCount == inex)
                    {
                        return m_matchGroups[i].GetMatch(j);
                    }
                    else
                    {
                        currCount++;
                    }
                }
            }
        }
        return null;
    }
}
