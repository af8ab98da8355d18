/*
 * Serialized data holders: a creature with a read-only life value and a list of skills, each skill
 * pairing a round count, an effect, an item and an audio clip set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Creature : MonoBehaviour {
    /// <summary>
    /// 生命值
    /// </summary>
    [SerializeField]
    int m_life = 10;
    public int life
    {
        get { return m_life; }
    }

    /// <summary>
    /// 技能数组
    /// </summary>
    [SerializeField]
    List<CreatureSkill> m_skills = new List<CreatureSkill>();

}
[Serializable]
public class CreatureSkill
{
    /// <summary>
    /// 回合数
    /// </summary>
    [SerializeField]
    int m_round;
    /// <summary>
    /// 技能效果
    /// </summary>
    [SerializeField]
    ItemEffect m_effect;
    [SerializeField]
    Item m_item;
    [SerializeField]
    AudioClip m_audio;
}
