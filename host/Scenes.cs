/*
 * Builds each scene's objects in code, called by name from the host's sceneLoaded handler. Build
 * picks a builder; each builder makes its roots and children through Wiring, adds the game's
 * components, fills their fields with children, templates from the Prefabs root and components
 * loaded from settings prefabs, then calls Wiring.FillPending. Activating the roots is the last
 * step, so the game's Awake, OnEnable and Start see fully wired fields. Home, Level and Game share
 * the loading overlay and music from Common; Level and Game share the store and alert pop-ups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Ricimi;

// The game's scenes, built in code when SceneManager loads them: the game's components with their fields wired
// as the scene would wire them. Pop-ups start active; the game hides them in Start and shows them itself.
static class Scenes
{
	/// <summary>
	/// Throws ArgumentException for any name other than the five scenes built here.
	/// </summary>
	public static void Build(string name)
	{
		switch (name)
		{
			case "Logo": Logo(); break;
			case "Init": Init(); break;
			case "Home": Home(); break;
			case "Level": Level(); break;
			case "Game": Game(); break;
			default: throw new ArgumentException("no scene named " + name);
		}
	}

	// The logo shows for one second, then LogoScene.LoadInit runs.
	static void Logo()
	{
		GameObject root = Wiring.Root("Logo");
		LogoScene logo = root.AddComponent<LogoScene>();
		// The time the scene was built. The condition compares against it: built at 3.2 s,
		// LoadInit becomes the action to run at the first check at or after 4.2 s.
		float shown = Time.time;
		HostEvent.Add(root, () => Time.time - shown >= 1f, logo.LoadInit);
		root.SetActive(true);
	}

	static void Init()
	{
		GameObject root = Wiring.Root("Init");
		InitScript init = root.AddComponent<InitScript>();
		// Init needs the booster and level managers, taken from settings prefabs through Load.
		init.gameBoosterManager = Load<GameBoosterManager>("Settings/GameBoosterManager");
		init.gameLevelManager = Load<GameLevelManager>("GameLevelManager");
		root.SetActive(true);
	}

	static void Home()
	{
		GameObject root = Wiring.Root("Home");
		Common(root);
		UI_StartUI start = Wiring.Add<UI_StartUI>(root, "StartUI");
		Wiring.Button(start.gameObject, "StartButton", start.startButton_OnClick);
		UI_ButtonOpenUrl url = Wiring.Add<UI_ButtonOpenUrl>(root, "StorePageButton");
		url.button = url.GetComponent<GUI_Button>();
		url.googlePlayUrl = "market://details?id=com.example.puzzlegame";
		url.appStoreUrl = "itms-apps://itunes.apple.com/id0000000000?mt=8";
		Cyvotor_NativePop pop = Wiring.Add<Cyvotor_NativePop>(root, "NativePop");
		pop.title = Wiring.Language("Rate this game");
		pop.message = Wiring.Language("Enjoying the game? Please rate it.");
		pop.rateUs = Wiring.Language("Rate");
		pop.decline = Wiring.Language("No, thanks");
		pop.remind = Wiring.Language("Later");
		// Runs after every component of Home is added and before its root is activated.
		Wiring.FillPending();
		root.SetActive(true);
	}

	static void Level()
	{
		// The Prefabs root comes first because the map's level icon and the pop-up's goal marker
		// and booster slots are templates under it.
		GameObject prefabs = Prefabs.Root();
		GameObject root = Wiring.Root("Level");
		// One GameLevelManager is loaded here and given to both the map and the rank panel.
		GameLevelManager levels = Load<GameLevelManager>("GameLevelManager");
		Common(root);

		UI_GameLevelSelectUI map = Wiring.Add<UI_GameLevelSelectUI>(root, "LevelMap");
		GameObject mapGo = map.gameObject;
		map.levelManager = levels;
		map.levelIcon = Prefabs.LevelIcon(prefabs);
		map.mapScroll = Wiring.Child(mapGo, "MapScroll").AddComponent<ScrollRect>();
		// MapContent is both the scroll view's content and the drag panel, and MapRoot under it
		// holds the level icons and the sky.
		GameObject content = Wiring.Child(map.mapScroll.gameObject, "MapContent");
		map.mapScroll.content = content.AddComponent<RectTransform>();
		map.levelMapUI_DragPanel = content.AddComponent<GUI_DragPanel>();
		map.mapRoot = Wiring.Child(content, "MapRoot");
		map.gameLevelRoot = map.mapRoot.transform;
		map.sky = Wiring.Child(map.mapRoot, "Sky").transform;
		// One map section for every group (the game wraps the index); it has no per-count icon points, so the
		// icons of a group sit at its section's origin.
		UI_GameLevelLineInfo line = Wiring.Add<UI_GameLevelLineInfo>(mapGo, "MapLine");
		// Wiring.Set writes the field by name. The three points run from y -800 to 800, which is
		// 1600 units inside the section height of 2000 set just below.
		Wiring.Set(line, "m_linePoints", new List<Vector3> { new Vector3(0, -800, 0), new Vector3(0, 0, 0), new Vector3(0, 800, 0) });
		map.gameLevelMapData = new[] { new UI_GameLevelSelectUI.GameLevelMapData { lineInfo = line, background = Wiring.Child(prefabs, "MapBackground"), height = 2000 } };
		map.playerIcon = Wiring.Add<Cyvotor_PositionTween>(content, "PlayerIcon");
		map.playerIcon.isLocal = false;
		Wiring.Add<UI_LevelUI_PlayerIconUI>(map.playerIcon.gameObject);
		// Only the lives box gets a second text ("Lives") beside its timer value. The coin and gem
		// boxes pass null and have the value text alone.
		map.lifeTextBox = TextBox(mapGo, "LivesBox", "LivesTimer", "Lives");
		map.coinTextBox = TextBox(mapGo, "CoinBox", "Coins", null);
		map.diamTextBox = TextBox(mapGo, "GemBox", "Gems", null);
		Wiring.Button(mapGo, "MoreLivesButton", map.moreLivesButton_OnClick);
		Wiring.Button(mapGo, "MoreGemButton", map.moreGemButton_OnClick);
		Wiring.Button(mapGo, "StoreButton", map.storeButton_OnClick);
		Wiring.Button(mapGo, "SpinButton", map.spinButton_OnClick);
		Wiring.Button(mapGo, "SettingButton", map.settingButton_OnClick);
		Wiring.Button(mapGo, "HomeButton", map.GoHomeButtonOnClick);

		// Pop makes the PlayPopup object, and the level pop-up's UI component goes on that same
		// object.
		UI_GameLevelTargetUI target = Wiring.Add<UI_GameLevelTargetUI>(Pop<PlayPopup>(root, "LevelTargetUI"));
		target.levelLabel = Wiring.Child(target.gameObject, "LevelTitle").AddComponent<Text>();
		target.levelStars = Wiring.Many<Image>(target.gameObject, "LevelTargetStar", 3);
		target.getTarget = Prefabs.TargetIcon(prefabs);
		target.showProps = new UI_GameBoosterUI[4];
		// The slots are named LevelBooster1 to LevelBooster4, which are the names and order that
		// "click NAME N" matches.
		for (int i = 0; i < 4; i++) target.showProps[i] = Prefabs.Booster(target.gameObject, "LevelBooster" + (i + 1));
		Wiring.Button(target.gameObject, "PlayButton", target.PlayButton_OnClick);
		Wiring.Button(target.gameObject, "LevelTargetClose", target.Hide);

		SpinWheel(root);
		Setting(root);
		Rank(root, levels);
		Store(root);
		Alert(root);
		Wiring.FillPending();
		root.SetActive(true);
	}

	static void Game()
	{
		GameObject prefabs = Prefabs.Root();
		GameObject events = Wiring.Root("EventSystem");
		events.AddComponent<EventSystem>();

		// GameItemPanel comes first: GameController.Awake calls GameItemPanel.SetPosition.
		GameObject board = Wiring.Root("Board");
		// The panel's hierarchy is BoardRoot > ItemPanel and MoveRoot > DropItemPanel, plus
		// MoveItemPanel. ItemPanel also becomes the controller's itemRoot below, so the panel and
		// the controller place items under the same object.
		GameItemPanel panel = Wiring.Add<GameItemPanel>(board, "GameItemPanel");
		panel.root = Wiring.Child(panel.gameObject, "BoardRoot").transform;
		panel.itemPlanel = Wiring.Child(panel.root.gameObject, "ItemPanel");
		panel.moveRoot = Wiring.Child(panel.gameObject, "MoveRoot").transform;
		panel.dropItemPlanel = Wiring.Child(panel.moveRoot.gameObject, "DropItemPanel");
		panel.moveItemPlanel = Wiring.Child(panel.gameObject, "MoveItemPanel");
		panel.dropMask = Mask(panel.gameObject, "DropMask");

		GameController game = Wiring.Add<GameController>(board, "GameController");
		// Ground tile and board piece templates both sit under the Prefabs root.
		game.gameGround = Prefabs.Ground(prefabs);
		game.gameItem = Prefabs.Item(prefabs);
		game.groundRoot = Wiring.Child(panel.root.gameObject, "GroundRoot");
		game.groundShadow = Mask(panel.root.gameObject, "GroundShadow");
		game.itemRoot = panel.itemPlanel;
		game.itemMask = Wiring.Child(panel.root.gameObject, "ItemMask").transform;
		GameItemCamera camera = Wiring.Add<GameItemCamera>(board, "ItemCamera");
		// The camera stands back on z. With orthographicSize at half the screen height, one world
		// unit is one screen pixel: a 1920-pixel-high screen gives size 960, a view 1920 units
		// tall. GameHost.ScreenPoint uses this camera to turn cells into touch positions.
		camera.transform.localPosition = new Vector3(0, 0, -100);
		game.itemCamera = camera.GetComponent<Camera>();
		game.itemCamera.orthographic = true;
		game.itemCamera.orthographicSize = Screen.height / 2f;
		game.gameLevelManager = Load<GameLevelManager>("GameLevelManager");
		game.itemManager = Load<ItemManager>("ItemManger");
		game.matchSetting = Load<MatchPopSetting>("Settings/MatchPopSetting");
		game.linePopSetting = Load<LinePopSetting>("Settings/LinePopSetting");
		game.itemSwitchSetting = Load<ItemSwapSetting>("Settings/ItemSwapSetting");
		game.gameSetting = Load<GameSetting>("Settings/GameSetting");

		UI_LineLatticesUI lines = Wiring.Add<UI_LineLatticesUI>(board, "LineLattices");
		lines.point = Wiring.Child(lines.gameObject, "LinePoint").AddComponent<Image>();
		Wiring.Add<GameTargetGUI>(panel.root.gameObject, "HideMapTargets").itemTarget = Prefabs.TargetIcon(prefabs);
		// A single goal marker template, shared by the in-game goals, the intro and the lose
		// screen.
		GameGetItemTarget targetIcon = Prefabs.TargetIcon(prefabs);

		GameObject ui = Wiring.Root("UI");
		Common(ui);
		UI_GameUI hud = Wiring.Add<UI_GameUI>(ui, "GameUI");
		GameObject hudGo = hud.gameObject;
		// Both the moves and time captions are named LimitName, so "show" lists two LimitName
		// lines whenever both hold text.
		hud.movesNameText = Wiring.Text(hudGo, "LimitName", "Moves");
		hud.timeNameText = Wiring.Text(hudGo, "LimitName", "Time");
		hud.movesLabel = Wiring.Text(hudGo, "LimitLeft", "");
		// The moves label's colour track goes from (1,1,1) to (1,0,0) over 0.5 s.
		hud.movesLabel.gameObject.AddComponent<Cyvotor_TweenRuntime>().tweens = new[] { Wiring.Track(Cyvotor_TweenType.ColorTween, Vector3.one, new Vector3(1, 0, 0), 0.5f) };
		hud.pauseButton = Wiring.Button(hudGo, "PauseButton", hud.paushButton_OnClick).gameObject.AddComponent<GUI_Materials>();
		hud.creatureLife = Wiring.Add<GUI_SliderImage>(hudGo, "CreatureLife");
		hud.scoreStar = Wiring.Many<Image>(hudGo, "ScoreStar", 3);
		// Each score star gets a tween runtime with no tracks.
		foreach (Image star in hud.scoreStar) star.gameObject.AddComponent<Cyvotor_TweenRuntime>();
		hud.scoreLabel = Wiring.Text(hudGo, "Score", "");
		hud.levelTargetItemUI = targetIcon;
		hud.targetItemUIGrid = Wiring.Child(hudGo, "Goals").transform;
		hud.limitGetTarget = Wiring.Add<GameGetTarget>(hudGo, "LimitTarget");
		Witch witch = Wiring.Add<Witch>(hudGo, "Witch");
		hud.witch = witch.gameObject;
		hud.creatureTarget = Wiring.Add<GameGetTarget>(hudGo, "Reaper");
		Wiring.Add<Reaper>(hud.creatureTarget.gameObject);

		UI_GameUIManager manager = Wiring.Add<UI_GameUIManager>(ui, "GameUIManager");
		// The banner text is "Rearrange". Its scale tween grows it from zero, and the finish
		// handler deactivates the banner again.
		manager.RearrangeItemUI = Wiring.Text(manager.gameObject, "RearrangeBanner", "Rearrange").gameObject;
		Cyvotor_ScaleTween banner = manager.RearrangeItemUI.AddComponent<Cyvotor_ScaleTween>();
		banner.fromVector = Vector3.zero;
		banner.AddOnFinished(() => banner.gameObject.SetActive(false));

		// The goal intro; the scene's animation event at the end of its tween calls Showed, which starts the game.
		UI_GamingUI_GameLevelTargetUI intro = Wiring.Add<UI_GamingUI_GameLevelTargetUI>(ui, "LevelIntro");
		intro.tweenPosition = intro.gameObject.AddComponent<Cyvotor_TweenRuntime>();
		// The intro slides from one screen height below to the origin in 1.5 s.
		intro.tweenPosition.tweens = new[] { Wiring.Track(Cyvotor_TweenType.PositionTween, new Vector3(0, -Screen.height, 0), Vector3.zero, 1.5f) };
		intro.limitText = Wiring.Text(intro.gameObject, "IntroLimit", "");
		intro.targetItemUI = targetIcon;
		bool played = false;
		Cyvotor_TweenRuntime introTween = intro.tweenPosition;
		// played latches once the tween is seen enabled, so Showed fires only after the tween has
		// run and stopped, not while it is still waiting to start. For frames disabled, enabled,
		// disabled the condition gives false, false, true.
		HostEvent.Add(intro.gameObject, () => (played |= introTween.enabled) && !introTween.enabled, intro.Showed);

		GameHUD scores = Wiring.Add<GameHUD>(ui, "ScoreHUD");
		scores.scoreLabel = Wiring.Child(scores.gameObject, "PopScore").AddComponent<Text>();
		scores.scoreLabel.gameObject.AddComponent<Cyvotor_ScaleTween>();
		FllowParticles particles = Wiring.Add<FllowParticles>(ui, "FllowParticles");
		particles.particleNote = Wiring.Child(particles.gameObject, "ParticleNote").transform;
		particles.particleNote.gameObject.AddComponent<TrailRenderer>();
		Effect_LineEffect lineEffect = Wiring.Add<Effect_LineEffect>(ui, "LineEffect");
		lineEffect.lineObject = Wiring.Add<Effect_LineObject>(lineEffect.gameObject, "LineObject");
		UI_ItemUI_ReplacedItemUI replaced = Wiring.Add<UI_ItemUI_ReplacedItemUI>(ui, "ReplacedItems");
		replaced.itemsRoot = Wiring.Add<Cyvotor_PositionTween>(replaced.gameObject, "ReplacedItemsRoot");
		replaced.itemNote = Wiring.Add<Cyvotor_PositionTween>(replaced.itemsRoot.gameObject, "ReplacedItemNote");
		// The replaced-item note hides itself when its position tween finishes.
		replaced.itemNote.hideOnFinish = true;
		replaced.itemNote.gameObject.AddComponent<Cyvotor_ScaleTween>();
		replaced.itemNote.gameObject.AddComponent<Image>();

		UI_GameBoosterManagerUI boosters = Wiring.Add<UI_GameBoosterManagerUI>(ui, "BoosterBar");
		boosters.selectUI = Wiring.Child(boosters.gameObject, "BoosterSelect");
		boosters.noButton = Wiring.Child(boosters.selectUI, "BoosterCancelButton").AddComponent<GUI_Button>();
		boosters.boosterUIGrid = Wiring.Child(boosters.gameObject, "BoosterSlots").transform;
		// The slot template lives under Prefabs. Its clones are named "BoosterSlot(Clone)", which
		// GameHost.Click also matches, in creation order.
		boosters.gameBoosterUI = Prefabs.Booster(prefabs, "BoosterSlot");

		UI_PauseUI pause = Wiring.Add<UI_PauseUI>(Pop<Popup>(ui, "PauseUI"));
		pause.levelLabel = Wiring.Text(pause.gameObject, "PauseLevel", "");
		Wiring.Button(pause.gameObject, "PausePlayButton", pause.playButton_OnClick);
		Wiring.Button(pause.gameObject, "PauseRestartButton", pause.restartButton_OnClick);
		Wiring.Button(pause.gameObject, "PauseHomeButton", pause.homeButton_OnClick);
		pause.musicButton = Wiring.Button(pause.gameObject, "PauseMusicButton", pause.musicButton_OnClick).gameObject.AddComponent<Image>();
		pause.soundButton = Wiring.Button(pause.gameObject, "PauseSoundButton", pause.soundButton_OnClick).gameObject.AddComponent<Image>();

		UI_WinUI win = Wiring.Add<UI_WinUI>(Pop<Popup>(ui, "WinUI"));
		win.levelLabel = Wiring.Text(win.gameObject, "WinLevel", "");
		win.scoreLabel = Wiring.Text(win.gameObject, "WinScore", "");
		win.stars = Wiring.Many<Image>(win.gameObject, "WinStar", 3);
		foreach (Image star in win.stars) star.gameObject.AddComponent<Cyvotor_ScaleTween>();
		Wiring.Button(win.gameObject, "WinCloseButton", win.closeButton_OnClick);
		Wiring.Button(win.gameObject, "WinRestartButton", win.restartButton_OnClick);
		Wiring.Button(win.gameObject, "WinNextButton", win.nextButton_OnClick);

		UI_LoseUI lose = Wiring.Add<UI_LoseUI>(Pop<Popup>(ui, "LoseUI"));
		lose.levelText = Wiring.Text(lose.gameObject, "LoseLevel", "");
		lose.scoreText = Wiring.Text(lose.gameObject, "LoseScore", "");
		lose.targetIcon = targetIcon;
		Wiring.Button(lose.gameObject, "LoseRetryButton", lose.retryButton_OnClick);

		UI_GameOverUI over = Wiring.Add<UI_GameOverUI>(Pop<Popup>(ui, "GameOverUI"));
		over.getCountText = Wiring.Text(over.gameObject, "ContinueOffer", "");
		over.videoButton = Wiring.Button(over.gameObject, "ContinueVideoButton", over.videoButton_OnClick).gameObject.AddComponent<GUI_Materials>();
		over.buyButton = Wiring.Button(over.gameObject, "ContinueBuyButton", over.buyButton_OnClick).gameObject.AddComponent<GUI_Materials>();
		Wiring.Button(over.gameObject, "ContinueCloseButton", over.closeButton_OnClick);

		GameGuideController guide = Wiring.Add<GameGuideController>(ui, "GameGuide");
		// The tutorial gets its own mask made by Mask: an Image plus a LatticeMatrixImage.
		guide.guideMask = Mask(guide.gameObject, "GuideMask");

		Store(ui);
		Alert(ui);
		Wiring.FillPending();
		// The board root is activated before the UI root, so the board's components get Awake
		// before any UI component does.
		events.SetActive(true);
		board.SetActive(true);
		ui.SetActive(true);
	}

	// The loading overlay (UI_LoadingUI) and the scene music (Cyvotor_SceneAudioPlay) of Home, Level and Game.
	static void Common(GameObject root)
	{
		// GameHost.Busy counts the host as busy while any active UI_LoadingUI is found. The
		// overlay's alpha track runs 0 to 1 over 0.5 s.
		UI_LoadingUI loading = Wiring.Add<UI_LoadingUI>(root, "LoadingUI");
		loading.tween = loading.gameObject.AddComponent<Cyvotor_TweenRuntime>();
		loading.tween.tweens = new[] { Wiring.Track(Cyvotor_TweenType.AlphaTween, Vector3.zero, Vector3.one, 0.5f) };
		Wiring.Add<Cyvotor_SceneAudioPlay>(root, "SceneAudio");
	}

	static void SpinWheel(GameObject root)
	{
		UI_SpinWheelUI wheel = Wiring.Add<UI_SpinWheelUI>(Pop<Popup>(root, "SpinWheelUI"));
		GameObject go = wheel.gameObject;
		// The wheel component of the settings prefab only supplies the price and bonus data, which
		// are copied onto the scene's own wheel.
		UI_SpinWheelUI data = Load<UI_SpinWheelUI>("Settings/SpinWheel");
		wheel.spinPrice = data.spinPrice;
		wheel.bonusData = data.bonusData;
		// The free, video and buy buttons all call the same spinButton_OnClick.
		wheel.spinButton_SpinUI = Wiring.Button(go, "SpinFreeButton", wheel.spinButton_OnClick).gameObject;
		wheel.spinButton_VideoUI = Wiring.Button(go, "SpinVideoButton", wheel.spinButton_OnClick).gameObject;
		wheel.spinButton_BuySpinUI = Wiring.Button(go, "SpinBuyButton", wheel.spinButton_OnClick).gameObject;
		wheel.spinPriceText = Wiring.Text(go, "SpinPrice", "");
		wheel.countText = Wiring.Text(go, "SpinsLeft", "");
		wheel.wheel = Wiring.Child(go, "Wheel").transform;
		// Eight slot components under Wheel, named WheelSlot1 to WheelSlot8.
		for (int i = 0; i < 8; i++) Wiring.Add<UI_SpinWheelUI_ItemUI>(wheel.wheel.gameObject, "WheelSlot" + (i + 1));
		GameObject bonus = Wiring.Child(go, "SpinBonus");
		bonus.AddComponent<Cyvotor_TweenRuntime>();
		wheel.bonusUI = bonus.transform;
		wheel.bonusText = Wiring.Text(bonus, "SpinBonusCount", "");
		// The bonus OK button only deactivates the bonus panel and calls no game method.
		Wiring.Button(bonus, "SpinBonusOkButton", () => bonus.SetActive(false));
		Wiring.Button(go, "SpinCloseButton", wheel.Hide);
	}

	// The settings pop-up; each slider is a two-state switch, pressed by the button on it.
	static void Setting(GameObject root)
	{
		UI_GameSettingUI_Main setting = Wiring.Add<UI_GameSettingUI_Main>(Pop<Popup>(root, "SettingUI"));
		setting.musicButton = Switch(setting.gameObject, "MusicSlider");
		setting.soundButton = Switch(setting.gameObject, "SoundSlider");
		Wiring.Button(setting.gameObject, "SettingCloseButton", setting.Hide);
	}

	static Slider Switch(GameObject parent, string name)
	{
		Slider slider = Wiring.Child(parent, name).AddComponent<Slider>();
		// The click flips the value: 1 becomes 0, and any other value becomes 1, so 0.5 goes to 1.
		slider.gameObject.AddComponent<Button>().onClick.AddListener(() => slider.value = slider.value == 1f ? 0f : 1f);
		return slider;
	}

	static void Rank(GameObject root, GameLevelManager levels)
	{
		GameObject go = Wiring.Child(root, "RankUI");
		// The panel's position track goes from zero to zero, so it lasts 0.5 s without moving.
		go.AddComponent<Cyvotor_TweenRuntime>().tweens = new[] { Wiring.Track(Cyvotor_TweenType.PositionTween, Vector3.zero, Vector3.zero, 0.5f) };
		UI_RankUI rank = Wiring.Add<UI_RankUI>(go);
		rank.levelManager = levels;
		rank.button = Wiring.Child(go, "RankButton").AddComponent<GUI_Button>();
		rank.ui = Wiring.Child(go, "RankPanel");
		rank.youStar = Wiring.Text(rank.ui, "RankYourStars", "");
		rank.root = Wiring.Child(rank.ui, "RankRows").transform;
		// A single row component under RankRows.
		rank.item = Wiring.Add<UI_RankUI_Item>(rank.root.gameObject, "RankRow");
	}

	// The store pages (rows from the goods settings), the purchase result pop-up.
	static void Store(GameObject root)
	{
		UI_StoreManagerUI store = Wiring.Add<UI_StoreManagerUI>(root, "StoreUI");
		store.coinStore = StorePage<UI_StoreCoinsUI>(store.gameObject, "Coin", "Settings/GoodsCoins");
		store.boosterStore = StorePage<UI_StoreBoosterUI>(store.gameObject, "Booster", "Settings/GoodsBoosters");
		UI_StoreLivesUI lives = StorePage<UI_StoreLivesUI>(store.gameObject, "Lives", "Settings/GoodsLives");
		store.livesStore = lives;
		// Buying fills lives up to PlayerDataManager.maxLives, and the free offer gives one. The
		// same maximum sets the number of life icons below.
		lives.buyLivesBonus = new BonusData { type = BonusType.Lives, count = PlayerDataManager.maxLives };
		lives.freeLivesBonus = new BonusData { type = BonusType.Lives, count = 1 };
		lives.buyPrectText = Wiring.Text(lives.gameObject, "FullLivesPrice", "");
		lives.livesTimeText = Wiring.Text(lives.gameObject, "LivesStoreTimer", "");
		lives.livesIcons = Wiring.Many<Image>(lives.gameObject, "LivesIcon", PlayerDataManager.maxLives);
		Wiring.Button(lives.gameObject, "BuyFullLivesButton", lives.buyLiveButton_OnClick);
		Wiring.Button(lives.gameObject, "WatchVideoLivesButton", lives.watchVideoButton_OnClick);
		// The video-lives counter is of the Energy show type, with its count and reward texts.
		UI_ShowGetGemInfo info = Wiring.Add<UI_ShowGetGemInfo>(lives.gameObject, "VideoLives");
		info.showType = UI_ShowGetGemInfo.ShowType.Energy;
		info.countText = Wiring.Text(info.gameObject, "VideoLivesLeft", "");
		info.getCountText = Wiring.Text(info.gameObject, "VideoLivesReward", "");

		UI_StoreUI_SuccessfulPurchaseUI result = Wiring.Add<UI_StoreUI_SuccessfulPurchaseUI>(root, "PurchaseResultUI");
		result.goodsTween = Wiring.Add<Cyvotor_ScaleTween>(result.gameObject, "PurchaseGoods");
		result.getCount = Wiring.Text(result.gameObject, "PurchaseCount", "");
		result.successfulUI = Wiring.Text(result.gameObject, "PurchaseSucceeded", "Purchase successful").gameObject;
		result.failedUI = Wiring.Text(result.gameObject, "PurchaseFailed", "Purchase failed").gameObject;
	}

	// A store page with one row (UI_StoreGoodsUI + pay GUI_Button "<Prefix>Buy<n>") per goods entry.
	static T StorePage<T>(GameObject parent, string prefix, string goodsPath) where T : UI_StoreUI
	{
		// Rows are named from the prefix and a 1-based index. For prefix "Coin" the first row is
		// CoinRow1 with CoinGoods1, CoinCount1, CoinPrice1 and pay button CoinBuy1.
		T page = Wiring.Add<T>(Pop<Popup>(parent, prefix + "Store"));
		page.goods = Load<GoodsListSetting>(goodsPath);
		// The row count comes from the loaded goods setting, so a page whose setting has zero
		// goods gets no rows.
		page.goodsItems = new UI_StoreGoodsUI[page.goods.goodsCount];
		for (int i = 0; i < page.goodsItems.Length; i++)
		{
			UI_StoreGoodsUI row = Wiring.Add<UI_StoreGoodsUI>(page.gameObject, prefix + "Row" + (i + 1));
			row.goodsNameText = Wiring.Text(row.gameObject, prefix + "Goods" + (i + 1), "");
			row.getCountLabel = Wiring.Text(row.gameObject, prefix + "Count" + (i + 1), "");
			row.payCountLabel = Wiring.Text(row.gameObject, prefix + "Price" + (i + 1), "");
			row.payButton = Wiring.Child(row.gameObject, prefix + "Buy" + (i + 1)).AddComponent<GUI_Button>();
			page.goodsItems[i] = row;
		}
		// The close button is named from the prefix plus "StoreClose", for example CoinStoreClose.
		Wiring.Button(page.gameObject, prefix + "StoreClose", page.Hide);
		return page;
	}

	static void Alert(GameObject root)
	{
		UI_AlertUI alert = Wiring.Add<UI_AlertUI>(Pop<Popup>(root, "AlertUI"));
		alert.infoText = Wiring.Text(alert.gameObject, "AlertInfo", "");
		alert.promptText = Wiring.Text(alert.gameObject, "AlertPrompt", "");
		// Only two alert types get data: quitting a level and running short of gems.
		alert.alertDatas = new[] {
			AlertData(UI_AlertUI.AlertType.QuitGame, "Quit this level?", "You will lose a life.", "Quit"),
			AlertData(UI_AlertUI.AlertType.NoCoin, "Not enough gems", "Get more in the store?", "Store") };
		// The OK and cancel buttons also carry the Text the alert writes its button captions into.
		alert.doText = Wiring.Button(alert.gameObject, "AlertOkButton", alert.DoEvent).gameObject.AddComponent<Text>();
		alert.cancelText = Wiring.Button(alert.gameObject, "AlertCancelButton", alert.CancelButton).gameObject.AddComponent<Text>();
	}

	static UI_AlertUI.AlertData AlertData(UI_AlertUI.AlertType type, string info, string prompt, string ok)
	{
		// Every alert string goes through Wiring.Language, and the cancel caption is "Cancel" for
		// each type.
		return new UI_AlertUI.AlertData { type = type, infoString = Wiring.Language(info), promptString = Wiring.Language(prompt),
			doString = Wiring.Language(ok), cancelString = Wiring.Language("Cancel") };
	}

	static GUI_TextBox TextBox(GameObject parent, string name, string valueName, string iconValueName)
	{
		GUI_TextBox box = Wiring.Add<GUI_TextBox>(parent, name);
		box.valueText = Wiring.Text(box.gameObject, valueName, "");
		// A null iconValueName leaves iconValueText unset.
		if (iconValueName != null) box.iconValueText = Wiring.Text(box.gameObject, iconValueName, "");
		return box;
	}

	static GameObject Pop<T>(GameObject parent, string name) where T : Popup
	{
		// Makes the child and adds the Popup type T, then returns the object so the caller adds
		// its UI component beside it.
		GameObject go = Wiring.Child(parent, name);
		go.AddComponent<T>();
		return go;
	}

	static LatticeMatrixImage Mask(GameObject parent, string name)
	{
		GameObject go = Wiring.Child(parent, name);
		go.AddComponent<Image>();
		return Wiring.Add<LatticeMatrixImage>(go);
	}

	static T Load<T>(string path) where T : Component
	{
		// Loads from the folder GameHost.Start sets as Resources.root. A missing path gives null
		// and then a NullReferenceException at GetComponent. A prefab without T returns null.
		return ((GameObject)Resources.Load(path, typeof(GameObject))).GetComponent<T>();
	}
}
