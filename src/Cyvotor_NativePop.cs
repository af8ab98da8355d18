/*
 * Counts each Start of this component in PlayerPrefs and shows a native rate-us popup once the
 * count reaches showCount, unless the player has already rated. Decline or remind resets the
 * stored count and raises the threshold by three. Rating sets a permanent flag that stops the
 * popup from showing.
 */
using UnityEngine;

public class Cyvotor_NativePop : MonoBehaviour
{
    private static int currentCount = 0;
    private static int showCount = 5;
    public Cyvotor_MultiLanguage title;
    public Cyvotor_MultiLanguage message;
    public Cyvotor_MultiLanguage rateUs;
    public Cyvotor_MultiLanguage decline;
    public Cyvotor_MultiLanguage remind;
    string appleId = "itms-apps://itunes.apple.com/id0000000000?mt=8";
    string androidAppUrl = "market://details?id=com.example.puzzlegame";
	// Use this for initialization
	void Start ()
    {
        // 读取累計点击次数
        currentCount = PlayerPrefs.GetInt("NativePopCloseCount");
        // 累加点击
        currentCount++;
        // 保存次数
        PlayerPrefs.SetInt("NativePopCloseCount", currentCount);
        // 判断是否已关闭原生窗口
        if (PlayerPrefs.GetInt("NativePopClose") == 1) return;
        // 判断是否符合条件
        if (currentCount < showCount) return;
        // 显示窗口
        MNRateUsPopup popup = new MNRateUsPopup(
            title.ToString(),
            message.ToString(),
            rateUs.ToString(),
            decline.ToString(),
            remind.ToString()
        );
        popup.SetAppleId(appleId);
        popup.SetAndroidAppUrl(androidAppUrl);
        // With the default threshold of 5, the popup first shows on the fifth Start. After a
        // decline the count restarts at 0, so the next popup needs eight more Starts in this run.
        // showCount is static and not saved, so after an app restart the threshold is back to 5.
        popup.AddDeclineListener(() =>
        {
            Close();
        });
        popup.AddRemindListener(() =>
        {
            Close();
        });
        popup.AddRateUsListener(() =>
        {
            CloseForever();
        });
        popup.AddDismissListener(() =>
        {
            Debug.Log("rate us dialog dismissed :(");
        });
        popup.Show();
    }
    /// <summary>
    /// 关闭（记录关闭条件，当次数不足时再次点击则不弹窗）
    /// </summary>
    void Close()
    {
        // 清空累加
        PlayerPrefs.SetInt("NativePopCloseCount", 0);
        // 累加弹出需求条件
        showCount += 3;
    }
    /// <summary>
    /// 直接关闭
    /// </summary>
    void CloseForever()
    {
        // This flag is checked on every Start before the threshold, so once it is set the popup
        // never shows again.
        PlayerPrefs.SetInt("NativePopClose", 1);
    }
}
