/*
 * Runs the in-game booster bar and builds four slots from the current level's boosters. Clicking
 * an owned booster enters ChooseUseProps, raises the item camera's depth, grays the other slots
 * and shows the select panel. The next lattice click spends the booster through GameController.
 * CancelBooster then restores the input status, camera depth and slot colours. Clicking a booster
 * with none owned opens the booster store instead.
 */
using UnityEngine;

public class UI_GameBoosterManagerUI : Cyvotor_ComponentSingletonObject<UI_GameBoosterManagerUI>
{
    public enum UI_GameBoosterUIType
    {
        ShowBooster,
        HideBooster,
        ShowSelect,
        HideSelect
    }


    public GameObject selectUI;
    public Transform boosterUIGrid;
    public GUI_Button noButton;
    //预制件
    public UI_GameBoosterUI gameBoosterUI;

    /// <summary>
    /// Stays true while a booster waits for a target lattice. It blocks other slot clicks and lets
    /// lattice clicks through.
    /// </summary>
    bool isShow = false;
    UI_GameBoosterUI curSelectUI;
    Lattice curSelectLattice;

    UI_GameBoosterUI[] boosterUIs;


    void Start ()
    {
        selectUI.gameObject.SetActive(false);
        noButton.SetNewListener(noButton_OnClick);
        GameController.inter.onMouseClickLattice += OnLatticeClick;

        //初始化道具框 4 个
        boosterUIs = new UI_GameBoosterUI[4];
        // Four slots are always created. A level with no booster at an index gives a null booster,
        // and that slot shows its hide-info object.
        for (int i = 0; i < 4; i++)
        {
            GameBooster _gameBooster = GameController.inter.gameLevel.GetGameBooster(i);
            if (_gameBooster != null)
            {
                _gameBooster.Load();
            }

            GameObject boosterObj = Instantiate(gameBoosterUI.gameObject, boosterUIGrid);
            UI_GameBoosterUI _gameBoosterUICache = boosterObj.GetComponent<UI_GameBoosterUI>();
            _gameBoosterUICache.SetPropsData(_gameBooster);
            _gameBoosterUICache.GetComponent<GUI_Button>().SetNewListener(OnPropUI_OnClick);
            boosterUIs[i] = _gameBoosterUICache;
        }
        // The base Hide deactivates the stored singleton instance's GameObject.
        Hide();
    }

    //使用道具
    void yesButton_OnClick(GameObject go)
    {
        UseBooster();
    }

    //取消道具
    void noButton_OnClick(GameObject go)
    {
        CancelBooster();
    }

    //隐藏选择面板
    void HideSelectUI()
    {
        selectUI.gameObject.SetActive(false);
    }

    //开启和关闭以下道具框
    void OnPropUI_OnClick(GameObject go)
    {
        // Ignores slot clicks while a booster is already waiting for a target.
        if (isShow)
        {
            return;
        }
        // Slots respond only while the game is waiting for player input.
        if (GameController.inter.getGamingStatus == GamingStatus.PlayerInput)
        {
            UI_GameBoosterUI _gameBooster = go.GetComponent<UI_GameBoosterUI>();
            //判断是否存在对此道具的引用
            if(_gameBooster.getGameBooster == null)
            {
                return;
            }
            //判断是否拥有该道具
            if (_gameBooster.getGameBooster.playerOwnCount > 0)
            {
                GameController.inter.SetGamingStatus(GamingStatus.ChooseUseProps);
                curSelectUI = _gameBooster;

                //将游戏主界面摄像机的排序深度拉高
                GameItemCamera.instance.HighDepth();
                //隐藏掉其他不点击按钮的道具框（灰度）
                for (int i = 0; i < boosterUIs.Length; i++)
                {
                    UI_GameBoosterUI _boosterUI = boosterUIs[i];
                    if(_boosterUI == curSelectUI)
                    {
                        _boosterUI.CancelGray();
                    }
                    else
                    {
                        _boosterUI.SetGray();
                    }
                }
                selectUI.SetActive(true);
                isShow = true;
            }
            else
            {
                // With none owned, the store opens instead of the selection.
                UI_StoreManagerUI.instance.Show(UI_StoreManagerUI.StoreType.Booster);
            }

        }
    }

    //选择区域
    void OnLatticeClick(Lattice thisLattice)
    {
        if (!Lattice.IsNull(thisLattice))
        {
            // Lattice clicks only matter while a selection is open. UseBooster runs first, then
            // CancelBooster resets the status, camera depth and colours.
            if(isShow)
            {
                curSelectLattice = thisLattice;
                UseBooster();
                CancelBooster();
            }
        }
    }

    void UseBooster()
    {
        // The count is lowered and saved before the effect is applied to the chosen lattice.
        curSelectUI.getGameBooster.playerOwnCount--;
        curSelectUI.getGameBooster.Save();
        GameController.inter.UseGameBooster(curSelectUI.getGameBooster, curSelectLattice);
        HideSelectUI();
    }

    //关闭道具框
    void CancelBooster()
    {
        HideSelectUI();
        GameController.inter.SetGamingStatus(GamingStatus.PlayerInput);
        GameItemCamera.instance.StandardDepth();
        for (int i = 0; i < boosterUIs.Length; i++)
        {
            UI_GameBoosterUI _boosterUI = boosterUIs[i];
            _boosterUI.CancelGray();
        }
        selectUI.SetActive(false);
        isShow = false;
    }
}
