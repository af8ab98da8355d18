using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One group (map section) of levels; the level objects are children of the GameLevelManager.
/// </summary>
[System.Serializable]
public class GameLevelGroup
{
    //whether the group is shown on the map
    [SerializeField, HideInInspector]
    private bool m_useGroup = true;

    [SerializeField, HideInInspector]
    private List<GameLevel> m_levels = new List<GameLevel>();

    public bool useGroup
    {
        get
        {
            return m_useGroup;
        }
    }

    //level count
    public int levelCount
    {
        get
        {
            return m_levels.Count;
        }
    }

    //get a level; null past the end
    public GameLevel GetLevel(int index)
    {
        if (index < m_levels.Count)
        {
            return m_levels[index];
        }
        return null;
    }
}
