/*
 * A serializable, mutable pair of ints. Because it is a class, assignments share one instance, and
 * New returns a separate copy with the same x and y.
 */
using UnityEngine;

/// <summary>
/// int類型的Vector2
/// </summary>
[System.Serializable]
public class IntVector2
{
    [HideInInspector]
    [SerializeField]
    private int m_x;
    [HideInInspector]
    [SerializeField]
    private int m_y;

    public IntVector2()
    {
        m_x = 0;
        m_y = 0;
    }
    public IntVector2(int newX, int newY)
    {
        m_x = newX;
        m_y = newY;
    }
    public int x
    {
        get { return m_x; }
        set { m_x = value; }
    }
    public int y
    {
        get { return m_y; }
        set { m_y = value; }
    }
    public IntVector2 New()
    {
        return new IntVector2(this.x, this.y);
    }
}
