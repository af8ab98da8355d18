/*
 * A game-over popup that offers one continue, paid for by a finished rewarded video or by 100
 * gems. A continue adds 5 moves or lowers gameTime by 15, depending on the level's limit type,
 * then puts the game back into play and turns the scene music on again. Show opens the popup and
 * silences the scene music only until a continue has been granted. After that, Show and the close
 * button both go straight to the lose screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameOverUI : Cyvotor_ComponentSingletonObject<UI_GameOverUI>
{
    public Text getCountText;

    public AudioClip showAudio;
    public GUI_Materials videoButton;
    public GUI_Materials buyButton;

    /// <summary>
    /// Set by Add5Moves and never cleared here, so a second Show skips the popup.
    /// </summary>
    private bool isGetAddStep;
    /// <summary>
    /// Static, so it is shared by every instance; true only while the popup is open.
    /// </summary>
    private static bool isShow = false;
    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }

    public void videoButton_OnClick()
    {
        // A false return greys the button; a true return delivers the outcome later through
        // RewardVideoEvent.
        if (!Cyvotor_GoogleMobileAd.ShowVideo(RewardVideoEvent))
        {
            //このボタンはグレーシェーダとする
            videoButton.SetGrayShader();
        }
    }

    public void buyButton_OnClick()
    {
        // The gem cost is saved before the continue; with too few gems the coin store opens over
        // this popup.
        if(PlayerDataManager.inter.gem >= 100)
        {
            PlayerDataManager.inter.gem -= 100;
            PlayerDataManager.inter.Save();
            Add5Moves();
        }
        else
        {
            UI_StoreManagerUI.instance.Show(UI_StoreManagerUI.StoreType.Coin);
        }

    }

    //No
    public void closeButton_OnClick()
	{
		Hide ();
        UI_LoseUI.instance.Show();
    }

    private void RewardVideoEvent(Cyvotor_GoogleMobileAd.VideoShowResult showResult)
    {
        // Other results grant nothing and leave the popup open.
        if (showResult == Cyvotor_GoogleMobileAd.VideoShowResult.Finished)
        {
            PlayerDataManager.inter.playerNewDayData.videoGetMoves++;
            PlayerDataManager.inter.Save();
            Add5Moves();
        }
    }


    //视频结束后，增加5次步之后，游戏继续。
    private void Add5Moves()
    {
        switch(GameController.inter.gameLevel.levelLimit)
        {
            case GameLevelLimitType.Moves:
                GameController.inter.onGameMovesChange.Invoke(5);
                break;
            case GameLevelLimitType.Time:
                // Lowering gameTime by 15 is what Show labels "Time +15".
                GameController.gameData.gameTime -= 15;
                break;
        }
        GameController.inter.SetGameStatus(GameStatus.InGaming);
        GameController.inter.SetGamingStatus(GamingStatus.DropItem);
        Hide();
        // The scene music that Show stopped resumes with the game.
        Cyvotor_SceneAudioPlay.instance.gameObject.SetActive(true);
		Cyvotor_AudioManager.inter.Play ("PUZZLE_Success_Guitar_1_Fast_Three_Note_Climb_Dry_stereo");
        isGetAddStep = true;
    }

    public override void Show()
    {
        if(isGetAddStep==false)
        {
            isShow = true;
            switch(GameController.inter.gameLevel.levelLimit)
            {
                case GameLevelLimitType.Moves:
                    getCountText.text = "X5 Moves";
                    break;
                case GameLevelLimitType.Time:
                    getCountText.text = "Time +15";
                    break;
            }

            this.GetComponent<Ricimi.Popup>().Open();
            Cyvotor_AudioManager.inter.Play(showAudio);

            Cyvotor_SceneAudioPlay.instance.Stop();
            Cyvotor_SceneAudioPlay.instance.gameObject.SetActive(false);
        }
        else
        {
            UI_LoseUI.instance.Show();
        }

    }
    public override void Hide()
    {
        this.GetComponent<Ricimi.Popup>().Close(); ;
        isShow = false;
    }

    public void OnUIFishing()
    {
        if (isShow == false) return;
    }
}
