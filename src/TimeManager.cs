/*
 * Lazily created singleton that tracks time-based state for player data: whether this launch came
 * 24 hours or more after the previous one, and when the last life was granted. Both times are
 * stored in PlayerPrefs as invariant-culture date strings. Init resets the run counters and loads,
 * and it must run before PlayerDataManager.Init reads isNewDay. Update counts whole seconds of run
 * time and measures the frame interval.
 */
using UnityEngine;
using System;
using System.Globalization;

public class TimeManager : MonoBehaviour
{
    private static TimeManager _inter = null;
    public static TimeManager inter
    {
        get
        {
            if (_inter == null)
            {
                GameObject obj = new GameObject();
                obj.name = "TimeManger";
                _inter = obj.AddComponent<TimeManager>();
                DontDestroyOnLoad(obj);
            }
            return _inter;
        }
    }

    public int getLastLivesTimeSpace
    {
        get {
            // Whole seconds since lastGetLivesTime, truncated; it uses local DateTime.Now, so
            // setting the clock back can make it negative.
            var timeSpace = new TimeSpan(DateTime.Now.Ticks) - new TimeSpan(lastGetLivesTime.Ticks);
            return (int)timeSpace.TotalSeconds;
        }
    }

    /// <summary>
    /// 最后一次退出应用的时间
    /// </summary>
    private static DateTime lastCloseAppTime; 
    /// <summary>
    /// 最后一次领取生命的时间
    /// </summary>
    private static DateTime lastGetLivesTime;
    /// <summary>
    /// 当前运行游戏时间(单位秒)
    /// </summary>
    private static int curRunAppTime;
    private float time;
    /// <summary>
    /// 帧刷新时间
    /// </summary>
    private float fpsTimeNote;
    private float _fpsTime;
    public float getFpsTime
    {
        get { return _fpsTime; }
    }

    private static bool _isNewDay = false;
    /// <summary>
    /// 最后一次进入的日期不是是同一天
    /// </summary>
    public static bool isNewDay
    {
        get { return _isNewDay; }
    }
    // Use this for initialization
    public void Init()
    {
        time = 0;
        curRunAppTime = 0;
        Load();
    }

    private void Load()
    {
        string lastCloseAppTimeStr = PlayerPrefs.GetString("LastOpenAppTime");
        if (string.IsNullOrEmpty(lastCloseAppTimeStr))
        {
            // With no stored time the span comes out as zero, so a first launch never counts as a
            // new day.
            lastCloseAppTimeStr = DateTime.Now.ToString(CultureInfo.InvariantCulture);
        }
        lastCloseAppTime = DateTime.Parse(lastCloseAppTimeStr, CultureInfo.InvariantCulture);
        TimeSpan timeSpace = new TimeSpan(DateTime.Now.Ticks) - new TimeSpan(lastCloseAppTime.Ticks);
        // Counts elapsed 24-hour spans, not calendar dates: 23 hours that cross midnight is not a
        // new day.
        if (timeSpace.TotalDays >= 1)
        {
            Debug.Log("New Day!  CurTime:" + DateTime.Now.ToString() + "  LastTime:" + lastCloseAppTime.ToString() + "   DaySpan:" + timeSpace.TotalDays);
            _isNewDay = true;
        }
        string getLivesTimeStr = PlayerPrefs.GetString("LastGetLivesTime");
        if (string.IsNullOrEmpty(getLivesTimeStr))
        {
            getLivesTimeStr = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            // Also writes the current time to storage, so the lives regeneration clock starts at
            // first launch.
            SaveGetLivesTime();
        }
        lastGetLivesTime = DateTime.Parse(getLivesTimeStr, CultureInfo.InvariantCulture);
        
        // Written after the check, so the next launch measures from this one.
        PlayerPrefs.SetString("LastOpenAppTime", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        long timeValue = DateTime.Now.ToFileTime();
        Debug.Log("Time" + timeValue + "   " + DateTime.FromFileTime(timeValue));
    }
    private void Save()
    {
    }
    void Update()
    {
        // Adds at most one second per frame and resets the mark to the current time, so any
        // fractional overshoot is dropped.
        if (Time.time - time >= 1)
        {
            time = Time.time;
            curRunAppTime += 1;
        }

        // Time between this frame and the previous one, in seconds.
        _fpsTime = Time.time - fpsTimeNote;
        fpsTimeNote = Time.time;
    }
    void OnApplicationFocus()
    {
    }
    void OnApplicationPause()
    {
        Save();
    }
    void OnApplicationQuit()
    {
        Save();
    }
    void OnDisable()
    {
        Save();
    }
    void OnDestroy()
    {
        Save();
    }
    #region Save & Load data
    /// <summary>
    /// 保存领取生命的时间
    /// </summary>
    public static void SaveGetLivesTime()
    {
        // Static so PlayerDataManager can restart the clock without an instance; the stored string
        // keeps whole seconds only.
        lastGetLivesTime = DateTime.Now;
        PlayerPrefs.SetString("LastGetLivesTime", lastGetLivesTime.ToString(CultureInfo.InvariantCulture));
    }
    #endregion
}
