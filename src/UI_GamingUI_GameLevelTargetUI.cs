/*
 * Shows the level's goal and limit once the loading screen has finished hiding. Update polls
 * UI_LoadingUI.getIsHide and, on the first frame it is true, plays the entry tween and calls Init.
 * Init builds the target icons or the reaper panel, and the move or time limit, from
 * GameController's current level. Showed then switches the game to StartGame and deactivates this
 * panel, and UI_GameUIManager reacts to that status by showing the target and booster UI.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡带游戏准备时的过关要求 警告UI
/// </summary>
public class UI_GamingUI_GameLevelTargetUI : MonoBehaviour
{
    /// <summary>
    /// 限制步数UI
    /// </summary>
    public GameObject movesLimitUI;
    /// <summary>
    /// 限制时间UI
    /// </summary>
    public GameObject timeLimitUI;


    /// <summary>
    /// 道具UI
    /// </summary>
    public GameObject itemObj;

    /// <summary>
    /// 女巫UI
    /// </summary>
    public GameObject witchUI;
    /// <summary>
    /// 死神UI
    /// </summary>
    public GameObject reaperUI;

    /// <summary>
    /// 女巫音效
    /// </summary>
    public AudioClip witchAudio;
    /// <summary>
    /// 死神音效
    /// </summary>
    public AudioClip reaperAudio;

    /// <summary>
    /// 文本
    /// </summary>
    public Text limitText;
    /// <summary>
    /// 物品root
    /// </summary>
    public Transform itemGrid;
    /// <summary>
    /// 目标物品UI
    /// </summary>
    public GameGetItemTarget targetItemUI;

    /// <summary>
    /// 是否显示
    /// </summary>
    private bool isShowed = false;

    /// <summary>
    /// 动画展示
    /// </summary>
    public Cyvotor_TweenRuntime tweenPosition;


    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        //目标类型
        switch (GameController.getGameLevel.completeType)
        {
            case GameLevelCompleteType.PopItem:
                itemObj.SetActive(true);
                // One clone of the target template is made per level target, so three targets give
                // three icons, each with its sprite and required count.
                for (int i = 0; i < GameController.getGameLevel.levelTargetCount; i++)
                {
                    GameLevelTarget target = GameController.getGameLevel.GetLevelTarget(i);
                    GameObject go = Instantiate(targetItemUI.gameObject, itemGrid);
                    GameGetItemTarget gameGetItemTarget = go.GetComponent<GameGetItemTarget>();
                    gameGetItemTarget.SetTargetIcon(target.targetItem.GetUIShowSprite());
                    gameGetItemTarget.SetLabel(target.targetCount.ToString());
                }
                witchUI.SetActive(true);
                reaperUI.SetActive(false);
                Cyvotor_AudioManager.inter.Play(witchAudio);
                break;
            // A completion type other than PopItem or FightCreature leaves both the witch and
            // reaper panels as they were and plays no sound.
            case GameLevelCompleteType.FightCreature:
                witchUI.SetActive(false);
                reaperUI.SetActive(true);
                Cyvotor_AudioManager.inter.Play(reaperAudio);
                break;
        }

        //限制类型
        switch (GameController.getGameLevel.levelLimit)
        {
            case GameLevelLimitType.Moves:
                limitText.text = GameController.getGameLevel.movesLimit.ToString();
                movesLimitUI.SetActive(true);
                timeLimitUI.SetActive(false);
                break;
            // A limit type with no case leaves the limit text and both limit panels unchanged.
            case GameLevelLimitType.Time:
                limitText.text = Cyvotor_GameTool.TimeString(GameController.getGameLevel.timeLimit, 2);
                movesLimitUI.SetActive(false);
                timeLimitUI.SetActive(true);
                break;
        }
    }


    void Update()
    {
        if (UI_LoadingUI.getIsHide)
        {
            // The flag makes the tween and Init run only once, so the target icons are not cloned
            // again on later frames.
            if (!isShowed)
            {
                tweenPosition.Play();
                isShowed = true;
                Init();
            }
        }
    }

    /// <summary>
    /// 显示之后调用的事件
    /// </summary>
    public void Showed()
    {
        GameController.inter.SetGameStatus(GameStatus.StartGame);
        gameObject.SetActive(false);
    }
}
