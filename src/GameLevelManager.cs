using UnityEngine;
using System.Collections.Generic;

//All level groups (Resources prefab "GameLevelManager"; the levels are its children)
public class GameLevelManager : MonoBehaviour
{
    [SerializeField, HideInInspector]
    private List<GameLevelGroup> m_levelGroups = new List<GameLevelGroup>();

    //group count
    public int groupCount
    {
        get
        {
            return m_levelGroups.Count;
        }
    }

    //get a group; null past the end
    public GameLevelGroup GetGroup(int index)
    {
        if (index < groupCount)
        {
            return m_levelGroups[index];
        }
        return null;
    }

    /// <summary>
    /// The level with this levelID in any group, or null.
    /// </summary>
    public GameLevel GetLevel(int levelID)
    {
        for (int i = 0; i < m_levelGroups.Count; i++)
        {
            for (int j = 0; j < m_levelGroups[i].levelCount; j++)
            {
                GameLevel level = m_levelGroups[i].GetLevel(j);
                if (level.levelID == levelID)
                {
                    return level;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Total of the saved stars of all levels.
    /// </summary>
    public int getStarCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < m_levelGroups.Count; i++)
            {
                for (int j = 0; j < m_levelGroups[i].levelCount; j++)
                {
                    GameLevel level = m_levelGroups[i].GetLevel(j);
                    level.LoadData();
                    count += level.starCount;
                }
            }
            return count;
        }
    }
}
