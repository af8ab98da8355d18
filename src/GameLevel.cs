using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One level: the board, goals, limits, spawn rules and rewards, and the player's saved progress
/// (stars, unlock, play count in PlayerPrefs by levelID). A child of the GameLevelManager prefab.
/// </summary>
public class GameLevel : MonoBehaviour {

    /// <summary>
    /// Global and zero-based across groups.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    int m_levelID;

    [HideInInspector]
    [SerializeField]
    GameLevelType m_levelType;
    [HideInInspector]
    [SerializeField]
    GameLevelLimitType m_levelLimit;
    [HideInInspector]
    [SerializeField]
    GameLevelCompleteType m_completeType;
    [HideInInspector]
    [SerializeField]
    int m_movesLimit;
    /// <summary>
    /// Seconds
    /// </summary>
    [HideInInspector]
    [SerializeField]
    int m_timeLimit;
    /// <summary>
    /// Playing costs a life
    /// </summary>
    [HideInInspector]
    [SerializeField]
    bool m_isLivesPlay = true;

    [HideInInspector]
    [SerializeField]
    LatticeMatrix m_lattices = new LatticeMatrix();
    [HideInInspector]
    [SerializeField]
    List<GameLevelTarget> m_levelTargets = new List<GameLevelTarget>();
    [HideInInspector]
    [SerializeField]
    List<GameLevelHideMap> m_hideMaps = new List<GameLevelHideMap>();
    [HideInInspector]
    [SerializeField]
    List<GameLevelSpawnItems> m_spawnItems = new List<GameLevelSpawnItems>();
    /// <summary>
    /// Preset items spawned before any random pick
    /// </summary>
    [HideInInspector]
    [SerializeField]
    List<Item> m_loadItemQueue = new List<Item>();
    /// <summary>
    /// Ascending score thresholds: [0] passes, the last is the maximum
    /// </summary>
    [HideInInspector]
    [SerializeField]
    List<int> m_starScores = new List<int>();
    [HideInInspector]
    [SerializeField]
    List<GameBonusData> m_levelRewards = new List<GameBonusData>();
    /// <summary>
    /// Booster slots shown before the level
    /// </summary>
    [HideInInspector]
    [SerializeField]
    List<GameBooster> m_gameBoosters = new List<GameBooster>();

    [HideInInspector]
    [SerializeField]
    Creature m_creature;
    [HideInInspector]
    [SerializeField]
    GameGuide m_gameGuide;
    [HideInInspector]
    [SerializeField]
    GroundSetting m_groundSetting;

    // Saved progress, read by LoadData
    bool m_isUnlock;
    int m_starCount;

    public int levelID
    {
        get { return m_levelID; }
    }

    public GameLevelType levelType
    {
        get { return m_levelType; }
    }

    public GameLevelLimitType levelLimit
    {
        get { return m_levelLimit; }
    }

    public GameLevelCompleteType completeType
    {
        get { return m_completeType; }
    }

    public int movesLimit
    {
        get { return m_movesLimit; }
    }

    public int timeLimit
    {
        get { return m_timeLimit; }
    }

    public bool isLivesPlay
    {
        get { return m_isLivesPlay; }
    }

    public int xCount
    {
        get { return m_lattices.xCount; }
    }

    public int yCount
    {
        get { return m_lattices.yCount; }
    }

    public LatticeMatrix getLattices
    {
        get { return m_lattices; }
    }

    public Lattice GetLattice(int x, int y)
    {
        return m_lattices.GetLattice(x, y);
    }

    public int levelTargetCount
    {
        get { return m_levelTargets.Count; }
    }

    public GameLevelTarget GetLevelTarget(int index)
    {
        return m_levelTargets[index];
    }

    /// <summary>
    /// Sum of all goal counts
    /// </summary>
    public int itemTargetTotal
    {
        get
        {
            int total = 0;
            for (int i = 0; i < m_levelTargets.Count; i++)
            {
                total += m_levelTargets[i].targetCount;
            }
            return total;
        }
    }

    public bool haveHideMap
    {
        get { return m_hideMaps.Count > 0; }
    }

    public int hideMapCount
    {
        get { return m_hideMaps.Count; }
    }

    public GameLevelHideMap GetHideMap(int index)
    {
        return m_hideMaps[index];
    }

    public int spawnItemCount
    {
        get { return m_spawnItems.Count; }
    }

    public GameLevelSpawnItems GetSpawnItem(int index)
    {
        return m_spawnItems[index];
    }

    public List<Item> loadItemQueue
    {
        get { return m_loadItemQueue; }
    }

    public int starScoreCount
    {
        get { return m_starScores.Count; }
    }

    public int GetStarScore(int index)
    {
        return m_starScores[index];
    }

    public int levelRewardCount
    {
        get { return m_levelRewards.Count; }
    }

    public GameBonusData GetReward(int index)
    {
        return m_levelRewards[index];
    }

    /// <summary>
    /// Null for an empty slot or past the end.
    /// </summary>
    public GameBooster GetGameBooster(int index)
    {
        if (index < m_gameBoosters.Count)
        {
            return m_gameBoosters[index];
        }
        return null;
    }

    public Creature creature
    {
        get { return m_creature; }
    }

    public GameGuide gameGuide
    {
        get { return m_gameGuide; }
    }

    public GroundSetting groundSetting
    {
        get { return m_groundSetting; }
    }

    /// <summary>
    /// The first level is always open.
    /// </summary>
    public bool isUnlock
    {
        get { return m_levelID == 0 || m_isUnlock; }
    }

    public int starCount
    {
        get { return m_starCount; }
    }

    /// <summary>
    /// Reads the saved stars and unlock.
    /// </summary>
    public void LoadData()
    {
        m_starCount = PlayerPrefs.GetInt("GameLevel_Star_" + m_levelID);
        m_isUnlock = PlayerPrefs.GetInt("GameLevel_Unlock_" + m_levelID) == 1;
    }

    /// <summary>
    /// Keeps the best star count.
    /// </summary>
    public void SetStar(int star)
    {
        LoadData();
        if (star > m_starCount)
        {
            m_starCount = star;
            PlayerPrefs.SetInt("GameLevel_Star_" + m_levelID, star);
        }
    }

    /// <summary>
    /// The level with the next levelID in the manager, or null after the last one.
    /// </summary>
    public GameLevel NextLevel()
    {
        GameLevelManager manager = GetComponentInParent<GameLevelManager>();
        if (manager == null)
        {
            return null;
        }
        return manager.GetLevel(m_levelID + 1);
    }

    public void UnlockNextLevel()
    {
        GameLevel nextLevel = NextLevel();
        if (nextLevel != null)
        {
            PlayerPrefs.SetInt("GameLevel_Unlock_" + nextLevel.levelID, 1);
            nextLevel.LoadData();
        }
    }

    public void AddPlayCount()
    {
        PlayerPrefs.SetInt("GameLevel_PlayCount_" + m_levelID, GetPlayCount() + 1);
    }

    public int GetPlayCount()
    {
        return PlayerPrefs.GetInt("GameLevel_PlayCount_" + m_levelID);
    }
}
