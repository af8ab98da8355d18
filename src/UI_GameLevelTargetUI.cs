/*
 * Popup that shows a chosen level's number, earned stars, boosters and goal before play. Show
 * records the level and hands it to GameController, fills the star images and booster slots, and
 * for item-collecting levels reuses or grows a pool of target icons. Hide turns that whole pool
 * off and closes the popup. The play button then loads the Game scene or sends the player to the
 * lives store.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_GameLevelTargetUI : Cyvotor_ComponentSingletonObject<UI_GameLevelTargetUI>
{
    public Text levelLabel;

    public Image[] levelStars;

    public GameGetItemTarget getTarget;

    public GameObject targetIconRoot;

    public GameObject reaperTargetUI;

    public UI_GameBoosterUI[] showProps;

    /// <summary>
    /// Pool of target icons; it only grows, and entries past the current level's target count stay
    /// as Hide left them, switched off.
    /// </summary>
    private List<GameGetItemTarget> getTargetList = new List<GameGetItemTarget>();

    public AudioClip showAudio;

    private GameLevel showLevel;

    public GameLevel curShowLevel
    {
        get
        {
            return showLevel;
        }
    }

    private void Start()
    {
        Hide();
    }

    public void PlayButton_OnClick()
    {
        // Levels whose isLivesPlay is false can start with zero lives.
        if (PlayerDataManager.inter.lives > 0 || !showLevel.isLivesPlay)
        {
            UI_LoadingUI.LoadLevel("Game");
        }
        else
        {
            UI_StoreManagerUI.instance.Show(UI_StoreManagerUI.StoreType.Lives);
        }
    }

    public void Show(GameLevel level)
    {
        GetComponent<Ricimi.PlayPopup>().Open();
        showLevel = level;
        // levelID is zero-based, so level 0 shows as LEVEL:1.
        levelLabel.text = "LEVEL:" + (level.levelID + 1);
        GameController.SetGameLevel(level);
        for (int i = 0; i < levelStars.Length; i++)
        {
            if (i < level.starCount)
            {
                levelStars[i].gameObject.SetActive(true);
            }
            else
            {
                levelStars[i].gameObject.SetActive(false);
            }
        }
        for (int j = 0; j < showProps.Length; j++)
        {
            // Slot j takes the level's booster j, loaded first; a null booster is still passed to
            // the slot, and every slot gets the same click handler.
            GameBooster gameBooster = level.GetGameBooster(j);
            if (gameBooster != null)
            {
                gameBooster.Load();
            }
            showProps[j].SetPropsData(gameBooster);
            showProps[j].GetComponent<GUI_Button>().SetNewListener(BoosterOnClick);
        }
        switch (level.completeType)
        {
            case GameLevelCompleteType.PopItem:
                targetIconRoot.SetActive(true);
                for (int l = 0; l < level.levelTargetCount; l++)
                {
                    ItemSprite targetSprite = level.GetLevelTarget(l).targetItem.GetUIShowSprite();
                    // A new icon is created only when the pool is shorter than the target count,
                    // e.g. a pool of 2 with 3 targets adds one.
                    if (l >= getTargetList.Count)
                    {
                        GameObject targetObj = Instantiate(getTarget.gameObject, targetIconRoot.transform);
                        getTargetList.Add(targetObj.GetComponent<GameGetItemTarget>());
                    }
                    GameGetItemTarget gameGetItemTarget = getTargetList[l];
                    gameGetItemTarget.SetTargetIcon(targetSprite);
                    gameGetItemTarget.SetLabel(level.GetLevelTarget(l).targetCount.ToString());
                    gameGetItemTarget.gameObject.SetActive(true);
                }
                reaperTargetUI.SetActive(false);
                break;
            case GameLevelCompleteType.FightCreature:
                // Creature levels switch on only the reaper goal; the target icons stay as Hide
                // left them.
                reaperTargetUI.SetActive(true);
                break;
        }
        Cyvotor_AudioManager.inter.Play(showAudio);
    }

    public override void Hide()
    {
        for (int i = 0; i < getTargetList.Count; i++)
        {
            getTargetList[i].gameObject.SetActive(false);
        }
        GetComponent<Ricimi.PlayPopup>().Close();
    }

    private static void BoosterOnClick(GameObject go)
    {
        GameBooster gameBooster = go.GetComponent<UI_GameBoosterUI>().getGameBooster;
        // Clicking a booster the player owns none of opens the booster store; otherwise this
        // handler does nothing.
        if (gameBooster.playerOwnCount <= 0)
        {
            UI_StoreManagerUI.instance.Show(UI_StoreManagerUI.StoreType.Booster);
        }
    }
}
