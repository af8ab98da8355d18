/*
 * Routes game events to the in-game UI. Start subscribes three handlers to GameController events
 * when a controller exists, and each handler forwards the event to another UI singleton.
 * Game-status changes open the target and booster panels, open the win or game-over screens, or
 * stop the music for the win sound. Gaming-status changes only react to item rearranging, and
 * score events become floating HUD text. Statuses without a case are ignored.
 */
using UnityEngine;

/// <summary>
/// 水果消除中显示的UI
/// </summary>
public class UI_GameUIManager : MonoBehaviour
{
    public GameObject RearrangeItemUI;
    //过关声音
    public AudioClip winAudio;

    void Start()
    {
        // Without a controller instance no handler is subscribed, but the rearrange panel below is
        // still hidden.
        if (GameController.inter != null)
        {
            GameController.inter.onGameStatusChange += OnGameStatusChange;
            GameController.inter.onGamingStatusChange += OnGamingStatusChange;
            GameController.inter.onShowGameScoreHUD += OnShowGameScoreHUD;
        }
        RearrangeItemUI.SetActive(false);
        // Zero scale lets the scale tween started in OnGamingStatusChange grow the panel from
        // nothing.
        RearrangeItemUI.transform.localScale = Vector3.zero;
    }


    /// <summary>
    /// 游戏状态发生变化
    /// </summary>
    /// <param name="changeGamingStatus">Change gaming status.</param>
    void OnGamingStatusChange(GamingStatus changeGamingStatus)
    {
        switch (changeGamingStatus)
        {
            case GamingStatus.RearrangeItem:
                RearrangeItemUI.SetActive(true);
                RearrangeItemUI.GetComponent<Cyvotor_ScaleTween>().Play();
                break;
        }
    }

    /// <summary>
    /// 游戏状态发生变化
    /// </summary>
    /// <param name="changeGameStatus">Change game status.</param>
    void OnGameStatusChange(GameStatus changeGameStatus)
    {
        switch (changeGameStatus)
        {
            case GameStatus.StartGame:
                UI_GameUI.instance.ShowTarget();
                UI_GameBoosterManagerUI.instance.Show();
                break;
            case GameStatus.LevelPass:
                UI_WinUI.Show();
                break;
            case GameStatus.LevelCompose:
                Cyvotor_SceneAudioPlay.instance.StopMusic();
                Cyvotor_AudioManager.inter.Play(winAudio);
                break;
            case GameStatus.LevelLose:
                UI_GameOverUI.instance.Show();
                break;
        }
    }

    void OnShowGameScoreHUD(int score ,Vector3 showPosition)
    {
        GameHUD.instance.Show(score.ToString(),showPosition);
    }

}
