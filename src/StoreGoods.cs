/*
 * Describes one store item: its icon, purchase SKUs per platform, localized name, the rewards it
 * grants and a BonusData entry that holds the price. Most getters pass straight through to the
 * stored fields or to that price entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店商品設定
/// </summary>
[System.Serializable]
public class StoreGoods 
{
    [SerializeField]
    private Sprite m_icon;
    [SerializeField]
    private string m_goodsIOSSKU;
    [SerializeField]
    private string m_goodsAndroidSKU;
    [SerializeField]
    private Cyvotor_MultiLanguage m_goodsName = new Cyvotor_MultiLanguage();
    [SerializeField]
    private List<BonusData> m_bonus = new List<BonusData>();

    [Header("PaySetting")]
    /// <summary>
    /// 購買項目的資料
    /// </summary>
    [SerializeField]
    private BonusData m_payData = new BonusData();

    /// <summary>
    /// 單一關卡的話（第一個獎勵的方塊圖示）
    /// </summary>
    public BonusData firstBonus
    {
        get
        {
            // An empty reward list gives null.
            if(m_bonus.Count > 0)
            {
                return m_bonus[0];
            }
            return null;
        }
    }

    /// <summary>
    /// 獎勵圖示
    /// </summary>
    public Sprite icon
    {
        get
        {
            return m_icon;
        }
    }

    /// <summary>
    /// 名稱
    /// </summary>
    public string itemName
    {
        get
        {
            return m_goodsName.ToString();
        }
    }

    /// <summary>
    /// 取得自定义多语言
    /// </summary>
    public Cyvotor_Language getLanguage
    {
        get
        {
            return m_goodsName.GetLanguage();
        }
    }

    /// <summary>
    /// 獎勵內容
    /// </summary>
    public List<BonusData> bonus
    {
        get
        {
            return m_bonus;
        }
    }

    /// <summary>
    /// 金幣 藍寶石 遊戲道具
    /// </summary>
    public BonusType payType
    {
        get
        {
            return m_payData.type;
        }
    }

    /// <summary>
    /// 需要花費的數量
    /// </summary>
    public float payCount
    {
        get
        {
            // The int count is widened to float. If the price entry is in random mode, each read
            // rolls a new amount.
            return m_payData.count;
        }
    }

    /// <summary>
    /// 顯示的文字（使用真實貨幣時）
    /// </summary>
    public string moneyText
    {
        get
        {
            // This text comes from the price entry's localized text, so it follows the device
            // language.
            return m_payData.moneyText;
        }
    }

    /// <summary>
    /// 需要花幣類型的圖示
    /// </summary>
    public Sprite payItemIcon
    {
        get
        {
            // This returns the entry's bonusIcon rather than getIcon, so a booster's own icon is
            // not used here.
            return m_payData.bonusIcon;
        }
    }

    /// <summary>
    /// 有償購買的 ID
    /// </summary>
    public string goodsIAPSKU
    {
        get
        {
            // Any platform other than Android, including the editor, gets the iOS SKU.
            if(Application.platform == RuntimePlatform.Android)
                return m_goodsAndroidSKU;
            return m_goodsIOSSKU;
        }
    }
}
