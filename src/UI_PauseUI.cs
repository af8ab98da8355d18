/*
 * Drives the pause popup through a static instance set in Awake. Awake matches the music and sound
 * button sprites to the audio manager's static off flags, and Start writes the level label and
 * then hides the object. The buttons toggle those flags, resume, restart the game scene, or ask
 * through an alert before leaving for the level scene. Show opens the popup with an interstitial
 * ad, and Hide closes it and restores the time scale.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 暂停时显示的UI
/// </summary>
public class UI_PauseUI : MonoBehaviour
{
    /// <summary>
    /// 单件
    /// </summary>
    private static UI_PauseUI _inter;

    /// <summary>
    /// 关卡
    /// </summary>
    public Text levelLabel;
    public Image musicButton;
    public Image soundButton;
    public Sprite onSprite;
    public Sprite offSprite;

    /// <summary>
    /// 单件
    /// </summary>
    public static UI_PauseUI inter
    {
        get { return _inter; }
    }

    void Awake()
    {
        _inter = this;
        ShowMusicButton();
        ShowSoundButton();
    }

    void Start()
    {
        levelLabel.text = "Level:" + (GameController.getGameLevel.levelID + 1);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 主页
    /// </summary>
    public void homeButton_OnClick()
    {
        // HomeButtonEvent is handed to the alert as its callback instead of running here.
        UI_AlertUI.instance.Show(UI_AlertUI.AlertType.QuitGame, HomeButtonEvent);
    }

    /// <summary>
    /// 返回主页
    /// </summary>
    private void HomeButtonEvent()
    {
        //扣除体力
        PlayerDataManager.inter.lives--;
        PlayerDataManager.inter.Save();

        UI_LoadingUI.LoadLevel("Level");

        UI_PauseUI.Hide();
    }
    /// <summary>
    /// 继续游戏
    /// </summary>
    public void playButton_OnClick()
    {
        Hide();
    }
    /// <summary>
    /// 重新游戏
    /// </summary>
    public void restartButton_OnClick()
    {

        // Unlike the home path, restarting loads the game scene without taking a life.
        UI_LoadingUI.LoadLevel("Game");
        UI_PauseUI.Hide();
    }

    /// <summary>
    /// 背景音乐开关
    /// </summary>
    public void musicButton_OnClick()
    {
        // The flag is static, so the new setting holds for everything that reads it; the button
        // sprite is refreshed right after.
        Cyvotor_AudioManager.musiceOff = !Cyvotor_AudioManager.musiceOff;
        ShowMusicButton();
    }

    /// <summary>
    /// 音效开关
    /// </summary>
    public void soundButton_OnClick()
    {
        Cyvotor_AudioManager.soundOff = !Cyvotor_AudioManager.soundOff;
        ShowSoundButton();
    }

    private void ShowMusicButton()
    {
        if (Cyvotor_AudioManager.musiceOff)
        {
            musicButton.sprite = offSprite;
        }
        else
        {
            musicButton.sprite = onSprite;
        }
    }

    private void ShowSoundButton()
    {
        if (Cyvotor_AudioManager.soundOff)
        {
            soundButton.sprite = offSprite;
        }
        else
        {
            soundButton.sprite = onSprite;
        }
    }



    /// <summary>
    /// 显示
    /// </summary>
    public static void Show()
    {
        inter.GetComponent<Ricimi.Popup>().Open();
        Cyvotor_GoogleMobileAd.ShowInterstitial(null);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public static void Hide()
    {
        inter.GetComponent<Ricimi.Popup>().Close();
        // Time scale 1 returns game time to normal speed whenever the popup closes, including
        // through the home and restart paths.
        Time.timeScale = 1;
    }
}
