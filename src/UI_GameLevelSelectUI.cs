/*
 * Builds the scrolling level map on the first frame it updates. For each used level group it
 * instantiates a background section stacked above the previous ones, places one icon per level
 * from that section's line info, and remembers the last two unlocked icons. After that, Update
 * refreshes the coin, gem and lives labels and shows or hides backgrounds near the view while
 * dragging. Once loading is hidden, it either animates the player marker from the previous to the
 * newest unlocked level before opening its popup, or reopens the current level for a retry. The
 * two public static flags request those two flows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_GameLevelSelectUI : MonoBehaviour
{
	[Serializable]
	public class GameLevelMapData
	{
		public UI_GameLevelLineInfo lineInfo;

		public GameObject background;

		public int height = 2000;
	}

	[Header("GameLevelManager")]
	public GameLevelManager levelManager;

	[Header("UI Setting")]
	public UI_GameLevelIcon levelIcon;

	public Transform gameLevelRoot;

	public Image backgroundObj;

	public GUI_DragPanel levelMapUI_DragPanel;

	public ScrollRect mapScroll;

	[Header("TextBoxs")]
	public GUI_TextBox lifeTextBox;

	public GUI_TextBox coinTextBox;

	public GUI_TextBox diamTextBox;

	[Header("LeveMap Setting")]
	public GameLevelMapData[] gameLevelMapData;

	public float groupDistance = 3000f;

	public float scaleValue = 1f;

	[Header("Other")]
	public Cyvotor_PositionTween playerIcon;

	public Transform sky;

	private List<UI_GameLevelIcon> levelIconList = new List<UI_GameLevelIcon>();

	private Transform preOpenLevelIcon;

	private Transform curOpenLevelIcon;

	private bool isShow;

	public static bool retryLevel;

	public static bool loadNewLevel = false;

	public GameObject mapRoot;

	/// <summary>
	/// Running height of all sections placed so far; each group's background starts here, and the
	/// value grows by that group's map height.
	/// </summary>
	public float mapLenght;

	private bool playerIconIsMove;

	private UI_GameLevelIcon passGameLevelIcon;

	private List<Transform> backgroundMpas = new List<Transform>();

	private List<Vector3> lineRenderPositions = new List<Vector3>();

	private void Start()
	{
		// scaleValue is 1 when Screen.height / Screen.width equals 1.7777778; otherwise it moves
		// 48% of the way back toward 1, e.g. 2340x1080 gives 0.8205, then 0.9067.
		scaleValue = 1.7777778f / ((float)Screen.height / Screen.width);
		scaleValue += (1f - scaleValue) * 0.48f;
	}

	private void Update()
	{
		// Runs once: builds the map, applies visibility culling, and orders backgrounds so the
		// first placed section gets the highest sibling index and draws above the later ones.
		if (!isShow)
		{
			ShowCurGameLevels();
			isShow = true;
			OnDragMove();
			for (int i = 0; i < backgroundMpas.Count; i++)
			{
				backgroundMpas[i].SetSiblingIndex(backgroundMpas.Count - i);
			}
			if (curOpenLevelIcon != null)
			{
				curOpenLevelIcon.GetComponent<UI_GameLevelIcon>().SetActiveIcon();
			}
		}
		else if (UI_LoadingUI.getIsHide)
		{
			if (loadNewLevel)
			{
				// Waits for a frame where the marker tween component is disabled; the first such
				// frame starts the move from the previous to the current unlocked icon, and a
				// later one, after the move, opens the current level.
				if (!playerIcon.enabled)
				{
					if (playerIconIsMove)
					{
						// Clearing loadNewLevel has to come before the click call, because
						// levelIcon_OnClick ignores clicks while it is set.
						loadNewLevel = false;
						levelIcon_OnClick(curOpenLevelIcon.gameObject);
					}
					else
					{
						Cyvotor_PositionTween markerTween = playerIcon.GetComponent<Cyvotor_PositionTween>();
						markerTween.fromVector = preOpenLevelIcon.position;
						markerTween.toVector = curOpenLevelIcon.position;
						markerTween.Play();
						playerIconIsMove = true;
					}
				}
			}
			else if (retryLevel)
			{
				retryLevel = false;
				levelIcon_OnClick(curOpenLevelIcon.gameObject);
			}
		}
		if (levelMapUI_DragPanel.isMove)
		{
			OnDragMove();
		}
		coinTextBox.SetText(PlayerDataManager.inter.coin.ToString());
		diamTextBox.SetText(PlayerDataManager.inter.gem.ToString());
		string livesText = PlayerDataManager.inter.lives.ToString();
		string timerText = "FULL";
		// Below the maximum, the label shows the time left until the next life instead of FULL.
		if (PlayerDataManager.inter.lives < PlayerDataManager.maxLives)
		{
			timerText = Cyvotor_GameTool.TimeString(PlayerDataManager.getLivesTime - TimeManager.inter.getLastLivesTimeSpace, 2);
		}
		lifeTextBox.SetText(timerText, livesText);
	}

	public void OnDragMove()
	{
		for (int i = 0; i < backgroundMpas.Count; i++)
		{
			Transform background = backgroundMpas[i];
			float y = transform.InverseTransformPoint(background.position).y;
			// Sections more than 3200 units above or below this object, measured in its local
			// space, are deactivated so only nearby backgrounds stay active.
			if (Mathf.Abs(y) < 3200f)
			{
				if (!background.gameObject.activeSelf)
				{
					background.gameObject.SetActive(true);
				}
			}
			else if (background.gameObject.activeSelf)
			{
				background.gameObject.SetActive(false);
			}
		}
	}

	private void ShowCurGameLevels()
	{
		lineRenderPositions.Clear();
		for (int i = 0; i < levelManager.groupCount; i++)
		{
			GameLevelGroup group = levelManager.GetGroup(i);
			if (group.useGroup)
			{
				ShowGroupLevels(group, i);
			}
		}
		if (curOpenLevelIcon != null)
		{
			CenterOnLeveIcon(curOpenLevelIcon);
			// The content height is the summed map height plus 700, so the scroll area covers
			// every section.
			mapScroll.content.sizeDelta = new Vector2(mapScroll.content.sizeDelta.x, mapLenght + 700f);
			Vector3 iconPosition = mapScroll.content.transform.InverseTransformPoint(curOpenLevelIcon.position);
			float scrollPosition = iconPosition.y / mapScroll.content.sizeDelta.y;
			// Stretches the icon's 0..1 fraction around the middle before it becomes the scroll
			// position, e.g. 0.75 becomes 0.769 and 1 becomes 1.038.
			scrollPosition = (scrollPosition - 0.5f) / 0.5f * 0.538f + 0.5f;
			mapScroll.verticalNormalizedPosition = scrollPosition;
			// For a newly unlocked level the marker starts on the previous icon, so Update can
			// animate it forward.
			if (loadNewLevel)
			{
				playerIcon.transform.position = preOpenLevelIcon.position;
			}
			else
			{
				playerIcon.transform.position = curOpenLevelIcon.position;
			}
			int height = gameLevelMapData[gameLevelMapData.Length - 1].height;
			// Drag bounds come from the total map length and the last map entry's height, e.g.
			// 6000 and 2000 give -4600 and 1000.
			levelMapUI_DragPanel.SetMaxMin(-mapLenght + height * 0.7f, 1000f);
			playerIcon.gameObject.SetActive(true);
		}
		else
		{
			playerIcon.gameObject.SetActive(false);
		}
	}

	private void ShowGroupLevels(GameLevelGroup levelGroup, int groupID)
	{
		UI_GameLevelLineInfo lineInfo = null;
		GameLevelMapData mapData = null;
		if (groupID < this.gameLevelMapData.Length)
		{
			mapData = this.gameLevelMapData[groupID];
		}
		else
		{
			// Wraps the group index with a modulo, e.g. 3 map entries and group 7 give 7 - 3*2 =
			// 1, so map sections repeat for groups beyond the array.
			int wrappedID = groupID - this.gameLevelMapData.Length * (int)((float)groupID / this.gameLevelMapData.Length);
			if (wrappedID < this.gameLevelMapData.Length)
			{
				mapData = this.gameLevelMapData[wrappedID];
			}
			else
			{
				mapData = this.gameLevelMapData[this.gameLevelMapData.Length - 1];
			}
		}
		if (mapData != null)
		{
			lineInfo = mapData.lineInfo;
		}
		else
		{
			lineInfo = this.gameLevelMapData[0].lineInfo;
		}
		GameObject groupBackground = Instantiate(mapData.background, mapRoot.transform);
		// Each group's section sits at the current running height and the sky is placed 1050 above
		// it, so after the last group the sky tops the map.
		groupBackground.transform.localPosition = new Vector3(0f, mapLenght, 0f);
		backgroundMpas.Add(groupBackground.transform);
		sky.localPosition = new Vector3(0f, mapLenght + 1050f, 0f);
		Vector3[] pathPoints = lineInfo.linePoints.ToArray();
		for (int i = 0; i < levelGroup.levelCount; i++)
		{
			GameLevel level = levelGroup.GetLevel(i);
			GameObject iconObj = Instantiate(levelIcon.gameObject, groupBackground.transform);
			UI_GameLevelIcon icon = iconObj.GetComponent<UI_GameLevelIcon>();
			levelIconList.Add(icon);
			icon.SetLevel(level);
			icon.GetComponent<GUI_Button>().SetNewListener(levelIcon_OnClick);
			float t = ((levelGroup.levelCount > 1) ? ((float)i / (levelGroup.levelCount - 1)) : 0f);
			Vector3 iconPoint = iTween.PointOnPath(pathPoints, t);
			// The position actually used comes from the lineInfo point set sized to this group's
			// level count; with no matching set it is Vector3.zero.
			iconPoint = lineInfo.GetPoint(levelGroup.levelCount, i);
			// The point is turned into the section's local space and offset by the section's world
			// position, then its local x and y are scaled by scaleValue.
			Vector3 position = groupBackground.transform.InverseTransformPoint(iconPoint);
			iconObj.transform.localPosition = position;
			iconObj.transform.position += groupBackground.transform.position;
			iconObj.transform.localPosition = new Vector3(iconObj.transform.localPosition.x * scaleValue, iconObj.transform.localPosition.y * scaleValue, iconObj.transform.localPosition.z);
			// Each unlocked level shifts the pair, so after all groups curOpenLevelIcon is the
			// last unlocked icon in group order and preOpenLevelIcon is the one before it.
			if (level.isUnlock)
			{
				preOpenLevelIcon = curOpenLevelIcon;
				curOpenLevelIcon = iconObj.transform;
			}
		}
		mapLenght += mapData.height;
	}

	private void CenterOnLeveIcon(Transform centerIcon)
	{
		if (centerIcon != null)
		{
			levelMapUI_DragPanel.CenterOn(centerIcon);
		}
	}

	private void levelIcon_OnClick(GameObject go)
	{
		// Ignored while a new-level move is pending; in the editor any level opens, in builds only
		// unlocked ones.
		if (!loadNewLevel)
		{
			UI_GameLevelIcon icon = go.GetComponent<UI_GameLevelIcon>();
			if (Application.isEditor)
			{
				UI_GameLevelTargetUI.instance.Show(icon.getGameLevel);
			}
			else if (icon.getGameLevel.isUnlock)
			{
				UI_GameLevelTargetUI.instance.Show(icon.getGameLevel);
			}
		}
	}

	public void moreLivesButton_OnClick()
	{
		if (!PlayerDataManager.inter.isFullLives)
		{
			UI_StoreManagerUI.instance.Show(UI_StoreManagerUI.StoreType.Lives);
		}
	}

	public void moreGemButton_OnClick()
	{
		// Only iPhone builds open the coin store from this button.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			UI_StoreManagerUI.instance.Show(UI_StoreManagerUI.StoreType.Coin);
		}
	}

	public void storeButton_OnClick()
	{
		UI_StoreManagerUI.instance.Show(UI_StoreManagerUI.StoreType.Booster);
	}

	public void spinButton_OnClick()
	{
		UI_SpinWheelUI.instance.Show();
	}

	public void giftButton_OnClick()
	{
	}

	public void settingButton_OnClick()
	{
		UI_GameSettingUI_Main.instance.Show();
	}

	public void GoHomeButtonOnClick()
	{
		UI_LoadingUI.LoadLevel("Home");
	}
}
