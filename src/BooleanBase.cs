/*
 * Wraps a serialized boolean. isTrue returns that value and is virtual, so a subclass can decide
 * the result another way.
 */
using UnityEngine;

/// <summary>
/// 判斷布林的基礎類型：隨機布林類型
/// </summary>
[System.Serializable]
public class BooleanBase
{
    [HideInInspector]
    [SerializeField]
    protected bool m_booleanValue;
    public bool booleanValue
    {
        get { return m_booleanValue; }
    }

    /// <summary>
    /// 判斷方法是否成功
    /// </summary>
    public virtual bool isTrue()
    {
        return m_booleanValue;
    }
}
