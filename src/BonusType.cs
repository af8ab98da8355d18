/*
 * Holds one reward or price entry: its kind, an optional booster, an icon, a fixed or random
 * amount and localized money text. GameBonusData adds a percent chance that the entry is granted.
 * Every amount read goes through count, which rolls a new value on each read while random mode is
 * on, so a caller that needs one stable amount should read it once. CopyData takes field values
 * from another entry, and SetCount pins a fixed amount.
 */
using UnityEngine;

/// <summary>
/// Bonus的資料
/// </summary>
[System.Serializable]
public class BonusData
{
    [HideInInspector]
    [SerializeField]
    protected BonusType m_type;
    /// <summary>
    /// 類型
    /// </summary>
    public BonusType type
    {
        get { return m_type; }
        set { m_type = value; }
    }
    [HideInInspector]
    [SerializeField]
    protected GameBooster m_gameBooster;
    /// <summary>
    /// 道具ID如果是道具類型的话會用到
    /// </summary>
    public GameBooster gameBooster
    {
        get { return m_gameBooster; }
        set { m_gameBooster = value; }
    }
    [HideInInspector]
    [SerializeField]
    protected Sprite m_bonusIcon;
    /// <summary>
    /// 图示
    /// </summary>
    public Sprite bonusIcon
    {
        get { return m_bonusIcon; }
        set { m_bonusIcon = value; }
    }
    [HideInInspector]
    [SerializeField]
    protected int m_count;
    [HideInInspector]
    [SerializeField]
    protected bool m_randomCount;
    [HideInInspector]
    [SerializeField]
    protected int m_minCount;
    /// <summary>
    /// 最小值
    /// </summary>
    public int minCount
    {
        get { return m_minCount; }
    }
    [HideInInspector]
    [SerializeField]
    protected int m_maxCount;
    /// <summary>
    /// 最大值
    /// </summary>
    public int maxCount
    {
        get { return m_maxCount; }
    }
    /// <summary>
    /// 獎勵數量
    /// </summary>
    public int count
    {
        // While m_randomCount is set, each read calls Random.Range with int bounds, and the upper
        // bound is excluded: min 1 and max 4 give 1, 2 or 3, never 4.
        get
        {
            if (!m_randomCount)
            {
                return m_count;
            }
            else
            {
                return Random.Range(m_minCount, m_maxCount);
            }
        }
        set
        {
            m_count = value;
        }
    }

    [HideInInspector]
    [SerializeField]
    protected Cyvotor_MultiLanguage m_moneyText = new Cyvotor_MultiLanguage();
    public string moneyText
    {
        get
        {
            return m_moneyText.ToString();
        }
    }

    /// <summary>
    /// 取得图示
    /// </summary>
    public Sprite getIcon
    {
        // A booster entry shows the booster's own icon. Any other type, or a booster entry with no
        // booster assigned, falls back to bonusIcon.
        get
        {
            if (type == BonusType.GameBooster && gameBooster != null)
            {
                return gameBooster.boosterIcon;
            }
            return bonusIcon;
        }
    }

    /// <summary>
    /// 復制資料
    /// </summary>
    public virtual void CopyData(BonusData copyData)
    {
        // count is read through its getter, so a source in random mode hands over a single rolled
        // value.
        this.m_type = copyData.type;
        this.m_gameBooster = copyData.gameBooster;
        this.m_bonusIcon = copyData.bonusIcon;
        this.m_count = copyData.count;
        this.m_minCount = copyData.minCount;
        this.m_maxCount = copyData.maxCount;
    }

    /// <summary>
    /// 遊戲中設定selfBonus數量及贈送數量的方法
    /// </summary>
    public virtual void SetCount(int setCount)
    {
        // Clearing the random flag makes count return setCount from now on and ignore any min/max
        // range.
        m_randomCount = false;
        m_count = setCount;
    }
}

/// <summary>
/// 遊戲選單的Bonus設定
/// </summary>
[System.Serializable]
public class GameBonusData : BonusData
{
    [Tooltip("Probability %")]
    [Range(0, 100)][HideInInspector]
    [SerializeField]
    private float m_probability = 100f;
    public float probability
    {
        get { return m_probability; }
    }

    public bool isGet
    {
        get
        {
            // Each read draws again from 0 to 100: a probability of 25 makes about one read in
            // four return true, and 0 never does.
            if(Random.Range(0, 100f) < m_probability) return true;
            return false;
        }
    }

    /// <summary>
    /// This overload takes a GameBonusData, copies the base fields and then the probability.
    /// </summary>
    public void CopyData(GameBonusData copyData)
    {
        base.CopyData(copyData);
        this.m_probability = copyData.probability;
    }
}
