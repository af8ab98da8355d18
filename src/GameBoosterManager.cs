/*
 * Keeps an inspector-serialized list of boosters with no duplicates, and forwards Load and Save to
 * each booster in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameBoosterManager : MonoBehaviour {

    /// <summary>
    /// 游戏开始之前可以使用的道具
    /// </summary>
    [HideInInspector]
    [SerializeField]
    List<GameBooster> boosters = new List<GameBooster>();

    public int boosterCount
    {
        get { return boosters.Count; }
    }

    public void AddBooster(GameBooster thisBooster)
    {
        if (!boosters.Contains( thisBooster))
        {
            boosters.Add(thisBooster);
        }
    }

    public void Remove(GameBooster removeBooster)
    {
        if (boosters.Contains(removeBooster))
        {
            boosters.Remove(removeBooster);
        }
    }

    public void RemoveAt(int index)
    {
        // An index at or past the count is ignored; only the upper bound is checked.
        if (index < boosterCount)
        {
            boosters.RemoveAt(index);
        }
    }

    public GameBooster GetBooster(int index)
    {
        // Returns null for an index at or past the count instead of throwing.
        if (index < boosterCount)
        {
            return boosters[index];
        }
        return null;
    }

    public void Load()
    {
        for (int i = 0; i < boosters.Count; i++)
        {
            boosters[i].Load();
        }
    }
    public void Save()
    {
        for (int i = 0; i < boosters.Count; i++)
        {
            boosters[i].Save();
        }
    }
}
