/*
 * GameSetting is a scene component that exposes inspector-serialized game settings as read-only
 * properties. GameTextureSetting groups the currency, lives, spin-wheel and money sprites.
 * GameSoundSetting groups the map, move-clear and match sound clips. GameSetting also holds the
 * item pool and score used when bonus time is granted.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSetting : MonoBehaviour
{
    //游戏中使用到的贴图设置
    [HideInInspector, SerializeField]
    private GameTextureSetting m_gameTextureSetting = new GameTextureSetting();
    public GameTextureSetting gameTextureSetting
    {
        get
        {
            return m_gameTextureSetting;
        }
    }

    //游戏中的声音设置
    [HideInInspector, SerializeField]
    private GameSoundSetting m_gameSoundSetting = new GameSoundSetting();
    public GameSoundSetting gameSoundSetting
    {
        get
        {
            return m_gameSoundSetting;
        }
    }
     
    //Time + 1 时使用的Item
    [HideInInspector, SerializeField]
    private Item[] m_bonusTimeItems;

    /// <summary>
    /// Random.Range with ints excludes its upper bound, so each array index is equally likely. An
    /// empty array gives null.
    /// </summary>
    public Item randomBonusTimeItem
    {
        get
        {
            if (m_bonusTimeItems.Length > 0)
            {
                return m_bonusTimeItems[Random.Range(0, m_bonusTimeItems.Length)];
            }
            return null;
        }
    }

    /// <summary>
    /// Defaults to 1000 unless changed in serialized data.
    /// </summary>
    [HideInInspector, SerializeField]
    private int m_bonusTimeScore = 1000;
    public int bonusTimeScore
    {
        get
        {
            return m_bonusTimeScore;
        }
    }

}

/// <summary>
/// A serializable sound container that is stored inline inside GameSetting.
/// </summary>
[System.Serializable]
public class GameSoundSetting
{
    [Header("地图相关音效")]
    [HideInInspector, SerializeField]
    private AudioClip m_showHidMapSound;

    [HideInInspector, SerializeField]
    private AudioClip m_clearMovesSound;

    [Header("消除相关音效")]
    [HideInInspector, SerializeField]
    private List<AudioClip> m_matchSound = new List<AudioClip>();

    public List<AudioClip> matchSound
    {
        get
        {
            return m_matchSound;
        }
    }

    public AudioClip showHideMapSound
    {
        get
        {
            return m_showHidMapSound;
        }
    }

    public AudioClip clearMovesSound
    {
        get
        {
            return m_clearMovesSound;
        }
    }

    //获取连接数对应的声音
    public AudioClip GetMatchSound(int matchID)
    {
        if(m_matchSound == null)
        {
            return null;
        }
        if(m_matchSound.Count <= 0)
        {
            return null;
        }
        if(matchID < m_matchSound.Count)
        {
            return m_matchSound[matchID];
        }
        return m_matchSound[m_matchSound.Count - 1];
    }
}

/// <summary>
/// A serializable sprite container stored inline inside GameSetting. Each texture property derives
/// from its sprite.
/// </summary>
[System.Serializable]
public class GameTextureSetting
{
    [HideInInspector, SerializeField]
    private Sprite m_coinSprite;

    [HideInInspector, SerializeField]
    private Sprite m_gemSprite;

    [HideInInspector, SerializeField]
    private Sprite m_livesSprite;

    [HideInInspector, SerializeField]
    private Sprite m_spinWheel;

    [HideInInspector, SerializeField]
    private Sprite m_money;

    public Sprite coinSprite
    {
        get
        {
            return m_coinSprite;
        }
    }

    public Sprite gemSprite
    {
        get
        {
            return m_gemSprite;
        }
    }

    public Sprite livesSprite
    {
        get
        {
            return m_livesSprite;
        }
    }

    public Sprite spinWheel
    {
        get
        {
            return m_spinWheel;
        }
    }

    public Sprite money
    {
        get
        {
            return m_money;
        }
    }

    /// <summary>
    /// Returns null instead of throwing when the sprite is unassigned, using Unity's null
    /// comparison for objects.
    /// </summary>
    public Texture2D coinTexture
    {
        get
        {
            return m_coinSprite == null ? null : m_coinSprite.texture;
        }
    }

    public Texture2D gemTexture
    {
        get
        {
            return m_gemSprite == null ? null : m_gemSprite.texture;
        }
    }

    public Texture2D livesTexture
    {
        get
        {
            return m_livesSprite == null ? null : m_livesSprite.texture;
        }
    }

    public Texture2D spinWheelTexture
    {
        get
        {
            return m_spinWheel == null ? null : m_spinWheel.texture;
        }
    }

    public Texture2D moneyTexture
    {
        get
        {
            return m_money == null ? null : m_money.texture;
        }
    }
}
