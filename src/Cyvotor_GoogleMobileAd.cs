/*
 * Puts banner, interstitial and rewarded-video ads behind static calls. inter creates, on first
 * use, a GameObject that persists across scenes and carries this component. Init runs once: it
 * registers the ad SDK callbacks, creates a bottom banner, initializes Unity Ads with a
 * platform-specific game ID and preloads an interstitial. The show methods keep the caller's
 * callback in a static delegate. The matching close or result callback invokes it and then clears
 * it, so each registered callback runs at most once per shown ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Google 創作者 影片
/// </summary>
public class Cyvotor_GoogleMobileAd : MonoBehaviour
{
    /// <summary>
    /// 註冊插頁视頻關閉事件
    /// </summary>
    public delegate void GoogleAdEvent();
    /// <summary>
    /// 註冊影片視頻關閉事件
    /// </summary>
    public delegate void VideoAdEvent(VideoShowResult showResult);
    public enum VideoShowResult
    {
        Failed, Finished, Skipped
    }
    public static Cyvotor_GoogleMobileAd m_inter = null;
    public static Cyvotor_GoogleMobileAd inter
    {
        get
        {
            // The first read builds the object and marks it DontDestroyOnLoad. Later reads return
            // that same instance, even after a scene change.
            if (m_inter == null)
            {
                GameObject newObj = new GameObject();
                newObj.name = "Cyvotor_GoogleMobileAd";
                m_inter = newObj.AddComponent<Cyvotor_GoogleMobileAd>();
                DontDestroyOnLoad(newObj);
            }
            return m_inter;
        }
    }
    private static bool _isInited = false;
    public static bool isInited
    {
        get
        {
            return _isInited;
        }
    }
    /// <summary>
    /// 取得影片（視訊）是否準備好了
    /// </summary>
    public static bool videoIsReady
    {
        get
        {
            // This asks Unity Ads about its default placement, while ShowVideo checks the
            // "rewardedVideo" placement by name.
            if (Advertisement.IsReady())
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // A repeat call returns at once, so handlers are not subscribed twice and only one banner
        // is created.
        if (isInited) return;
        GoogleMobileAd.Init();
        GoogleMobileAd.AddTestDevice("YOUR_TEST_DEVICE_ID");
        // 視訊、插頁式廣告
        GoogleMobileAd.controller.OnInterstitialOpened += OnInterstitialOpened;
        GoogleMobileAd.controller.OnInterstitialClosed += OnInterstitialClosed;
        GoogleMobileAd.controller.OnRewardedVideoAdOpened += OnRewardedVideoAdOpened;
        GoogleMobileAd.controller.OnRewardedVideoAdClosed += OnRewardedVideoAdClosed;
        GoogleMobileAd.controller.OnRewarded += OnRewarded;
        // 建立國際廣告
        banner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
        // 影片初始化
        string gameId = string.Empty;
        // Platforms other than Android and iOS leave gameId empty.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                gameId = "YOUR_ANDROID_GAME_ID";
                break;
            case RuntimePlatform.IPhonePlayer:
                gameId = "YOUR_IOS_GAME_ID";
                break;
        }
        Advertisement.Initialize(gameId);
        // Preloading here lets the first ShowInterstitial find an ad that is ready.
        LoadInterstitial();
        LoadVideo();
        _isInited = true;
    }
    /// <summary>
    /// 測試用隱藏banner
    /// </summary>
    private void Update()
    {
        // While isHideBanner is set, any frame in which the banner shows on screen hides it again.
        // A hide request therefore holds until ShowBanner clears the flag.
        if (banner != null && isHideBanner && banner.IsOnScreen)
        {
            HideBanner();
        }
    }
    /// <summary>
    /// google廣告是否關閉國際广告
    /// </summary>
    private static bool isHideBanner = false;
    /// <summary>
    /// 顯示國際广告
    /// </summary>
    public static void ShowBanner()
    {
        isHideBanner = false;
        // Until Init has created the banner, these calls only change the flag.
        if (banner != null) { banner.Show(); }
    }
    /// <summary>
    /// 隱藏國際广告
    /// </summary>
    public static void HideBanner()
    {
        isHideBanner = true;
        if (banner != null) { banner.Hide(); }
    }
    /// <summary>
    /// 开始插頁广告
    /// </summary>
    public static void StartInterstitial()
    {
        GoogleMobileAd.StartInterstitialAd();
    }
    /// <summary>
    /// 加载插頁广告
    /// </summary>
    public static void LoadInterstitial()
    {
        GoogleMobileAd.LoadInterstitialAd();
    }
    /// <summary>
    /// 顯示插頁广告
    /// </summary>
    public static bool ShowInterstitial(GoogleAdEvent adEvent)
    {
        // The callback is stored only when an ad is actually shown. If none is ready, the method
        // returns false and adEvent is never called.
        if (GoogleMobileAd.IsInterstitialReady)
        {
            GoogleMobileAd.ShowInterstitialAd();
            // Callbacks are combined with +=, so two successful calls before one close both run at
            // that close.
            interstisialCloseEvents += adEvent;
            return true;
        }
        return false;
    }
    /// <summary>
    /// 开始影片廣告
    /// </summary>
    public static void StartVideo()
    {

    }
    /// <summary>
    /// 加载影片廣告
    /// </summary>
    public static void LoadVideo()
    {

    }
    /// <summary>
    /// 顯示影片廣告
    /// </summary>
    public static bool ShowVideo(VideoAdEvent adEvent)
    {
        // This follows the interstitial pattern: the callback is stored only if the placement is
        // ready, and HandleShowResult receives the outcome.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            videoAdCloseEvents += adEvent;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
            return true;
        }
        return false;
    }
    private static void OnInterstitialOpened()
    {
        // 其实是預先加載下一個廣告
        LoadInterstitial();
    }
    private static void OnInterstitialClosed()
    {
        // 調用ADEvents
        if (interstisialCloseEvents != null)
        {
            // The delegate is invoked and then nulled, so each stored callback fires once.
            interstisialCloseEvents();
            interstisialCloseEvents = null;
        }
    }
    private static void OnRewardedVideoAdOpened()
    {

    }
    private static void OnRewardedVideoAdClosed()
    {
        LoadVideo();
    }
    private static void OnRewarded(string arg1, int arg2)
    {
        // 調用ADEvents
        if (videoAdCloseEvents != null)
        {
            // The reward callback reports Finished to any pending video callback and clears it. A
            // HandleShowResult that arrives later finds nothing to call, and the reverse order
            // holds as well.
            videoAdCloseEvents(VideoShowResult.Finished);
            videoAdCloseEvents = null;
        }
        // 隨即播放下一個視頻
        LoadVideo();
    }
    private static void HandleShowResult(ShowResult result)
    {
        // Finished is the starting value, so any result outside the three listed cases maps to
        // Finished.
        VideoShowResult showResult = VideoShowResult.Finished;
        switch (result)
        {
            case ShowResult.Failed:
                showResult = VideoShowResult.Failed;
                break;
            case ShowResult.Finished:
                showResult = VideoShowResult.Finished;
                break;
            case ShowResult.Skipped:
                showResult = VideoShowResult.Skipped;
                break;
        }
        // 調用ADEvents
        if (videoAdCloseEvents != null)
        {
            videoAdCloseEvents(showResult);
            videoAdCloseEvents = null;
        }
    }

    /// <summary>
    /// These static fields hold the banner and the pending callbacks that the static methods share.
    /// </summary>
    static GoogleMobileAdBanner banner;
    static GoogleAdEvent interstisialCloseEvents;
    static VideoAdEvent videoAdCloseEvents;
}
