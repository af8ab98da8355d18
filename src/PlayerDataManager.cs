/*
 * Keeps the player's lives, coins, gems and per-day counters in one lazily created singleton that
 * survives scene loads and mirrors every value to PlayerPrefs. Init loads the stored values and
 * resets the daily counters when TimeManager reports a new day, so TimeManager must load first.
 * Property setters go through SetValidate, which floors at zero and saves only on a change. The
 * video and bonus methods add to the backing fields directly and then save. Each frame, Update
 * refills lives from the time TimeManager reports since the last life was granted.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

public class PlayerDataManager : MonoBehaviour {

    private static PlayerDataManager _inter = null;
    public static PlayerDataManager inter
    {
        get
        {
            if (_inter == null)
            {
                // Created on first access as a new object kept across scene loads; a
                // PlayerDataManager already placed in a scene does not set _inter.
                GameObject obj = new GameObject();
                obj.name = "PlayerDataManger";
                _inter = obj.AddComponent<PlayerDataManager>();
                DontDestroyOnLoad(obj);
            }
            return _inter;
        }
    }

    /// <summary>
    /// Counters that limit per-day rewards and track daily progress, cleared by Reset when a new
    /// day starts.
    /// </summary>
    [Serializable]
    public class PlayerNewDayData
    {
        public int videoGetGem = 0;
        public int videoGetLives = 0;
        public int videoGetMoves = 0;
        public int videoGetSpinWheel = 0;
        public int spinWheelCount = 1;
        public int completedLevelCount = 0;
        public int completedNewLevelCount = 0;
        public int getStarCount = 0;
        public int rechargeCount = 0;
        public int buyDailyGemGoods = 1;

        public void Reset()
        {
            videoGetGem = videoGetLives = videoGetMoves = videoGetSpinWheel = 0;
            // Reset grants two free spins, while a fresh instance starts with one.
            spinWheelCount = 2;
            completedLevelCount = completedNewLevelCount = getStarCount = rechargeCount = 0;
            buyDailyGemGoods = 1;
        }

    }

    public PlayerNewDayData _playerNewDayData = new PlayerNewDayData();
    public PlayerNewDayData playerNewDayData
    {
        get { return _playerNewDayData; }
    }
    public bool canGetLivesForVideo
    {
        get
        {
            // The day's video-for-lives limit is 10; at or above it no more lives can be earned
            // this way.
            if (playerNewDayData.videoGetLives >= maxVideoGetLivesCount) { return false; }
            return true;
        }
    }

    public bool canGetGemForVideo
    {
        get
        {
            if (playerNewDayData.videoGetGem >= maxVideoGetGemCount) { return false; }
            return true;
        }
    }

    public bool canSpinWheel
    {
        get
        {
            // True while a free spin remains or the day's video spin is unused; with
            // spinWheelCount 0 and videoGetSpinWheel 0, the limit of 1 still allows a spin.
            if (playerNewDayData.spinWheelCount > 0
                || playerNewDayData.videoGetSpinWheel < maxVideoGetSpinWheelCount) { return true; }
            return false;
        }
    }

    public const int maxLives = 5;
    /// <summary>
    /// Seconds per regenerated life: 30 * 60 = 1800.
    /// </summary>
    public const int getLivesTime = 30 * 60;
    public const int maxVideoGetGemCount = 1;
    public const int maxVideoGetLivesCount = 10;
    public const int maxVideoGetMovesCount = 10;
    public const int maxVideoGetSpinWheelCount = 1;


    /// <summary>
    /// Per-video reward sizes; GetGemForVideo adds the gem amount and GetLivesForVideo adds the
    /// lives amount.
    /// </summary>
    public const int GetVideoGemQuota = 10;
    public const int GetVideoLivesQuota = 1;
    public const int GetVideoMovesQuota = 1;
    public const int GetVideoSpinWheelQuota = 1;
    public const int BuyFullLivesGemQuota = 10;

    private int _lives = 0;

    /// <summary>
    /// 由于玩家生命不能大于最大生命,这个方法会同修改现在的生命,修改只能进行获取对应的生命数的操作
    /// </summary>
    public int lives
    {
        get { return _lives; }
        set {
            // Any gain restarts the regeneration clock, and so does any change made while lives
            // are full, so the 30-minute wait starts when the player first drops below the
            // maximum.
            if (value > _lives)
            {
                TimeManager.SaveGetLivesTime();
            }
            else if (_lives == maxLives)
            {
                TimeManager.SaveGetLivesTime();
            }

            // Capped at maxLives here, so SetValidate floors at 0 and saves the value that is kept.
            SetValidate(ref _lives, Mathf.Min(value, maxLives));
        }
    }

    public bool isFullLives
    {
        get
        {
            if (lives >= maxLives)
                return true;
            else
                return false;
        }
    }

    private int _coin = 0;

    public int coin
    {
        get { return _coin; }
        set { SetValidate(ref _coin, value); }
    }

    private int _gem = 0;

    public int gem
    {
        get { return _gem; }
        set { SetValidate(ref _gem, value); }
    }

    /// <summary>
    /// Depends on TimeManager having loaded, since isNewDay is only set inside TimeManager's Load.
    /// </summary>
    public void Init()
    {
        Load();

        if (TimeManager.isNewDay)
        {
            playerNewDayData.Reset();
            Save();
        }
    }

    /// <summary>
    /// Does not check canGetGemForVideo itself, and adds to _gem without going through the gem
    /// setter.
    /// </summary>
    public void GetGemForVideo()
    {
        playerNewDayData.videoGetGem++;
        _gem += GetVideoGemQuota;
        Save();
    }
    public void GetLivesForVideo()
    {
        playerNewDayData.videoGetLives++;
        // Adds to _lives directly, so unlike the lives setter this can pass maxLives: 5 + 1 stores
        // 6.
        _lives += GetVideoLivesQuota;
        Save();
    }
    public void GetSpinWheelForVideo()
    {
        playerNewDayData.videoGetSpinWheel++;
        Save();
    }
    public void BuyDailyGemGoods()
    {
        playerNewDayData.buyDailyGemGoods--;
        Save();
    }
    public void BonusSpinWheelCount(int changeValidate)
    {
        // Negative changes are allowed; SetValidate floors the result at zero, so 1 + (-3) stores
        // 0 and saves.
        var newValidate  = playerNewDayData.spinWheelCount + changeValidate;
        SetValidate(ref playerNewDayData.spinWheelCount, newValidate );
    }
    public void BonusLives(int bonusCount)
    {
        // Non-positive bonuses are ignored; positive ones bypass the lives setter, so they are not
        // capped at maxLives and do not restart the regeneration clock.
        if (bonusCount <= 0) { return; }
        _lives += bonusCount;
        Save();
    }


    /// <summary>
    /// 玩家获取游戏开始之前的奖励   来自道具List
    /// </summary>
    public void GetGameBonus(BonusData thisBonus)
    {
        if (thisBonus == null) { return; }
        // Coin and gem go through their setters, which save on change; the booster count saves
        // through its setter on change and then once more explicitly. Types not listed do nothing.
        switch (thisBonus.type)
        {
            case BonusType.Coin:
                coin += thisBonus.count;
                break;
            case BonusType.Gem:
                gem += thisBonus.count;
                break;
            case BonusType.GameBooster:
                if (thisBonus.gameBooster != null)
                {
                    thisBonus.gameBooster.playerOwnCount += thisBonus.count;
                    thisBonus.gameBooster.Save();
                }
                break;
            case BonusType.Lives:
                BonusLives(thisBonus.count);
                break;
            case BonusType.SpinWheel:
                BonusSpinWheelCount(thisBonus.count);
                break;
        }

    }


    /// <summary>
    /// Example: current 3 and new -2 stores 0 and saves because 3 != 0; current 0 and new -2 stores
    /// 0 without saving.
    /// </summary>
    protected void SetValidate(ref int currentValue, int newValue)
    {
        int tempValue = newValue;
        tempValue = tempValue < 0 ? 0 : tempValue;//如果小于0  则设置为0
        int note = currentValue;
        currentValue = tempValue;
        if (note != currentValue)
        {
            Save();
        }
    }

    /// <summary>
    /// 从存储中读取玩家数据
    /// </summary>
    public void Load()
    {
        // Missing keys read as 0, so a first run starts every value at zero, including
        // spinWheelCount and buyDailyGemGoods, which overwrites the field initializers.
        _lives = PlayerPrefs.GetInt("PlayerLives");
        _coin = PlayerPrefs.GetInt("PlayerCoin");
        _gem = PlayerPrefs.GetInt("PlayerGem");

        playerNewDayData.videoGetGem = PlayerPrefs.GetInt("Player_VideoGetGem");
        playerNewDayData.videoGetLives = PlayerPrefs.GetInt("Player_VideoGetLives");
        playerNewDayData.videoGetMoves = PlayerPrefs.GetInt("Player_VideoGetMoves");
        playerNewDayData.videoGetSpinWheel = PlayerPrefs.GetInt("Player_VideoGetSpinWheel");
        playerNewDayData.spinWheelCount = PlayerPrefs.GetInt("Player_SpinWheelCount");
        playerNewDayData.completedLevelCount = PlayerPrefs.GetInt("Player_CompletedLevelCount");
        playerNewDayData.completedNewLevelCount = PlayerPrefs.GetInt("Player_CompletedNewLevelCount");
        playerNewDayData.getStarCount = PlayerPrefs.GetInt("Player_GetStarCount");
        playerNewDayData.rechargeCount = PlayerPrefs.GetInt("Player_RechargeCount");
        playerNewDayData.buyDailyGemGoods = PlayerPrefs.GetInt("BuyDailyGemGoods");
    }

    public void Save()
    {
        PlayerPrefs.SetInt("PlayerLives", _lives);
        PlayerPrefs.SetInt("PlayerCoin",_coin);
        PlayerPrefs.SetInt("PlayerGem", _gem);

        PlayerPrefs.SetInt("Player_VideoGetGem", playerNewDayData.videoGetGem);
        PlayerPrefs.SetInt("Player_VideoGetLives", playerNewDayData.videoGetLives);
        PlayerPrefs.SetInt("Player_VideoGetMoves", playerNewDayData.videoGetMoves);
        PlayerPrefs.SetInt("Player_VideoGetSpinWheel", playerNewDayData.videoGetSpinWheel);

        PlayerPrefs.SetInt("Player_SpinWheelCount", playerNewDayData.spinWheelCount);
        PlayerPrefs.SetInt("Player_CompletedLevelCount", playerNewDayData.completedLevelCount);
        PlayerPrefs.SetInt("Player_CompletedNewLevelCount", playerNewDayData.completedNewLevelCount);
        PlayerPrefs.SetInt("Player_GetStarCount", playerNewDayData.getStarCount);
        PlayerPrefs.SetInt("Player_RechargeCount", playerNewDayData.rechargeCount);
        PlayerPrefs.SetInt("BuyDailyGemGoods", playerNewDayData.buyDailyGemGoods);
    }
    void Update()
    {
        // Example: 65 minutes after the last grant with 3 lives, 3900 / 1800 = 2 lives are added,
        // reaching 5; the clock then restarts from now, dropping the leftover 5 minutes.
        if (inter.lives < PlayerDataManager.maxLives && TimeManager.inter.getLastLivesTimeSpace > getLivesTime)
        {
            _lives += (TimeManager.inter.getLastLivesTimeSpace / getLivesTime);
            _lives = _lives > maxLives ? maxLives : _lives;
            TimeManager.SaveGetLivesTime();
            Save();
        }
    }
}
