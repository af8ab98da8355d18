/*
 * Slides a star leaderboard panel in and out on a button. Start parks the panel and deactivates it
 * on Android; on other platforms it hides the panel and wires the button. Each click toggles
 * between Show, which fills one row per top score and tweens to the shown position, and Hide,
 * which tweens back. Update waits for the hide tween to stop before turning off the panel, the
 * background and the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_RankUI : MonoBehaviour
{
    /// <summary>
    /// The shown position is 776 on x (720 plus 56), and the hidden position is the origin.
    /// </summary>
    Vector3 showPos = new Vector3(720f + 56f, 0, 0), hidePos = Vector3.zero;
    public GameLevelManager levelManager;
    public Text youStar;
    public Transform root;
    public UI_RankUI_Item item;
    Cyvotor_TweenRuntime tween;
    bool show;

    List<UI_RankUI_Item> itemList = new List<UI_RankUI_Item>();

    public GUI_Button button;
    public GameObject ui;
    public GameObject background;
    bool isPlaying;

    // Use this for initialization
    void Start()
    {
        transform.localPosition = Vector3.zero;
        if (Application.platform == RuntimePlatform.Android)
        {
            gameObject.SetActive(false);
            // Returning here skips all setup, so the button never gets a listener on that
            // platform.
            return;
        }
        itemList.Add(item);
        tween = GetComponent<Cyvotor_TweenRuntime>();
        background.SetActive(false);
        button.SetNewListener(Button_OnClick);
        ui.SetActive(false);
    }

    void Update()
    {
        if (isPlaying)
        {
            // The panel is turned off only after a hide and only once its tween has stopped, so it
            // stays visible while it slides out.
            if (!show && !tween.enabled)
            {
                ui.SetActive(false);
                background.SetActive(false);
                for (int i = 0; i < itemList.Count; i++)
                {
                    itemList[i].gameObject.SetActive(false);
                }
            }
            if (!tween.enabled)
            {
                isPlaying = false;
            }
        }
    }

    void Button_OnClick(GameObject go)
    {
        if (!show)
        {
            Show();
            show = true;
        }
        else
        {
            Hide();
            show = false;
        }
        isPlaying = true;

    }

    public void Show()
    {
        // Rows from an earlier showing are hidden first, so a shorter score list leaves no stale
        // rows.
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(false);
        }

        youStar.text = levelManager.getStarCount.ToString();
        List<Cyvotor_GameCenter.GameCenterScore> ScoreObjects = Cyvotor_GameCenter.GetStarTopScores();
        for (int i = 0; i < ScoreObjects.Count; i++)
        {
            var score = ScoreObjects[i];
            // Null scores are skipped without shifting rows, so row index matches list index and
            // can leave gaps; rows are added up to that index.
            if (score != null)
            {
                // With only the template row, a score at index 3 clones three rows to reach four.
                // The clones for indices 1 and 2 belong to null scores and stay hidden.
                while (i >= itemList.Count)
                {
                    GameObject newItem = Instantiate(item.gameObject, root);
                    itemList.Add(newItem.GetComponent<UI_RankUI_Item>());
                }
                itemList[i].SetScore(score);
                itemList[i].gameObject.SetActive (true);
            }
        }
        tween.SetFirstTweenValue(hidePos, showPos);
        tween.Play();
        ui.SetActive(true);
        background.SetActive(true);
    }

    public void Hide()
    {
        tween.SetFirstTweenValue(showPos, hidePos);
        tween.Play();
    }
}
