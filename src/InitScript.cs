/*
 * Runs once at startup. It scales the screen resolution, sets the frame rate and sleep behaviour,
 * then starts the time, player data, ad and analytics services, plus Game Center and IAP on
 * iPhone. On the first launch it seeds lives and boosters, saves them and sets a PlayerPrefs flag,
 * then opens the first level or Home. Later launches load the boosters and open Home.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitScript : MonoBehaviour {

    public GameBoosterManager gameBoosterManager;
    public GameLevelManager gameLevelManager;

    void Start () {
        // Scales down only when 70% of the width is still over 720. For example, a 1440-pixel
        // width becomes 1008 wide.
        if((int)(Screen.width * 0.7f) > 720)
        {
            Screen.SetResolution((int)(Screen.width * 0.7f), (int)(Screen.height * 0.7f), true);
        }
        Application.targetFrameRate = 300;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // These services start before the first-launch block, which writes to PlayerDataManager.
        TimeManager.inter.Init();
        PlayerDataManager.inter.Init();
        Cyvotor_GoogleMobileAd.inter.Init();
        Cyvotor_UnityAnalytics.Init();
        //是否启用ios系统设置（GameCenter、IAP）
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            //启用游戏中心
            Cyvotor_GameCenter.Init();
            //启用IAP
            Cyvotor_GameIAP.Init();
        }
        //若第一次进入游戏
        if (string.IsNullOrEmpty( PlayerPrefs.GetString("FirstOpened")))
        {
            //玩家角色生命数设置为5
            PlayerDataManager.inter.lives = PlayerDataManager.maxLives;
            //玩家角色掉落数据重置为0
            PlayerDataManager.inter.playerNewDayData.Reset();

            // Each booster starts at 2, and the counts are saved in one call afterwards.
            if (gameBoosterManager != null)
            {
                for (int i = 0; i < gameBoosterManager.boosterCount; i++)
                {
                    gameBoosterManager.GetBooster(i).playerOwnCount = 2;
                }
                gameBoosterManager.Save();
            }

            //玩家角色数据保存
            PlayerDataManager.inter.Save();
            //已经初始化过标签存储入内存
            PlayerPrefs.SetString("FirstOpened","IsOpened");

            if (gameLevelManager != null)
            {
                //游戏加载第一关
                GameController.SetGameLevel(gameLevelManager.GetGroup(0).GetLevel(0));
                SceneManager.LoadScene("Game");
            }
            else
            {
                SceneManager.LoadScene("Home");
            }
        }
        else
        {
            // Returning players get their saved booster counts before Home loads.
            gameBoosterManager.Load();
            //加载入场景
            SceneManager.LoadScene("Home");
        }
    }
}
