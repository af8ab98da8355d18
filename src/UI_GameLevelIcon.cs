/*
 * Shows one level button. SetLevel loads the level's saved data, prints its 1-based number, and
 * shows either the unlocked state with stars and a normal shader or the locked state with a gray
 * shader. SetActiveIcon then marks the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameLevelIcon : MonoBehaviour
{

    public Text levelLabel;
    public Image[] stars;

    public GameObject unlockIcon;
    public GameObject playedIcon;
    public GameObject activeIcon;
    public GameObject lockIcon;

    public Sprite star_Sprite;
    public Sprite star_GraySprite;

    GameLevel thisGameLevel;
    GUI_Button guiButton;

    public GameLevel getGameLevel
    {
        get
        {
            return thisGameLevel;
        }
    }

    void Start()
    {
        guiButton = GetComponent<GUI_Button>();
    }

    public void SetLevel(GameLevel setLevel)
    {
        thisGameLevel = setLevel;
        // levelID is zero-based, so level 0 shows "1".
        levelLabel.text = (setLevel.levelID + 1).ToString();
        // Loads the data first because isUnlock and starCount are read right after.
        setLevel.LoadData();
        if (setLevel.isUnlock)
        {
            unlockIcon.SetActive(true);
            lockIcon.SetActive(false);
            playedIcon.SetActive(true);
            activeIcon.SetActive(false);
            levelLabel.gameObject.SetActive(true);
            // With 2 stars and 3 images, the first two are bright and the third is gray. With no
            // stars, all star images are hidden.
            if (setLevel.starCount > 0)
            {
                for (int i = 0; i < stars.Length; i++)
                {
                    if (i < setLevel.starCount)
                    {
                        stars[i].sprite = star_Sprite;
                    }
                    else
                    {
                        //星级暗淡
                        stars[i].sprite = star_GraySprite;
                    }
                }
            }
            else
            {
                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i].gameObject.SetActive(false);
                }
            }
            // SetLevel may run before Start, so the button is fetched here if it is still missing.
            if(guiButton == null)
            {
                guiButton = GetComponent<GUI_Button>();
            }
            guiButton.CancelGrayShader();
        
        }
        else
        {
            unlockIcon.SetActive(false);
            lockIcon.SetActive(true);
            if (guiButton == null)
            {
                guiButton = GetComponent<GUI_Button>();
            }
            guiButton.SetGrayShader();
        }
    }

    /// <summary>
    /// Switches the played marker for the active one. Call it after SetLevel, because an unlocked
    /// SetLevel turns the played marker back on.
    /// </summary>
    public void SetActiveIcon()
    {
        playedIcon.SetActive(false);
        activeIcon.SetActive(true);
    }
}
