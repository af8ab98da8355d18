/*
 * Shows a confirm-or-cancel alert popup. A caller picks an alert type and passes a callback. The
 * first matching entry in alertDatas supplies localized texts for the four labels, and the popup
 * opens. The callback is stored and runs only when DoEvent is taken; CancelButton just closes the
 * popup. The object deactivates itself in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_AlertUI : Cyvotor_ComponentSingletonObject<UI_AlertUI>
{

    #region EnumData

    public enum AlertType
    {
        QuitGame,
        NoCoin
    }


    #endregion

    #region 定義を作る

    public Text infoText;
    public Text promptText;
    public Text doText;
    public Text cancelText;

    /// <summary>
    /// Searched in order by GetAlerData, so if two entries share a type, only the first is ever
    /// used.
    /// </summary>
    public AlertData[] alertDatas;

    /// <summary>
    /// イベント
    /// </summary>
    private AlertEvent alertEvent;

    /// <summary>
    /// Signature of the positive-case callback: no arguments, no return value.
    /// </summary>
    public delegate void AlertEvent();

    /// <summary>
    /// 各ウィンドウのテキストのデータ
    /// </summary>
    [System.Serializable]
    public class AlertData
    {
        /// <summary>
        /// Which type
        /// </summary>
        public AlertType type;

        /// <summary>
        /// どんなアラートメッセージないですか？
        /// </summary>
        public Cyvotor_MultiLanguage infoString = new Cyvotor_MultiLanguage();

        /// <summary>
        /// 実行する時のプロンプト
        /// </summary>
        public Cyvotor_MultiLanguage promptString = new Cyvotor_MultiLanguage();

        /// <summary>
        /// 実行ボタン名
        /// </summary>
        public Cyvotor_MultiLanguage doString = new Cyvotor_MultiLanguage();

        /// <summary>
        /// キャンセルボタン名
        /// </summary>
        public Cyvotor_MultiLanguage cancelString = new Cyvotor_MultiLanguage();
    }

    #endregion

    #region ウィンドウ操作

    void Start()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// アラートウィンドウを表示
    /// </summary>
    /// <param name="showType">どんなウィンドウ</param>
    /// <param name="thisEvent">ポジティブケースのイベント</param>
    public void Show(AlertType showType, AlertEvent thisEvent)
    {
        //どんなウィンドウを見つける
        AlertData thisData = GetAlerData(showType);

        // An alert type with no entry still opens the popup, but null is passed for all four
        // texts.
        if (thisData != null)
        {
            Show(thisEvent, 
                thisData.infoString.GetLanguage(), 
                thisData.promptString.GetLanguage(), 
                thisData.doString.GetLanguage(), 
                thisData.cancelString.GetLanguage());
        }
        else
        {
            Show(thisEvent, null, null, null, null);
        }

    }

    /// <summary>
    /// アラートウィンドウを表示
    /// </summary>
    /// <param name="thisEvent">ポジティブケースのイベント</param>
    /// <param name="infoString">説明文</param>
    /// <param name="promptString">プロンプト文</param>
    /// <param name="doString">実行ボタン名</param>
    /// <param name="cancelString">キャンセルボタン名</param>
    private void Show(AlertEvent thisEvent, Cyvotor_Language infoString, Cyvotor_Language promptString, Cyvotor_Language doString, Cyvotor_Language cancelString)
    {
        // The popup opens first, before the callback and labels are set for this call.
        GetComponent<Ricimi.Popup>().Open();

        //イベント保存
        alertEvent = thisEvent;

        //データ更新
        Cyvotor_MultiLanguageTools.SetLanguage(this.infoText, infoString);
        Cyvotor_MultiLanguageTools.SetLanguage(this.promptText, promptString);
        Cyvotor_MultiLanguageTools.SetLanguage(this.doText, doString);
        Cyvotor_MultiLanguageTools.SetLanguage(this.cancelText, cancelString);
    }

    /// <summary>
    /// 実行
    /// </summary>
    public void DoEvent()
    {
        GetComponent<Ricimi.Popup>().Close();

        // A Show call with a null callback makes this button only close the popup. The stored
        // callback is not cleared, so it stays until the next Show replaces it.
        if (alertEvent != null) alertEvent();
    }

    /// <summary>
    /// キャンセルする
    /// </summary>
    public void CancelButton()
    {
        GetComponent<Ricimi.Popup>().Close();
    }


    /// <summary>
    /// Linear scan of alertDatas that returns the first entry whose type matches, or null when none
    /// does.
    /// </summary>
    private AlertData GetAlerData(AlertType thisType)
    {
        foreach (AlertData ad in alertDatas)
        {
            if (ad.type == thisType)
            {
                return ad;
            }
        }
        return null;
    }

    #endregion
}
