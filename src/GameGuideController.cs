/*
 * Runs a level's step-by-step tutorial. Start creates the level's guide, subscribes to move and
 * gaming-status events and turns off the UI EventSystem; components whose level has no guide
 * disable themselves. Each PlayerInput or RoundOver status shows the guide step at currentGuideID,
 * and other statuses hide the mask. A move change of -1 while the guide is not showing advances
 * the step, as does the skip button on page steps. When no step data is left, the object
 * deactivates and input and lattice exclusion are restored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameGuideController : MonoBehaviour
{
	public GameGuide gameGuide;
	public LatticeMatrixImage guideMask;

	private GameStatus curGameStatus;
	private EventSystem eventSystem;

	/// <summary>
	/// Index of the step to show, passed to GetGuideData; a null result ends the tutorial.
	/// </summary>
	private int currentGuideID = 0;

	private void Start()
	{
		guideMask.gameObject.SetActive(false);
		eventSystem = EventSystem.current;
		if (GameController.getGameLevel.gameGuide != null)
		{
			GameController.inter.onGameMovesChange += OnGameMovesChange;
			GameController.inter.onGamingStatusChange += OnGamingStatusChange;

			GameObject newGameGuide = Instantiate(GameController.getGameLevel.gameGuide.gameObject, transform);
			gameGuide = newGameGuide.GetComponent<GameGuide>();

			gameGuide.HideAllGuide();
			gameGuide.transform.position = Vector3.zero;
			// Stays off until a page step needs its button clicked.
			eventSystem.enabled = false;
		}
		else
			this.enabled = false;
	}

	private void OnGameMovesChange(int changeStep)
	{
		if (gameGuide.isShowed) return;

		// Only -1 advances the step; other values leave it unchanged.
		if (changeStep == -1)
			currentGuideID++;
	}

	private void OnGamingStatusChange(GamingStatus changeGamingStatus)
	{
		if (changeGamingStatus == GamingStatus.PlayerInput || changeGamingStatus == GamingStatus.RoundOver)
			ShowCurrentGuide();
		else
			HideCurrentGuide();
	}

	private void ShowCurrentGuide()
	{
		gameGuide.HideAllGuide();
		var currentGuide = gameGuide.GetGuideData(currentGuideID);
		if (currentGuide != null)
		{
			// A fresh matrix the size of the level board, marked per step and then rendered by
			// guideMask.
			var guideLatticeMatrix = new LatticeMatrix();
			guideLatticeMatrix.CreateLattices(GameController.getGameLevel.xCount, GameController.getGameLevel.yCount);
			switch (currentGuide.guideType)
			{
				case GameGuide.GuideType.GuidePage:
					// Page steps need UI clicks so the skip button can fire.
					eventSystem.enabled = true;

					// Every cell is set null, so the mask covers the whole board.
					for (int i = 0; i < guideLatticeMatrix.xCount; i++)
					{
						for (int j = 0; j < guideLatticeMatrix.yCount; j++)
						{
							var curLattice = guideLatticeMatrix.GetLattice(i, j);

							curLattice.SetNull(true);
						}
					}
					currentGuide.prefab.SetButtonEvent(SkipButton_OnClick);
					break;

				case GameGuide.GuideType.LatticeSwap:
				case GameGuide.GuideType.LatticeLine:
					// Lattice steps turn UI events off; only cells outside the step's set are set
					// null.
					eventSystem.enabled = false;

					for (int i = 0; i < guideLatticeMatrix.xCount; i++)
					{
						for (int j = 0; j < guideLatticeMatrix.yCount; j++)
						{
							var curLattice = guideLatticeMatrix.GetLattice(i, j);

							if (!currentGuide.Contains(curLattice))
							{
								curLattice.SetNull(true);
							}
						}
					}
					break;
			}
			currentGuide.prefab.gameObject.SetActive(true);
			if (currentGuide.prefab.GetComponent<Cyvotor_TweenRuntime>() != null)
                currentGuide.prefab.GetComponent<Cyvotor_TweenRuntime>().Play();
			// Hands the step's lattice set to the game controller before the mask is drawn.
			GameController.inter.ExcludeGameGuideLattice(currentGuide);
			guideMask.SetImage(guideLatticeMatrix);
			guideMask.gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
			eventSystem.enabled = true;
			GameController.inter.ExcludeGameGuideLattice(null);
		}
	}

	private void HideCurrentGuide()
	{
		guideMask.gameObject.SetActive(false);
	}

	private void SkipButton_OnClick(GameObject go)
	{
		currentGuideID++;
		ShowCurrentGuide();
	}
}
