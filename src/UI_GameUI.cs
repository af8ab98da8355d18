/*
 * Drives the in-game HUD from GameController's level and game data. Start builds the goal display
 * for the level type: one hidden item-target widget per target for item levels, or the creature
 * widget for creature levels. It registers those widgets, plus the limit widget, with the game
 * data as goal transforms. Update then polls the game data every frame to refresh remaining
 * targets, creature life, moves or seconds left, score, the star bar and the pause button.
 * ShowTarget reveals the hidden item widgets one by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UI_GameUI : Cyvotor_ComponentSingletonObject<UI_GameUI>
{
    [Header("UI")]
    public Text movesNameText;

    public Text timeNameText;

    public Text movesLabel;

    public GUI_Materials pauseButton;

    public GUI_SliderImage creatureLife;

    public Image scoreBar;

    public Image[] scoreStar;

    public Text scoreLabel;

    public GameObject witch;

    [Header("GameLevelTarget")]
    public GameGetItemTarget levelTargetItemUI;

    public GameGetTarget creatureTarget;

    public Transform targetItemUIGrid;

    public AudioClip[] showTargetAudios;

    private GameGetItemTarget[] targetItemUIs;

    [Header("GetTarget")]
    public GameGetTarget limitGetTarget;

    [Header("StarSrite")]
    public Sprite starDefulSprite;

    public Sprite starGraySprite;

    [Header("Audio")]
    public AudioSource timeAudio;

    /// <summary>
    /// Starts at -100, so the first Update with any other score recomputes the star bar.
    /// </summary>
    private int currentScore = -100;

    private Color timeTextColor;

    private Cyvotor_TweenRuntime timeColorTween;

    private void Start()
    {
        // Without a selected level the HUD stays unset, and Update returns early as well.
        if (GameController.getGameLevel == null)
        {
            return;
        }
        for (int i = 0; i < scoreStar.Length; i++)
        {
            scoreStar[i].sprite = starGraySprite;
        }
        // The label's starting color is stored so Update can restore it after the low-time tween.
        timeTextColor = movesLabel.color;
        timeColorTween = movesLabel.GetComponent<Cyvotor_TweenRuntime>();
        timeColorTween.enabled = false;
        movesLabel.color = timeTextColor;
        switch (GameController.getGameLevel.completeType)
        {
            case GameLevelCompleteType.PopItem:
                targetItemUIs = new GameGetItemTarget[GameController.gameData.targetCount];
                for (int j = 0; j < GameController.gameData.targetCount; j++)
                {
                    GameObject targetObj = Instantiate(levelTargetItemUI.gameObject, targetItemUIGrid);
                    GameGetItemTarget gameGetItemTarget = targetObj.GetComponent<GameGetItemTarget>();
                    targetItemUIs[j] = gameGetItemTarget;
                    targetItemUIs[j].SetTargetIcon(GameController.gameData.GetTargetItemSprite(j));
                    targetItemUIs[j].SetLabel(GameController.gameData.GetTargetRemainingItemString(j));
                    // Widgets start hidden and only appear through ShowTarget.
                    targetItemUIs[j].HideUI();
                    // Each item widget is registered as the destination for its own target.
                    GameController.gameData.SetLevelTargetGetTransform(GameController.gameData.GetGamingLevelTarget(j), gameGetItemTarget);
                }
                witch.SetActive(true);
                creatureLife.gameObject.SetActive(false);
                creatureTarget.gameObject.SetActive(false);
                break;
            case GameLevelCompleteType.FightCreature:
                {
                    for (int k = 0; k < GameController.gameData.targetCount; k++)
                    {
                        // Every target of a creature level shares creatureTarget as its
                        // destination.
                        GameController.gameData.SetLevelTargetGetTransform(GameController.gameData.GetGamingLevelTarget(k), creatureTarget);
                    }
                    witch.SetActive(false);
                    creatureLife.gameObject.SetActive(true);
                    creatureTarget.gameObject.SetActive(true);
                    break;
                }
        }
        // Moves and Time levels show their own caption next to the shared label, which Update
        // fills with moves or seconds.
        switch (GameController.inter.gameLevel.levelLimit)
        {
            case GameLevelLimitType.Moves:
                movesNameText.gameObject.SetActive(true);
                timeNameText.gameObject.SetActive(false);
                break;
            case GameLevelLimitType.Time:
                movesNameText.gameObject.SetActive(false);
                timeNameText.gameObject.SetActive(true);
                break;
        }
        // The limit widget is registered as the destination for moves.
        GameController.gameData.movesTargetTransform = limitGetTarget;
    }

    private void Update()
    {
        if (GameController.getGameLevel == null)
        {
            return;
        }
        switch (GameController.getGameLevel.completeType)
        {
            case GameLevelCompleteType.PopItem:
                {
                    // Labels refresh every frame; TargetCompose runs once per widget, guarded by
                    // isShowCompose.
                    for (int i = 0; i < targetItemUIs.Length; i++)
                    {
                        GameGetItemTarget gameGetItemTarget = targetItemUIs[i];
                        if (gameGetItemTarget != null)
                        {
                            gameGetItemTarget.SetLabel(GameController.gameData.GetTargetRemainingItemString(i));
                            if (GameController.gameData.GetTargetItemCompose(i) && !gameGetItemTarget.isShowCompose)
                            {
                                gameGetItemTarget.TargetCompose();
                            }
                        }
                    }
                    break;
                }
            case GameLevelCompleteType.FightCreature:
                creatureLife.sliderValue = GameController.gameData.creatureLifeLeft;
                break;
        }
        switch (GameController.inter.gameLevel.levelLimit)
        {
            case GameLevelLimitType.Moves:
                movesLabel.text = GameController.gameData.gameMoves.ToString();
                break;
            case GameLevelLimitType.Time:
                {
                    int timeLeft = GameController.gameData.getGameTimeLeft;
                    // At 10 seconds or less, the color tween starts once, and the warning sound is
                    // restarted whenever it stops, but only while the status is InGaming and sound
                    // is on. Above 10, the tween stops and the stored color returns.
                    if (timeLeft <= 10)
                    {
                        if (!timeColorTween.enabled)
                        {
                            timeColorTween.enabled = true;
                            timeColorTween.Play();
                        }
                        if (GameController.inter.gameStatus == GameStatus.InGaming && timeAudio != null && !Cyvotor_AudioManager.soundOff)
                        {
                            if (!timeAudio.gameObject.activeSelf)
                            {
                                timeAudio.gameObject.SetActive(true);
                            }
                            if (!timeAudio.isPlaying)
                            {
                                timeAudio.Play();
                            }
                        }
                    }
                    else
                    {
                        timeColorTween.enabled = false;
                        movesLabel.color = timeTextColor;
                    }
                    movesLabel.text = timeLeft.ToString();
                    break;
                }
        }
        scoreLabel.text = GameController.gameData.gameScore.ToString();
        if (currentScore != GameController.gameData.gameScore)
        {
            currentScore = GameController.gameData.gameScore;
            // The bar has three segments: 0 to 0.3 up to the first star score, 0.3 to 0.6 up to
            // the second, and 0.6 to 1 up to the third. For example, thresholds 1000 and 2000 with
            // score 1500 and one star give 0.3*0.5+0.3 = 0.45.
            switch (GameController.gameData.currentStarCount)
            {
                case 0:
                    scoreBar.fillAmount = 0.3f * ((float)GameController.gameData.gameScore / GameController.getGameLevel.GetStarScore(0));
                    break;
                case 1:
                    scoreBar.fillAmount = 0.3f * ((float)(GameController.gameData.gameScore - GameController.getGameLevel.GetStarScore(0)) / (GameController.getGameLevel.GetStarScore(1) - GameController.getGameLevel.GetStarScore(0))) + 0.3f;
                    // Each star sprite is swapped and its tween played only once, when that star
                    // count is first reached.
                    if (scoreStar[0].sprite != starDefulSprite)
                    {
                        scoreStar[0].sprite = starDefulSprite;
                        scoreStar[0].GetComponent<Cyvotor_TweenRuntime>().Play();
                    }
                    break;
                case 2:
                    scoreBar.fillAmount = 0.4f * ((float)(GameController.gameData.gameScore - GameController.getGameLevel.GetStarScore(1)) / (GameController.getGameLevel.GetStarScore(2) - GameController.getGameLevel.GetStarScore(1))) + 0.6f;
                    if (scoreStar[1].sprite != starDefulSprite)
                    {
                        scoreStar[1].sprite = starDefulSprite;
                        scoreStar[1].GetComponent<Cyvotor_TweenRuntime>().Play();
                    }
                    break;
                case 3:
                    scoreBar.fillAmount = 1f;
                    if (scoreStar[2].sprite != starDefulSprite)
                    {
                        scoreStar[2].sprite = starDefulSprite;
                        scoreStar[2].GetComponent<Cyvotor_TweenRuntime>().Play();
                    }
                    break;
            }
        }
        // Escape opens pause only if the pause UI is not already active.
        if (Input.GetKeyDown(KeyCode.Escape) && !UI_PauseUI.inter.gameObject.activeSelf)
        {
            UI_PauseUI.Show();
        }
        // The pause button is grayed whenever the game is not waiting for player input.
        if (GameController.inter.gamingStatus == GamingStatus.PlayerInput)
        {
            pauseButton.CancelGrayShader();
        }
        else
        {
            pauseButton.SetGrayShader();
        }

        // Leaving the InGaming status hides the warning sound object.
        if (GameController.inter.gameStatus != GameStatus.InGaming && timeAudio != null)
        {
            timeAudio.gameObject.SetActive(false);
        }
    }

    public void paushButton_OnClick()
    {
        UI_PauseUI.Show();
    }

    public override void Show()
    {
        base.Show();
    }

    public void ShowTarget()
    {
        StartCoroutine(DoShowTarget());
    }

    /// <summary>
    /// Reveals each item widget with its tween and the audio clip of the same index, if there is
    /// one, then waits 0.3 seconds before the next. Creature levels leave targetItemUIs null and
    /// reveal nothing.
    /// </summary>
    private IEnumerator DoShowTarget()
    {
        if (targetItemUIs != null)
        {
            for (int i = 0; i < targetItemUIs.Length; i++)
            {
                GameGetItemTarget thisTarget = targetItemUIs[i];
                if (thisTarget != null)
                {
                    thisTarget.ShowUI();
                    thisTarget.GetComponent<Cyvotor_TweenRuntime>().Play();
                    if (i < showTargetAudios.Length)
                    {
                        Cyvotor_AudioManager.inter.Play(showTargetAudios[i]);
                    }
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }
    }
}
