/*
 * Drives the level-complete popup through one static instance. Awake stores the instance, Start
 * hides it, and the static Show fills in the level, stars and score from GameController, opens the
 * Popup and reports the result to leaderboards and analytics. The buttons load the "Level" or
 * "Game" scene, and the next button first moves the game to the next level.
 */
using UnityEngine;

using Ricimi;
using UnityEngine.UI;

public class UI_WinUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Show and Hide throw a null reference if called before it is set.
	/// </summary>
	static UI_WinUI inter = null;
	public static bool isShow;

	public Text levelLabel;
	public Image[] stars;
	public Text scoreLabel;

	public Sprite starSprite;
	public Sprite starGraySprite;

	void Awake() {
		inter = this;
	}

	// Use this for initialization
	void Start ()
	{
		this.gameObject.SetActive(false); // 需要被关闭，游戏过程中出现会非常烦人。。。
	}

	public static void Show() {
		inter.gameObject.SetActive(true);

		inter.levelLabel.text = "Level:" + (GameController.getGameLevel.levelID + 1);

		// 停止所有声音.
		Cyvotor_AudioManager.inter.StopMusice();

		// levelID is zero-based, so the interstitial shows from the label "Level:6" on.
		if (GameController.getGameLevel.levelID > 4) {
			Cyvotor_GoogleMobileAd.ShowInterstitial (null);
		}

		int currentStarCount = GameController.gameData.currentStarCount;
		for(int i=0; i<inter.stars.Length; i++) {
			// Example: with three star images and currentStarCount 2, stars 0 and 1 get starSprite
			// and star 2 gets the gray sprite.
			if (i < currentStarCount) {
				inter.stars [i].sprite = inter.starSprite;
			} else {
				inter.stars [i].sprite = inter.starGraySprite;
			}
        }

		inter.scoreLabel.text = GameController.gameData.gameScore.ToString();

		isShow = true;

		Popup popup = inter.GetComponent<Popup>();
        popup.Open();

		// 添加星星积分排行榜.
		var starCount = GameController.inter.gameLevelManager.getStarCount;
		Cyvotor_GameCenter.ReportStarlTop(starCount);

		// 添加关卡等级计入排行榜.
		Cyvotor_GameCenter.ReportGameLevelTop (GameController.getGameLevel.levelID + 1);

		// 添加关卡开始计次数.
		GameLevel gameLevel = GameController.getGameLevel;
		if (gameLevel != null) {
			gameLevel.AddPlayCount ();
			// 添加关卡成功事件
			Cyvotor_UnityAnalytics.GameOver(gameLevel.levelID, gameLevel.GetPlayCount());
		}
    }

	public static void Hide() {
		isShow = false;
		Popup popup = inter.GetComponent<Popup>();
        popup.Close();
    }

	public void closeButton_OnClick() {
		UI_LoadingUI.LoadLevel("Level");
    }


	public void restartButton_OnClick() {
        UI_LoadingUI.LoadLevel("Game");
    }

	public void nextButton_OnClick() {

		if(GameController.getGameLevel.levelID<5) {
			LoadNextGameLevel();
		} else {
			LoadNextGameLevel();
		}

    }

	void InterstitialEvent() {
		LoadNextGameLevel();
	}
		
	void LoadNextGameLevel() {
		GameLevel gameLevel = GameController.getGameLevel.NextLevel();
		// If NextLevel returns null, the current level stays unchanged and the "Level" scene still
		// loads.
		if(gameLevel!=null) {
			GameController.SetGameLevel(gameLevel);
			UI_GameLevelSelectUI.loadNewLevel = true;
			UI_LoadingUI.LoadLevel ("Level");
		} else {
			UI_LoadingUI.LoadLevel ("Level");
		}
	}


	public void OnUIFishing() {
		if(isShow){
			if (GameController.gameData.currentStarCount > 0)
				inter.stars [0].GetComponent<Cyvotor_ScaleTween> ().Play ();
		}
		else {
			this.gameObject.SetActive (false);
		}
	}



}
