/*
 * Holds one booster's inspector-set data (id, type, localized name, icon, effect, audio) and the
 * player's owned count, which is kept in PlayerPrefs under a key built from the booster type.
 * Setting the count clamps negatives to zero and saves when the requested value differs from the
 * old count. Load reads the stored count back through that same setter.
 */
using UnityEngine;

public class GameBooster : MonoBehaviour {

    [HideInInspector]
    [SerializeField]
    int m_boosterID;

    [HideInInspector]
    [SerializeField]
    GameBoosterType m_boosterType;
    [HideInInspector]
    [SerializeField]
    Cyvotor_MultiLanguage m_boosterName = new Cyvotor_MultiLanguage();
    [HideInInspector]
    [SerializeField]
    Sprite m_boosterIcon;
    [HideInInspector]
    [SerializeField]
    ItemEffect m_boosterEffect;
    [HideInInspector]
    [SerializeField]
    Cyvotor_AudioSetting m_boosterAudio = new Cyvotor_AudioSetting();
    /// <summary>
    /// 玩家拥有的数量
    /// </summary>
    [HideInInspector]
    [SerializeField]
    int m_playerOwnCount = 2;

    public Cyvotor_MultiLanguage boosterName
    {
        get { return m_boosterName; }
    }

    public int boosterID
    {
        get { return m_boosterID; }
    }

    public GameBoosterType boosterType
    {
        get { return m_boosterType; }
    }
    public Sprite boosterIcon
    {
        get { return m_boosterIcon; }
    }
    public Texture2D boosterIconTexture
    {
        get
        {
            // Null when no icon sprite is assigned; otherwise the sprite's texture.
            return m_boosterIcon == null ? null :  m_boosterIcon.texture;
        }
    }

    public ItemEffect boosterEffect
    {
        get { return m_boosterEffect; }
    }

    public Cyvotor_AudioSetting boosterAudio
    {
        get { return m_boosterAudio; }
    }

    public int playerOwnCount
    {
        get { return m_playerOwnCount; }
        set
        {
            int note = m_playerOwnCount;
            if (value>=0)
            { m_playerOwnCount = value; }else
            {m_playerOwnCount = 0;}
            // Compares with the requested value, not the clamped one, so setting -1 while the
            // count is already 0 still saves.
            if (note != value) { Save(); }
        }
    }

    /// <summary>
    /// 保存玩家对道具以及解锁数量
    /// </summary>
    public void Save()
    {
        // The key depends only on the type, not on the id, so two boosters of one type read and
        // write the same stored count.
        PlayerPrefs.SetInt("GameBoosterOwnCount" + m_boosterType.ToString(), playerOwnCount);
    }
    /// <summary>
    /// 读取玩家对道具的解锁数量
    /// </summary>
    public void Load()
    {
        // Assigning through the setter saves again whenever the loaded value differs; with no saved
        // count the current one stays.
        playerOwnCount = PlayerPrefs.GetInt("GameBoosterOwnCount" + m_boosterType.ToString(), playerOwnCount);
    }
}
