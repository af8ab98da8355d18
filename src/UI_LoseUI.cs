/*
 * Drives the level-failed popup. Start hides it and clears the static shown flag. Show, guarded by
 * that flag, takes one life and saves, fills the level and score texts, and plays the lose sound
 * and an interstitial ad. It then either lists each pop-item target with a miss or done mark or
 * shows the reaper panel, and finally counts a play and reports game over. Hide hides the target
 * icons, closes the popup and clears the flag so Show can run again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 失败显示UI
/// </summary>
public class UI_LoseUI : Cyvotor_ComponentSingletonObject<UI_LoseUI>
{
    /// <summary>
    /// 是否显示中
    /// </summary>
    private static bool isShow = false;

    public Text levelText;
    public Text scoreText;
    /// <summary>
    /// 目标
    /// </summary>
    public GameGetItemTarget targetIcon;
    public GameObject targetIconRoot;

    public GameObject reaperLoseUI;

    //失败的音频
    public AudioClip loseAudio;

    private List<Cyvotor_ScaleTween> targetIconTweenScales = new List<Cyvotor_ScaleTween>();

    void Start()
    {
        // The flag is static and keeps its value across scene loads; resetting it here lets the
        // popup open in a new scene.
        isShow = false;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 在点击重玩按钮时调用
    /// </summary>
    public void retryButton_OnClick()
    {
        UI_LoadingUI.LoadLevel("Level");


        //场景加载完的时候不显示
        UI_GameLevelSelectUI.retryLevel = true;
    }

    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        if (isShow)
        {
            return;
        }
        GetComponent<Ricimi.Popup>().Open();
        //扣除体力
        PlayerDataManager.inter.lives--;
        PlayerDataManager.inter.Save();
        //显示当前的等级
        levelText.text = "Level:" + (GameController.getGameLevel.levelID + 1);
        scoreText.text = GameController.gameData.gameScore + "";
        Cyvotor_AudioManager.inter.StopMusice();
        Cyvotor_AudioManager.inter.Play(loseAudio);

        //显示广告
        Cyvotor_GoogleMobileAd.ShowInterstitial(null);

        //根据关卡目标类型来显示
        switch (GameController.getGameLevel.completeType)
        {
            case GameLevelCompleteType.PopItem:
                targetIconRoot.SetActive(true);
                //显示目标
                for (int i = 0; i < GameController.getGameLevel.levelTargetCount; i++)
                {
                    GameData.GamingLevelTargets gamingTarget = GameController.gameData.GetGamingLevelTarget(i);
                    ItemSprite texture = gamingTarget.targetItem.GetUIShowSprite();
                    GameObject targetItemIcon = null;
                    // Icons are reused by index across showings; a clone is made only for a target
                    // index that has no icon yet.
                    if (i < targetIconTweenScales.Count)
                    {
                        targetItemIcon = targetIconTweenScales[i].gameObject;
                        targetItemIcon.SetActive(true);
                    }
                    else
                    {
                        targetItemIcon = Instantiate(targetIcon.gameObject, targetIconRoot.transform);
                        Cyvotor_ScaleTween cyvotor_ScaleTween = targetItemIcon.GetComponent<Cyvotor_ScaleTween>();
                        // New icons start at zero scale so that their scale tweens grow them in.
                        targetItemIcon.transform.localScale = Vector3.zero;
                        // Icons are chained. The first plays at once, and each later one stays
                        // disabled until the previous icon's tween finishes and starts it, so the
                        // icons appear one after another.
                        if (i > 0)
                        {
                            targetIconTweenScales[i - 1].AddOnFinished(cyvotor_ScaleTween.Play);
                            cyvotor_ScaleTween.AddOnFinished(PlayShowTargetIconAudio);
                            cyvotor_ScaleTween.enabled = false;
                        }
                        else
                        {
                            cyvotor_ScaleTween.Play();
                        }
                        targetIconTweenScales.Add(cyvotor_ScaleTween);
                    }


                    GameGetItemTarget gameGetItemTarget = targetItemIcon.GetComponent<GameGetItemTarget>();
                    gameGetItemTarget.SetTargetIcon(texture);

                    int targetCount = GameController.getGameLevel.GetLevelTarget(i).targetCount;
                    int getCount = gamingTarget.playerGetCount;

                    // An unmet target shows the error mark, e.g. 7 collected of 10 required; 10 or
                    // more collected shows the done mark.
                    if (getCount < targetCount)
                    {
                        gameGetItemTarget.ShowErrorIcon();
                    }
                    else
                    {
                        gameGetItemTarget.ShowComposeIcon();
                    }
                }
                reaperLoseUI.SetActive(false);
                break;
            case GameLevelCompleteType.FightCreature:
                reaperLoseUI.SetActive(true);
                break;
        }
        //标记为显示
        isShow = true;
        //游戏结束时加一次
        GameLevel gameLevel = GameController.getGameLevel;
        if (gameLevel != null)
        {
            gameLevel.AddPlayCount();
            //统计游戏结束
            Cyvotor_UnityAnalytics.GameOver(gameLevel.levelID, gameLevel.GetPlayCount());
        }
    }
    //目标显示的时候播放的声音
    static void PlayShowTargetIconAudio()
    {
    }

    /// <summary>
    /// 隐藏显示
    /// </summary>
    public override void Hide()
    {
        // Icons are deactivated but kept in the list, so the next Show reuses them.
        for (int i = 0; i < targetIconTweenScales.Count; i++)
        {
            targetIconTweenScales[i].gameObject.SetActive(false);
        }
        GetComponent<Ricimi.Popup>().Close();
        isShow = false;
    }

    public void OnUIFishing()
    {
        // While the popup is not showing this deactivates the whole object; while it is showing,
        // nothing happens.
        if (!isShow)
        {
            gameObject.SetActive(false);
        }
    }
}
