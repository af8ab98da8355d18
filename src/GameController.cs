/*
 * Runs a grid-based tile-matching level in Unity. Update drives an outer GameStatus state machine:
 * it builds the ground, loads the items, runs play, then plays the level-complete and bonus steps.
 * While the status is InGaming, a nested GamingStatus machine moves through matching, popping,
 * dropping, special triggers, the check for an available move, and player input. Each lattice in
 * latticeMatrix holds a depth-ordered stack of layers backed by GameItems. Board changes queue
 * movement waypoints that SetAllItemPosition starts and MoveAllItem waits out before resuming the
 * stored status. Long phases run as coroutines guarded by isDo flags. Score, move, load and death
 * changes go out through delegate events that Awake wires to GameData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvotor_Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene-level controller for one level. Awake stores the instance in the static m_inter so other
/// scripts reach it through inter, and several static accessors read through that instance.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Written by Awake, so the most recent GameController to wake is the one that inter returns.
    /// </summary>
    private static GameController m_inter;
    /// <summary>
    /// Level picked before the scene starts, through SetGameLevel. When it is non-null, Awake
    /// copies it over whatever gameLevel was assigned in the inspector.
    /// </summary>
    private static GameLevel m_gameLevel = null;
    /// <summary>
    /// Offset that Awake computes from the board size and hands to GameItemPanel.SetPosition, so
    /// the board is centred for every level size.
    /// </summary>
    public static Vector3 UIRootPosition = Vector3.zero;

    /// <summary>
    /// Outer state read by Update each frame. It starts at LoadingGround, so the first frame builds
    /// the ground and the second frame loads the items and parks in Wait. Wait does nothing until
    /// the status is moved on to StartGame through SetGameStatus.
    /// </summary>
    [Header("Status")]
    public GameStatus gameStatus = GameStatus.LoadingGround;
    /// <summary>
    /// Inner state, dispatched by Gaming only while gameStatus is InGaming. ClearSurplusStep also
    /// reads and writes it during the bonus phase.
    /// </summary>
    public GamingStatus gamingStatus = GamingStatus.PlayerInput;
    /// <summary>
    /// Status to resume once every queued item movement finishes. SetAllItemPosition writes it and
    /// MoveAllItem applies it.
    /// </summary>
    private GamingStatus movedGameStatus = GamingStatus.PlayerInput;
    /// <summary>
    /// Matches found by the last ComputingMatch pass, consumed in order by DoPopMatchLattice. Every
    /// lattice in them has isInPopCompose set until ClearMatchList or LatticePop resets it.
    /// </summary>
    private List<MatchLatticeList> popLatticeLists = new List<MatchLatticeList>();
    /// <summary>
    /// Number of consecutive ComputingMatch passes that found at least one match. It is reset to 0
    /// by an empty pass and adds (comboCount - 1) * 10 to each match score.
    /// </summary>
    private int comboCount = 0;
    /// <summary>
    /// Live board of lattices. Each lattice holds its item layers ordered bottom to top by depth,
    /// and all gameplay reads and writes go through it.
    /// </summary>
    private LatticeMatrix latticeMatrix = new LatticeMatrix();
    /// <summary>
    /// Parallel matrix of the same size whose only layer per cell is the ground tile. Hidden-area
    /// reveals and side drawing use it without touching the item layers.
    /// </summary>
    private LatticeMatrix allGroundMatrix = new LatticeMatrix();
    /// <summary>
    /// One container object per item depth under itemRoot. The list is kept sorted by ascending
    /// depth, with sibling order matching, so higher depths draw over lower ones.
    /// </summary>
    private List<GameDepthLayers> depthLayers = new List<GameDepthLayers>();
    /// <summary>
    /// Ordered path of lattices dragged in Line mode or after pressing a line prop.
    /// AddLatticeToLineList keeps consecutive entries adjacent.
    /// </summary>
    private List<Lattice> lineLattices = new List<Lattice>();
    public OnGameStatusChange onGameStatusChange;
    public OnGamingStatusChange onGamingStatusChange;
    public OnItemLoad onItemLoad;
    public OnItemDie onItemDie;
    public OnGameScoreChange onGameScoreChange;
    public OnGameMovesChange onGameMovesChange;
    public OnShowGameScoreHUD onShowGameScoreHUD;
    public OnMouseDownLattice onMouseDownLattice;
    public OnMouseLattice onMouseLattice;
    public OnMouseUpLattice onMouseUpLattice;
    public OnMouseClickLattice onMouseClickLattice;
    public OnReplacedItems onReplacedItems;
    /// <summary>
    /// Set by onGameMovesChangeEvent whenever the move count changes. RoundOver then runs
    /// DoNewRound's round-start steps before input resumes, and DoNewRound clears it once a pass
    /// finds nothing left to do.
    /// </summary>
    private bool m_isNewRound = false;
    private static GameData m_gameData;

    [Header("Items")]
    public GameGround gameGround;
    public LatticeMatrixImage groundShadow;
    public GameItem gameItem;

    [Header("Item Roots")]
    public GameObject itemRoot;
    public GameObject groundRoot;
    public Transform itemMask;

    [Header("Game Cameras")]
    public Camera itemCamera;

    [Header("Setting Datas")]
    public GameLevel gameLevel;
    public GameLevelManager gameLevelManager;
    public ItemManager itemManager;
    public MatchPopSetting matchSetting = null;
    public LinePopSetting linePopSetting = null;
    public ItemSwapSetting itemSwitchSetting = null;
    public GameSetting gameSetting = null;

    /// <summary>
    /// Hint produced by WhetherCanGaming: lattices that form an available move. A null or empty
    /// value sends play to RearrangeItem, and PlayerInput prompts these lattices after idle time.
    /// </summary>
    private MatchLatticeList whetherPopLattice = null;
    /// <summary>
    /// Lattice pressed first in a swap gesture. Together with curTouchLattice, both being non-null
    /// tells ComputingMatch a player swap is pending, so an empty result swaps back and a match
    /// costs one move.
    /// </summary>
    private Lattice curselectLattice = null;
    /// <summary>
    /// Neighbour the pointer is over while dragging; on a successful swap, the lattice swapped
    /// into.
    /// </summary>
    private Lattice curTouchLattice = null;
    /// <summary>
    /// Lattice under the last mouse press. It is cleared when, while isTouching, the pointer moves
    /// onto another lattice, so onMouseClickLattice on release only gets a lattice that the drag
    /// never left.
    /// </summary>
    private Lattice onClickLattice = null;
    /// <summary>
    /// Item of the most recent Standard layer popped. It is the fallback colour for boosters and
    /// for magic items popped in the bonus phase.
    /// </summary>
    private Item m_lastPopItem = null;
    /// <summary>
    /// Active tutorial step. While set, GetTouchLattice ignores lattices outside it and the idle
    /// prompt highlights its coordinates instead of the hint.
    /// </summary>
    private GameGuide.GuideData currentGameGuide = null;
    /// <summary>
    /// Grid pitch in itemRoot local units: lattice (x, y) sits at (x * 128, y * 128).
    /// </summary>
    private float itemSize = 128;
    /// <summary>
    /// Time.time of the last whole-second tick counted by UpdateGameTime.
    /// </summary>
    private float gameTimeNote = 0;
    /// <summary>
    /// Per-step "already done this round" flags for DoNewRound; indexes 0, 2, 3, 4 and 5 are used.
    /// When a step hands off to another phase and play returns to RoundOver, the next pass skips
    /// finished steps. A pass that does nothing replaces the array with a fresh one.
    /// </summary>
    private bool[] doRoundBool = new bool[10];
    /// <summary>
    /// Timer starts on the first mouse press seen during PlayerInput, so time before the player's
    /// first touch is not counted.
    /// </summary>
    private bool startTheTimer = false;
    /// <summary>
    /// Guard so RoundOver, called every frame in RoundOver status, starts only one DoNewRound at a
    /// time.
    /// </summary>
    public bool doNewRound = false;
    /// <summary>
    /// Each isDo flag below marks its coroutine as running. The phase method, called every frame
    /// while its status holds, uses the flag so it starts the coroutine once.
    /// </summary>
    private bool isDoShowHideLattice;
    private bool isDoComputingItemSwap;
    private bool isDoPopMatchLattice;
    private bool isDoPopLineLattice;
    private bool isDoSpecialTrigger;
    private bool doRearrangeItem;
    /// <summary>
    /// True while a press that began on a valid lattice is being held; it gates drag handling in
    /// both input modes.
    /// </summary>
    private bool isTouching = false;
    /// <summary>
    /// Time the idle-hint clock was last reset; PlayerInput shows the hint 4 seconds after this.
    /// </summary>
    private float gamingTime;
    /// <summary>
    /// Whether hint lattices currently show the Prompt status, so ClearPromptLattice knows whether
    /// to cancel it.
    /// </summary>
    private bool isPromptedLattice = false;
    /// <summary>
    /// Set when the player presses the lattice that is already selected. On release the selection
    /// is cancelled, unless a swap happened in between and reset this flag.
    /// </summary>
    private bool clearSelectLattice = false;
    private bool isDoGameBooster;
    private bool isDoLevelCompose;
    private bool isDoClearSurplusStep;

    private List<GameItem> hightCountGameItems = new List<GameItem>();
    /// <summary>
    /// Layers marked isFollowLine that are lifted from path lattices and drawn at the path end
    /// while dragging. Each remembers its start lattice so a cancelled path can put it back.
    /// </summary>
    private List<FllowLineItemInfo> fllowLineItemUI = new List<FllowLineItemInfo>();

    public static GameController inter
    {
        get { return m_inter; }
    }

    public static GameLevel getAssetGameLevel
    {
        get { return m_gameLevel; }
    }
    /// <summary>
    /// Null until a controller has woken, so callers outside the scene get null rather than an
    /// exception.
    /// </summary>
    public static GameLevel getGameLevel
    {
        get
        {
            if (inter == null)
            {
                return null;
            }

            return inter.gameLevel;
        }
    }

    /// <summary>
    /// Read by other code to know whether round-start processing is still pending.
    /// </summary>
    public bool isNewRound { get { return m_isNewRound; } }
    /// <summary>
    /// Subscribed by SetGamingStatus itself. Entering PlayerInput drops the previous selection and
    /// touch state so a new turn starts clean.
    /// </summary>
    public void onGamingStatusChangeEvent(GamingStatus changeStatus)
    {
        switch (changeStatus)
        {
            case GamingStatus.PlayerInput:
                curselectLattice = null;
                curTouchLattice = null;
                isTouching = false;
                break;
        }
    }
    /// <summary>
    /// Any non-zero change counts, including gained moves from item events, so the next RoundOver
    /// runs the round-start steps.
    /// </summary>
    public void onGameMovesChangeEvent(int changeStep)
    {
        if (changeStep != 0)
        {
            m_isNewRound = true;
        }
    }
    /// <summary>
    /// Own handler for the score HUD event, added in Awake; its body is empty.
    /// </summary>
    public void onShowGameScoreHUDEvent(int score, Vector3 showPosition)
    {

    }
    /// <summary>
    /// Added to onItemDie in Awake. It runs the dying item's configured events, picking the list by
    /// what caused the death; deaths of type Creature run none.
    /// </summary>
    public void onItemDeath(GameItem dieItem)
    {
        switch (dieItem.itemDeathType)
        {
            case DoItemDeathType.Player:
                // Each event runs as its own coroutine and is not awaited, so several events of
                // one item can overlap in time.
                for (int i = 0; i < dieItem.playerDeathEventCount; i++)
                {
                    StartCoroutine(DoItemEvent(dieItem.playerDeathEvents[i], dieItem));
                }
                break;
            case DoItemDeathType.ItemSelf:
                for (int i = 0; i < dieItem.selfDeathEventCount; i++)
                {
                    StartCoroutine(DoItemEvent(dieItem.selfDeathEvents[i], dieItem));
                }
                break;
            case DoItemDeathType.Creature:

                break;
        }
    }

    public static GameData gameData
    {
        get { return m_gameData; }
    }
    public GameStatus getGameStatus
    {
        get { return this.gameStatus; }
    }

    public GamingStatus getGamingStatus
    {
        get { return this.gamingStatus; }
    }

    public int getComboCount
    {
        get { return comboCount; }
    }

    public LatticeMatrix getLatticeMatrix
    {
        get { return latticeMatrix; }
    }

    public List<Lattice> getLineLattices { get { return lineLattices; } }
    public Item lastPopItem { get { return m_lastPopItem; } }

    /// <summary>
    /// Takes effect only if called before this controller's Awake, which is where m_gameLevel is
    /// copied into gameLevel.
    /// </summary>
    public static void SetGameLevel(GameLevel setGameLevel)
    {
        m_gameLevel = setGameLevel;
    }

    /// <summary>
    /// Order matters: the level is resolved first, GameData is built from that level, and only then
    /// are handlers attached. Any event raised earlier would have no GameData listener.
    /// </summary>
    void Awake()
    {
        m_inter = this;
        if (m_gameLevel != null)
        {
            gameLevel = m_gameLevel;
        }
        if (gameLevelManager == null)
        {
            // The component is read from the loaded prefab asset, not from an instantiated copy.
            GameObject gameLevelManagerPrefab = Resources.Load("GameLevelManager", typeof(GameObject)) as GameObject;
            gameLevelManager = gameLevelManagerPrefab.GetComponent<GameLevelManager>();
        }
        if (gameLevel == null)
        {
            GameObject gameLevelManagerPrefab = Resources.Load("GameLevelManager", typeof(GameObject)) as GameObject;
            gameLevel = gameLevelManagerPrefab.GetComponent<GameLevelManager>().GetGroup(0).GetLevel(0);
        }
        if (itemManager == null)
        {
            GameObject itemManagerPrefab = Resources.Load("ItemManger", typeof(GameObject)) as GameObject;
            itemManager = itemManagerPrefab.GetComponent<ItemManager>();
        }
        // Multicast delegates call handlers in the order they were added, so GameData's OnItemDie
        // runs before this controller's onItemDeath for every death.
        m_gameData = new GameData(gameLevel);
        this.onItemLoad += gameData.OnItemLoad;
        this.onItemDie += gameData.OnItemDie;
        this.onItemDie += this.onItemDeath;
        this.onGameScoreChange += gameData.OnGameScoreChange;
        this.onGameMovesChange += gameData.OnGameMovesChange;
        this.onGameMovesChange += this.onGameMovesChangeEvent;
        this.onShowGameScoreHUD += this.onShowGameScoreHUDEvent;

        // Centres the board. The x term is half the grid span: with xCount 9 it is 9*64 - 64 =
        // 512, half of 8*128. For a 9x9 board the y term is 576 - 140 + 9*25 = 661, so
        // UIRootPosition is (-512, -661, 0). Larger boards get more bottom space through maxCount.
        float sceneBottomSpace = 25;
        float maxCount = Mathf.Max(gameLevel.xCount, gameLevel.yCount);
        GameController.UIRootPosition = -new Vector3((gameLevel.xCount * 64) - 64, (gameLevel.yCount * 64) - 140 + maxCount * sceneBottomSpace, 0);

        GameItemPanel.SetPosition(UIRootPosition);
    }
    /// <summary>
    /// The change event fires only when the status really changes, so setting the same status again
    /// is silent.
    /// </summary>
    public void SetGameStatus(GameStatus setStatus)
    {
        GameStatus oldGameStatus = this.gameStatus;
        this.gameStatus = setStatus;
        if (oldGameStatus != setStatus && this.onGameStatusChange != null)
        {
            this.onGameStatusChange(setStatus);
        }
    }

    /// <summary>
    /// External subscribers are notified first, then onGamingStatusChangeEvent resets input state;
    /// both happen only on an actual change.
    /// </summary>
    public void SetGamingStatus(GamingStatus setStatus)
    {
        GamingStatus oldGamingStatus = this.gamingStatus;
        this.gamingStatus = setStatus;
        if (oldGamingStatus != setStatus)
        {
            if (this.onGamingStatusChange != null)
            {
                this.onGamingStatusChange(setStatus);
            }
            this.onGamingStatusChangeEvent(setStatus);
        }
    }

    /// <summary>
    /// Stores the guide step that restricts touches and prompts; passing null lifts the
    /// restriction.
    /// </summary>
    public void ExcludeGameGuideLattice(GameGuide.GuideData guideData)
    {
        this.currentGameGuide = guideData;
    }

    /// <summary>
    /// LoadingGround and LoadingItem each take exactly one frame. OnLatticeInput runs every frame
    /// whatever the status, so the mouse delegates fire during loading and end screens too.
    /// </summary>
    void Update()
    {
        switch (this.gameStatus)
        {
            case GameStatus.Wait:
                break;
            case GameStatus.LoadingGround:
                LoadingGround();
                this.SetGameStatus(GameStatus.LoadingItem);
                break;
            case GameStatus.LoadingItem:
                LoadingItem();
                this.SetGameStatus(GameStatus.Wait);
                break;
            case GameStatus.StartGame:
                // Match levels start by animating into ComputingMatch, which clears any matches
                // present at load. Line levels go straight to DropItem to fill the board.
                switch (this.gameLevel.levelType)
                {
                    case GameLevelType.Match:
                        SetAllItemPosition(GamingStatus.ComputingMatch);
                        SetGameStatus(GameStatus.InGaming);
                        break;
                    case GameLevelType.Line:
                        SetAllItemPosition(GamingStatus.DropItem);
                        SetGameStatus(GameStatus.InGaming);
                        break;
                }

                break;
            case GameStatus.InGaming:
                Gaming();
                break;
            case GameStatus.LevelCompose:
                LevelCompose();
                break;
            case GameStatus.ClearSurplusStep:
                ClearSurplusStep();
                break;
            case GameStatus.LevelPass:
                break;
            case GameStatus.LevelPassClearing:
                break;
            case GameStatus.LevelLose:
                break;
            case GameStatus.GameOver:
                break;
        }
        OnLatticeInput();
    }

    /// <summary>
    /// Inner dispatcher called once per frame while InGaming. Phases that start coroutines just
    /// return and let the coroutine set the next status.
    /// </summary>
    private void Gaming()
    {
        switch (this.gamingStatus)
        {
            case GamingStatus.ShowHideLattice:
                ShowHideLattice();
                break;
            case GamingStatus.ComputingMatch:
                // ComputingMatch fills popLatticeLists synchronously. The branch below decides
                // what follows from whether it found anything and whether a player swap caused
                // this pass.
                ComputingMatch();
                if (popLatticeLists.Count <= 0)
                {
                    comboCount = 0;
                    // A swap that made no match is reversed. Passing the lattices in the opposite
                    // order queues the return movement, and the state goes to RoundOver without
                    // charging a move.
                    if (curselectLattice != null && curTouchLattice != null)
                    {
                        this.SwapLattice(curTouchLattice, curselectLattice);
                        this.SetAllItemPosition(GamingStatus.RoundOver);
                    }
                    else
                    {
                        this.SetGamingStatus(GamingStatus.WhetherCanGaming);
                    }
                }
                else
                {
                    // A non-empty pass raises the combo. Only a pass caused by a player swap costs
                    // one move; cascades after drops keep curselectLattice null and are free.
                    comboCount++;
                    this.SetGamingStatus(GamingStatus.PopMatch);
                    if (curselectLattice != null && curTouchLattice != null)
                    {
                        this.onGameMovesChange(-1);
                    }
                }
                break;
            case GamingStatus.ComputingItemSwap:
                ComputingItemSwap();
                break;
            case GamingStatus.PopMatch:
                PopMatchLattice();
                break;
            case GamingStatus.PopLineLattice:
                PopLineLattice();
                break;
            case GamingStatus.DropItem:
                DropItem();
                break;
            case GamingStatus.SpecialTrigger:
                SpecialTrigger();
                break;
            case GamingStatus.WhetherCanGaming:
                WhetherCanGaming();
                break;
            case GamingStatus.RearrangeItem:
                RearrangeItem();
                // RearrangeItem starts the shuffle only once per shuffle. DoRearrangeItem later
                // moves play on through SetAllItemPosition(DropItem).
                SetGamingStatus(GamingStatus.ComputingMatch);
                break;
            case GamingStatus.Replaceditem:
                break;
            case GamingStatus.MoveAllItem:
                MoveAllItem();
                break;
            case GamingStatus.RoundOver:
                // Round-over handling waits until every item that started dying has been removed
                // from curDeathingItems.
                if (gameData.curDeathingItems.Count <= 0)
                {
                    RoundOver();
                }
                break;
            case GamingStatus.PlayerInput:
                PlayerInput();
                break;
            case GamingStatus.ChooseUseProps:
                ChooseUseProps();
                break;
        }
        // Runs every InGaming frame, whatever the inner status.
        UpdateGameTime();
    }

    /// <summary>
    /// Counts whole seconds into gameData.gameTime after the first press in PlayerInput.
    /// gameTimeNote starts at 0, so the first tick comes on the first frame after starting, since
    /// Time.time is by then past 1. After that a tick is counted once at least one second has
    /// passed since the last one, measured from the frame that counted it.
    /// </summary>
    private void UpdateGameTime()
    {
        if (!startTheTimer)
        {
            if (this.gamingStatus == GamingStatus.PlayerInput && Input.GetMouseButtonDown(0))
            {
                startTheTimer = true;
            }
        }
        if (startTheTimer)
        {
            if (Time.time - gameTimeNote >= 1)
            {
                gameData.gameTime++;
                gameTimeNote = Time.time;
            }
        }
    }

    /// <summary>
    /// RoundOver is called every frame in RoundOver status. If round-start work is pending it
    /// starts DoNewRound once; otherwise it either asks GameData whether the level is lost and
    /// returns to input, or starts the level-complete sequence.
    /// </summary>
    private void RoundOver()
    {
        if (m_isNewRound)
        {
            if (!this.doNewRound)
            {
                this.doNewRound = true;
                this.StartCoroutine(DoNewRound());
            }
        }
        else if (!gameData.IsGameLevelComplete)
        {
            // Round data is updated only after round-start steps are finished, so the loss check
            // sees the board after round events ran.
            gameData.UpdateRoundData();
            if (gameData.IsGameOver)
            {
                this.SetGameStatus(GameStatus.LevelLose);
            }
            else
            {
                this.SetGamingStatus(GamingStatus.PlayerInput);
            }

        }
        else
        {
            SetGameStatus(GameStatus.LevelCompose);
        }
    }
    /// <summary>
    /// Round-start steps run in a fixed order: reveal hidden areas (flag 0), count down out-to-pop
    /// items (2), round events (3), round moves (4), auto pops (5). A step that hands off to
    /// another phase sets run false so later steps wait. Its flag keeps it from repeating when play
    /// returns here. Only a pass in which nothing ran clears m_isNewRound and the flags.
    /// </summary>
    private IEnumerator DoNewRound()
    {
        bool run = true;
        // Reveal the first hidden map that is completed but not yet unlocked; DoShowHideLattice
        // handles every such map and then drops items.
        if (gameLevel.haveHideMap && run && !doRoundBool[0])
        {
            for (int i = 0; i < gameData.hideMapCount; i++)
            {
                GameData.GamingLevelHideMap hideMap = gameData.GetHideMap(i);
                if (hideMap.isCompleted && !hideMap.isUnlock)
                {
                    this.SetGamingStatus(GamingStatus.ShowHideLattice);
                    run = false;
                    this.doRoundBool[0] = true;
                    break;
                }
            }
        }

        // Each out-to-pop item on the board loses one from its counter per round, except items
        // loaded this round. After 0.3 s, items whose counter reached 0 are popped as self-caused
        // deaths.
        if (gameData.outToPopItems.Count > 0 && run && !doRoundBool[2])
        {
            bool haveDeathItem = false;
            for (int i = 0; i < gameData.outToPopItems.Count; i++)
            {
                GameItem thisGameItem = gameData.outToPopItems[i];
                if (!Lattice.IsNull(thisGameItem.inLattice))
                {
                    if (!gameData.IsNewLoadItem(thisGameItem))
                    {
                        thisGameItem.SetOutValue(thisGameItem.outPopValue - 1);
                    }
                }
            }
            yield return new WaitForSeconds(0.3f);
            for (int i = 0; i < gameData.outToPopItems.Count; i++)
            {
                GameItem thisGameItem = gameData.outToPopItems[i];
                if (thisGameItem.outPopValue <= 0)
                {
                    gameData.RemoveOutToPopItems(thisGameItem);
                    // The index steps back after the removal so the element that moves into slot i
                    // is still checked.
                    yield return StartCoroutine(LatticePop(thisGameItem.inLattice, false, null, ItemPopType.StandardPop, DoItemDeathType.ItemSelf));
                    haveDeathItem = true;
                    i--;
                }
            }
            if (haveDeathItem)
            {
                SetGamingStatus(GamingStatus.DropItem);
                run = false;
            }
            doRoundBool[2] = true;
        }
        // Round events of every item not loaded this round run one after another. This step always
        // hands off to ComputingMatch afterwards, even if no event changed the board.
        if (gameData.haveRoundEventItems.Count > 0 && run && !doRoundBool[3])
        {
            for (int i = 0; i < gameData.haveRoundEventItems.Count; i++)
            {
                GameItem thisGameItem = gameData.haveRoundEventItems[i];
                if (thisGameItem.roundEventCount > 0)
                {
                    if (!gameData.IsNewLoadItem(thisGameItem))
                    {
                        for (int eventID = 0; eventID < thisGameItem.roundEventCount; eventID++)
                        {
                            ItemEvent thisEvent = thisGameItem.roundEvents[eventID];
                            yield return StartCoroutine(DoItemEvent(thisEvent, thisGameItem));
                        }
                    }
                }
            }
            SetGamingStatus(GamingStatus.ComputingMatch);
            run = false;
            doRoundBool[3] = true;
        }
        // Items flagged isRoundMove move once per round, either swapping with or moving into a
        // random neighbour. Only when something moved does the step hand off to DropItem and get
        // marked done.
        if (gameData.roundMoveItems.Count > 0 && run && !doRoundBool[4])
        {
            for (int i = 0; i < gameData.roundMoveItems.Count; i++)
            {
                // Guards against the list shrinking while round moves run.
                GameItem moveGameItem = i < gameData.roundMoveItems.Count ? gameData.roundMoveItems[i] : null;
                if (moveGameItem != null && moveGameItem.isRoundMove)
                {
                    if (!gameData.IsNewLoadItem(moveGameItem))
                    {
                        ItemMapMoveType moveType = moveGameItem.roundMoveData.moveType;
                        switch (moveType)
                        {
                            case ItemMapMoveType.SelfAndRandomLattice:
                                // Candidate targets start as the neighbours from GetSideLattice
                                // and are filtered below. Kept are lattices whose top layer is a
                                // Standard item and, for swapping moves, whose top item can drop.
                                List<Lattice> sideLattices = latticeMatrix.GetSideLattice(moveGameItem.inLattice.x, moveGameItem.inLattice.y, true);
                                for (int j = 0; j < sideLattices.Count; j++)
                                {
                                    Lattice thisLattice = sideLattices[j];
                                    bool remove = false;
                                    if (Lattice.IsNull(thisLattice))
                                    {
                                        remove = true;
                                    }
                                    Lattice.LatticeLayer lastLayer = thisLattice.GetLastLayer();
                                    if (lastLayer != null)
                                    {
                                        GameItem lastLayerGameItem = lastLayer.layerObject == null ? null : lastLayer.layerObject.GetComponent<GameItem>();
                                        if (lastLayerGameItem.itemType != ItemType.Standard)
                                        {
                                            remove = true;
                                        }
                                    }
                                    else
                                    {
                                        remove = true;
                                    }
                                    if (moveGameItem.roundMoveData.isSwap)
                                    {
                                        if (!IsDropLattice(thisLattice))
                                        {
                                            remove = true;
                                        }
                                    }
                                    // The index steps back because the current entry was just
                                    // removed from the list being walked.
                                    if (remove)
                                    {
                                        sideLattices.Remove(thisLattice);
                                        j--;
                                    }
                                }
                                if (sideLattices.Count > 0)
                                {
                                    Lattice moveItemLattice = moveGameItem.inLattice;
                                    Lattice targetItemLattice = sideLattices[UnityEngine.Random.Range(0, sideLattices.Count)];
                                    if (moveGameItem.roundMoveData.isSwap && IsSwapLattice(targetItemLattice))
                                    {
                                        // The mover's layer leaves its lattice before the target's
                                        // swappable layers are lifted. The target layers then go
                                        // into the mover's old lattice and the mover into the
                                        // target.
                                        Lattice.LatticeLayer fullItemLayer = GetItemLayer(moveGameItem.inLattice, moveGameItem);
                                        if (fullItemLayer != null)
                                        {
                                            this.LatticeRemoveLayer(moveGameItem.inLattice, fullItemLayer);
                                            List<Lattice.LatticeLayer> swapLayers = GetSwapLayer(targetItemLattice);
                                            targetItemLattice.RemoveRangeLayer(swapLayers);
                                            for (int d = 0; d < swapLayers.Count; d++)
                                            {
                                                Lattice.LatticeLayer swapLayer = swapLayers[d];
                                                // setPosition is false, so the transform stays put.
                                                // The two waypoints, old cell then new cell, let
                                                // MoveAllItem animate the exchange.
                                                this.LatticeAddLayer(moveItemLattice, swapLayer, false);
                                                GameItem swapLayerGameItem = swapLayer.layerObject == null ? null : swapLayer.layerObject.GetComponent<GameItem>();
                                                if (swapLayerGameItem != null)
                                                {
                                                    swapLayerGameItem.AddMovePosition(GetLatticeLocalPosition(targetItemLattice));
                                                    swapLayerGameItem.AddMovePosition(GetLatticeLocalPosition(moveItemLattice));
                                                }
                                            }
                                            this.LatticeAddLayer(targetItemLattice, fullItemLayer, false);
                                            moveGameItem.AddMovePosition(GetLatticeLocalPosition(moveItemLattice));
                                            moveGameItem.AddMovePosition(GetLatticeLocalPosition(targetItemLattice));
                                        }
                                        // The step counts as done even when the mover's layer was
                                        // not found.
                                        run = false;
                                    }
                                    else
                                    {
                                        Lattice.LatticeLayer fullItemLayer = GetItemLayer(moveGameItem.inLattice, moveGameItem);
                                        if (fullItemLayer != null)
                                        {
                                            this.LatticeRemoveLayer(moveItemLattice, fullItemLayer);
                                            // The plain move uses the default add, which snaps the
                                            // item's transform to the target at once instead of
                                            // queuing waypoints.
                                            this.LatticeAddLayer(targetItemLattice, fullItemLayer);
                                            run = false;
                                        }
                                    }
                                }
                                break;
                        }

                    }
                }
            }
            if (!run)
            {
                this.SetGamingStatus(GamingStatus.DropItem);
                doRoundBool[4] = true;
            }
        }

        // Items whose isCanPop flag is set lose one life each through LatticeLayerDie; any hit
        // sends play to DropItem.
        if (gameData.autoPopItems.Count > 0 && run && !doRoundBool[5])
        {
            bool haveAutoPop = false;
            for (int i = 0; i < gameData.autoPopItems.Count; i++)
            {
                GameItem thisGameItem = gameData.autoPopItems[i];
                if (thisGameItem.isCanPop)
                {
                    Lattice.LatticeLayer thisLayer = GetItemLayer(thisGameItem.inLattice, thisGameItem);
                    if (thisLayer != null)
                    {
                        yield return StartCoroutine(LatticeLayerDie(thisLayer));
                        haveAutoPop = true;
                    }
                }
            }
            doRoundBool[5] = true;
            if (haveAutoPop)
            {
                run = false;
                SetGamingStatus(GamingStatus.DropItem);
            }
        }

        // Cleared before deciding, so the next RoundOver can start another pass after the phase
        // this one handed off to returns.
        doNewRound = false;
        // A pass in which nothing ran means the round-start work is finished; the flags reset for
        // the next round.
        if (run)
        {
            m_isNewRound = false;
            this.doRoundBool = new bool[10];
        }
    }

    /// <summary>
    /// Raises the public mouse delegates from raw mouse input, independent of the game state. Press
    /// and release each report the lattice under the pointer. The click delegate gets the pressed
    /// lattice only if it is still set at release.
    /// </summary>
    private void OnLatticeInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Lattice touchLattice = GetTouchLattice();
            if (!Lattice.IsNull(touchLattice))
            {
                onClickLattice = touchLattice;
                if (onMouseDownLattice != null)
                {
                    onMouseDownLattice(touchLattice);
                }
            }
        }
        // Hold reports are sent only while isTouching, which the input handlers set on a valid
        // press.
        if (Input.GetMouseButton(0))
        {
            if (isTouching)
            {
                Lattice touchLattice = GetTouchLattice();
                if (!Lattice.IsNull(touchLattice))
                {
                    if (touchLattice != onClickLattice)
                    {
                        onClickLattice = null;
                    }
                    if (onMouseLattice != null)
                    {
                        onMouseLattice(touchLattice);
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            Lattice touchLattice = GetTouchLattice();
            if (!Lattice.IsNull(touchLattice))
            {
                if (onMouseUpLattice != null)
                {
                    onMouseUpLattice(touchLattice);
                }
                if (onClickLattice != null && onMouseClickLattice != null)
                {
                    onMouseClickLattice(onClickLattice);
                }
            }
        }
    }

    /// <summary>
    /// Builds both matrices at the level size and copies each level lattice into the live board.
    /// For every non-empty cell it creates a ground tile and stores it as the single layer of that
    /// cell in allGroundMatrix. Sides and the board shadow are drawn last because they depend on
    /// all cells existing.
    /// </summary>
    private void LoadingGround()
    {
        latticeMatrix.CreateLattices(gameLevel.xCount, gameLevel.yCount);
        allGroundMatrix.CreateLattices(gameLevel.xCount, gameLevel.yCount);
        for (int y = gameLevel.yCount - 1; y >= 0; y--)
        {
            for (int x = gameLevel.xCount - 1; x >= 0; x--)
            {
                Lattice thisLevelLattice = gameLevel.GetLattice(x, y);
                latticeMatrix.GetLattice(x, y).Copy(thisLevelLattice);
                Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                if (!Lattice.isOnlyNull(thisLattice))
                {
                    GameObject thisObject = GameObject.Instantiate(gameGround.gameObject, groundRoot.transform);
                    GameGround thisGround = thisObject.GetComponent<GameGround>();
                    int thisAbs = Mathf.Abs(x - y);
                    // Checkerboard shading: odd |x - y| is white and even is light grey (204/255,
                    // about 0.8). For example (0,0) is grey and (1,0) is white.
                    Color thisGroundColor = thisAbs % 2 == 1 ? Color.white : new Color(204f / 255, 204f / 255, 204f / 255);
                    thisGround.SetColor(thisGroundColor);
                    thisObject.transform.localPosition = new Vector3(x * itemSize, y * itemSize);
                    // The tile is told whether the cell collects drop items and whether it starts
                    // hidden.
                    thisGround.SetGround(thisLevelLattice.isGetDropItem, thisLevelLattice.isHide, gameLevel.groundSetting);

                    Lattice.LatticeLayer thisLayer = new Lattice.LatticeLayer();
                    thisLayer.layerObject = thisGround.gameObject;
                    Lattice allLattice = allGroundMatrix.GetLattice(x, y);
                    allLattice.AddLayer(thisLayer);
                }
            }
        }
        DrawGroundSide();
        groundShadow.SetImage(gameLevel.getLattices);
    }

    /// <summary>
    /// For every cell with a ground tile, tells the tile which of its four neighbours on the live
    /// board are empty, so an edge is drawn along the board outline. It is run again after a hidden
    /// area is revealed because neighbours change.
    /// </summary>
    private void DrawGroundSide()
    {
        for (int x = 0; x < latticeMatrix.xCount; x++)
        {
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                Lattice thisLattice = allGroundMatrix.GetLattice(x, y);
                if (thisLattice != null && thisLattice.layerCount > 0 && !thisLattice.isNull)
                {
                    GameGround thisGround = thisLattice.GetLayer(0).layerObject.GetComponent<GameGround>();
                    if (thisGround != null)
                    {
                        Lattice upLattice = latticeMatrix.GetLattice(x, y, LatticeMatrixDirection.Up);
                        Lattice leftLattice = latticeMatrix.GetLattice(x, y, LatticeMatrixDirection.Left);
                        Lattice rightLattice = latticeMatrix.GetLattice(x, y, LatticeMatrixDirection.Right);
                        Lattice downLattice = latticeMatrix.GetLattice(x, y, LatticeMatrixDirection.Down);
                        thisGround.DrawSide(Lattice.isOnlyNull(upLattice), Lattice.isOnlyNull(leftLattice), Lattice.isOnlyNull(rightLattice), Lattice.isOnlyNull(downLattice));
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each non-empty level cell, first places the preset layers from level data. A lattice
    /// flagged isRandomItem that is still not full is then filled with a random Standard item. Both
    /// kinds are created without the spawn animation, and depths are assigned at the end.
    /// </summary>
    private void LoadingItem()
    {
        for (int x = 0; x < gameLevel.xCount; x++)
        {
            for (int y = 0; y < gameLevel.yCount; y++)
            {
                Lattice thisLevelLattice = gameLevel.GetLattice(x, y);
                Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                if (!thisLevelLattice.isNull)
                {
                    if (thisLevelLattice.layerCount > 0)
                    {
                        LatticeLoadLevelDataItem(thisLattice);
                    }
                    if (thisLattice.isRandomItem)
                    {
                        RandomLoadLatticeFullItem(thisLattice);
                    }
                }
            }
        }
        this.SetAllItemDepth();
    }

    /// <summary>
    /// Does nothing when the lattice already holds a full item, so preset contents are never
    /// doubled up.
    /// </summary>
    private void RandomLoadLatticeFullItem(Lattice addLattice)
    {
        if (IsFullLattice(addLattice))
        {
            return;
        }

        Lattice.LatticeLayer addLayer = GetItemLayerInGameLevel(ItemType.Standard, false);

        this.LatticeAddLayer(addLattice, addLayer);
    }

    /// <summary>
    /// Creates new GameItems from each preset layer's Item component and spawn info; the level's
    /// own layer objects only serve as the source.
    /// </summary>
    private void LatticeLoadLevelDataItem(Lattice thisLattice)
    {
        Lattice thisLevelLattice = gameLevel.GetLattice(thisLattice.x, thisLattice.y);
        for (int i = 0; i < thisLevelLattice.layerCount; i++)
        {
            Lattice.LatticeLayer thisLayer = thisLevelLattice.GetLayer(i);
            if (thisLayer.layerObject != null)
            {
                Lattice.LatticeLayer setLayer = GetLatticeLayer(thisLayer.layerObject.GetComponent<Item>(), thisLayer.itemSpawnInfo, false);
                this.LatticeAddLayer(thisLattice, setLayer);
            }
        }
    }

    /// <summary>
    /// Per-frame entry for the ShowHideLattice status; starts the reveal coroutine once.
    /// </summary>
    private void ShowHideLattice()
    {
        if (!this.isDoShowHideLattice)
        {
            this.isDoShowHideLattice = true;
            this.StartCoroutine(DoShowHideLattice());
        }
    }
    /// <summary>
    /// For each hidden map that is completed but still locked, it can first pop every lattice
    /// holding the map's unlock item. It then plays the reveal sound, unlocks the live lattices in
    /// the map rectangle, shows their ground tiles and redraws board edges. When all are handled,
    /// items drop into the newly opened cells.
    /// </summary>
    private IEnumerator DoShowHideLattice()
    {
        for (int i = 0; i < gameData.hideMapCount; i++)
        {
            GameData.GamingLevelHideMap hideMap = gameData.GetHideMap(i);
            if (hideMap.isCompleted && !hideMap.isUnlock)
            {
                if (hideMap.unlockClearItem)
                {
                    for (int x = 0; x < latticeMatrix.xCount; x++)
                    {
                        for (int y = 0; y < latticeMatrix.yCount; y++)
                        {
                            Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                            if (!Lattice.IsNull(thisLattice))
                            {
                                if (IsHaveItemInThisLattice(thisLattice, hideMap.unlockItem))
                                {
                                    yield return StartCoroutine(LatticePop(thisLattice, false, null, ItemPopType.StandardPop));
                                }
                            }
                        }
                    }

                }
                yield return new WaitForSeconds(0.3f);

                Cyvotor_AudioManager.inter.Play(this.gameSetting.gameSoundSetting.showHideMapSound);

                // Bounds are inclusive: start (2,3) and end (4,5) reveal the 3x3 block of 9 cells.
                for (int x = hideMap.startLattice.x; x <= hideMap.endLattice.x; x++)
                {
                    for (int y = hideMap.startLattice.y; y <= hideMap.endLattice.y; y++)
                    {
                        Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                        if (!Lattice.isOnlyNull(thisLattice))
                        {
                            thisLattice.Unlock();
                        }

                        Lattice allLattice = allGroundMatrix.GetLattice(x, y);
                        if (!Lattice.IsNull(allLattice))
                        {
                            for (int thisLayerC = 0; thisLayerC < allLattice.layerCount; thisLayerC++)
                            {
                                Lattice.LatticeLayer thisLayer = allLattice.GetLayer(thisLayerC);
                                if (thisLayer.layerObject != null)
                                {
                                    thisLayer.layerObject.GetComponent<GameGround>().Show();
                                }
                            }
                        }
                    }
                }
                DrawGroundSide();

                // Marking the map unlocked keeps DoNewRound from selecting it again.
                hideMap.isUnlock = true;
            }
        }
        this.SetGamingStatus(GamingStatus.DropItem);
        this.isDoShowHideLattice = false;
    }
    /// <summary>
    /// Rebuilds popLatticeLists. Patterns are tried from the highest index down, each anchored with
    /// its bottom-left cell at every board position. Lattices in a found list are flagged
    /// isInPopCompose, so a later pattern can no longer claim them. Where patterns overlap, the one
    /// tried first keeps the lattices.
    /// </summary>
    private void ComputingMatch()
    {
        this.ClearMatchList();
        var matchCount = matchSetting.allMatchCount;
        for (int i = matchCount - 1; i >= 0; i--)
        {
            MatchData thisMatch = matchSetting.GetMatch(i);
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                for (int x = 0; x < latticeMatrix.xCount; x++)
                {
                    Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                    if (!thisLattice.isInPopCompose)
                    {
                        // Window of the board the same size as the pattern, anchored at (x, y).
                        LatticeMatrix thisMatrix = GetMatchMatrix(x, y, thisMatch);
                        MatchLatticeList thisMatchList = GetMatchLatticeList(thisMatrix, thisMatch);
                        if (thisMatchList != null)
                        {
                            for (int setC = 0; setC < thisMatchList.latticeCount; setC++)
                            {
                                Lattice setLattice = thisMatchList.GetLattice(setC);
                                setLattice.isInPopCompose = true;

                                // Lattices claimed by this list are taken out of earlier lists,
                                // which may hold them as extension lattices. Each lattice ends up
                                // in one pending list.
                                this.RemoveLatticeInPopLatticeList(setLattice);
                            }
                            // Same-item lattices continuing past the ends of the pattern are
                            // appended. For example, a 3-long horizontal pattern anchored at x=0
                            // over a row of five equal items also collects x=3 and x=4.
                            List<Lattice> extendLattices = GetComposeExtendLattices(thisMatrix, thisMatch, thisMatchList.popItem);
                            for (int extendC = 0; extendC < extendLattices.Count; extendC++)
                            {
                                Lattice extendLattice = extendLattices[extendC];
                                if (!thisMatchList.Contains(extendLattice))
                                {
                                    thisMatchList.AddLattice(extendLattice);
                                }
                                else
                                {
                                    Debug.Log("Comtains:(" + extendLattice.x + "," + extendLattice.y + ")");
                                }
                            }

                            this.popLatticeLists.Add(thisMatchList);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes one lattice from every pending match list that contains it.
    /// </summary>
    private void RemoveLatticeInPopLatticeList(Lattice removeLattice)
    {
        for (int i = 0; i < popLatticeLists.Count; i++)
        {
            MatchLatticeList thisPop = popLatticeLists[i];
            if (thisPop.Contains(removeLattice))
            {
                thisPop.Remove(removeLattice);
            }
        }
    }

    /// <summary>
    /// Finds pattern cells that end a run along an axis: filled, with an empty pattern cell on one
    /// side and a filled one opposite. It then walks outward from each on the live board while the
    /// next lattice holds the same compose item and is not claimed. The list works as a work queue:
    /// a hit appends a further step in the same direction, and handled entries are removed until
    /// none remain.
    /// </summary>
    private List<Lattice> GetComposeExtendLattices(LatticeMatrix matrix, MatchData match, Item sameItem)
    {
        List<Lattice> compositeExtendLattices = new List<Lattice>();
        List<SideLatticesInfo> sideLatticesInfos = new List<SideLatticesInfo>();
        for (int x = 0; x < match.xCount; x++)
        {
            for (int y = 0; y < match.yCount; y++)
            {
                Lattice matchLattice = match.GetLattice(x, y);
                if (!Lattice.IsNull(matchLattice))
                {
                    if (Lattice.IsNull(match.GetLattice(x, y, LatticeMatrixDirection.Up)) && !Lattice.IsNull(match.GetLattice(x, y, LatticeMatrixDirection.Down)))
                    {
                        //up
                        sideLatticesInfos.Add(new SideLatticesInfo(matrix.GetLattice(x, y), LatticeMatrixDirection.Up));
                    }
                    if (!Lattice.IsNull(match.GetLattice(x, y, LatticeMatrixDirection.Up)) && Lattice.IsNull(match.GetLattice(x, y, LatticeMatrixDirection.Down)))
                    {
                        //down
                        sideLatticesInfos.Add(new SideLatticesInfo(matrix.GetLattice(x, y), LatticeMatrixDirection.Down));
                    }
                    if (Lattice.IsNull(match.GetLattice(x, y, LatticeMatrixDirection.Left)) && !Lattice.IsNull(match.GetLattice(x, y, LatticeMatrixDirection.Right)))
                    {
                        //Left
                        sideLatticesInfos.Add(new SideLatticesInfo(matrix.GetLattice(x, y), LatticeMatrixDirection.Left));
                    }
                    if (!Lattice.IsNull(match.GetLattice(x, y, LatticeMatrixDirection.Left)) && Lattice.IsNull(match.GetLattice(x, y, LatticeMatrixDirection.Right)))
                    {
                        //Right
                        sideLatticesInfos.Add(new SideLatticesInfo(matrix.GetLattice(x, y), LatticeMatrixDirection.Right));
                    }
                }
            }
        }
        while (sideLatticesInfos.Count > 0)
        {
            for (int i = 0; i < sideLatticesInfos.Count; i++)
            {
                SideLatticesInfo thisInfo = sideLatticesInfos[i];
                Lattice sideLattice = latticeMatrix.GetLattice(thisInfo.thisLattice, thisInfo.direction);
                GameItem sideItem = GetFirstFullItemFromLattice(sideLattice);

                // Extension lattices are not flagged isInPopCompose here, which is why
                // ComputingMatch later removes them from earlier lists when another match claims
                // them.
                if (IsSameComposeItem(sideItem, sameItem) && !sideLattice.isInPopCompose)
                {
                    sideLatticesInfos.Add(new SideLatticesInfo(sideLattice, thisInfo.direction));
                    compositeExtendLattices.Add(sideLattice);
                }
                sideLatticesInfos.RemoveAt(i);
            }
        }

        return compositeExtendLattices;
    }

    /// <summary>
    /// Per-frame entry for ComputingItemSwap; starts the special-combination coroutine once.
    /// </summary>
    private void ComputingItemSwap()
    {
        if (!isDoComputingItemSwap)
        {
            this.isDoComputingItemSwap = true;
            this.StartCoroutine(DoComputingPopPropsSwitch());
        }
    }

    /// <summary>
    /// Resolves a swap between items listed in ItemSwapSetting. It finds the two swapped special
    /// layers, plays the combination's effect, sound and flat score, then runs the effect named by
    /// effectType. Every handled effect waits 0.3 s, animates into DropItem and costs one move.
    /// With no selection pair, control goes to ComputingMatch.
    /// </summary>
    private IEnumerator DoComputingPopPropsSwitch()
    {
        bool havePopPropsCompose = false;
        if (Lattice.IsNull(curselectLattice) || Lattice.IsNull(curTouchLattice))
        {
            SetGamingStatus(GamingStatus.ComputingMatch);
        }
        else
        {
            // The Standard items under each lattice, if any, give the colour used by the line and
            // colour effects below.
            Lattice.LatticeLayer curSelectDefulLayer = GetStandardItemLayer(curselectLattice);
            Lattice.LatticeLayer curTouchDefulLayer = GetStandardItemLayer(curTouchLattice);
            GameItem curSelectStandardGameItem = curSelectDefulLayer == null ? null : curSelectDefulLayer.layerObject.GetComponent<GameItem>();
            GameItem curTouchStandardGameItem = curTouchDefulLayer == null ? null : curTouchDefulLayer.layerObject.GetComponent<GameItem>();
            Item curSelectStandardItem = curSelectStandardGameItem == null ? null : curSelectStandardGameItem.getItem;
            Item curTouchStandardItem = curTouchStandardGameItem == null ? null : curTouchStandardGameItem.getItem;

            ItemSwapSetting.SwapData thisSwapData = itemSwitchSetting.HaveSwitchData(curselectLattice, curTouchLattice);
            // The setting may list the two items in either order relative to the lattices. If
            // item01 is not on the selected lattice, the lookup is repeated with the roles
            // exchanged.
            Lattice.LatticeLayer curSelecctSwapLayer = GetItemLayer(curselectLattice, thisSwapData.item01.item);
            Lattice.LatticeLayer curTouchSwapLayer = GetItemLayer(curTouchLattice, thisSwapData.item02.item);
            if (curSelecctSwapLayer == null)
            {
                curSelecctSwapLayer = GetItemLayer(curselectLattice, thisSwapData.item02.item);
                curTouchSwapLayer = GetItemLayer(curTouchLattice, thisSwapData.item01.item);

            }
            if (thisSwapData != null)
            {
                this.LatticeAddEffect(curTouchLattice, thisSwapData.effect);
                Cyvotor_AudioManager.inter.Play(thisSwapData.effectSound, false, true, 0);
                this.onGameScoreChange(thisSwapData.effectScore);
                this.onShowGameScoreHUD(thisSwapData.effectScore, GetLatticeLocalPosition(curTouchLattice));
            }
            switch (thisSwapData.effectType)
            {
                case ItemSwapSetting.SwapType.ColorItemPop:
                    // One lattice holds the colour-clearing magic item; it pops using the Standard
                    // item of the other lattice as its colour.
                    Lattice propsLattice = IsMagicItemLattice(curselectLattice) ? curselectLattice : curTouchLattice;
                    Lattice defulItemLattice = propsLattice == curselectLattice ? curTouchLattice : curselectLattice;
                    Lattice.LatticeLayer curDefulLayer = GetStandardItemLayer(defulItemLattice);
                    if (curDefulLayer != null)
                    {
                        yield return StartCoroutine(LatticePop(propsLattice, true, curDefulLayer.layerObject.GetComponent<GameItem>().item, ItemPopType.StandardPop));
                        havePopPropsCompose = true;
                    }
                    break;
                // The two items are removed, then rings spread from the touched lattice. Ring 0
                // pops the centre; ring n pops the four lattices n steps away up, down, left and
                // right, with 0.02 s between rings.
                case ItemSwapSetting.SwapType.CrossPop:
                    int crossC = 0;
                    this.ClearSwapLatticeLayer(thisSwapData);
                    while (true)
                    {
                        Lattice upLattice = latticeMatrix.GetLattice(curTouchLattice.x, curTouchLattice.y + crossC);
                        Lattice downLattice = null;
                        Lattice leftLattice = null;
                        Lattice rightLattice = null;
                        if (crossC > 0)
                        {
                            downLattice = latticeMatrix.GetLattice(curTouchLattice.x, curTouchLattice.y - crossC);
                            leftLattice = latticeMatrix.GetLattice(curTouchLattice.x - crossC, curTouchLattice.y);
                            rightLattice = latticeMatrix.GetLattice(curTouchLattice.x + crossC, curTouchLattice.y);
                        }
                        // The loop ends only once all four arms are past the board. On a 9x9 board
                        // with the touch at (2,6), that is first true at crossC 7, so rings 0 to 6
                        // were popped.
                        if (curTouchLattice.x - crossC < 0 && curTouchLattice.x + crossC >= latticeMatrix.xCount && curTouchLattice.y - crossC < 0 && curTouchLattice.y + crossC >= latticeMatrix.yCount)
                        {
                            break;
                        }
                        if (!Lattice.IsNull(upLattice))
                        {
                            // Up and down hits use VerticalPop and left and right hits use
                            // HorizontalPop. LatticePop lets these through only for isMagicPop
                            // items, and MagicItemToPop turns a line item perpendicular when it is
                            // hit.
                            yield return StartCoroutine(LatticePop(upLattice, false, curTouchStandardItem, ItemPopType.VerticalPop));
                        }
                        if (!Lattice.IsNull(downLattice))
                        {
                            yield return StartCoroutine(LatticePop(downLattice, false, curTouchStandardItem, ItemPopType.VerticalPop));
                        }
                        if (!Lattice.IsNull(leftLattice))
                        {
                            yield return StartCoroutine(LatticePop(leftLattice, false, curTouchStandardItem, ItemPopType.HorizontalPop));
                        }
                        if (!Lattice.IsNull(rightLattice))
                        {
                            yield return StartCoroutine(LatticePop(rightLattice, false, curTouchStandardItem, ItemPopType.HorizontalPop));
                        }
                        crossC++;
                        yield return new WaitForSeconds(0.02f);
                    }
                    havePopPropsCompose = true;
                    break;
                // Clears three full columns: the touched one and its left and right neighbours. At
                // a board edge the missing neighbour gives an empty list. The colour is the
                // selected lattice's Standard item, falling back to the touched one's.
                case ItemSwapSetting.SwapType.Vertical3:
                    this.ClearSwapLatticeLayer(thisSwapData);
                    Item vSameItem = curSelectStandardItem == null ? curTouchStandardItem : curSelectStandardItem;
                    Lattice vlLattice, vrLattice;
                    vlLattice = latticeMatrix.GetLattice(curTouchLattice.x - 1, curTouchLattice.y);
                    vrLattice = latticeMatrix.GetLattice(curTouchLattice.x + 1, curTouchLattice.y);
                    List<Lattice> ver3Lattices = GetVerticalLattices(vlLattice, true);
                    ver3Lattices.AddRange(GetVerticalLattices(curTouchLattice, true));
                    ver3Lattices.AddRange(GetVerticalLattices(vrLattice, true));

                    yield return StartCoroutine(LatticesPop(ver3Lattices, false, vSameItem, ItemPopType.VerticalPop));

                    havePopPropsCompose = true;
                    break;
                // Same as Vertical3 on rows: the touched row and the rows above and below.
                case ItemSwapSetting.SwapType.Horizontal3:
                    this.ClearSwapLatticeLayer(thisSwapData);
                    Item hSameItem = curSelectStandardItem == null ? curTouchStandardItem : curSelectStandardItem;
                    Lattice huLattice, hdLattice;
                    huLattice = latticeMatrix.GetLattice(curTouchLattice.x, curTouchLattice.y + 1);
                    hdLattice = latticeMatrix.GetLattice(curTouchLattice.x, curTouchLattice.y - 1);
                    List<Lattice> hor3Lattices = GetHorizontalLattices(huLattice, true);
                    hor3Lattices.AddRange(GetHorizontalLattices(curTouchLattice, true));
                    hor3Lattices.AddRange(GetHorizontalLattices(hdLattice, true));

                    yield return StartCoroutine(LatticesPop(hor3Lattices, false, hSameItem, ItemPopType.HorizontalPop));

                    havePopPropsCompose = true;

                    break;
                // Range 2 gives a 5x5 square centred on the touched lattice, up to 25 lattices,
                // clipped at board edges.
                case ItemSwapSetting.SwapType.Bomb5x5:
                    this.ClearSwapLatticeLayer(thisSwapData);
                    List<Lattice> getRangeLattices = GetRangeLattices(curTouchLattice, 2);
                    yield return StartCoroutine(LatticesPop(getRangeLattices, false, null, ItemPopType.Bomb));
                    havePopPropsCompose = true;
                    break;
                // Every lattice with the chosen colour, by item or expand item, is highlighted and
                // sent a particle. Each one without a magic item gets a new special: a bomb, or
                // alternating vertical and horizontal line items. The two swapped items are then
                // removed and all those lattices pop as standard pops, which fires each new
                // special.
                case ItemSwapSetting.SwapType.AllColorItemAddVorToPop:
                case ItemSwapSetting.SwapType.AllColorItemAddHorToPop:
                case ItemSwapSetting.SwapType.AllColorItemAddBomb:
                    Item standardItem = curSelectStandardGameItem == null ? curTouchStandardItem : curSelectStandardItem;
                    List<Lattice> thisAllItemLattice = GetAllItemLattices(standardItem);
                    List<Vector3> thisVectors = new List<Vector3>();
                    this.SetAllLatticeAlpha(0.4f);
                    for (int i = 0; i < thisAllItemLattice.Count; i++)
                    {
                        Lattice thisLattice = thisAllItemLattice[i];
                        this.SetLatticeAlpha(thisLattice, 1f);
                        thisVectors.Add(this.itemRoot.transform.TransformPoint(GetLatticeLocalPosition(thisLattice)));
                    }
                    FllowParticles.inter.Spawn(this.itemRoot.transform.TransformPoint(GetLatticeLocalPosition(curTouchLattice)), thisVectors);
                    yield return new WaitForSeconds(1f);
                    this.ClearHighlightLattice();
                    int c = 0;
                    for (int i = 0; i < thisAllItemLattice.Count; i++)
                    {
                        Lattice thisLattice = thisAllItemLattice[i];
                        if (!IsMagicItemLattice(thisLattice))
                        {
                            Item thisMagicItem = itemManager.GetItem(ItemMagicType.Bomb);
                            if (thisSwapData.effectType == ItemSwapSetting.SwapType.AllColorItemAddHorToPop || thisSwapData.effectType == ItemSwapSetting.SwapType.AllColorItemAddVorToPop)
                            {
                                // c flips before use, so the first lattice gets VerticalPop, the
                                // second HorizontalPop, and so on alternating.
                                c = c == 0 ? 1 : 0;
                                ItemMagicType thisMagicType = c == 0 ? ItemMagicType.HorizontalPop : ItemMagicType.VerticalPop;
                                thisMagicItem = itemManager.GetItem(thisMagicType);
                            }
                            Lattice.LatticeLayer thisMagicLayer = GetLatticeLayer(thisMagicItem);
                            // Passing standardItem as the expand item lets a special that accepts
                            // expansion take that colour.
                            this.LatticeAddLayer(thisLattice, thisMagicLayer, standardItem);
                            SetLatticeItemStatus(thisLattice, GameItemStatus.OnClick);
                        }
                    }
                    yield return new WaitForSeconds(0.5f);
                    LatticeRemoveLayer(curselectLattice, curSelecctSwapLayer);
                    LatticeRemoveLayer(curTouchLattice, curTouchSwapLayer);
                    SetLatticeLayerItemStatus(curSelecctSwapLayer, GameItemStatus.Spawn);
                    SetLatticeLayerItemStatus(curTouchSwapLayer, GameItemStatus.Spawn);

                    yield return StartCoroutine(LatticesPop(thisAllItemLattice, false, standardItem, ItemPopType.StandardPop));
                    SetLatticeLayerItemStatus(curSelecctSwapLayer, GameItemStatus.IsDeathOver);
                    SetLatticeLayerItemStatus(curTouchSwapLayer, GameItemStatus.IsDeathOver);

                    havePopPropsCompose = true;
                    break;
                // Both swapped items are removed, then every lattice with any Standard layer is
                // collected row by row. They are marked, pop together with around-pops, and score
                // effectScore for each lattice on top of the flat score already added. For
                // example, 40 lattices at 50 each adds 2000.
                case ItemSwapSetting.SwapType.PopAllLattice:
                    LatticeRemoveLayer(curselectLattice, curSelecctSwapLayer);
                    LatticeRemoveLayer(curTouchLattice, curTouchSwapLayer);
                    List<Lattice> sameToPopLattice = new List<Lattice>();
                    List<Vector3> targetPos = new List<Vector3>();
                    Vector3 spawnPosition = itemRoot.transform.TransformPoint(GetLatticeLocalPosition(curTouchLattice));
                    for (int y = 0; y < latticeMatrix.yCount; y++)
                    {
                        for (int x = 0; x < latticeMatrix.xCount; x++)
                        {
                            Lattice matrixLattice = latticeMatrix.GetLattice(x, y);
                            if (!Lattice.IsNull(matrixLattice))
                            {
                                if (IsHaveStandardLattice(matrixLattice))
                                {
                                    sameToPopLattice.Add(matrixLattice);
                                    targetPos.Add(itemRoot.transform.TransformPoint(GetLatticeLocalPosition(matrixLattice)));
                                }
                            }
                        }
                    }
                    FllowParticles.inter.Spawn(spawnPosition, targetPos);
                    yield return new WaitForSeconds(1);
                    for (int i = 0; i < sameToPopLattice.Count; i++)
                    {
                        SetLatticeItemStatus(sameToPopLattice[i], GameItemStatus.OnSelect);
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(LatticesPop(sameToPopLattice, true, null, ItemPopType.StandardPop));
                    int itemScore = thisSwapData.effectScore * sameToPopLattice.Count;
                    this.onGameScoreChange(itemScore);
                    this.onShowGameScoreHUD(itemScore, GetLatticeLocalPosition(curTouchLattice));

                    curSelecctSwapLayer.layerObject.GetComponent<GameItem>().SetStatus(GameItemStatus.IsDeathOver);
                    curTouchSwapLayer.layerObject.GetComponent<GameItem>().SetStatus(GameItemStatus.IsDeathOver);

                    havePopPropsCompose = true;
                    break;
            }
        }

        // The path below sends play back to ComputingMatch when no combination effect ran.
        if (havePopPropsCompose)
        {
            yield return new WaitForSeconds(0.3f);
            this.SetAllItemPosition(GamingStatus.DropItem);
            this.onGameMovesChange(-1);
        }
        else
        {
            SetGamingStatus(GamingStatus.ComputingMatch);
        }
        // Clears the selection so the cascade that follows is not treated as a pending player
        // swap.
        curselectLattice = curTouchLattice = null;
        isDoComputingItemSwap = false;
    }
    /// <summary>
    /// Removes the item01 and item02 layers from whichever of the two selected lattices holds each
    /// one, checking the selected lattice first. Each removed layer is marked IsDeathOver.
    /// </summary>
    private void ClearSwapLatticeLayer(ItemSwapSetting.SwapData swapData)
    {
        Lattice.LatticeLayer clearLayer = GetItemLayer(curselectLattice, swapData.item01.item);
        if (clearLayer != null)
        {
            this.LatticeRemoveLayer(curselectLattice, clearLayer);
        }
        else
        {
            clearLayer = GetItemLayer(curTouchLattice, swapData.item01.item);
            this.LatticeRemoveLayer(curTouchLattice, clearLayer);
        }
        if (clearLayer != null)
        {
            clearLayer.layerObject.GetComponent<GameItem>().SetStatus(GameItemStatus.IsDeathOver);
        }

        Lattice.LatticeLayer clearLayer2 = GetItemLayer(curselectLattice, swapData.item02.item);
        if (clearLayer2 != null)
        {
            this.LatticeRemoveLayer(curselectLattice, clearLayer2);
        }
        else
        {
            clearLayer2 = GetItemLayer(curTouchLattice, swapData.item02.item);
            this.LatticeRemoveLayer(curTouchLattice, clearLayer2);
        }
        if (clearLayer2 != null)
        {
            clearLayer2.layerObject.GetComponent<GameItem>().SetStatus(GameItemStatus.IsDeathOver);
        }
    }
    /// <summary>
    /// A null effect is allowed and does nothing; otherwise the effect prefab is created at the
    /// lattice and played.
    /// </summary>
    private void LatticeAddEffect(Lattice addLattice, ItemEffect itemEffect)
    {
        if (itemEffect == null)
        {
            return;
        }
        GameObject thisEffectObj = GameObject.Instantiate(itemEffect.gameObject, itemRoot.transform);
        thisEffectObj.transform.localPosition = GetLatticeLocalPosition(addLattice);
        ItemEffect thisEffect = thisEffectObj.GetComponent<ItemEffect>();
        thisEffect.Play();
    }

    /// <summary>
    /// Per-frame entry for PopMatch; starts DoPopMatchLattice once.
    /// </summary>
    private void PopMatchLattice()
    {
        if (!isDoPopMatchLattice)
        {
            this.StartCoroutine(DoPopMatchLattice());
            isDoPopMatchLattice = true;
        }
    }
    /// <summary>
    /// Pops each pending match in order with its own sound by index. Each list scores match.score +
    /// (comboCount - 1) * 10; for example, score 60 on the third combo pass gives 80. Composite and
    /// Spawn matches also place a new item on a chosen lattice after the pop. When all lists are
    /// done the matches are released and play drops items.
    /// </summary>
    private IEnumerator DoPopMatchLattice()
    {
        for (int i = 0; i < popLatticeLists.Count; i++)
        {
            MatchLatticeList thisMatchLatticeList = popLatticeLists[i];
            int matchAudioID = i;
            Cyvotor_AudioManager.inter.Play(this.gameSetting.gameSoundSetting.GetMatchSound(matchAudioID));
            int addScore = thisMatchLatticeList.match.score + (comboCount - 1) * 10;
            Vector3 showScorePos = Vector3.zero;
            switch (thisMatchLatticeList.match.eventType)
            {
                case MatchEventType.StandardPop:
                case MatchEventType.IncreaseAroundItemCount:
                    // For this event type, every lattice within one step of any matched lattice,
                    // excluding the matched ones, has its items' counters raised by increaseCount,
                    // each lattice once.
                    if (thisMatchLatticeList.match.eventType == MatchEventType.IncreaseAroundItemCount)
                    {
                        List<Lattice> aroundLattices = new List<Lattice>();
                        for (int aroundC = 0; aroundC < thisMatchLatticeList.lattice.Count; aroundC++)
                        {
                            Lattice aroundLattice = thisMatchLatticeList.lattice[aroundC];
                            List<Lattice> allSideLattice = this.GetRangeLattices(aroundLattice, 1, thisMatchLatticeList.lattice);
                            for (int sideC = 0; sideC < allSideLattice.Count; sideC++)
                            {
                                Lattice sideLattice = allSideLattice[sideC];
                                if (!aroundLattices.Contains(sideLattice))
                                {
                                    aroundLattices.Add(sideLattice);
                                }
                            }
                        }
                        for (int sideC = 0; sideC < aroundLattices.Count; sideC++)
                        {
                            Lattice sideLattice = aroundLattices[sideC];
                            this.SetLatticeItemCount(sideLattice, thisMatchLatticeList.match.increaseCount);
                        }
                    }
                    yield return StartCoroutine(LatticesPop(thisMatchLatticeList.lattice, true, thisMatchLatticeList.popItem, ItemPopType.StandardPop));
                    Lattice startLattice = thisMatchLatticeList.GetLattice(0);
                    Lattice endLattice = thisMatchLatticeList.GetLattice(thisMatchLatticeList.latticeCount - 1);
                    // Score shows midway between the first and last matched lattices. Lattices
                    // (2,4) and (4,4), at (256,512) and (512,512), put it at (384,512).
                    Vector3 centerPos = (GetLatticeLocalPosition(endLattice) - GetLatticeLocalPosition(startLattice)) * 0.5f;
                    centerPos += GetLatticeLocalPosition(startLattice);
                    showScorePos = centerPos;
                    break;
                case MatchEventType.Composite:
                    {
                        // The landing lattice for the composed item is the first matched lattice
                        // that took part in the player's swap. Failing that, it is a random
                        // matched lattice with at least two matched neighbours.
                        Lattice dropingLattice = null;
                        for (int excludeC = 0; excludeC < thisMatchLatticeList.latticeCount; excludeC++)
                        {
                            Lattice excludeLattice = thisMatchLatticeList.GetLattice(excludeC);
                            if (excludeLattice == curselectLattice || excludeLattice == curTouchLattice)
                            {
                                if (dropingLattice == null)
                                {
                                    dropingLattice = excludeLattice;
                                }
                            }
                        }
                        if (dropingLattice == null)
                        {
                            dropingLattice = this.GetRandomLatticeFromSideExceedCount(thisMatchLatticeList.lattice, 2);
                        }
                        yield return StartCoroutine(LatticesPop(thisMatchLatticeList.lattice, true, thisMatchLatticeList.popItem, ItemPopType.StandardPop));
                        if (dropingLattice != null)
                        {
                            // The popped colour is put back first with popItem as its expand
                            // colour, then the composed special is layered on it by depth. Both
                            // are added only if the lattice is not already full.
                            if (!IsFullLattice(dropingLattice))
                            {
                                Lattice.LatticeLayer setMagicItemLayer = GetLatticeLayer(thisMatchLatticeList.popItem);
                                this.LatticeAddLayer(dropingLattice, setMagicItemLayer, thisMatchLatticeList.popItem);
                                Lattice.LatticeLayer composeItemLayer = GetLatticeLayer(thisMatchLatticeList.match.eventItem);
                                this.LatticeAddLayer(dropingLattice, composeItemLayer, thisMatchLatticeList.popItem);
                            }
                            showScorePos = GetLatticeLocalPosition(dropingLattice);
                        }
                        yield return new WaitForSeconds(0.2f);
                        // AddForceToLattice ignores null, so with no landing lattice only the wait
                        // happens.
                        this.AddForceToLattice(dropingLattice);
                    }
                    break;
                case MatchEventType.Spawn:
                    {
                        // Chosen as in Composite, but only the event item is placed, with no
                        // standard item under it.
                        Lattice spawnDropingLattice = null;
                        for (int excludeC = 0; excludeC < thisMatchLatticeList.latticeCount; excludeC++)
                        {
                            Lattice excludeLattice = thisMatchLatticeList.GetLattice(excludeC);
                            if (excludeLattice == curselectLattice || excludeLattice == curTouchLattice)
                            {
                                if (spawnDropingLattice == null)
                                {
                                    spawnDropingLattice = excludeLattice;
                                }
                            }
                        }
                        if (spawnDropingLattice == null)
                        {
                            spawnDropingLattice = this.GetRandomLatticeFromSideExceedCount(thisMatchLatticeList.lattice, 2);
                        }

                        yield return StartCoroutine(LatticesPop(thisMatchLatticeList.lattice, true, thisMatchLatticeList.popItem, ItemPopType.StandardPop));
                        if (spawnDropingLattice != null)
                        {
                            if (!IsFullLattice(spawnDropingLattice))
                            {
                                Lattice.LatticeLayer spawnItemLayer = GetLatticeLayer(thisMatchLatticeList.match.eventItem);
                                this.LatticeAddLayer(spawnDropingLattice, spawnItemLayer, thisMatchLatticeList.popItem);
                            }
                            showScorePos = GetLatticeLocalPosition(spawnDropingLattice);
                        }
                        yield return new WaitForSeconds(0.2f);
                        this.AddForceToLattice(spawnDropingLattice);
                    }
                    break;
            }
            this.onGameScoreChange(addScore);
            this.onShowGameScoreHUD(addScore, showScorePos);
            yield return new WaitForSeconds(0.2f);
        }
        // Clearing the lists resets isInPopCompose, and clearing the selection keeps the cascade's
        // ComputingMatch from undoing or charging a swap.
        isDoPopMatchLattice = false;
        this.ClearMatchList();
        this.curselectLattice = this.curTouchLattice = null;
        SetGamingStatus(GamingStatus.DropItem);
    }
    /// <summary>
    /// Picks a random lattice from thisLattices that has at least sideCount neighbours also in
    /// thisLattices, or null if none has. In a straight run of three, only the middle lattice has
    /// two such neighbours, so it is always the one picked.
    /// </summary>
    private Lattice GetRandomLatticeFromSideExceedCount(List<Lattice> thisLattices, int sideCount)
    {
        List<Lattice> randomLattice = new List<Lattice>();
        foreach (Lattice thisLattice in thisLattices)
        {
            List<Lattice> sideLattices = latticeMatrix.GetSideLattice(thisLattice.x, thisLattice.y);
            int containC = 0;
            foreach (Lattice sideLattice in sideLattices)
            {
                if (thisLattices.Contains(sideLattice))
                {
                    containC++;
                }
            }
            if (containC >= sideCount)
            {
                randomLattice.Add(thisLattice);
            }
        }
        if (randomLattice.Count > 0)
        {
            return randomLattice[UnityEngine.Random.Range(0, randomLattice.Count)];
        }
        return null;
    }
    /// <summary>
    /// Per-frame entry for PopLineLattice; starts DoPopLineLattice once.
    /// </summary>
    private void PopLineLattice()
    {
        if (!isDoPopLineLattice)
        {
            this.isDoPopLineLattice = true;
            this.StartCoroutine(DoPopLineLattice());
        }
    }

    /// <summary>
    /// Optionally grants a path-length award. It then pops every path lattice in order with a 0.03
    /// s gap, scores count squared times 100 (five lattices give 2500), charges one move and drops
    /// items.
    /// </summary>
    private IEnumerator DoPopLineLattice()
    {
        if (linePopSetting != null)
        {
            LinePopSetting.LineSettingInfo awardSetting = null;
            // Searches from the highest setting down for the first index below the path length
            // with an award. A path of 6 uses the highest awarding setting at index 5 or lower.
            for (int i = this.linePopSetting.settingCount - 1; i >= 0; i--)
            {
                LinePopSetting.LineSettingInfo thisSetting = this.linePopSetting.GetSettingInfo(i);
                if (lineLattices.Count > i)
                {
                    if (thisSetting.haveAward)
                    {
                        awardSetting = thisSetting;
                        break;
                    }
                }
            }

            if (awardSetting != null)
            {
                Lattice addLattice = null;
                // Award candidates hold exactly one layer, which is a Standard item, and are not
                // on the path.
                List<Lattice> addLatticeProb = new List<Lattice>();
                for (int x = 0; x < latticeMatrix.xCount; x++)
                {
                    for (int y = 0; y < latticeMatrix.yCount; y++)
                    {
                        Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                        if (thisLattice.layerCount == 1)
                        {
                            Lattice.LatticeLayer thisDefulLayer = GetStandardItemLayer(thisLattice);
                            if (thisDefulLayer != null)
                            {
                                if (!this.lineLattices.Contains(thisLattice))
                                {
                                    addLatticeProb.Add(thisLattice);
                                }
                            }
                        }
                    }
                }
                addLattice = addLatticeProb[UnityEngine.Random.Range(0, addLatticeProb.Count)];
                switch (awardSetting.settingType)
                {
                    case LinePopSetting.SettingType.StandardPop:
                        break;
                    // Composite adds the award item over the lattice's existing item; Spawn pops
                    // the lattice first and puts the award item in its place.
                    case LinePopSetting.SettingType.Composite:
                        if (addLattice != null)
                        {
                            Lattice.LatticeLayer thisLayer = GetLatticeLayer(awardSetting.spawnItem);
                            this.LatticeAddLayer(addLattice, thisLayer);
                            thisLayer.layerObject.GetComponent<GameItem>().Spawn();
                            this.AddForceToLattice(addLattice);
                        }
                        break;

                    case LinePopSetting.SettingType.Spawn:
                        if (addLattice != null)
                        {
                            yield return StartCoroutine(LatticePop(addLattice, true, null, ItemPopType.StandardPop));
                            Lattice.LatticeLayer thisLayer = GetLatticeLayer(awardSetting.spawnItem);
                            this.LatticeAddLayer(addLattice, thisLayer);
                            thisLayer.layerObject.GetComponent<GameItem>().Spawn();
                            this.AddForceToLattice(addLattice);
                        }
                        break;
                }
                yield return new WaitForSeconds(0.2f);
            }
        }
        // The path is copied and cleared before popping so new input starts with an empty path.
        List<Lattice> thisLineLattice = new List<Lattice>();
        thisLineLattice.AddRange(lineLattices);
        lineLattices.Clear();
        Item linePopItem = null;
        for (int i = 0; i < thisLineLattice.Count; i++)
        {
            Lattice thisLattice = thisLineLattice[i];
            Lattice.LatticeLayer thisDefulLayer = GetStandardItemLayer(thisLattice);
            if (thisDefulLayer != null)
            {
                // When a lattice has no Standard layer, for example a line prop, the colour of the
                // previous lattice carries over to it.
                linePopItem = thisDefulLayer.layerObject.GetComponent<GameItem>().item;
            }
            yield return StartCoroutine(LatticePop(thisLattice, true, linePopItem, ItemPopType.StandardPop));
            yield return new WaitForSeconds(0.03f);
        }
        yield return new WaitForSeconds(0.4f);
        this.onGameScoreChange(thisLineLattice.Count * thisLineLattice.Count * 100);

        this.onGameMovesChange(-1);
        SetGamingStatus(GamingStatus.DropItem);
        this.isDoPopLineLattice = false;
    }

    /// <summary>
    /// Synchronous gravity step that repeats passes within one frame until no layer moves, then
    /// animates into SpecialTrigger. Each pass moves items straight down and lets spawner lattices
    /// create new items above the board. A diagonal pass then fills gaps from the side.
    /// dropSpawnItems keeps the last item spawned in each column so later spawns stack above it.
    /// </summary>
    private void DropItem()
    {
        GameItem[] dropSpawnItems = new GameItem[latticeMatrix.xCount];
        while (true)
        {
            // Number of consecutive non-full lattices directly below the current row in each
            // column. With y=0 and y=1 empty and y=2 full, the counts reach 2 and the layers at
            // y=2 drop into y=0. A full lattice at y=3 would then drop into y=1.
            int[] colCount = new int[latticeMatrix.xCount];
            bool droped = false;
            //向下掉落
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                for (int x = 0; x < latticeMatrix.xCount; x++)
                {
                    Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                    if (!Lattice.IsNull(thisLattice))
                    {
                        bool isFull = IsFullLattice(thisLattice);
                        if (!isFull)
                        {
                            colCount[x]++;
                        }
                        else if (DropLatticeToLattice(thisLattice, latticeMatrix.GetLattice(x, y - colCount[x])))
                        {
                            droped = true;
                        }
                        else
                        {
                            // A full lattice whose layers cannot drop, such as a fixed obstacle,
                            // ends the gap; nothing above falls past it.
                            colCount[x] = 0;
                        }
                        if (thisLattice.isSpawn)
                        {
                            if (!IsFullLattice(thisLattice))
                            {
                                switch (thisLattice.spawnItemType)
                                {
                                    case LatticeSpawnItemType.Spawn:
                                        if (colCount[x] > 0)
                                        {
                                            droped = true;
                                        }
                                        // Fills the gap below and including the spawner, lowest
                                        // lattice first. With 9 rows and a gap of 3, new items
                                        // start at y = 1152 + 300, 1452 + 300 and 1752 + 300, so
                                        // they arrive stacked 300 units apart.
                                        for (int i = colCount[x] - 1; i >= 0; i--)
                                        {
                                            Lattice thisSpawnLattice = latticeMatrix.GetLattice(x, y - i);
                                            if (!Lattice.IsNull(thisSpawnLattice))
                                            {
                                                Lattice.LatticeLayer loadLayer = GetItemLayerInGameLevel();
                                                this.LatticeAddLayer(thisSpawnLattice, loadLayer, false);
                                                float spawnTopDis = 300f;
                                                float spawnY = (latticeMatrix.yCount) * itemSize + spawnTopDis * (colCount[x] - i);
                                                Vector3 thisPostion = GetLatticeLocalPosition(thisSpawnLattice);
                                                Vector3 spawnPosition = new Vector3(thisPostion.x, spawnY, thisPostion.z);
                                                // When this column already spawned an item, the new
                                                // one starts 300 units above that item's current
                                                // height instead of the fixed start.
                                                if (dropSpawnItems[x] != null)
                                                {
                                                    spawnPosition = new Vector3(spawnPosition.x, dropSpawnItems[x].transform.localPosition.y + spawnTopDis, spawnPosition.z);
                                                }
                                                GameItem spawnGameItem = loadLayer.layerObject.GetComponent<GameItem>();
                                                GameItemPanel.SetItemPlanel(spawnGameItem, GameItemPanel.ItemPanelType.DropItemPanel);
                                                spawnGameItem.SetPosition(spawnPosition);
                                                // First waypoint at the spawn point, second at the
                                                // target lattice; MoveAllItem animates between them.
                                                spawnGameItem.AddMovePosition(spawnPosition);
                                                spawnGameItem.AddMovePosition(thisPostion);
                                                dropSpawnItems[x] = spawnGameItem;
                                            }
                                        }
                                        // The gap has been filled, so the count restarts above the
                                        // spawner.
                                        colCount[x] = 0;
                                        break;
                                    case LatticeSpawnItemType.DropItem:
                                        // A DropItem-type spawner pulls layers down from the
                                        // nearest non-null lattice above it, skipping holes in the
                                        // column.
                                        Lattice dropItemLattice = GetLatticeUpFirstNotNullLattice(thisLattice);
                                        if (!Lattice.IsNull(dropItemLattice))
                                        {
                                            if (DropLatticeToLattice(dropItemLattice, thisLattice))
                                            {
                                                droped = true;
                                            }
                                        }
                                        break;
                                }

                            }
                        }
                    }
                    else
                    {
                        colCount[x] = 0;
                    }
                }
            }
            //斜着掉落
            for (int y = latticeMatrix.yCount - 1; y >= 0; y--)
            {
                for (int x = 0; x < latticeMatrix.xCount; x++)
                {
                    // Diagonal pass, top row first: a non-full lattice pulls from an upper
                    // diagonal neighbour. It stops after the first row in which anything has
                    // moved, so straight falls from the next pass take priority over further
                    // sliding.
                    Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                    if (!Lattice.IsNull(thisLattice))
                    {
                        bool isFull = IsFullLattice(thisLattice);
                        if (!isFull)
                        {
                            Lattice getDownLattice = GetUpTiltDropLattice(thisLattice);
                            if (!Lattice.IsNull(getDownLattice))
                            {
                                if (DropLatticeToLattice(getDownLattice, thisLattice))
                                {
                                    droped = true;
                                }
                            }
                        }
                    }
                }
                if (droped)
                {
                    break;
                }
            }
            // Nothing moved in a whole pass, so the board has settled and the queued movements are
            // started.
            if (!droped)
            {
                SetAllItemPosition(GamingStatus.SpecialTrigger);
                break;
            }
        }
    }

    /// <summary>
    /// Moves the top run of drop-capable layers of thisLattice onto targetLattice, returning true
    /// when something was added. It gives up on a null lattice, when source and target are the
    /// same, or when the source is empty.
    /// </summary>
    private bool DropLatticeToLattice(Lattice thisLattice, Lattice targetLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }
        if (Lattice.IsNull(targetLattice))
        {
            return false;
        }
        if (thisLattice == targetLattice)
        {
            return false;
        }
        if (thisLattice.layerCount <= 0)
        {
            return false;
        }
        List<Lattice.LatticeLayer> dropLayers = new List<Lattice.LatticeLayer>();
        // Scans from the top and stops at the first layer that cannot drop. Insert(0) keeps the
        // peeled layers in their original bottom-to-top order.
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            GameItem thisGameItem = thisLayer.layerObject.GetComponent<GameItem>();
            if (thisGameItem.isDrop)
            {
                this.LatticeRemoveLayer(thisLattice, thisLayer);
                dropLayers.Insert(0, thisLayer);
                Vector3 targetLatticePosition = GetLatticeLocalPosition(targetLattice);
                thisGameItem.AddMovePosition(targetLatticePosition);
            }
            else
            {
                break;
            }
        }

        if (!IsFullLattice(targetLattice) && dropLayers.Count > 0)
        {
            for (int i = 0; i < dropLayers.Count; i++)
            {
                // setPosition is false so the queued waypoint animates the fall instead of
                // snapping.
                this.LatticeAddLayer(targetLattice, dropLayers[i], null, false);
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Chooses which upper diagonal neighbour feeds a gap. Lattices in the left half (x / xCount at
    /// most 0.5) look up-right first and the right half up-left, so items slide toward the centre.
    /// With xCount 9 and x 5, 0.556 &gt; 0.5 gives dir -1, so upper-left is tried first.
    /// </summary>
    private Lattice GetUpTiltDropLattice(Lattice thisLattice)
    {
        int dir = thisLattice.x * 1.0f / latticeMatrix.xCount > 0.5f ? -1 : 1;
        Lattice thisLeftUpLattice = latticeMatrix.GetLattice(thisLattice.x - 1, thisLattice.y + 1);
        Lattice thisRightUpLattice = latticeMatrix.GetLattice(thisLattice.x + 1, thisLattice.y + 1);
        Lattice innerUpLattice = dir < 0 ? thisLeftUpLattice : thisRightUpLattice;
        Lattice outerUpLattice = dir < 0 ? thisRightUpLattice : thisLeftUpLattice;
        bool haveLeftUp = false;
        // When both diagonals can drop, the one whose column reaches a spawner without a hole is
        // preferred, so it keeps being refilled. Otherwise the centre side is taken before the
        // outer side.
        if (IsDropLattice(innerUpLattice) && IsDropLattice(outerUpLattice))
        {
            if (UpHaveSpawnLattice(innerUpLattice))
            {
                haveLeftUp = true;
                return innerUpLattice;
            }
            else if (UpHaveSpawnLattice(outerUpLattice))
            {
                haveLeftUp = true;
                return outerUpLattice;
            }
        }
        if (!haveLeftUp)
        {
            if (IsDropLattice(innerUpLattice))
            {
                return innerUpLattice;
            }
            else if (IsDropLattice(outerUpLattice))
            {
                return outerUpLattice;
            }
        }
        return null;
    }
    /// <summary>
    /// Walks up the column from the lattice's own row and returns true at the first lattice that
    /// spawns new items (Spawn type). It returns false at the first null lattice or at the top.
    /// </summary>
    private bool UpHaveSpawnLattice(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }
        for (int i = thisLattice.y; i < latticeMatrix.yCount; i++)
        {
            Lattice upLattice = latticeMatrix.GetLattice(thisLattice.x, i);
            if (Lattice.IsNull(upLattice))
            {
                return false;
            }
            if (upLattice.isSpawn && upLattice.spawnItemType == LatticeSpawnItemType.Spawn)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the nearest non-null lattice above, or null if the column above is all holes or off
    /// the board.
    /// </summary>
    private Lattice GetLatticeUpFirstNotNullLattice(Lattice thisLattice)
    {
        for (int y = thisLattice.y + 1; y < latticeMatrix.yCount; y++)
        {
            Lattice upLattice = latticeMatrix.GetLattice(thisLattice.x, y);
            if (!Lattice.IsNull(upLattice))
            {
                return upLattice;
            }
        }
        return null;
    }

    /// <summary>
    /// Per-frame entry for SpecialTrigger; starts DoSpecialTrigger once.
    /// </summary>
    private void SpecialTrigger()
    {
        if (!isDoSpecialTrigger)
        {
            isDoSpecialTrigger = true;
            StartCoroutine(DoSpecialTrigger());
        }
    }
    /// <summary>
    /// Scans the board column by column. On an AssignLattice spawner holding a single layer, the
    /// content can be swapped for an assign item that adopts the current colour. Drop items resting
    /// on collecting lattices are popped as DropGet. Collected items send play back to DropItem;
    /// otherwise Match levels go on to ComputingMatch and Line levels to WhetherCanGaming.
    /// </summary>
    private IEnumerator DoSpecialTrigger()
    {
        bool haveDropProps = false;
        for (int x = 0; x < latticeMatrix.xCount; x++)
        {
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                if (!Lattice.IsNull(thisLattice))
                {

                    if (thisLattice.isSpawn && thisLattice.spawnItemType == LatticeSpawnItemType.AssignLattice && thisLattice.layerCount == 1)
                    {
                        GameItem thisDefulItem = GetFirstFullItemFromLattice(thisLattice);
                        GameLevelSpawnItems assignItems = gameData.GetCanLoadItemInfo(LatticeSpawnItemType.AssignLattice);
                        if (assignItems != null)
                        {
                            // The assign item is used only if its expand list contains the colour
                            // currently in the lattice, which the new item then takes.
                            if (thisDefulItem != null && assignItems.spawnItem.ContainExpandMatchItem(thisDefulItem.item))
                            {
                                Lattice.LatticeLayer assignLayer = GetLatticeLayer(assignItems.spawnItem, assignItems.itemSpawnInfo, true, GetLatticeLocalPosition(thisLattice));
                                assignLayer.layerObject.GetComponent<GameItem>().SetAssignExpandMatchItem(thisDefulItem.item);
                                this.ClearLatticeAllLayer(thisLattice);
                                this.LatticeAddLayer(thisLattice, assignLayer);
                            }
                        }
                    }
                    if (thisLattice.isGetDropItem)
                    {
                        // Walks layers top down; a drop item is collected only while it is still
                        // able to drop.
                        for (int thisLC = thisLattice.layerCount - 1; thisLC >= 0; thisLC--)
                        {
                            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(thisLC);
                            if (thisLayer.layerObject != null)
                            {
                                GameItem thisItemUI = thisLayer.layerObject.GetComponent<GameItem>();
                                if (thisItemUI.item.itemType == ItemType.DropItem)
                                {
                                    if (thisItemUI.isDrop)
                                    {
                                        yield return StartCoroutine(LatticeLayerToPop(thisLattice, thisLayer, null, ItemPopType.DropGet));
                                        haveDropProps = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        yield return new WaitForSeconds(0.1f);
        if (haveDropProps)
        {
            SetGamingStatus(GamingStatus.DropItem);
        }
        else
        {
            switch (gameLevel.levelType)
            {
                case GameLevelType.Match:
                    SetAllItemPosition(GamingStatus.ComputingMatch);
                    break;
                case GameLevelType.Line:
                    SetAllItemPosition(GamingStatus.WhetherCanGaming);
                    break;
            }
        }
        isDoSpecialTrigger = false;
    }
    /// <summary>
    /// Builds a hint for the current mode. A non-empty hint ends the round and restarts the
    /// idle-prompt clock; none triggers a shuffle.
    /// </summary>
    private void WhetherCanGaming()
    {
        switch (gameLevel.levelType)
        {
            case GameLevelType.Match:
                WhetherCanGaming_PopCompose();
                break;
            case GameLevelType.Line:
                WhetherCanGaming_Line();
                break;
        }

        if (whetherPopLattice != null && whetherPopLattice.latticeCount > 0)
        {
            SetGamingStatus(GamingStatus.RoundOver);
            this.gamingTime = Time.time;
            this.isPromptedLattice = false;
        }
        else
        {
            SetGamingStatus(GamingStatus.RearrangeItem);
        }
    }
    /// <summary>
    /// Inspects one pattern window. It returns colour counts only when every filled pattern cell is
    /// swappable with a full item, exactly two colours appear, and at least one appears once. So
    /// A,A,B gives counts (2,1), while A,A,A (already a match) or A,B,C gives null.
    /// </summary>
    private MatchItemCountInfo GetInMatchItemCount(LatticeMatrix matrix, MatchData match)
    {
        MatchItemCountInfo getInfo = new MatchItemCountInfo();
        for (int mx = 0; mx < match.xCount; mx++)
        {
            for (int my = 0; my < match.yCount; my++)
            {
                Lattice matrixLattice = matrix.GetLattice(mx, my);
                Lattice matchLattice = match.GetLattice(mx, my);
                if (!matchLattice.isNull)
                {
                    if (Lattice.IsNull(matrixLattice))
                    {
                        return null;
                    }
                    GameItem matrixFullItem = GetFirstFullItemFromLattice(matrixLattice);
                    if (matrixFullItem == null || !IsSwapLattice(matrixLattice))
                    {
                        return null;
                    }
                    else
                    {
                        getInfo.AddItem(matrixFullItem, matrixLattice);
                        // Checked after each cell, so a third colour or two colours both appearing
                        // twice or more reject the window early; counts only grow, so the result
                        // is the same as a final check.
                        if (getInfo.getItemSort > 2)
                            return null;
                        if (getInfo.getItemSort > 1)
                        {
                            bool haveDoubleCountItem = true;
                            for (int itemC = 0; itemC < getInfo.getItemSort; itemC++)
                            {
                                if (getInfo.count[itemC] == 1)
                                {
                                    haveDoubleCountItem = false;
                                }
                            }
                            if (haveDoubleCountItem)
                            {
                                return null;
                            }
                        }
                    }
                }
            }
        }

        if (getInfo.getItemSort <= 0)
        {
            return null;
        }
        if (getInfo.getItemSort == 1)
        {
            return null;
        }
        return getInfo;
    }
    /// <summary>
    /// Looks for an available move. For each near-miss window it tries swapping the odd lattice
    /// with each of its four neighbours on a copied window and returns the first swap that makes a
    /// match of at least three. If none exists, the first magic item with a valid partner found on
    /// the scan is used as the hint instead.
    /// </summary>
    private void WhetherCanGaming_PopCompose()
    {
        MatchLatticeList magicLatticeList = new MatchLatticeList();
        var matchCount = matchSetting.allMatchCount;
        for (int i = matchCount - 1; i >= 0; i--)
        {
            MatchData thisMatch = matchSetting.GetMatch(i);
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                for (int x = 0; x < latticeMatrix.xCount; x++)
                {
                    Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                    LatticeMatrix thisMatrix = GetMatchMatrix(x, y, thisMatch);
                    MatchItemCountInfo thisCountInfo = GetInMatchItemCount(thisMatrix, thisMatch);
                    if (thisCountInfo != null)
                    {
                        // The lattice of the colour that appears once: the first colour if its
                        // count is 1, otherwise the second.
                        Lattice nearMatchLattice = thisCountInfo.count[0] == 1 ? thisCountInfo.lastInLattice[0] : thisCountInfo.lastInLattice[1];
                        int nearX = 0;
                        int nearY = 0;
                        for (int mx = 0; mx < thisMatrix.xCount; mx++)
                        {
                            for (int my = 0; my < thisMatrix.yCount; my++)
                            {
                                Lattice matrixLattice = thisMatrix.GetLattice(mx, my);
                                if (matrixLattice == nearMatchLattice)
                                {
                                    nearX = mx;
                                    nearY = my;
                                }
                            }
                        }
                        for (int c = 0; c < 4; c++)
                        {
                            LatticeMatrix newMatrix = GetMatchMatrix(x, y, thisMatch);
                            bool canSwap = false;
                            // Board coordinates of the odd lattice, from the window anchor plus
                            // its offset in the window.
                            int indexX = x + nearX;
                            int indexY = y + nearY;
                            Lattice swapLattice01 = latticeMatrix.GetLattice(indexX, indexY);
                            Lattice swapLattice02 = null;
                            switch (c)
                            {
                                case 0:
                                    swapLattice02 = latticeMatrix.GetLattice(indexX, indexY, LatticeMatrixDirection.Up);
                                    if (IsSwapLattice(swapLattice01, swapLattice02))
                                    {
                                        // Simulates the swap in the copy: the odd cell takes the
                                        // neighbour's lattice, and if the neighbour lies inside
                                        // the window its cell takes the odd lattice. With the
                                        // window at (3,2) and the odd cell at (1,0), the up case
                                        // puts board (4,3) at (1,0) and board (4,2) at (1,1).
                                        newMatrix.SetLattice(nearX, nearY, swapLattice02);
                                        if (nearY + 1 < newMatrix.yCount)
                                        {
                                            newMatrix.SetLattice(nearX, nearY + 1, swapLattice01);
                                        }
                                        canSwap = true;
                                    }
                                    break;
                                case 1:
                                    swapLattice02 = latticeMatrix.GetLattice(indexX, indexY, LatticeMatrixDirection.Down);
                                    if (IsSwapLattice(swapLattice01, swapLattice02))
                                    {
                                        newMatrix.SetLattice(nearX, nearY, swapLattice02);
                                        if (nearY - 1 >= 0)
                                        {
                                            newMatrix.SetLattice(nearX, nearY - 1, swapLattice01);
                                        }
                                        canSwap = true;
                                    }
                                    break;
                                case 2:
                                    swapLattice02 = latticeMatrix.GetLattice(indexX, indexY, LatticeMatrixDirection.Left);
                                    if (IsSwapLattice(swapLattice01, swapLattice02))
                                    {
                                        newMatrix.SetLattice(nearX, nearY, swapLattice02);
                                        if (nearX - 1 >= 0)
                                        {
                                            newMatrix.SetLattice(nearX - 1, nearY, swapLattice01);
                                        }
                                        canSwap = true;
                                    }
                                    break;
                                case 3:
                                    swapLattice02 = latticeMatrix.GetLattice(indexX, indexY, LatticeMatrixDirection.Right);
                                    if (IsSwapLattice(swapLattice01, swapLattice02))
                                    {
                                        newMatrix.SetLattice(nearX, nearY, swapLattice02);
                                        if (nearX + 1 < newMatrix.xCount)
                                        {
                                            newMatrix.SetLattice(nearX + 1, nearY, swapLattice01);
                                        }
                                        canSwap = true;
                                    }
                                    break;
                            }
                            if (canSwap)
                            {
                                MatchLatticeList matchList = GetMatchLatticeList(newMatrix, thisMatch);
                                if (matchList != null)
                                {
                                    if (matchList.latticeCount >= 3)
                                    {
                                        whetherPopLattice = matchList;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    // The magic fallback is recorded only until the first one is found, since
                    // later lattices are skipped once magicLatticeList has entries.
                    Lattice.LatticeLayer magicLayer = GetMagicItemLayer(thisLattice);
                    if (magicLayer != null && magicLatticeList.latticeCount <= 0)
                    {
                        if (IsSwapLattice(thisLattice))
                        {
                            GameItem magicItemUI = magicLayer.layerObject.GetComponent<GameItem>();
                            // A line item needs a neighbouring line-able Standard lattice; the
                            // hint is the item plus that neighbour's connected same-colour group.
                            if (magicItemUI.magicItemType == ItemMagicType.Line)
                            {
                                List<Lattice> sideLatties = latticeMatrix.GetSideLattice(x, y, true);
                                for (int j = 0; j < sideLatties.Count; j++)
                                {
                                    Lattice thisSide = sideLatties[j];
                                    if (IsCanLineLattice(thisSide) && GetStandardItemLayer(thisSide) != null)
                                    {
                                        List<Lattice> sameLattices = GetSameLatticesInSide(thisSide);
                                        magicLatticeList = new MatchLatticeList();
                                        magicLatticeList.AddLattice(thisLattice);
                                        magicLatticeList.AddRangeLattice(sameLattices);
                                        break;
                                    }
                                }
                            }
                            else if (magicItemUI.magicItemType == ItemMagicType.ColorPop)
                            {
                                List<Lattice> sideLatties = latticeMatrix.GetSideLattice(x, y, true);
                                for (int j = 0; j < sideLatties.Count; j++)
                                {
                                    Lattice thisSide = sideLatties[j];
                                    if (IsSwapLattice(thisSide) && GetStandardItemLayer(thisSide) != null)
                                    {
                                        magicLatticeList = new MatchLatticeList();
                                        magicLatticeList.AddLattice(thisLattice);
                                        magicLatticeList.AddLattice(thisSide);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Any other magic item pairs with a swappable neighbour holding a
                                // magic item that is not a line item.
                                List<Lattice> sideLatties = latticeMatrix.GetSideLattice(x, y, true);
                                for (int j = 0; j < sideLatties.Count; j++)
                                {
                                    Lattice thisSide = sideLatties[j];
                                    if (IsSwapLattice(thisSide))
                                    {
                                        Lattice.LatticeLayer thisSideMagicLayer = GetMagicItemLayer(thisSide);
                                        if (thisSideMagicLayer != null)
                                        {
                                            GameItem sideMagicItemUI = thisSideMagicLayer.layerObject.GetComponent<GameItem>();
                                            if (sideMagicItemUI.magicItemType != ItemMagicType.Line)
                                            {
                                                magicLatticeList = new MatchLatticeList();
                                                magicLatticeList.AddLattice(thisLattice);
                                                magicLatticeList.AddLattice(thisSide);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        if (magicLatticeList != null && magicLatticeList.latticeCount > 0)
        {
            // Cancels the prompt on the old hint, if one is showing, before replacing it.
            ClearPromptLattice();
            whetherPopLattice = magicLatticeList;
        }
        else
        {
            whetherPopLattice = null;
        }
    }
    /// <summary>
    /// Line-mode hint: the first connected same-colour group of three or more found while scanning.
    /// Failing that, the first line-prop lattice found is used. Because magicLatticeList is never
    /// null, the fallback can be an empty list, which WhetherCanGaming treats as no move and
    /// shuffles.
    /// </summary>
    private void WhetherCanGaming_Line()
    {
        MatchLatticeList magicLatticeList = new MatchLatticeList();
        MatchLatticeList matchLatticeList = new MatchLatticeList();
        for (int mx = 0; mx < latticeMatrix.xCount; mx++)
        {
            for (int my = 0; my < latticeMatrix.yCount; my++)
            {
                Lattice matrixLattice = latticeMatrix.GetLattice(mx, my);

                //魔法道具
                if (magicLatticeList.latticeCount <= 0)
                {
                    if (IsLineProps(matrixLattice))
                    {
                        magicLatticeList.AddLattice(matrixLattice);
                    }
                }

                //匹配
                List<Lattice> sameLatties = GetSameLatticesInSide(matrixLattice);
                if (sameLatties.Count >= 3)
                {
                    matchLatticeList.AddRangeLattice(sameLatties);
                    whetherPopLattice = matchLatticeList;
                    return;
                }
            }
        }
        //魔法道具
        if (magicLatticeList != null)
        {
            whetherPopLattice = magicLatticeList;
        }
        else
        {
            whetherPopLattice = null;
        }
    }

    /// <summary>
    /// Per-frame entry for RearrangeItem; starts the shuffle once.
    /// </summary>
    private void RearrangeItem()
    {
        if (!doRearrangeItem)
        {
            StartCoroutine(DoRearrangeItem());
            doRearrangeItem = true;
        }
    }
    /// <summary>
    /// Collects swappable lattices with a Standard item and waits 0.8 s. It then swaps random pairs
    /// until fewer than two remain; 7 lattices give 3 swaps and leave one in place. The cascade
    /// that follows runs WhetherCanGaming again, which shuffles again if still needed.
    /// </summary>
    private IEnumerator DoRearrangeItem()
    {
        List<Lattice> allLattice = new List<Lattice>();

        for (int x = 0; x < latticeMatrix.xCount; x++)
        {
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                Lattice matrixLattice = latticeMatrix.GetLattice(x, y);
                if (IsSwapLattice(matrixLattice))
                {
                    if (GetStandardItemLayer(matrixLattice) != null)
                    {
                        allLattice.Add(matrixLattice);
                    }
                }
            }
        }
        yield return new WaitForSeconds(0.8f);
        while (allLattice.Count > 0)
        {
            if (allLattice.Count > 1)
            {
                Lattice lattice01 = allLattice[UnityEngine.Random.Range(0, allLattice.Count)];
                allLattice.Remove(lattice01);
                Lattice lattice02 = allLattice[UnityEngine.Random.Range(0, allLattice.Count)];
                allLattice.Remove(lattice02);
                this.SwapLattice(lattice01, lattice02);
            }
            else
            {
                allLattice.Clear();
            }
        }
        SetAllItemPosition(GamingStatus.DropItem);
        doRearrangeItem = false;
    }



    /// <summary>
    /// Takes finished or hidden items out of curMoveItems; hidden ones have their remaining
    /// movement dropped. It is called every frame in MoveAllItem status, and once the list is empty
    /// play resumes at the status stored by SetAllItemPosition.
    /// </summary>
    private void MoveAllItem()
    {
        for (int i = 0; i < gameData.curMoveItems.Count; i++)
        {
            GameItem moveItem = gameData.curMoveItems[i];
            if (moveItem.isHide)
            {
                moveItem.ClearMove();
                gameData.curMoveItems.Remove(moveItem);
            }
            else if (!moveItem.needMove)
            {
                gameData.curMoveItems.Remove(moveItem);
            }
        }
        if (gameData.curMoveItems.Count <= 0)
        {
            this.SetGamingStatus(this.movedGameStatus);
        }
    }
    /// <summary>
    /// Ignores the frame when the pointer is over a UI object, checking the mouse first and then
    /// touch id 0. In Match mode, after 4 s without a touch it prompts the hint once, or the
    /// guide's lattices during a tutorial. Any press clears the prompt and restarts the idle clock.
    /// </summary>
    private void PlayerInput()
    {
        EventSystem eventSystem = EventSystem.current;
        if (eventSystem != null)
        {
            if (eventSystem.IsPointerOverGameObject())
            {
                return;
            }

            if (eventSystem.IsPointerOverGameObject(0))
            {
                return;
            }
        }

        switch (this.gameLevel.levelType)
        {
            case GameLevelType.Match:
                if (Time.time - this.gamingTime > 4 && !isPromptedLattice && !isTouching)
                {
                    if (this.currentGameGuide == null)
                    {
                        if (this.whetherPopLattice != null)
                        {
                            for (int i = 0; i < this.whetherPopLattice.latticeCount; i++)
                            {
                                SetLatticeItemStatus(this.whetherPopLattice.GetLattice(i), GameItemStatus.Prompt);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < this.currentGameGuide.coordCount; i++)
                        {
                            IntVector2 thisCoord = this.currentGameGuide.GetCoord(i);
                            if (thisCoord != null)
                            {
                                Lattice lattice = latticeMatrix.GetLattice(thisCoord.x, thisCoord.y);
                                SetLatticeItemStatus(lattice, GameItemStatus.Prompt);
                            }
                        }
                    }
                    isPromptedLattice = true;
                }
                PlayerInputMatch_3();

                break;
            case GameLevelType.Line:
                PlayerInputLine();
                break;
        }

        //清除提示
        if (Input.GetMouseButtonDown(0))
        {
            ClearPromptLattice();
        }
    }


    /// <summary>
    /// Match-mode input. A press on a touchable lattice selects it, or arms deselection if it was
    /// already selected; a line prop also starts a line path. While held, line props hand control
    /// to PlayerInputLine. Otherwise reaching an orthogonal neighbour swaps at once and animates
    /// into ComputingItemSwap or ComputingMatch. Release resets the gesture.
    /// </summary>
    private void PlayerInputMatch_3()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Every new press starts an empty path so a previous path cannot carry over.
            lineLattices.Clear();
            //如果点击的是道具或者背景
            Lattice touchLattice = GetTouchLattice();
            if (!Lattice.IsNull(touchLattice))
            {
                if (IsTouchLattice(touchLattice))
                {
                    isTouching = true;
                    if (curselectLattice == touchLattice)
                    {
                        clearSelectLattice = true;
                    }
                    else
                    {
                        if (curselectLattice != null)
                        {
                            SetLatticeItemStatus(curselectLattice, GameItemStatus.CancelSelect);
                        }
                        curselectLattice = touchLattice;
                        //检测是不是线性道具
                        if (IsLineProps(touchLattice))
                        {
                            //线性选择
                            this.AddLatticeToLineList(touchLattice);
                        }
                        SetLatticeItemStatus(touchLattice, GameItemStatus.OnSelect);
                    }
                }
            }
            else
            {
                isTouching = false;
            }
        }
        if (isTouching)
        {
            //检测是不是线性道具
            if (IsLineProps(curselectLattice))
            {
                //线性选择
                PlayerInputLine();
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    //如果点击的道具
                    if (isTouching)
                    {
                        Lattice touchLattice = GetTouchLattice();
                        // Updated every frame while held, even to null or a non-neighbour. After a
                        // swap it holds the target, which ComputingMatch and SetAllItemPosition
                        // rely on.
                        curTouchLattice = touchLattice;
                        if (!Lattice.IsNull(touchLattice))
                        {
                            //如果点击的是道具且和上次点击的道具相邻
                            if (IsTouchLattice(touchLattice))
                            {
                                if (IsSideLattice(curselectLattice, touchLattice))
                                {
                                    //如果可以交换
                                    if (this.SwapLattice(curselectLattice, touchLattice))
                                    {
                                        // Ends the gesture at the swap so the same drag cannot
                                        // swap again, and keeps a release from cancelling the new
                                        // selection.
                                        isTouching = false;
                                        clearSelectLattice = false;
                                        //将方块交换位置，并计算所有的combo结果
                                        ItemSwapSetting.SwapData swapData = itemSwitchSetting.HaveSwitchData(curselectLattice, curTouchLattice);
                                        if (swapData != null)
                                        {
                                            SetAllItemPosition(GamingStatus.ComputingItemSwap);
                                        }
                                        else
                                        {
                                            SetAllItemPosition(GamingStatus.ComputingMatch);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                // A path of three or more at release is dropped here; only PlayerInputLine pops
                // paths.
                if (Input.GetMouseButtonUp(0))
                {
                    if (lineLattices.Count >= 3)
                    {
                        lineLattices.Clear();
                    }
                    if (this.clearSelectLattice)
                    {
                        this.clearSelectLattice = false;
                        if (curselectLattice != null)
                        {
                            this.SetLatticeItemStatus(curselectLattice, GameItemStatus.CancelSelect);
                        }
                        curselectLattice = null;
                    }
                    isTouching = false;
                    curTouchLattice = null;
                }
            }
        }
    }

    /// <summary>
    /// Line-mode input, also used while a line prop is held in Match mode. Dragging grows or trims
    /// the path through AddLatticeToLineList and moves follow-line items to the path end. Release
    /// pops the path when it is long enough (2 when it began on a line prop, else 3); otherwise it
    /// cancels it.
    /// </summary>
    private void PlayerInputLine()
    {
        if (Input.GetMouseButtonDown(0))
        {
            lineLattices.Clear();
            //如果点击的是道具或者背景
            Lattice touchLattice = GetTouchLattice();
            if (!Lattice.IsNull(touchLattice))
            {
                isTouching = true;
                //设置选中
                curselectLattice = touchLattice;
                //加入到线性列表里
                this.AddLatticeToLineList(touchLattice);
                SetLatticeItemStatus(touchLattice, GameItemStatus.OnSelect);
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (isTouching)
            {
                Lattice touchLattice = GetTouchLattice();
                //如果点击的道具
                if (!Lattice.IsNull(touchLattice))
                {
                    //如果点击的是道具且和上次点击的道具相邻
                    if (curTouchLattice != touchLattice)
                    {
                        //加入到线性列表里
                        this.AddLatticeToLineList(touchLattice);

                        //加载匹配层级
                        if (lineLattices.Count > 0 && touchLattice == lineLattices[lineLattices.Count - 1])
                        {
                            // Follow-line layers are returned to their start lattices, then
                            // collected again from every path lattice and drawn at the new end, so
                            // trimming the path leaves none stranded.
                            for (int i = 0; i < fllowLineItemUI.Count; i++)
                            {
                                fllowLineItemUI[i].fllowLayer.layerObject.transform.localPosition = this.GetLatticeLocalPosition(fllowLineItemUI[i].startLattice);
                            }
                            fllowLineItemUI.Clear();

                            for (int i = 0; i < lineLattices.Count; i++)
                            {
                                Lattice thisLattice = lineLattices[i];
                                for (int j = 0; j < thisLattice.layerCount; j++)
                                {
                                    Lattice.LatticeLayer latticeLayer = thisLattice.GetLayer(j);
                                    GameItem FllowItemUI = latticeLayer.layerObject.GetComponent<GameItem>();
                                    if (FllowItemUI.isFollowLine)
                                    {
                                        fllowLineItemUI.Add(new FllowLineItemInfo(thisLattice, latticeLayer));
                                    }
                                }
                            }
                            for (int i = 0; i < fllowLineItemUI.Count; i++)
                            {
                                fllowLineItemUI[i].fllowLayer.layerObject.transform.localPosition = this.GetLatticeLocalPosition(touchLattice);
                            }
                            // The setting is picked by path length minus one, so a 4-lattice path
                            // uses index 3. Its award sound is preferred over the general line
                            // sound.
                            LinePopSetting.LineSettingInfo setting = linePopSetting.GetSettingInfo(lineLattices.Count - 1);
                            if (setting != null)
                            {
                                if (setting.haveAward && setting.sound != null)
                                {
                                    Cyvotor_AudioManager.inter.Play(setting.sound, false, false);
                                }
                                else if (linePopSetting.lineSound != null)
                                {
                                    Cyvotor_AudioManager.inter.Play(linePopSetting.lineSound, false, false);
                                }
                            }
                        }
                        //高亮特效
                        this.HighlightLineItem();
                        // Recorded only after handling, so the same lattice is not processed again
                        // on every held frame.
                        curTouchLattice = touchLattice;
                    }
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            bool clearLine = false;
            // The first pressed lattice decides the minimum length: a line prop only needs one
            // more lattice.
            if (IsLineProps(curselectLattice))
            {
                if (lineLattices.Count >= 2)
                {
                    SetGamingStatus(GamingStatus.PopLineLattice);
                }
                else
                {
                    clearLine = true;
                }
            }
            else
            {
                if (lineLattices.Count >= 3)
                {
                    SetGamingStatus(GamingStatus.PopLineLattice);
                }
                else
                {
                    clearLine = true;
                }
            }

            this.curselectLattice = this.curTouchLattice = null;
            if (clearLine)
            {
                for (int i = 0; i < lineLattices.Count; i++)
                {
                    SetLatticeItemStatus(lineLattices[i], GameItemStatus.CancelSelect);
                }
                for (int i = 0; i < this.fllowLineItemUI.Count; i++)
                {
                    FllowLineItemInfo lineItemInfo = this.fllowLineItemUI[i];
                    lineItemInfo.fllowLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(lineItemInfo.startLattice);
                }
                lineLattices.Clear();
            }
            else
            {
                // On success, follow-line layers move from their start lattices into the final
                // lattice of the path.
                Lattice touchLattice = lineLattices[lineLattices.Count - 1];
                for (int i = 0; i < this.fllowLineItemUI.Count; i++)
                {
                    FllowLineItemInfo lineItemInfo = this.fllowLineItemUI[i];
                    this.LatticeRemoveLayer(lineItemInfo.startLattice, lineItemInfo.fllowLayer);
                    this.LatticeAddLayer(touchLattice, lineItemInfo.fllowLayer);
                }
            }
            this.fllowLineItemUI.Clear();
            ClearHighlightLattice();
            isTouching = false;
        }
    }

    /// <summary>
    /// Adds a lattice to the path, or trims back to it if it is already there. A new lattice must
    /// touch the last one, diagonals included, and be line-able. It must also share the last
    /// lattice's Standard item, or either lattice must be a line prop. The first lattice only needs
    /// to be line-able.
    /// </summary>
    private void AddLatticeToLineList(Lattice thisLattice)
    {
        if (!lineLattices.Contains(thisLattice))
        {
            if (lineLattices.Count > 0)
            {
                Lattice lastLattice = lineLattices[lineLattices.Count - 1];
                if (IsSideLattice(thisLattice, lastLattice, false))
                {
                    bool canAdd = false;
                    Lattice.LatticeLayer thisDefulLayer = GetStandardItemLayer(thisLattice);
                    Lattice.LatticeLayer lastDefulLayer = GetStandardItemLayer(lastLattice);
                    if (IsCanLineLattice(thisLattice))
                    {
                        if (thisDefulLayer != null && lastDefulLayer != null)
                        {
                            if (thisDefulLayer.layerObject.GetComponent<GameItem>().item == lastDefulLayer.layerObject.GetComponent<GameItem>().item)
                            {
                                canAdd = true;
                            }
                        }
                        else
                        {
                            if (IsLineProps(lastLattice) || IsLineProps(thisLattice))
                            {
                                canAdd = true;
                            }
                        }


                        if (canAdd)
                        {
                            lineLattices.Add(thisLattice);
                            this.SetLatticeItemStatus(thisLattice, GameItemStatus.OnSelect);
                        }
                    }
                }
            }
            else
            {
                if (IsCanLineLattice(thisLattice))
                {
                    lineLattices.Add(thisLattice);
                }
            }
        }
        else
        {
            // Revisiting a path lattice drops everything after it: with path A,B,C,D, returning to
            // B cancels and removes C and D.
            bool clear = false;
            for (int i = 0; i < lineLattices.Count; i++)
            {
                Lattice findLattice = lineLattices[i];
                if (clear)
                {
                    this.SetLatticeItemStatus(lineLattices[i], GameItemStatus.CancelSelect);
                    lineLattices.RemoveAt(i);
                    i--;
                }
                if (findLattice == thisLattice)
                {
                    clear = true;
                }
            }
        }
    }

    /// <summary>
    /// When the path ends on a Standard lattice, path lattices, same-colour lattices and line props
    /// stay opaque and all else fades to 0.5. When it ends on a line prop, everything is opaque.
    /// </summary>
    private void HighlightLineItem()
    {
        if (lineLattices.Count > 0)
        {
            Lattice lastLattice = lineLattices[lineLattices.Count - 1];
            GameItem standardItemUI = this.GetFirstFullItemFromLattice(lastLattice);
            if (this.IsLineProps(lastLattice))
            {
                this.ClearHighlightLattice();
            }
            else
            {
                for (int x = 0; x < latticeMatrix.xCount; x++)
                {
                    for (int y = 0; y < latticeMatrix.yCount; y++)
                    {
                        Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                        if (lineLattices.Contains(thisLattice))
                        {
                            this.SetLatticeAlpha(thisLattice, 1f);
                        }
                        else
                        {
                            GameItem thisItemUI = this.GetFirstFullItemFromLattice(thisLattice);
                            if (thisItemUI != null)
                            {
                                if (thisItemUI.item == standardItemUI.item)
                                {
                                    this.SetLatticeAlpha(thisLattice, 1f);
                                }
                                else
                                {
                                    if (this.IsLineProps(thisLattice))
                                    {
                                        this.SetLatticeAlpha(thisLattice, 1f);
                                    }
                                    else
                                    {
                                        this.SetLatticeAlpha(thisLattice, 0.5f);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores full alpha on every lattice; used after highlights and colour effects.
    /// </summary>
    private void ClearHighlightLattice()
    {
        for (int x = 0; x < latticeMatrix.xCount; x++)
        {
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                this.SetLatticeAlpha(thisLattice, 1f);
            }
        }
    }
    /// <summary>
    /// True if any layer is a magic item of type Line.
    /// </summary>
    private bool IsLineProps(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            GameItem thisGameItem = thisLayer.layerObject.GetComponent<GameItem>();
            if (thisGameItem.item.itemType == ItemType.MagicItem)
            {
                if (thisGameItem.item.magicItemType == ItemMagicType.Line)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Scans layers top down: the first isLine layer makes the lattice line-able, and an isStopLine
    /// layer above it hides it.
    /// </summary>
    private bool IsCanLineLattice(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            GameItem thisGameItem = thisLayer.layerObject.GetComponent<GameItem>();
            if (thisGameItem.isLine)
            {
                return true;
            }
            if (thisGameItem.isStopLine)
            {
                break;
            }
        }
        return false;
    }
    /// <summary>
    /// Raycasts from itemCamera through the mouse and accepts only colliders tagged "Item". It maps
    /// the collider's local position to the nearest grid cell; a collider at (250,390) rounds to
    /// (2,3). During a guide step, lattices outside the guide return null.
    /// </summary>
    public Lattice GetTouchLattice()
    {
        Ray ray = itemCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Item")
        {
            Lattice touchLattice = GetLatticeFromPosition(hit.collider.transform.localPosition.x, hit.collider.transform.localPosition.y);
            if (this.currentGameGuide != null)
            {
                if (!this.currentGameGuide.Contains(touchLattice))
                {
                    touchLattice = null;
                }
            }
            return touchLattice;
        }
        return null;
    }

    /// <summary>
    /// Rounds to the nearest cell, so positions within half a cell of a centre map to that lattice.
    /// </summary>
    public Lattice GetLatticeFromPosition(float xPos, float yPox)
    {
        int x = Mathf.RoundToInt(xPos / itemSize);
        int y = Mathf.RoundToInt(yPox / itemSize);
        return latticeMatrix.GetLattice(x, y);
    }

    /// <summary>
    /// Returns the top run of touchable layers, bottom to top, stopping at the first layer that is
    /// not touchable. For example, layers [fixed, standard, overlay] with the last two touchable
    /// give [standard, overlay].
    /// </summary>
    private List<Lattice.LatticeLayer> GetSwapLayer(Lattice thisLattice)
    {
        List<Lattice.LatticeLayer> swapLayer = new List<Lattice.LatticeLayer>();
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            if (thisLayer.layerObject.GetComponent<GameItem>().isTouch)
            {
                swapLayer.Insert(0, thisLayer);
            }
            else
            {
                break;
            }
        }

        return swapLayer;
    }

    /// <summary>
    /// Both lattices must have at least one touchable top layer.
    /// </summary>
    private bool IsSwapLattice(Lattice thisLattice, Lattice targetLattice)
    {
        if (this.IsSwapLattice(thisLattice) && IsSwapLattice(targetLattice))
        {
            return true;
        }
        return false;
    }
    private bool IsSwapLattice(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }

        List<Lattice.LatticeLayer> swapLayers = GetSwapLayer(thisLattice);
        if (swapLayers.Count <= 0)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Exchanges the touchable top layers of two lattices and queues each moved item to travel from
    /// its old cell to its new one. It returns false if either lattice is null or has nothing to
    /// swap. Adjacency is not checked here, which lets the same call reverse swaps and shuffle the
    /// board.
    /// </summary>
    private bool SwapLattice(Lattice thisLattice, Lattice targetLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }
        if (Lattice.IsNull(targetLattice))
        {
            return false;
        }
        List<Lattice.LatticeLayer> thisSwapLayers = GetSwapLayer(thisLattice);
        List<Lattice.LatticeLayer> targetSwapLayers = GetSwapLayer(targetLattice);
        if (targetSwapLayers.Count <= 0)
        {
            return false;
        }
        if (thisSwapLayers.Count <= 0)
        {
            return false;
        }
        this.SetLatticeItemStatus(thisLattice, GameItemStatus.CancelSelect);
        this.SetLatticeItemStatus(targetLattice, GameItemStatus.CancelSelect);

        // Both runs are lifted before either is added, so neither lattice receives its own layers
        // back.
        thisLattice.RemoveRangeLayer(thisSwapLayers);
        targetLattice.RemoveRangeLayer(targetSwapLayers);
        for (int i = 0; i < targetSwapLayers.Count; i++)
        {
            this.LatticeAddLayer(thisLattice, targetSwapLayers[i], false);
            Vector3 targetPosition = GetLatticeLocalPosition(targetLattice.x, targetLattice.y);
            Vector3 thisLatticePosition = GetLatticeLocalPosition(thisLattice.x, thisLattice.y);
            GameItem swapItem = targetSwapLayers[i].layerObject.GetComponent<GameItem>();
            swapItem.AddMovePosition(targetPosition);
            swapItem.AddMovePosition(thisLatticePosition);
        }
        for (int i = 0; i < thisSwapLayers.Count; i++)
        {
            this.LatticeAddLayer(targetLattice, thisSwapLayers[i], false);
            Vector3 thisPosition = GetLatticeLocalPosition(thisLattice.x, thisLattice.y);
            Vector3 targetLatticePosition = GetLatticeLocalPosition(targetLattice.x, targetLattice.y);
            GameItem swapItem = thisSwapLayers[i].layerObject.GetComponent<GameItem>();
            swapItem.AddMovePosition(thisPosition);
            swapItem.AddMovePosition(targetLatticePosition);
        }

        return true;
    }

    /// <summary>
    /// Phase body for ChooseUseProps; ClearSurplusStep parks gamingStatus here between bonus
    /// rounds.
    /// </summary>
    private void ChooseUseProps()
    {

    }
    /// <summary>
    /// Public entry for a booster on a lattice; it is ignored while a booster is still running.
    /// </summary>
    public void UseGameBooster(GameBooster useProp, Lattice thisLattice)
    {
        if (!isDoGameBooster)
        {
            this.ClearPromptLattice();
            this.StartCoroutine(DoGameBooster(useProp, thisLattice));
            isDoGameBooster = true;
        }
    }
    /// <summary>
    /// The colour is the target lattice's Standard item, falling back to the last popped one.
    /// ClearLattice hits every layer of the target once, top first. Horizontal and Vertical clear
    /// the whole row or column, XCross both diagonals, and ColorPop every lattice of that colour.
    /// Play then returns to DropItem.
    /// </summary>
    private IEnumerator DoGameBooster(GameBooster useBooster, Lattice thisLattice)
    {
        Item sameItem = lastPopItem;
        Lattice.LatticeLayer thisDefulLayer = GetStandardItemLayer(thisLattice);
        if (thisDefulLayer != null)
        {
            sameItem = thisDefulLayer.layerObject.GetComponent<GameItem>().item;
        }
        Lattice centerLattice = thisLattice;
        switch (useBooster.boosterType)
        {
            case GameBoosterType.ClearLattice:
                Cyvotor_AudioManager.inter.Play(useBooster.boosterAudio);
                for (int thisLC = thisLattice.layerCount - 1; thisLC >= 0; thisLC--)
                {
                    Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(thisLC);
                    yield return StartCoroutine(LatticeLayerDie(thisLayer));
                }
                break;
            case GameBoosterType.Horizontal:
                // The sweep starts at column 0 of the target's row, so GetHorizontalLattices
                // covers the full row and the effect plays from the left edge. Target (4,6) uses
                // centre (0,6).
                centerLattice = latticeMatrix.GetLattice(0, thisLattice.y);
                List<Lattice> horLattices = GetHorizontalLattices(centerLattice, true);
                this.AddEffectToLattice(centerLattice, useBooster.boosterEffect);
                Cyvotor_AudioManager.inter.Play(useBooster.boosterAudio);
                yield return StartCoroutine(LatticesPop(horLattices, false, sameItem, ItemPopType.HorizontalPop));

                break;
            case GameBoosterType.Vertical:
                centerLattice = latticeMatrix.GetLattice(thisLattice.x, 0);
                List<Lattice> verLattice = GetVerticalLattices(centerLattice, true);
                this.AddEffectToLattice(centerLattice, useBooster.boosterEffect);
                Cyvotor_AudioManager.inter.Play(useBooster.boosterAudio);
                yield return StartCoroutine(LatticesPop(verLattice, false, sameItem, ItemPopType.VerticalPop));
                break;
            case GameBoosterType.XCross:
                List<Lattice> xLattices = GetXCrossLattices(thisLattice, true);
                AddEffectToLattice(thisLattice, useBooster.boosterEffect);
                Cyvotor_AudioManager.inter.Play(useBooster.boosterAudio);
                yield return StartCoroutine(LatticesPop(xLattices, false, sameItem, ItemPopType.XCrossPop));
                break;
            case GameBoosterType.ColorPop:
                List<Lattice> colorLattice = GetAllItemLattices(sameItem);
                Cyvotor_AudioManager.inter.Play(useBooster.boosterAudio);
                yield return StartCoroutine(LatticesPop(colorLattice, false, sameItem, ItemPopType.ColorPop));
                break;
        }
        yield return new WaitForSeconds(0.2f);
        isDoGameBooster = false;
        this.SetGamingStatus(GamingStatus.DropItem);
    }


    /// <summary>
    /// Per-frame entry for LevelCompose; starts the celebration once.
    /// </summary>
    private void LevelCompose()
    {
        if (!isDoLevelCompose)
        {
            this.StartCoroutine(DoLevelCompose());
            isDoLevelCompose = true;
        }
    }
    /// <summary>
    /// Sweeps a celebration status across the board one column every 0.07 s (about 0.63 s for 9
    /// columns). It holds 2 s, sweeps the cancel status back, then moves to the bonus phase.
    /// </summary>
    private IEnumerator DoLevelCompose()
    {
        for (int x = 0; x < latticeMatrix.xCount; x++)
        {
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                SetLatticeItemStatus(thisLattice, GameItemStatus.LevelCompose);
            }
            yield return new WaitForSeconds(0.07f);
        }
        yield return new WaitForSeconds(2f);
        for (int x = 0; x < latticeMatrix.xCount; x++)
        {
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                SetLatticeItemStatus(thisLattice, GameItemStatus.CancelSelect);
            }
            yield return new WaitForSeconds(0.07f);
        }
        this.SetGameStatus(GameStatus.ClearSurplusStep);
        isDoLevelCompose = false;
    }


    /// <summary>
    /// Bonus phase after a win. The first call reads moves or seconds left: if any remain, one
    /// bonus round starts; if none, bonuses are granted, stars recorded, the next level unlocked
    /// and the level passed. Later calls drive MoveAllItem, because Gaming is not running outside
    /// InGaming. On BonusTimeRoundEnd the flag is cleared, so the next frame checks what is left
    /// again.
    /// </summary>
    private void ClearSurplusStep()
    {
        if (!isDoClearSurplusStep)
        {
            isDoClearSurplusStep = true;
            int surStep = 0;
            switch (this.gameLevel.levelLimit)
            {
                case GameLevelLimitType.Moves:
                    surStep = gameData.gameMoves;
                    break;
                case GameLevelLimitType.Time:
                    surStep = gameData.getGameTimeLeft;
                    break;
            }

            if (surStep > 0)
            {
                this.StartCoroutine(DoClearSurplusStep());
            }
            else
            {
                foreach (BonusData thisBonus in gameData.getCurBonus)
                {
                    PlayerDataManager.inter.GetGameBonus(thisBonus);
                }
                gameLevel.SetStar(gameData.currentStarCount);
                gameLevel.UnlockNextLevel();
                this.SetGameStatus(GameStatus.LevelPass);
            }
        }
        else
        {
            if (gamingStatus == GamingStatus.MoveAllItem)
            {
                MoveAllItem();
            }
            else if (gamingStatus == GamingStatus.BonusTimeRoundEnd)
            {
                isDoClearSurplusStep = false;
                // Assigned directly, so no status-change events fire between bonus rounds.
                gamingStatus = GamingStatus.ChooseUseProps;
            }
        }
    }

    /// <summary>
    /// If special items (bomb, line or colour) remain, they pop first using the last popped colour,
    /// and that round gives no bonus items. Otherwise the Standard lattices are split into 10
    /// groups. While moves or time remain, one random lattice per group gets a bonus item that is
    /// then popped for bonusTimeScore.
    /// </summary>
    private IEnumerator DoClearSurplusStep()
    {
        bool haveMagicItemLattice = false;
        for (int x = 0; x < latticeMatrix.xCount; x++)
        {
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                Lattice.LatticeLayer magicItemLayer = GetMagicItemLayer(thisLattice);
                if (magicItemLayer != null)
                {
                    GameItem thisGameItem = magicItemLayer.layerObject.GetComponent<GameItem>();
                    if (thisGameItem.magicItemType == ItemMagicType.Bomb
                        || thisGameItem.magicItemType == ItemMagicType.HorizontalPop
                        || thisGameItem.magicItemType == ItemMagicType.VerticalPop
                        || thisGameItem.magicItemType == ItemMagicType.ColorPop)
                    {
                        haveMagicItemLattice = true;
                        yield return StartCoroutine(LatticePop(thisLattice, true, lastPopItem, ItemPopType.StandardPop));
                    }
                }
            }
        }
        if (!haveMagicItemLattice)
        {
            List<Lattice> defulLattices = new List<Lattice>();
            for (int x = 0; x < latticeMatrix.xCount; x++)
            {
                for (int y = 0; y < latticeMatrix.yCount; y++)
                {
                    Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                    if (GetStandardItemLayer(thisLattice) != null)
                    {
                        defulLattices.Add(thisLattice);
                    }
                }
            }
            // Group size is the count divided by 10, rounded down, at least 1. With 47 lattices it
            // is 4, so groups are 0-3, 4-7 and so on up to 36-39; lattices 40-46 are never picked.
            // With 3 moves left only the first three groups get an item.
            int everGroupC = Mathf.Max(1, Mathf.FloorToInt(defulLattices.Count / 10f));
            List<Lattice> thisBomb = new List<Lattice>();
            for (int bombC = 0; bombC < 10; bombC++)
            {
                int curSurValue = 0;
                switch (this.gameLevel.levelLimit)
                {
                    case GameLevelLimitType.Moves:
                        curSurValue = gameData.gameMoves;
                        break;
                    case GameLevelLimitType.Time:
                        curSurValue = gameData.getGameTimeLeft;
                        break;
                }
                if (curSurValue > 0 && bombC * everGroupC < defulLattices.Count)
                {
                    // Unity's integer Random.Range excludes the upper bound, so the pick stays
                    // inside the group.
                    int thisLC = UnityEngine.Random.Range(bombC * everGroupC, bombC * everGroupC + everGroupC);
                    Lattice thisAddLattice = defulLattices[thisLC];
                    Vector3 linePos = itemRoot.transform.TransformPoint(GetLatticeLocalPosition(thisAddLattice));
                    List<Vector3> targetPoss = new List<Vector3>();
                    targetPoss.Add(linePos);
                    FllowParticles.inter.Spawn(gameData.movesTargetTransform.TargetGetTransform().position, targetPoss, 0, this.gameSetting.gameSoundSetting.clearMovesSound);
                    Cyvotor_AudioManager.inter.Play(this.gameSetting.gameSoundSetting.clearMovesSound);
                    switch (gameLevel.levelLimit)
                    {
                        case GameLevelLimitType.Moves:
                            this.onGameMovesChange(-1);
                            break;
                        case GameLevelLimitType.Time:
                            // gameTime counts up (one per second in UpdateGameTime, and AddTimes
                            // grants time by subtracting), so adding 5 uses five seconds of the
                            // limit for each bonus item.
                            gameData.gameTime += 5;

                            break;
                    }

                    yield return new WaitForSeconds(0.4f);
                    Lattice.LatticeLayer bonusItemLayer = GetLatticeLayer(this.gameSetting.randomBonusTimeItem);
                    this.LatticeAddLayer(thisAddLattice, bonusItemLayer);
                    SetAllItemDepth();
                    thisBomb.Add(thisAddLattice);
                    this.AddForceToLattice(thisAddLattice);
                    this.SetLatticeItemStatus(thisAddLattice, GameItemStatus.Spawn);
                }
            }
            for (int thisBombC = 0; thisBombC < thisBomb.Count; thisBombC++)
            {
                Lattice thisLattice = thisBomb[thisBombC];
                this.onGameScoreChange(this.gameSetting.bonusTimeScore);
                this.onShowGameScoreHUD(this.gameSetting.bonusTimeScore, GetLatticeLocalPosition(thisLattice));
                yield return StartCoroutine(LatticePop(thisLattice, true, null, ItemPopType.StandardPop));
            }
        }
        // DropItem ends by queuing movement with SpecialTrigger as the next status; the call after
        // it replaces that with BonusTimeRoundEnd.
        DropItem();
        SetAllItemPosition(GamingStatus.BonusTimeRoundEnd);
    }

    /// <summary>
    /// Decides by the topmost layer that has a GameItem: droppable gives true, anything else false.
    /// An empty lattice gives false.
    /// </summary>
    private bool IsDropLattice(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }

        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            GameItem thisGameItem = thisLayer == null ? null : thisLayer.layerObject.GetComponent<GameItem>();
            if (thisGameItem != null)
            {
                if (thisGameItem.isDrop)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// True if any layer's item fills the cell; lower layers count too.
    /// </summary>
    private bool IsFullLattice(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }
        for (int i = 0; i < thisLattice.layerCount; i++)
        {
            if (thisLattice.GetLayer(i).layerObject != null)
            {
                if (thisLattice.GetLayer(i).layerObject.GetComponent<GameItem>().isFull)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Only the top layer decides whether the player can touch the lattice.
    /// </summary>
    private bool IsTouchLattice(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }

        if (thisLattice.GetLastLayer() != null && thisLattice.GetLastLayer().layerObject.GetComponent<GameItem>().isTouch)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True when every layer is a Standard item; an empty non-null lattice also returns true.
    /// </summary>
    private bool IsStandardLattice(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            GameItem thisGameItem = thisLayer.layerObject.GetComponent<GameItem>();
            if (thisGameItem.item.itemType != ItemType.Standard)
            {
                return false;
            }
        }
        return true;
    }
    private bool IsSideLattice(Lattice thisLattice, Lattice targetLattice)
    {
        return this.IsSideLattice(thisLattice, targetLattice, true);
    }
    /// <summary>
    /// Neighbours lie within one step on both axes and are not the same lattice. With isQuartet
    /// they must also share a row or column, so (2,2) and (3,3) are neighbours only when isQuartet
    /// is false.
    /// </summary>
    private bool IsSideLattice(Lattice thisLattice, Lattice targetLattice, bool isQuartet)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }
        if (Lattice.IsNull(targetLattice))
        {
            return false;
        }
        if (thisLattice == targetLattice)
        {
            return false;
        }
        if (Mathf.Abs(thisLattice.x - targetLattice.x) <= 1
            && Mathf.Abs(thisLattice.y - targetLattice.y) <= 1)
        {
            if (isQuartet)
            {
                if (thisLattice.x == targetLattice.x || thisLattice.y == targetLattice.y)
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        return false;
    }
    private bool IsMagicItemLattice(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            GameItem thisGameItem = thisLayer.layerObject.GetComponent<GameItem>();
            if (thisGameItem.itemType == ItemType.MagicItem)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Compares the topmost Standard items; false if either lattice has none.
    /// </summary>
    private bool IsSameDefulItemLattice(Lattice thisLattice, Lattice targetLattice)
    {
        Lattice.LatticeLayer thisDefulLayer = GetStandardItemLayer(thisLattice);
        Lattice.LatticeLayer targetDefulLayer = GetStandardItemLayer(targetLattice);
        if (thisDefulLayer != null && targetDefulLayer != null)
        {
            if (thisDefulLayer.layerObject.GetComponent<GameItem>().item == targetDefulLayer.layerObject.GetComponent<GameItem>().item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An item matches the target directly or through its current expand colour; null on either
    /// side never matches.
    /// </summary>
    private bool IsSameComposeItem(GameItem curItemUI, Item targetItem)
    {
        if (curItemUI == null || targetItem == null)
        {
            return false;
        }

        if (curItemUI.item == targetItem || curItemUI.getExpandMatch.curExpandItem == targetItem)
        {
            return true;
        }
        return false;
    }

    private bool IsHaveStandardLattice(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }

        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            GameItem thisGameItem = thisLayer.layerObject.GetComponent<GameItem>();
            if (thisGameItem.item.itemType == ItemType.Standard)
            {
                return true;
            }
        }
        return false;
    }

    private bool IsHaveItemInThisLattice(Lattice thisLattice, Item thisItem)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }

        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            GameItem thisGameItem = thisLayer.layerObject.GetComponent<GameItem>();
            if (thisGameItem.item == thisItem)
            {
                return true;
            }
        }
        return false;
    }

    private bool IsHaveAroundPopLattice(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }

        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            GameItem thisGameItem = thisLayer.layerObject == null ? null : thisLayer.layerObject.GetComponent<GameItem>();
            if (thisGameItem != null)
            {
                if (thisGameItem.isAroundPop)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A lattice can be replaced when it holds a Standard item, its top layer is touchable, and its
    /// colour is not excluded.
    /// </summary>
    private bool IscanReplacedLattice(Lattice thisLattice, List<Item> excludeItems)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return false;
        }
        Lattice.LatticeLayer standardLayer = GetStandardItemLayer(thisLattice);
        if (standardLayer == null)
        {
            return false;
        }
        if (!IsTouchLattice(thisLattice))
        {
            return false;
        }

        GameItem thisItemUI = standardLayer.layerObject.GetComponent<GameItem>();
        if (excludeItems.Contains(thisItemUI.item))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Overloads without a death type attribute the pops to the player.
    /// </summary>
    private IEnumerator LatticesPop(List<Lattice> lattices, bool aroundPop, Item popItem, ItemPopType popType)
    {
        yield return StartCoroutine(LatticesPop(lattices, aroundPop, popItem, popType, DoItemDeathType.Player));
    }
    /// <summary>
    /// Pops lattices made only of Standard items first, then the rest, so specials fire after plain
    /// items are gone. Each pop is awaited before the next.
    /// </summary>
    private IEnumerator LatticesPop(List<Lattice> lattices, bool aroundPop, Item popItem, ItemPopType popType, DoItemDeathType doItemDeathType)
    {
        List<Lattice> standardItemLattices = new List<Lattice>();
        List<Lattice> magicItemLattices = new List<Lattice>();
        for (int i = 0; i < lattices.Count; i++)
        {
            Lattice thisLattice = lattices[i];
            if (!IsStandardLattice(thisLattice))
            {
                magicItemLattices.Add(thisLattice);
            }
            else
            {
                standardItemLattices.Add(thisLattice);
            }
        }

        for (int i = 0; i < standardItemLattices.Count; i++)
        {
            Lattice thisLattice = standardItemLattices[i];
            yield return StartCoroutine(LatticePop(thisLattice, aroundPop, popItem, popType));
        }
        for (int i = 0; i < magicItemLattices.Count; i++)
        {
            Lattice thisLattice = magicItemLattices[i];
            yield return StartCoroutine(LatticePop(thisLattice, aroundPop, popItem, popType));
        }
    }
    private IEnumerator LatticePop(Lattice thisLattice, bool aroundPop, Item popItem, ItemPopType popType)
    {
        yield return StartCoroutine(LatticePop(thisLattice, aroundPop, popItem, popType, DoItemDeathType.Player));
    }
    /// <summary>
    /// Cancels selection visuals, then works through layers from top to bottom, since a removed
    /// layer does not shift the indexes below it. After a layer flagged isStopPop is handled, the
    /// layers beneath it are shielded. Around-pops, if requested, go to the four neighbours, and
    /// the lattice is released for matching again.
    /// </summary>
    private IEnumerator LatticePop(Lattice thisLattice, bool aroundPop, Item popItem, ItemPopType popType, DoItemDeathType doDeathType)
    {
        bool canPop = true;
        if (Lattice.IsNull(thisLattice))
        {
            canPop = false;
        }
        if (canPop)
        {
            this.SetLatticeItemStatus(thisLattice, GameItemStatus.CancelSelect);
            for (int thisLC = thisLattice.layerCount - 1; thisLC >= 0; thisLC--)
            {
                Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(thisLC);
                if (thisLayer != null)
                {
                    if (thisLayer.layerObject != null)
                    {
                        GameItem thisGameItem = thisLayer.layerObject.GetComponent<GameItem>();
                        bool popLayer = true;
                        // Line and bomb blasts affect only items flagged isMagicPop.
                        if (popType == ItemPopType.Bomb || popType == ItemPopType.HorizontalPop || popType == ItemPopType.VerticalPop)
                        {
                            if (!thisGameItem.isMagicPop)
                            {
                                popLayer = false;
                            }
                        }
                        // Items restricted to certain pop types ignore any other type.
                        if (thisGameItem.isAssignPop)
                        {
                            if (!thisGameItem.isAssignPopType(popType))
                            {
                                popLayer = false;
                            }
                        }
                        // Every item an around-pop reaches is registered with GameData; only
                        // lattices with an isAroundPop layer are actually popped.
                        if (popType == ItemPopType.AroundPop)
                        {
                            gameData.AddAroundPopGameItem(thisGameItem);
                            if (!this.IsHaveAroundPopLattice(thisLattice))
                            {
                                popLayer = false;
                            }
                        }
                        if (!thisGameItem.isCanPop)
                        {
                            popLayer = false;
                        }
                        if (popLayer)
                        {
                            yield return StartCoroutine(LatticeLayerToPop(thisLattice, thisLayer, popItem, popType, doDeathType));
                        }

                        if (thisGameItem.isStopPop)
                        {
                            break;
                        }
                    }
                }
            }
            if (aroundPop)
            {
                this.PopAroundLattices(thisLattice);
            }
            thisLattice.isInPopCompose = false;
        }
    }
    private IEnumerator LatticeLayerToPop(Lattice thisLattice, Lattice.LatticeLayer thisLatticeLayer, Item popItem, ItemPopType popType)
    {
        yield return StartCoroutine(LatticeLayerToPop(thisLattice, thisLatticeLayer, popItem, popType, DoItemDeathType.Player));
    }
    /// <summary>
    /// A drop item pops only on a lattice that collects drop items. ToPop decides whether this hit
    /// triggers an effect: plain item kinds lose a life and magic items run their effect. Any
    /// Standard item updates m_lastPopItem even when ToPop returns false.
    /// </summary>
    private IEnumerator LatticeLayerToPop(Lattice thisLattice, Lattice.LatticeLayer thisLatticeLayer, Item popItem, ItemPopType popType, DoItemDeathType doDeathType)
    {
        bool canPop = true;
        GameItem thisGameItem = thisLatticeLayer.layerObject.GetComponent<GameItem>();
        if (thisGameItem.itemType == ItemType.DropItem)
        {
            if (!thisLattice.isGetDropItem)
            {
                canPop = false;
            }
        }
        if (thisGameItem != null && canPop)
        {
            if (thisGameItem.ToPop())
            {
                switch (thisGameItem.itemType)
                {
                    case ItemType.Standard:
                    case ItemType.DropItem:
                    case ItemType.Obstacle:
                        yield return StartCoroutine(LatticeLayerDie(thisLatticeLayer, doDeathType));
                        break;
                    case ItemType.MagicItem:
                        yield return StartCoroutine(MagicItemToPop(thisLattice, thisLatticeLayer, thisGameItem, popItem, popType, doDeathType));
                        break;
                }
            }
            if (thisGameItem.itemType == ItemType.Standard)
            {
                m_lastPopItem = thisGameItem.item;
            }
        }
    }
    /// <summary>
    /// A line item hit by a horizontal blast becomes vertical, and one hit by a vertical blast
    /// becomes horizontal, so line items struck by a line spread the clear crosswise. The item then
    /// dies and runs its effect: a row or column blast, a 3x3 bomb, or a colour clear.
    /// </summary>
    private IEnumerator MagicItemToPop(Lattice thisLattice, Lattice.LatticeLayer thisLatticeLayer, GameItem popGameItem, Item sameItem, ItemPopType popType, DoItemDeathType doDeathType)
    {
        ItemMagicType toPopItemType = popGameItem.magicItemType;
        if (popGameItem.itemType == ItemType.MagicItem)
        {
            if (popGameItem.magicItemType == ItemMagicType.HorizontalPop || popGameItem.magicItemType == ItemMagicType.VerticalPop)
            {
                if (popType == ItemPopType.HorizontalPop)
                {
                    Item thisItem = itemManager.GetItem(ItemMagicType.VerticalPop);
                    toPopItemType = ItemMagicType.VerticalPop;
                    popGameItem.item = thisItem;
                    popGameItem.magicItemType = toPopItemType;
                }
                if (popType == ItemPopType.VerticalPop)
                {
                    Item thisItem = itemManager.GetItem(ItemMagicType.HorizontalPop);
                    toPopItemType = ItemMagicType.HorizontalPop;
                    popGameItem.item = thisItem;
                    popGameItem.magicItemType = toPopItemType;
                }
            }
        }
        switch (toPopItemType)
        {
            case ItemMagicType.Line:
                yield return StartCoroutine(LatticeLayerDie(thisLatticeLayer, doDeathType));
                break;
            case ItemMagicType.HorizontalPop:
                yield return StartCoroutine(LatticeLayerDie(thisLatticeLayer, doDeathType));
                // The row excludes the item's own lattice. The blast uses HorizontalPop, so other
                // line items in the row turn vertical when hit.
                yield return StartCoroutine(LatticesPop(GetHorizontalLattices(thisLattice, false), false, sameItem, ItemPopType.HorizontalPop));

                this.onGameScoreChange(popGameItem.item.score);
                this.onShowGameScoreHUD(popGameItem.item.score, GetLatticeLocalPosition(thisLattice));
                break;
            case ItemMagicType.VerticalPop:
                yield return StartCoroutine(LatticeLayerDie(thisLatticeLayer, doDeathType));
                yield return StartCoroutine(LatticesPop(GetVerticalLattices(thisLattice, false), false, sameItem, ItemPopType.VerticalPop));

                this.onGameScoreChange(popGameItem.item.score);
                this.onShowGameScoreHUD(popGameItem.item.score, GetLatticeLocalPosition(thisLattice));
                break;

            case ItemMagicType.Bomb:

                this.AddForceToLattice(thisLattice);
                yield return StartCoroutine(LatticeLayerDie(thisLatticeLayer, doDeathType));
                // Range 1 is the 3x3 square around the bomb, clipped at edges.
                List<Lattice> getRangeLattices = this.GetRangeLattices(thisLattice, 1);
                yield return StartCoroutine(LatticesPop(getRangeLattices, false, sameItem, ItemPopType.Bomb));

                this.onGameScoreChange(popGameItem.item.score);
                this.onShowGameScoreHUD(popGameItem.item.score, GetLatticeLocalPosition(thisLattice));

                break;
            case ItemMagicType.ColorPop:
                List<Vector3> targetPositions = new List<Vector3>();
                // With no colour given, a random lattice with a single Standard layer picks one.
                if (sameItem == null)
                {
                    Lattice randomLattice = GetRandomStandardLattice();
                    Lattice.LatticeLayer randomStandardLayer = GetStandardItemLayer(randomLattice);
                    if (randomStandardLayer != null)
                    {
                        sameItem = randomStandardLayer.layerObject.GetComponent<GameItem>().getItem;
                    }
                }
                List<Lattice> allPopItemLattice = GetAllItemLattices(sameItem);
                this.SetAllLatticeAlpha(0.4f);
                for (int i = 0; i < allPopItemLattice.Count; i++)
                {
                    Lattice popLattice = allPopItemLattice[i];
                    targetPositions.Add(this.itemRoot.transform.TransformPoint(GetLatticeLocalPosition(popLattice)));
                    this.SetLatticeAlpha(popLattice, 1f);
                }

                this.SetLatticeItemStatus(thisLattice, GameItemStatus.OnHighlight);

                if (allPopItemLattice.Count > 0)
                {
                    FllowParticles.inter.Spawn(this.itemRoot.transform.TransformPoint(GetLatticeLocalPosition(thisLattice)), targetPositions);
                    yield return new WaitForSeconds(0.7f);
                    for (int i = 0; i < allPopItemLattice.Count; i++)
                    {
                        this.SetLatticeItemStatus(allPopItemLattice[i], GameItemStatus.OnHighlight);
                    }
                    yield return new WaitForSeconds(0.6f);

                    // Score is the item's score times the lattices cleared; 12 lattices at 30 give
                    // 360.
                    this.onGameScoreChange(popGameItem.item.score * allPopItemLattice.Count);
                    this.onShowGameScoreHUD(popGameItem.item.score * allPopItemLattice.Count, GetLatticeLocalPosition(thisLattice));
                }
                yield return StartCoroutine(LatticeLayerDie(thisLatticeLayer, doDeathType));
                yield return StartCoroutine(LatticesPop(allPopItemLattice, true, sameItem, ItemPopType.ColorPop));


                this.ClearHighlightLattice();
                break;
        }

    }
    private IEnumerator LatticeLayerDie(Lattice.LatticeLayer thisLatticeLayer)
    {
        yield return StartCoroutine(LatticeLayerDie(thisLatticeLayer, DoItemDeathType.Player));
    }
    /// <summary>
    /// Takes one life from the layer's item. At zero or below, the item is listed as dying (once)
    /// and removed from every cell it covers. ToDeath runs on every hit, including ones that leave
    /// life above zero. WaitForSeconds(0) defers to the next frame.
    /// </summary>
    private IEnumerator LatticeLayerDie(Lattice.LatticeLayer thisLayer, DoItemDeathType doDeathType)
    {
        if (thisLayer != null)
        {
            GameItem thisGameItem = thisLayer.layerObject == null ? null : thisLayer.layerObject.GetComponent<GameItem>();
            if (thisGameItem != null)
            {
                Lattice thisLattice = thisGameItem.inLattice;
                thisGameItem.life--;
                if (thisGameItem.life <= 0)
                {
                    if (!gameData.curDeathingItems.Contains(thisGameItem))
                    {
                        gameData.curDeathingItems.Add(thisGameItem);
                    }
                    LatticeRemoveLayer(thisLattice, thisLayer);
                }
                thisGameItem.ToDeath(doDeathType);
                yield return new WaitForSeconds(0);
            }
        }
    }

    /// <summary>
    /// Around-pops to the four orthogonal neighbours run as separate coroutines that are not
    /// awaited.
    /// </summary>
    private void PopAroundLattices(Lattice thisLattice)
    {
        Lattice upLattice = latticeMatrix.GetLattice(thisLattice.x, thisLattice.y, LatticeMatrixDirection.Up);
        this.AroundPop(upLattice);
        Lattice rightLattice = latticeMatrix.GetLattice(thisLattice.x, thisLattice.y, LatticeMatrixDirection.Right);
        this.AroundPop(rightLattice);
        Lattice downLattice = latticeMatrix.GetLattice(thisLattice.x, thisLattice.y, LatticeMatrixDirection.Down);
        this.AroundPop(downLattice);
        Lattice leftLattice = latticeMatrix.GetLattice(thisLattice.x, thisLattice.y, LatticeMatrixDirection.Left);
        this.AroundPop(leftLattice);
    }

    private void AroundPop(Lattice thisLattice)
    {
        if (!Lattice.IsNull(thisLattice))
        {
            StartCoroutine(LatticePop(thisLattice, false, null, ItemPopType.AroundPop));
        }
    }

    /// <summary>
    /// Runs one item event unless the item's stop condition for it holds. Every event that runs is
    /// followed by a 0.2 s wait, so callers that await it space events out.
    /// </summary>
    private IEnumerator DoItemEvent(ItemEvent thisEvent, GameItem thisGameItem)
    {
        if (!thisGameItem.StopTypeIsTrue(thisEvent.stopType))
        {
            switch (thisEvent.eventType)
            {
                case ItemEventType.ReplacedItem:
                    break;
                case ItemEventType.AroundReplacedItem:
                    // Covers the 3x3 block centred on the item, including its own lattice.
                    // Lattices whose top layer is not Standard are skipped; empty lattices still
                    // receive the new item.
                    for (int x = 0; x < 3; x++)
                    {
                        for (int y = 0; y < 3; y++)
                        {
                            Lattice thisLattice = latticeMatrix.GetLattice(x + thisGameItem.inLattice.x - 1, y + thisGameItem.inLattice.y - 1);
                            if (!Lattice.IsNull(thisLattice))
                            {
                                if (thisEvent.item != null)
                                {
                                    bool replaced = true;
                                    Lattice.LatticeLayer thisLastLayer = thisLattice.GetLastLayer();
                                    if (thisLastLayer != null)
                                    {
                                        GameItem lastGameItem = thisLastLayer.layerObject == null ? null : thisLastLayer.layerObject.GetComponent<GameItem>();
                                        if (lastGameItem.itemType != ItemType.Standard)
                                        {
                                            replaced = false;
                                        }
                                        else
                                        {
                                            if (thisEvent.clearLattice)
                                            {
                                                yield return StartCoroutine(LatticeLayerDie(thisLastLayer, DoItemDeathType.ItemSelf));
                                            }
                                        }
                                    }

                                    if (replaced)
                                    {
                                        Lattice.LatticeLayer thisLayer = GetLatticeLayer(thisEvent.item);
                                        LatticeAddLayer(thisLattice, thisLayer);
                                        // The new item starts at the source item's position and
                                        // slides to its own lattice at speed 700, so replacements
                                        // appear to fly outward.
                                        thisLayer.layerObject.transform.localPosition = GetLatticeLocalPosition(thisGameItem.inLattice);
                                        Vector3 thisItemPostion = GetLatticeLocalPosition(thisLattice);
                                        GameItemPanel.MoveItem(thisLayer.layerObject.GetComponent<GameItem>(), thisItemPostion, null, 700);
                                    }
                                }
                            }
                        }
                    }
                    yield return new WaitForSeconds(0.2f);
                    break;
                case ItemEventType.SelfReplacedItem:
                    if (thisEvent.item != null)
                    {
                        if (thisEvent.clearLattice)
                        {
                            // Clears the item's own lattice first. ClearLatticeAllLayer sets each
                            // life to 1 so every layer dies in one hit.
                            this.ClearLatticeAllLayer(thisGameItem.inLattice);
                        }
                        // The event item is added only if the lattice does not already hold that
                        // item.
                        if (this.GetItemLayer(thisGameItem.inLattice, thisEvent.item) == null)
                        {
                            Lattice.LatticeLayer thisLayer = GetLatticeLayer(thisEvent.item);
                            LatticeAddLayer(thisGameItem.inLattice, thisLayer);
                        }
                    }
                    break;
                case ItemEventType.AddMoves:
                    // Goes through onGameMovesChange, so the move gain also marks a new round.
                    this.onGameMovesChange(thisEvent.count);
                    break;
                case ItemEventType.AddTimes:
                    // gameTime counts elapsed seconds, so subtracting grants time.
                    gameData.gameTime -= thisEvent.count;
                    break;
                case ItemEventType.AddAroundItemCount:
                    // Raises counters in the 3x3 block around the item, including its own lattice.
                    List<Lattice> aroundLattices = this.GetRangeLattices(thisGameItem.inLattice, 1);
                    for (int i = 0; i < aroundLattices.Count; i++)
                    {
                        Lattice aroundLattice = aroundLattices[i];
                        SetLatticeItemCount(aroundLattice, thisEvent.count);
                    }
                    break;
            }
            yield return new WaitForSeconds(0.2f);
        }

    }

    private void SetAllItemPosition()
    {
        this.SetAllItemPosition(GamingStatus.ComputingMatch);
    }
    /// <summary>
    /// Records where to resume, re-sorts depths and enters MoveAllItem. It then starts every item
    /// that has queued waypoints and registers it with GameData. Items in the selected lattice move
    /// with type None, the touched lattice uses Swap, and all others Drop. With nothing queued,
    /// MoveAllItem resumes on its next frame.
    /// </summary>
    private void SetAllItemPosition(GamingStatus nextStatus)
    {
        this.movedGameStatus = nextStatus;
        this.SetAllItemDepth();
        this.SetGamingStatus(GamingStatus.MoveAllItem);
        for (int y = 0; y < gameLevel.yCount; y++)
        {
            for (int x = 0; x < gameLevel.xCount; x++)
            {
                Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                if (!Lattice.IsNull(thisLattice))
                {
                    for (int thisLC = 0; thisLC < thisLattice.layerCount; thisLC++)
                    {
                        if (thisLattice.GetLayer(thisLC).layerObject != null)
                        {
                            GameItem thisGameItem = thisLattice.GetLayer(thisLC).layerObject.GetComponent<GameItem>();
                            if (thisGameItem.needMove)
                            {
                                if (thisLattice == curselectLattice)
                                {
                                    thisGameItem.StartMove(ItemMoveType.None);
                                }
                                else if (thisLattice == curTouchLattice)
                                {
                                    thisGameItem.StartMove(ItemMoveType.Swap);
                                }
                                else
                                {
                                    thisGameItem.StartMove(ItemMoveType.Drop);
                                }
                                gameData.curMoveItems.Add(thisGameItem);
                            }

                        }
                    }
                }
            }
        }
    }

    private List<Lattice> GetSameLatticesInSide(Lattice thisLattice)
    {
        return GetSameLatticesInSide(thisLattice, new List<Lattice>(), false);
    }
    private List<Lattice> GetSameLatticesInSide(Lattice thisLattice, List<Lattice> excludeLattice)
    {
        return GetSameLatticesInSide(thisLattice, excludeLattice, false);
    }
    /// <summary>
    /// Flood-fills from the lattice through neighbours holding the same top Standard item. It never
    /// enters excluded lattices and returns the start plus its connected group. A start without a
    /// Standard layer gives an empty list.
    /// </summary>
    private List<Lattice> GetSameLatticesInSide(Lattice thisLattice, List<Lattice> excludeLattice, bool isQuartet)
    {
        if (GetStandardItemLayer(thisLattice) == null)
        {
            return new List<Lattice>();
        }
        List<Lattice> result = new List<Lattice>();
        List<Lattice> temporaryLattices = new List<Lattice>();
        temporaryLattices.Add(thisLattice);
        for (int i = 0; i < temporaryLattices.Count; i++)
        {
            List<Lattice> sideLattices = latticeMatrix.GetSideLattice(temporaryLattices[i].x, temporaryLattices[i].y, isQuartet);
            for (int z = 0; z < sideLattices.Count; z++)
            {
                if (IsSameDefulItemLattice(temporaryLattices[i], sideLattices[z]))
                {
                    if (!temporaryLattices.Contains(sideLattices[z]) && !result.Contains(sideLattices[z]) && !excludeLattice.Contains(sideLattices[z]))
                    {
                        temporaryLattices.Add(sideLattices[z]);
                    }
                }
            }
        }
        // Copies the collected lattices into the result, skipping duplicates.
        for (int i = 0; i < temporaryLattices.Count; i++)
        {
            if (!result.Contains(temporaryLattices[i]))
            {
                result.Add(temporaryLattices[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Random spawnable item chosen by GameData, created with its spawn animation.
    /// </summary>
    private Lattice.LatticeLayer GetItemLayerInGameLevel()
    {
        GameLevelSpawnItems spawnItems = gameData.GetCanLoadItemInfo();
        return GetLatticeLayer(spawnItems.spawnItem, spawnItems.itemSpawnInfo, true);
    }
    private Lattice.LatticeLayer GetItemLayerInGameLevel(ItemType itemType, bool isSpawn)
    {
        GameLevelSpawnItems spawnItems = gameData.GetCanLoadItemInfo(itemType);
        return GetLatticeLayer(spawnItems.spawnItem, spawnItems.itemSpawnInfo, isSpawn);
    }
    private Lattice.LatticeLayer GetLatticeLayer(Item assetItem)
    {
        return GetLatticeLayer(assetItem, null, true);
    }
    private Lattice.LatticeLayer GetLatticeLayer(Item assetItem, ItemSpawnInfo layerData)
    {
        return GetLatticeLayer(assetItem, layerData, true);
    }
    private Lattice.LatticeLayer GetLatticeLayer(Item assetItem, ItemSpawnInfo layerData, bool isSpawn)
    {
        return GetLatticeLayer(assetItem, layerData, isSpawn, Vector3.zero);
    }
    /// <summary>
    /// Creates a detached layer: a pooled GameItem under the container for the item's depth, with
    /// its spawn info copied and its position set. A null asset gives null. onItemLoad is raised so
    /// GameData sees every item, whatever its source. The layer still has to be added to a lattice.
    /// </summary>
    private Lattice.LatticeLayer GetLatticeLayer(Item assetItem, ItemSpawnInfo layerData, bool isSpawn, Vector3 spawnPosition)
    {
        if (assetItem == null)
        {
            return null;
        }
        Lattice.LatticeLayer newLayer = new Lattice.LatticeLayer();
        newLayer.itemSpawnInfo.Copy(layerData);
        GameObject depthObj = GetDepthObject(assetItem.depth);


        GameItem getItemUI = GameItemPool.inter.AddChild(depthObj, gameItem);
        getItemUI.SetItem(assetItem, layerData);
        getItemUI.SetPosition(spawnPosition);

        newLayer.layerObject = getItemUI.gameObject;


        if (isSpawn)
        {
            getItemUI.Spawn();
        }


        if (onItemLoad != null)
        {
            onItemLoad(getItemUI);
        }


        return newLayer;
    }

    public Vector3 GetLatticeWorldPosition(Lattice thisLattice)
    {
        return this.GetLatticeWorldPosition(thisLattice.x, thisLattice.y);
    }
    public Vector3 GetLatticeWorldPosition(int x, int y)
    {
        return this.itemRoot.transform.TransformPoint(GetLatticeLocalPosition(x, y));
    }
    public Vector3 GetLatticeLocalPosition(Lattice thisLattice)
    {
        return this.GetLatticeLocalPosition(thisLattice.x, thisLattice.y);
    }
    /// <summary>
    /// Grid to itemRoot local space: (x * 128, y * 128, 0).
    /// </summary>
    public Vector3 GetLatticeLocalPosition(int x, int y)
    {
        Vector3 result = new Vector3(x * itemSize, y * itemSize, 0);

        return result;
    }

    /// <summary>
    /// Centre of a multi-cell item: a 2x2 item at (3,1) goes to (384,128) + (64,64) = (448,192).
    /// </summary>
    public Vector3 GetLatticeLocalPosition(int x, int y, int width, int height)
    {
        Vector3 result = GetLatticeLocalPosition(x, y);
        result = new Vector3(result.x + (width - 1) * itemSize * 0.5f, result.y + (height - 1) * itemSize * 0.5f);
        return result;
    }

    public Vector3 GetLatticesCenterPosition(IntVector2 startCoord, IntVector2 endCoord)
    {
        Vector3 startPos = GetLatticeLocalPosition(startCoord.x, startCoord.y);
        Vector3 endPos = GetLatticeLocalPosition(endCoord.x, endCoord.y);
        Vector3 centerPos = (endPos - startPos) * 0.5f;
        centerPos += startPos;
        return itemRoot.transform.TransformPoint(centerPos);
    }
    /// <summary>
    /// Copies the board lattices under a pattern-sized window with its bottom-left at (xPos, yPos).
    /// Cells off the board hold whatever GetLattice returns there, which callers test with
    /// Lattice.IsNull.
    /// </summary>
    private LatticeMatrix GetMatchMatrix(int xPos, int yPos, MatchData match)
    {
        LatticeMatrix getMatrix = new LatticeMatrix();
        getMatrix.CreateLattices(match.xCount, match.yCount);
        for (int mx = 0; mx < getMatrix.xCount; mx++)
        {
            for (int my = 0; my < getMatrix.yCount; my++)
            {
                getMatrix.SetLattice(mx, my, latticeMatrix.GetLattice(xPos + mx, yPos + my));
            }
        }
        return getMatrix;
    }
    /// <summary>
    /// Checks a window against a pattern. The first filled cell fixes the colour from its topmost
    /// isMatch layer, using the expand colour when the item has expansions. Every other filled cell
    /// needs a layer with the same compose item. Null, empty or already claimed cells, a bottom
    /// layer reached without a hit, or an isStopMatch layer on the way all return null.
    /// </summary>
    private MatchLatticeList GetMatchLatticeList(LatticeMatrix matrix, MatchData match)
    {
        MatchLatticeList thisMatchList = new MatchLatticeList();
        for (int mx = 0; mx < match.xCount; mx++)
        {
            for (int my = 0; my < match.yCount; my++)
            {
                Lattice thisMatchLattice = match.GetLattice(mx, my);
                if (!thisMatchLattice.isNull)
                {
                    Lattice matrixLattice = matrix.GetLattice(mx, my);
                    if (!Lattice.IsNull(matrixLattice))
                    {
                        if (matrixLattice.isInPopCompose)
                        {
                            return null;
                        }
                        if (matrixLattice.layerCount == 0)
                        {
                            return null;
                        }
                        for (int thisC = matrixLattice.layerCount - 1; thisC >= 0; thisC--)
                        {
                            Lattice.LatticeLayer thisLayer = matrixLattice.GetLayer(thisC);
                            GameItem thisItemUI = thisLayer.layerObject.GetComponent<GameItem>();
                            if (thisItemUI != null)
                            {
                                if (thisMatchList.latticeCount == 0)
                                {
                                    if (thisItemUI.isMatch)
                                    {
                                        if (thisItemUI.item.haveExpandMatch)
                                        {
                                            thisMatchList.popItem = thisItemUI.getExpandMatch.curExpandItem;
                                        }
                                        else
                                        {
                                            thisMatchList.popItem = thisItemUI.item;
                                        }
                                        thisMatchList.AddLattice(matrixLattice);
                                        break;
                                    }
                                }
                                else
                                {
                                    if (IsSameComposeItem(thisItemUI, thisMatchList.popItem))
                                    {
                                        thisMatchList.AddLattice(matrixLattice);
                                        break;
                                    }
                                }
                            }
                            if (thisC == 0)
                            {
                                return null;
                            }
                            if (thisItemUI.isStopMatch)
                            {
                                return null;
                            }
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }
        // The pattern is attached so the popper knows its score and event.
        thisMatchList.match = match;
        return thisMatchList;
    }

    /// <summary>
    /// Topmost Standard layer, or null for a null lattice or when none exists.
    /// </summary>
    private Lattice.LatticeLayer GetStandardItemLayer(Lattice thisLattice)
    {
        if (thisLattice == null)
        {
            return null;
        }
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            if (thisLattice.GetLayer(i).layerObject != null)
            {
                GameItem thisGameItem = thisLattice.GetLayer(i).layerObject.GetComponent<GameItem>();
                if (thisGameItem.getItem.itemType == ItemType.Standard)
                {
                    return thisLattice.GetLayer(i);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Topmost magic-item layer, or null.
    /// </summary>
    private Lattice.LatticeLayer GetMagicItemLayer(Lattice thisLattice)
    {
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            if (thisLayer.layerObject != null)
            {
                if (thisLayer.layerObject.GetComponent<GameItem>().itemType == ItemType.MagicItem)
                {
                    return thisLayer;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the layer backed by this exact GameItem instance.
    /// </summary>
    public Lattice.LatticeLayer GetItemLayer(Lattice thisLattice, GameItem thisItem)
    {
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            if (thisLayer.layerObject != null)
            {
                if (thisLayer.layerObject.GetComponent<GameItem>() == thisItem)
                {
                    return thisLayer;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Finds the topmost layer whose item is this asset.
    /// </summary>
    public Lattice.LatticeLayer GetItemLayer(Lattice thisLattice, Item thisItem)
    {
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            if (thisLayer.layerObject != null)
            {
                if (thisLayer.layerObject.GetComponent<GameItem>().item == thisItem)
                {
                    return thisLayer;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Topmost layer whose item fills the cell, or null.
    /// </summary>
    private GameItem GetFirstFullItemFromLattice(Lattice thisLattice)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return null;
        }
        if (thisLattice.layerCount <= 0)
        {
            return null;
        }
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLyaer = thisLattice.GetLayer(i);
            if (thisLyaer.layerObject != null)
            {
                GameItem thisGameItem = thisLyaer.layerObject.GetComponent<GameItem>();
                if (thisGameItem.isFull)
                {
                    return thisGameItem;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Random lattice holding exactly one layer that is a Standard item.
    /// </summary>
    public Lattice GetRandomStandardLattice()
    {
        List<Lattice> matchLattices = new List<Lattice>();
        for (int x = 0; x < latticeMatrix.xCount; x++)
        {
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                Lattice thisLatice = latticeMatrix.GetLattice(x, y);
                if (thisLatice.layerCount == 1)
                {
                    if (GetStandardItemLayer(thisLatice) != null)
                    {
                        matchLattices.Add(thisLatice);
                    }
                }
            }
        }
        return matchLattices[UnityEngine.Random.Range(0, matchLattices.Count)];
    }
    public List<Lattice> GetAllItemLattices(Item thisItem)
    {
        return this.GetAllItemLattices(thisItem, true);
    }
    /// <summary>
    /// Lists, row by row, each lattice where some layer holds the item or, with containExpand, has
    /// it as the current expand colour. Each lattice appears at most once.
    /// </summary>
    public List<Lattice> GetAllItemLattices(Item thisItem, bool containExpand)
    {
        List<Lattice> allItemLattice = new List<Lattice>();
        for (int y = 0; y < latticeMatrix.yCount; y++)
        {
            for (int x = 0; x < latticeMatrix.xCount; x++)
            {
                Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                if (!Lattice.IsNull(thisLattice))
                {
                    for (int thisC = thisLattice.layerCount - 1; thisC >= 0; thisC--)
                    {
                        Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(thisC);
                        if (thisLayer != null)
                        {
                            GameItem thisGameItem = thisLayer.layerObject.GetComponent<GameItem>();
                            if (thisItem == thisGameItem.item)
                            {
                                allItemLattice.Add(thisLattice);
                                break;
                            }
                            else
                            {
                                if (containExpand)
                                {
                                    if (thisItem == thisGameItem.getExpandMatch.curExpandItem)
                                    {
                                        allItemLattice.Add(thisLattice);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return allItemLattice;
    }

    public List<Lattice> GetRangeLattices(Lattice centerLattice, int range)
    {
        return this.GetRangeLattices(centerLattice, range, new List<Lattice>());
    }
    /// <summary>
    /// Square of side 2 * range + 1 around the centre, clipped to the board and minus the excluded
    /// lattices. Range 1 at corner (0,0) gives 4 lattices.
    /// </summary>
    public List<Lattice> GetRangeLattices(Lattice centerLattice, int range, List<Lattice> excludeLattices)
    {
        List<Lattice> result = new List<Lattice>();
        for (int i = centerLattice.y - range; i <= centerLattice.y + range; i++)
        {
            for (int j = centerLattice.x - range; j <= centerLattice.x + range; j++)
            {
                Lattice returnLattice = latticeMatrix.GetLattice(j, i);
                if (!Lattice.IsNull(returnLattice))
                {
                    if (!excludeLattices.Contains(returnLattice))
                    {
                        result.Add(returnLattice);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Optional centre, then lattices above and below in pairs, nearest first. maxCount is enough
    /// steps to reach the farther edge: with 9 rows and the centre at y=2 it is 7, giving
    /// y=3,1,4,0,5,6,7,8.
    /// </summary>
    public List<Lattice> GetVerticalLattices(Lattice centerLattice, bool containCenter)
    {
        List<Lattice> result = new List<Lattice>();
        if (centerLattice == null)
        {
            return result;
        }
        int maxCount = Mathf.Max(centerLattice.y + 1, latticeMatrix.yCount - centerLattice.y);
        int indexC = 1;
        if (containCenter)
        {
            result.Add(centerLattice);
        }
        for (int i = centerLattice.y; i < centerLattice.y + maxCount; i++)
        {
            Lattice upLattice = latticeMatrix.GetLattice(centerLattice.x, centerLattice.y + indexC);
            Lattice downLattice = latticeMatrix.GetLattice(centerLattice.x, centerLattice.y - indexC);

            if (!Lattice.IsNull(upLattice))
            {
                result.Add(upLattice);
            }
            if (!Lattice.IsNull(downLattice))
            {
                result.Add(downLattice);
            }
            indexC++;
        }
        return result;
    }
    /// <summary>
    /// Same as GetVerticalLattices along the row: right then left at each distance, nearest first.
    /// </summary>
    public List<Lattice> GetHorizontalLattices(Lattice centerLattice, bool containCenter)
    {
        List<Lattice> result = new List<Lattice>();
        if (centerLattice == null)
        {
            return result;
        }
        int maxCount = Mathf.Max(centerLattice.x + 1, latticeMatrix.xCount - centerLattice.x);
        int indexC = 1;
        if (containCenter)
        {
            result.Add(centerLattice);
        }
        for (int i = centerLattice.x; i < centerLattice.x + maxCount; i++)
        {
            Lattice rightLattice = latticeMatrix.GetLattice(centerLattice.x + indexC, centerLattice.y);
            Lattice leftLattice = latticeMatrix.GetLattice(centerLattice.x - indexC, centerLattice.y);

            if (!Lattice.IsNull(rightLattice))
            {
                result.Add(rightLattice);
            }
            if (!Lattice.IsNull(leftLattice))
            {
                result.Add(leftLattice);
            }
            indexC++;
        }
        return result;
    }

    /// <summary>
    /// Walks both diagonals outward and stops at the first distance where all four lookups return
    /// null. It tests against null rather than Lattice.IsNull.
    /// </summary>
    public List<Lattice> GetXCrossLattices(Lattice centerLattice, bool containCenter)
    {
        List<Lattice> result = new List<Lattice>();
        if (centerLattice == null)
        {
            return result;
        }
        int indexC = 1;
        if (containCenter)
        {
            result.Add(centerLattice);
        }
        while (true)
        {
            int lastCount = result.Count;
            Lattice upLeftLattice = this.latticeMatrix.GetLattice(centerLattice.x - indexC, centerLattice.y + indexC);
            Lattice downLeftLattice = this.latticeMatrix.GetLattice(centerLattice.x - indexC, centerLattice.y - indexC);
            Lattice upRightLattice = this.latticeMatrix.GetLattice(centerLattice.x + indexC, centerLattice.y + indexC);
            Lattice downRightLattice = this.latticeMatrix.GetLattice(centerLattice.x + indexC, centerLattice.y - indexC);

            if (upLeftLattice != null)
            {
                result.Add(upLeftLattice);
            }
            if (downLeftLattice != null)
            {
                result.Add(downLeftLattice);
            }
            if (upRightLattice != null)
            {
                result.Add(upRightLattice);
            }
            if (downRightLattice != null)
            {
                result.Add(downRightLattice);
            }
            indexC++;
            if (result.Count == lastCount)
            {
                break;
            }
        }
        return result;
    }


    /// <summary>
    /// Sets each layer's life to 1 and starts its death as a self-caused one without waiting, so
    /// the whole stack goes in one step.
    /// </summary>
    private void ClearLatticeAllLayer(Lattice thisLattice)
    {
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            GameItem thisGameItem = thisLayer.layerObject.GetComponent<GameItem>();
            thisGameItem.life = 1;
            StartCoroutine(LatticeLayerDie(thisLayer, DoItemDeathType.ItemSelf));
        }
    }

    private void ClearStandardLattice(Lattice thisLattice)
    {
        if (this.IsStandardLattice(thisLattice))
        {
            ClearLatticeAllLayer(thisLattice);
        }
    }

    /// <summary>
    /// Releases the isInPopCompose claim on every listed lattice before dropping the lists, so the
    /// next scan can use them.
    /// </summary>
    private void ClearMatchList()
    {
        for (int i = 0; i < popLatticeLists.Count; i++)
        {
            MatchLatticeList thisMatchList = popLatticeLists[i];
            for (int j = 0; j < thisMatchList.latticeCount; j++)
            {
                Lattice thisLattice = thisMatchList.GetLattice(j);
                thisLattice.isInPopCompose = false;
            }
        }
        this.popLatticeLists.Clear();
    }

    private void ClearAllMove()
    {
        for (int i = 0; i < gameData.curMoveItems.Count; i++)
        {
            GameItem moveItem = gameData.curMoveItems[i];
            if (moveItem.needMove)
            {
                moveItem.ClearMove();
            }
        }
    }

    /// <summary>
    /// Restarts the idle clock on every call. Prompt visuals on the current hint are cancelled only
    /// if they were shown.
    /// </summary>
    private void ClearPromptLattice()
    {
        this.gamingTime = Time.time;
        if (this.isPromptedLattice)
        {
            if (this.whetherPopLattice != null)
            {
                for (int i = 0; i < this.whetherPopLattice.latticeCount; i++)
                {
                    SetLatticeItemStatus(this.whetherPopLattice.GetLattice(i), GameItemStatus.CancelPrompt);
                }
            }
            this.isPromptedLattice = false;
        }
    }

    /// <summary>
    /// Applies the status to every layer's item in the lattice.
    /// </summary>
    private void SetLatticeItemStatus(Lattice thislattice, GameItemStatus status)
    {
        for (int x = 0; x < thislattice.layerCount; x++)
        {
            SetLatticeLayerItemStatus(thislattice.GetLayer(x), status);
        }
    }
    private void SetLatticeLayerItemStatus(Lattice.LatticeLayer thisLayer, GameItemStatus status)
    {
        GameObject thisItemObj = thisLayer.layerObject;
        if (thisItemObj != null)
        {
            GameItem thisItem = thisItemObj.GetComponent<GameItem>();
            thisItem.SetStatus(status);
        }
    }
    /// <summary>
    /// Raises the counter of every layer's item by count.
    /// </summary>
    private void SetLatticeItemCount(Lattice thisLattice, int count)
    {
        for (int i = thisLattice.layerCount - 1; i >= 0; i--)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(i);
            GameItem thisItemUI = thisLayer.layerObject == null ? null : thisLayer.layerObject.GetComponent<GameItem>();
            if (thisItemUI != null)
            {
                thisItemUI.SetCountIncremental(count);
            }
        }
    }

    private void SetAllLatticeAlpha(float alpha)
    {
        for (int x = 0; x < latticeMatrix.xCount; x++)
        {
            for (int y = 0; y < latticeMatrix.yCount; y++)
            {
                Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                SetLatticeAlpha(thisLattice, alpha);
            }
        }
    }

    private void SetLatticeAlpha(Lattice thisLattice, float alpha)
    {
        if (Lattice.IsNull(thisLattice))
        {
            return;
        }
        for (int c = 0; c < thisLattice.layerCount; c++)
        {
            Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(c);
            thisLayer.layerObject.GetComponent<GameItem>().SetAlpha(alpha);
        }
    }

    private void LatticeAddLayer(Lattice thisLattice, Lattice.LatticeLayer thisLayer)
    {
        this.LatticeAddLayer(thisLattice, thisLayer, null, true);
    }
    private void LatticeAddLayer(Lattice thisLattice, Lattice.LatticeLayer thisLayer, Item expandItem)
    {
        this.LatticeAddLayer(thisLattice, thisLayer, expandItem, true);
    }
    private void LatticeAddLayer(Lattice thisLattice, Lattice.LatticeLayer thisLayer, bool setPosition)
    {
        this.LatticeAddLayer(thisLattice, thisLayer, null, setPosition);
    }
    /// <summary>
    /// Adds a layer to the lattice and every cell its scaleX by scaleY footprint covers, unless it
    /// is already there. An item that accepts expand colours keeps its current one. Failing that it
    /// takes expandItem, then the first matching colour in the lattice, then a random one. Each
    /// cell keeps depth order; the item's lattice is set and, with setPosition, its transform snaps
    /// there.
    /// </summary>
    private void LatticeAddLayer(Lattice thisLattice, Lattice.LatticeLayer thisLayer, Item expandItem, bool setPosition)
    {
        GameItem thisItemUI = thisLayer.layerObject == null ? null : thisLayer.layerObject.GetComponent<GameItem>();
        if (thisItemUI == null)
        {
            return;
        }
        if (thisLattice == null)
        {
            return;
        }
        bool haveExpandItem = false;
        if (!thisLattice.Contains(thisLayer))
        {

            if (thisItemUI.expandMatchCount > 0)
            {
                if (thisItemUI.getExpandMatch.curExpandItem != null)
                {
                    haveExpandItem = true;
                }
                if (expandItem != null)
                {
                    if (thisItemUI.ContainExpandMatchItem(expandItem))
                    {
                        if (!haveExpandItem)
                        {
                            thisItemUI.SetAssignExpandMatchItem(expandItem);
                            haveExpandItem = true;
                        }
                    }
                }

                for (int i = thisLattice.layerCount - 1; i >= 0; i--)
                {
                    Lattice.LatticeLayer latticeLayer = thisLattice.GetLayer(i);
                    GameItem loadItemUI = latticeLayer.layerObject == null ? null : latticeLayer.layerObject.GetComponent<GameItem>();
                    if (thisItemUI.expandMatchCount > 0)
                    {
                        if (!haveExpandItem)
                        {
                            if (thisItemUI.ContainExpandMatchItem(loadItemUI.item))
                            {
                                thisItemUI.SetAssignExpandMatchItem(loadItemUI.item);
                                haveExpandItem = true;
                            }
                        }
                    }
                }
                if (!haveExpandItem)
                {
                    thisItemUI.RandomSetExpandMatchItem();
                }
            }
            // Inserts just above the topmost layer of equal or lower depth, or at the bottom if
            // all are deeper; an empty cell simply appends. Depths [1,3] plus a depth-2 layer give
            // [1,2,3].
            for (int i = thisLattice.x; i < thisLattice.x + thisItemUI.scaleX; i++)
            {
                for (int j = thisLattice.y; j < thisLattice.y + thisItemUI.scaleY; j++)
                {
                    Lattice thisLatticeX = latticeMatrix.GetLattice(i, j);
                    if (thisLatticeX != null)
                    {
                        bool isAddLayer = false;
                        for (int layerC = thisLatticeX.layerCount - 1; layerC >= 0; layerC--)
                        {
                            Lattice.LatticeLayer latticeLayer = thisLatticeX.GetLayer(layerC);
                            GameItem loadItemUI = latticeLayer.layerObject == null ? null : latticeLayer.layerObject.GetComponent<GameItem>();
                            if (!isAddLayer)
                            {
                                if (loadItemUI.item.depth <= thisItemUI.item.depth)
                                {
                                    thisLatticeX.InsertLayer(layerC + 1, thisLayer);
                                    isAddLayer = true;
                                }
                                else if (layerC == 0)
                                {
                                    thisLatticeX.InsertLayer(layerC, thisLayer);
                                    isAddLayer = true;
                                }
                            }
                            if (isAddLayer)
                            {
                                break;
                            }
                        }
                        if (!isAddLayer)
                        {
                            thisLatticeX.AddLayer(thisLayer);
                        }
                    }
                }
            }
            thisItemUI.SetLattice(thisLattice);
            if (setPosition)
            {
                thisItemUI.transform.localPosition = this.GetLatticeLocalPosition(thisLattice.x, thisLattice.y, thisItemUI.scaleX, thisItemUI.scaleY);
            }
        }
    }

    /// <summary>
    /// Removes the layer from every cell of its footprint. The footprint is anchored at the item's
    /// own inLattice, not at the lattice argument.
    /// </summary>
    private void LatticeRemoveLayer(Lattice thisLattice, Lattice.LatticeLayer thisLayer)
    {
        GameItem itemUI = thisLayer.layerObject == null ? null : thisLayer.layerObject.GetComponent<GameItem>();
        if (itemUI != null)
        {
            for (int i = itemUI.inLattice.x; i < itemUI.inLattice.x + itemUI.scaleX; i++)
            {
                for (int j = itemUI.inLattice.y; j < itemUI.inLattice.y + itemUI.scaleY; j++)
                {
                    Lattice clearLattice = latticeMatrix.GetLattice(i, j);
                    if (clearLattice != null)
                    {
                        clearLattice.RemoveLayer(thisLayer);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates the effect prefab under itemRoot at the lattice and plays it.
    /// </summary>
    private void AddEffectToLattice(Lattice thisLattice, ItemEffect effect)
    {
        Vector3 thisPosition = GetLatticeLocalPosition(thisLattice);
        GameObject effectObj = GameObject.Instantiate(effect.gameObject, itemRoot.transform);
        effectObj.transform.localPosition = thisPosition;
        ItemEffect itemEffect = effectObj.GetComponent<ItemEffect>();
        itemEffect.Play();
    }

    /// <summary>
    /// Pushes items in the 5x5 block away from the lattice. Strength comes from Chebyshev distance
    /// d: level 3 - d and force level squared times 10. So d=1 gives 40, d=2 gives 10, and the
    /// centre gives 90 with a zero direction.
    /// </summary>
    private void AddForceToLattice(Lattice thisLattice)
    {
        if (thisLattice == null)
        {
            return;
        }
        for (int tx = 0; tx < 5; tx++)
        {
            for (int ty = 0; ty < 5; ty++)
            {
                Lattice forceLattice = latticeMatrix.GetLattice(thisLattice.x - 2 + tx, thisLattice.y - 2 + ty);
                if (!Lattice.IsNull(forceLattice))
                {
                    int maxPos = Mathf.Max(Mathf.Abs(forceLattice.x - thisLattice.x), Mathf.Abs(forceLattice.y - thisLattice.y));
                    Vector3 dir = new Vector3(forceLattice.x - thisLattice.x, forceLattice.y - thisLattice.y, 0);
                    maxPos = 3 - maxPos;
                    for (int layerC = 0; layerC < forceLattice.layerCount; layerC++)
                    {
                        forceLattice.GetLayer(layerC).layerObject.GetComponent<GameItem>().AddForce(dir, maxPos * maxPos * 10, maxPos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the container for a depth, creating it under itemRoot on itemRoot's layer if
    /// missing. After a creation the list is bubble-sorted by ascending depth and sibling indexes
    /// are reset, so draw order follows depth.
    /// </summary>
    private GameDepthLayers GetDepthLayer(int depth)
    {
        GameDepthLayers getDepth = null;
        for (int i = 0; i < depthLayers.Count; i++)
        {
            if (depthLayers[i].depth == depth)
            {
                getDepth = depthLayers[i];
            }
        }
        if (getDepth == null)
        {
            GameObject depthObj = new GameObject();
            RectTransform depthRect = depthObj.AddComponent<RectTransform>();
            depthObj.layer = itemRoot.gameObject.layer;
            depthObj.transform.SetParent(itemRoot.transform);
            depthObj.gameObject.name = "Layer Depth:" + depth;
            depthRect.localPosition = Vector3.zero;
            depthRect.localScale = Vector3.one;
            getDepth = new GameDepthLayers(depthObj, depth);
            depthLayers.Add(getDepth);
            for (int i = 0; i < depthLayers.Count; i++)
            {
                for (int j = 0; j < depthLayers.Count - 1; j++)
                {
                    if (depthLayers[j + 1].depth < depthLayers[j].depth)
                    {
                        GameDepthLayers thisDepth = depthLayers[j];
                        depthLayers[j] = depthLayers[j + 1];
                        depthLayers[j + 1] = thisDepth;
                    }
                }
            }
            for (int i = 0; i < depthLayers.Count; i++)
            {
                depthLayers[i].layerObj.transform.SetSiblingIndex(i);
            }
        }
        return getDepth;
    }
    private GameObject GetDepthObject(int depth)
    {
        GameDepthLayers getDepth = GetDepthLayer(depth);
        return getDepth.layerObj;
    }
    private GameObject GetDepthObject(GameItem getItemUI)
    {
        return GetDepthObject(getItemUI.depth);
    }
    /// <summary>
    /// Reparents the item under its depth container; its world position is kept.
    /// </summary>
    public void SetItemDepthLayer(GameItem setItemUI, int depth)
    {
        GameDepthLayers getDepth = GetDepthLayer(depth);
        setItemUI.transform.SetParent(getDepth.layerObj.transform);
    }

    /// <summary>
    /// Reparents every item to its depth container, scanning rows top to bottom. Within a lattice,
    /// each layer is offset by the summed thickness of the layers below it. A layer adds thick,
    /// multiplied by itemLevel + 1 when isLevelThick. For example, thick 2 then thick 1 at level 2
    /// give offsets 0, 2, then 5 for a third layer.
    /// </summary>
    public void SetAllItemDepth()
    {
        for (int y = latticeMatrix.yCount - 1; y >= 0; y--)
        {
            for (int x = 0; x < latticeMatrix.xCount; x++)
            {
                Lattice thisLattice = latticeMatrix.GetLattice(x, y);
                if (!Lattice.IsNull(thisLattice))
                {
                    int thickC = 0;
                    for (int c = 0; c < thisLattice.layerCount; c++)
                    {
                        Lattice.LatticeLayer thisLayer = thisLattice.GetLayer(c);
                        if (thisLayer.layerObject != null)
                        {
                            GameItem thisItemUI = thisLayer.layerObject.GetComponent<GameItem>();
                            SetItemDepthLayer(thisItemUI, thisItemUI.depth);

                            thisItemUI.SetThickPosition(thickC);
                            thickC += thisItemUI.item.thick * (thisItemUI.item.isLevelThick ? thisItemUI.itemLevel + 1 : 1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One found match: its pattern, colour and the lattices it pops. AddLattice ignores
    /// duplicates.
    /// </summary>
    [Serializable]
    public class MatchLatticeList
    {
        public MatchData match;
        public Item popItem;
        public List<Lattice> lattice = new List<Lattice>();
        public MatchLatticeList()
        {

        }

        public int latticeCount
        {
            get { return lattice.Count; }
        }
        public bool Contains(Lattice conLattice)
        {
            if (lattice.Contains(conLattice))
            {
                return true;
            }
            return false;
        }
        public void AddLattice(Lattice addLattice)
        {
            if (!lattice.Contains(addLattice))
            {
                lattice.Add(addLattice);
            }
        }
        public void AddRangeLattice(List<Lattice> addLattices)
        {
            for (int i = 0; i < addLattices.Count; i++)
            {
                AddLattice(addLattices[i]);
            }
        }
        /// <summary>
        /// Indexes past the end return null.
        /// </summary>
        public Lattice GetLattice(int inex)
        {
            if (inex < lattice.Count)
            {
                return lattice[inex];
            }
            return null;
        }
        public void Remove(Lattice removeLattice)
        {
            if (lattice.Contains(removeLattice))
            {
                lattice.Remove(removeLattice);
            }
        }
    }

    /// <summary>
    /// Cursor for the outward walk in GetComposeExtendLattices: where the walk is and which way it
    /// goes.
    /// </summary>
    public class SideLatticesInfo
    {
        public Lattice thisLattice;
        public LatticeMatrixDirection direction;
        public SideLatticesInfo(Lattice addLattice, LatticeMatrixDirection sideDirection)
        {
            this.thisLattice = addLattice;
            this.direction = sideDirection;
        }
    }

    /// <summary>
    /// Pairs a follow-line layer with the lattice it came from so a cancelled path can put it back.
    /// </summary>
    public class FllowLineItemInfo
    {
        public Lattice startLattice;
        public Lattice.LatticeLayer fllowLayer;
        public FllowLineItemInfo(Lattice thisStartLattice, Lattice.LatticeLayer thisFllowLayer)
        {
            startLattice = thisStartLattice;
            fllowLayer = thisFllowLayer;
        }
    }

    /// <summary>
    /// Colour tally for one window. The three lists line up by index in order of first appearance:
    /// colour, its count, and the last lattice where it was seen.
    /// </summary>
    public class MatchItemCountInfo
    {
        public List<Item> items = new List<Item>();
        public List<int> count = new List<int>();
        public List<Lattice> lastInLattice = new List<Lattice>();

        public MatchItemCountInfo()
        {

        }

        public int getItemSort
        {
            get { return this.items.Count; }
        }

        /// <summary>
        /// Keys by expand colour when the item has one set, so expanded items count as that colour.
        /// </summary>
        public void AddItem(GameItem addItem, Lattice inLattice)
        {
            Item thisItem = addItem.item;
            if (addItem.item.haveExpandMatch&&addItem.getExpandMatch.curExpandItem!=null)
            {
                thisItem = addItem.getExpandMatch.curExpandItem;
            }
            if (items.Contains(thisItem))
            {
                int containC = items.IndexOf(thisItem);
                count[containC]++;
                lastInLattice[containC] = inLattice;
            }
            else
            {
                items.Add(thisItem);
                count.Add(1);
                lastInLattice.Add(inLattice);
            }
        }
    }

    /// <summary>
    /// Event signatures raised by the controller; Awake subscribes GameData and its own handlers to
    /// several of them.
    /// </summary>
    public delegate void OnGameStatusChange(GameStatus changeGameStatus);
    public delegate void OnGamingStatusChange(GamingStatus changeGamingStatus);
    public delegate void OnItemLoad(GameItem loadItem);
    public delegate void OnItemDie(GameItem dieItem);
    public delegate void OnGameScoreChange(int changeScore);
    public delegate void OnGameMovesChange(int changeMoves);
    public delegate void OnShowGameScoreHUD(int score, Vector3 showPosition);
    public delegate void OnMouseDownLattice(Lattice downLattice);
    public delegate void OnMouseLattice(Lattice inLattice);
    public delegate void OnMouseUpLattice(Lattice upLattice);
    public delegate void OnMouseClickLattice(Lattice clickLattice);
    public delegate void OnReplacedItems(List<Lattice> replacedLattices, Item replacedItem);
}
