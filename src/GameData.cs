/*
 * Holds the running state of one level: copies of its targets and hidden-map unlocks with the
 * player's progress on each, plus the score, the moves and time left, live item counts on the
 * board and pop counts. Board code reports events through OnItemLoad, OnItemDie, OnGameScoreChange
 * and OnGameMovesChange. OnItemDie feeds RemoveGameItem and then, by level type, either the pop
 * tallies and AddTargetGameItem or the creature hit count. Spawning asks GetCanLoadItemInfo, which
 * drains the level's fixed load queue first and then picks at random among the spawn entries whose
 * caps and target needs still allow more. UpdateRoundData closes a round by hiding popped items
 * through the pool and clearing the round lists that IsNewLoadItem and RoundPopContainsItem read.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameData {

	#region GamingLevelTargets
	/// <summary>
	/// A level target together with the player's progress on it; getTarget is the UI spot collected
	/// items fly to, and AddTargetGameItem clears it once the target is met.
	/// </summary>
	public class GamingLevelTargets : GameLevelTarget {
		public GameGetTarget getTarget;
		public int playerGetCount = 0;
		public GamingLevelTargets() { }
		public int currentTargetCount {
			get {
				// Remaining need, floored at 0: with targetCount 10 and playerGetCount 7 it gives
				// 3, and with playerGetCount 12 it gives 0.
				return playerGetCount > targetCount ? 0 : targetCount - playerGetCount;
			}
		}
		public bool isCompleted {
			get {
				if (playerGetCount >= targetCount) {
					return true;
				}
				return false;
			}
		}
	}
	#endregion

	#region GamingLevelHideMap
	/// <summary>
	/// Hidden-map counterpart of GamingLevelTargets: playerGetCount climbs toward unlockCount, and
	/// isCompleted turns true once it reaches it.
	/// </summary>
	public class GamingLevelHideMap : GameLevelHideMap {
		public GameGetTarget getTarget;
		public int playerGetCount = 0;
		public bool isUnlock = false;
		public GamingLevelHideMap() { }
		public int currentTargetCount {
			get {
				return playerGetCount > unlockCount ? 0 : unlockCount - playerGetCount;
			}
		}
		public bool isCompleted {
			get {
				if (playerGetCount >= unlockCount) {
					return true;
				}
				return false;
			}
		}
	}
	#endregion

	GameLevel m_gameLevel;

	GamingLevelTargets[] m_levelTargets;
	GamingLevelHideMap[] m_hideMapTargets;
	/// <summary>
	/// Number of target items popped in a FightCreature level; creatureLifeLeft and
	/// IsGameLevelComplete compare it with the creature's life.
	/// </summary>
	int m_fightCreatureCount;
	int m_gameScore;
	int m_gameMoves;
	int m_gameTime;

	/// <summary>
	/// Items the level forces to spawn, in order, before any random choice; getQueueLoadItem takes
	/// them from the front.
	/// </summary>
	private List<Item> m_loadItemQueue = new List<Item>();
	/// <summary>
	/// Live items on the board per item kind: OnItemLoad adds one, RemoveGameItem takes one off
	/// down to 0, and GetAllCanLoadItemInfo checks it against each spawn cap.
	/// </summary>
	private Dictionary<Item, int> InGamingItemCount = new Dictionary<Item, int>();

	/// <summary>
	/// Pop tallies per item, split by what caused the death; only PopItem levels fill them, in
	/// OnItemDie.
	/// </summary>
	GameGetItemDate PlayerDieItemCount = new GameGetItemDate();
	GameGetItemDate ItemSelfDieItemCount = new GameGetItemDate();

	/// <summary>
	/// RemoveGameItem takes an item out of all six of these lists; OnItemLoad fills the outToPop,
	/// round-event, round-move and auto-pop lists from the item's flags.
	/// </summary>
	public List<GameItem> curMoveItems = new List<GameItem>();
	public List<GameItem> curDeathingItems = new List<GameItem>();
	public List<GameItem> haveRoundEventItems = new List<GameItem>();
	public List<GameItem> roundMoveItems = new List<GameItem>();
	public List<GameItem> outToPopItems = new List<GameItem>();
	public List<GameItem> autoPopItems = new List<GameItem>();

	public GameGetTarget ITNTargetUIPos;
	/// <summary>
	/// GetItemUITransform returns these two for items whose death events replace items or add moves
	/// or time.
	/// </summary>
	public GameGetTarget replacedItemsTransform;
	public GameGetTarget movesTargetTransform;

	/// <summary>
	/// Per-round bookkeeping emptied by UpdateRoundData: items popped this round, items flagged
	/// aroundHavePop, and items loaded this round.
	/// </summary>
	List<GameItem> round_popItems = new List<GameItem>();
	List<GameItem> round_aroundPopItems = new List<GameItem>();
	List<GameItem> round_loadItems = new List<GameItem>();

	/// <summary>
	/// Cache that getCurBonus fills on its first read.
	/// </summary>
	List<BonusData> m_curBonus = new List<BonusData>();

	/// <summary>
	/// Builds new progress objects with counts at 0 from the level's targets (only for PopItem and
	/// FightCreature levels) and from its hidden maps; the moves budget starts at the level's
	/// movesLimit.
	/// </summary>
	public GameData(GameLevel levelData) {
		if (levelData == null) {
			return;
		}
		// Copied into a new list because getQueueLoadItem removes entries as it uses them.
		m_loadItemQueue = new List<Item>();
		m_loadItemQueue.AddRange(levelData.loadItemQueue);

		switch (levelData.completeType) {
			case GameLevelCompleteType.PopItem:
			case GameLevelCompleteType.FightCreature:
			m_levelTargets = new GamingLevelTargets[levelData.levelTargetCount];
			for (int i = 0; i < levelData.levelTargetCount; i++) {
				GameLevelTarget tempLevelTarget = levelData.GetLevelTarget(i);
				m_levelTargets[i] = new GamingLevelTargets();
				m_levelTargets[i].Cope(tempLevelTarget);
				m_levelTargets[i].playerGetCount = 0;
			}
			break;
		}

		m_hideMapTargets = new GamingLevelHideMap[levelData.hideMapCount];
		for (int i = 0; i < levelData.hideMapCount; i++) {
			GameLevelHideMap tempMapData = levelData.GetHideMap(i);
			GamingLevelHideMap tempGamingMapData = new GamingLevelHideMap();
			tempGamingMapData.Copy(tempMapData);
			m_hideMapTargets[i] = tempGamingMapData;
		}
		m_gameMoves = levelData.movesLimit;
		m_gameLevel = levelData;
	}

	/// <summary>
	/// Takes entries off the front of the load queue, throwing away null ones, and returns the
	/// first non-null item, or null once the queue is empty; every read consumes an entry.
	/// </summary>
	private Item getQueueLoadItem {
		get {
			while (m_loadItemQueue.Count > 0) {
				Item back = null;
				if (m_loadItemQueue[0] != null) {
					back = m_loadItemQueue[0];
				}
				m_loadItemQueue.RemoveAt(0);
				if (back != null) {
					return back;
				}
			}
			return null;
		}
	}

	public Dictionary<Item, int> getInGamingItemCount {
		get {
			return InGamingItemCount;
		}
	}

	public int targetCount {
		get {
			return m_levelTargets.Length;
		}
	}

	public int hideMapCount {
		get {
			return m_hideMapTargets.Length;
		}
	}

	/// <summary>
	/// Fraction of the creature's life left, from 0 to 1: life 20 with 5 hits gives 15/20 = 0.75,
	/// and more hits than life clamp to 0. A level without a creature gives 0.
	/// </summary>
	public float creatureLifeLeft {
		get {
			if (m_gameLevel.creature != null) {
				float returnValue = (m_gameLevel.creature.life - m_fightCreatureCount) * 1f / m_gameLevel.creature.life;
				return returnValue < 0 ? 0 : returnValue;
			}
			return 0f;
		}
	}

	public int gameScore {
		get {
			return m_gameScore;
		}
	}

	public int gameMoves {
		get {
			return m_gameMoves;
		}
	}

	public int gameTime {
		get {
			return m_gameTime;
		}

		// Clamps the stored time to 0..timeLimit, so getGameTimeLeft cannot go negative through
		// this setter.
		set {
			m_gameTime = value;
			m_gameTime = m_gameTime < 0 ? 0 : m_gameTime;
			m_gameTime = m_gameTime > m_gameLevel.timeLimit ? m_gameLevel.timeLimit : m_gameTime;
		}
	}

	public int getGameTimeLeft {
		get {
			return m_gameLevel.timeLimit - m_gameTime;
		}
	}

	/// <summary>
	/// Walks the star thresholds from the highest down and returns the first star level the score
	/// strictly exceeds: with thresholds 100, 200, 300, a score of 250 gives 2, while a score of
	/// exactly 100 gives 0.
	/// </summary>
	public int currentStarCount {
		get {
			for (int i = m_gameLevel.starScoreCount - 1; i >= 0; i--) {
				if (gameScore > m_gameLevel.GetStarScore(i)) {
					return i + 1;
				}
			}
			return 0;
		}
	}

	/// <summary>
	/// Built once from the level rewards whose isGet is set; while none qualify, the list stays
	/// empty and the scan runs again on every read.
	/// </summary>
	public List<BonusData> getCurBonus {
		get {
			if (m_curBonus.Count <= 0) {
				for (int i = 0; i < m_gameLevel.levelRewardCount; i++) {
					GameBonusData tempData = m_gameLevel.GetReward(i);
					if (tempData.isGet) {
						BonusData newBonus = new BonusData();
						newBonus.CopyData(tempData);
						newBonus.SetCount(tempData.count);
						m_curBonus.Add(newBonus);
					}
				}
			}
			return m_curBonus;
		}
	}

	/// <summary>
	/// PopItem levels finish when every target is met, and FightCreature levels when the hits reach
	/// the creature's life; any other complete type is never reported complete here.
	/// </summary>
	public bool IsGameLevelComplete {
		get {
			bool isTrue = false;
			switch (m_gameLevel.completeType) {
				case GameLevelCompleteType.PopItem:
				if (IsMeetGetItem) {
					isTrue = true;
				}
				break;
				case GameLevelCompleteType.FightCreature:
				if (m_fightCreatureCount >= m_gameLevel.creature.life) {
					return true;
				}
				break;
			}
			return isTrue;
		}
	}

	/// <summary>
	/// Moves-limited levels end when no moves are left and Time-limited ones when no time is left;
	/// other limit types never end the game here.
	/// </summary>
	public bool IsGameOver {
		get {
			switch (m_gameLevel.levelLimit) {
				case GameLevelLimitType.Moves:
				if (gameMoves <= 0) {
					return true;
				}
				break;
				case GameLevelLimitType.Time:
				if (IsMeetTimeOver) {
					return true;
				}
				break;
			}
			return false;
		}
	}

	/// <summary>
	/// True when each target's count has reached its need, and also true when there are no targets.
	/// </summary>
	bool IsMeetGetItem {
		get {
			for (int i = 0; i < m_levelTargets.Length; i++) {
				if (m_levelTargets[i].playerGetCount < m_levelTargets[i].targetCount) {
					return false;
				}
			}
			return true;
		}
	}

	bool IsMeetTimeOver {
		get {
			if (getGameTimeLeft <= 0 && m_gameLevel.levelLimit == GameLevelLimitType.Time) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Reads the level's own target list instead of m_levelTargets, which is built only for PopItem
	/// and FightCreature levels.
	/// </summary>
	public bool IsTargetItem(Item thisItem) {
		for (int i = 0; i < m_gameLevel.levelTargetCount; i++) {
			if (m_gameLevel.GetLevelTarget(i).targetItem == thisItem) {
				return true;
			}
		}
		return false;
	}

	public bool IsStandardTargetItem(Item thisItem) {
		if (thisItem.itemType == ItemType.Standard) {
			return IsTargetItem(thisItem);
		} else {
			return false;
		}
	}

	/// <summary>
	/// Sum of playerGetCount over all targets.
	/// </summary>
	public int getCurrentItemTotal {
		get {
			int returnValue = 0;
			for (int i = 0; i < m_levelTargets.Length; i++) {
				returnValue += m_levelTargets[i].playerGetCount;
			}
			return returnValue;
		}
	}

	public int getNeedItemTotal {
		get {
			return m_gameLevel.itemTargetTotal;
		}
	}

	/// <summary>
	/// The first star threshold serves as the target score, and the last one as the maximum.
	/// </summary>
	public int getTargetScore {
		get {
			return m_gameLevel.GetStarScore(0);
		}
	}

	public int getMaxScore {
		get {
			return m_gameLevel.GetStarScore(m_gameLevel.starScoreCount - 1);
		}
	}

	/// <summary>
	/// Star indexes at or past starScoreCount give 0 instead of reading past the thresholds.
	/// </summary>
	public int GetScoreFromStar(int starLevel) {
		if (starLevel < m_gameLevel.starScoreCount) {
			return m_gameLevel.GetStarScore(starLevel);
		}
		return 0;
	}

	public GamingLevelTargets GetGamingLevelTarget(int inex) {
		if (inex < m_levelTargets.Length) {
			return m_levelTargets[inex];
		}
		return null;
	}

	/// <summary>
	/// Returns {collected, needed}; an index at or past the target count gives {0, 0}.
	/// </summary>
	public int[] GetTargetItemCount(int inex) {
		if (inex < m_levelTargets.Length) {
			var tempData = m_levelTargets[inex];
			return new int[2]{tempData.playerGetCount, tempData.targetCount};
		}
		return new int[2];
	}

	public string GetTargetItemString(int inex) {
		if (inex < m_levelTargets.Length) {
			var tempData = m_levelTargets[inex];
			return tempData.playerGetCount + "/" + tempData.targetCount;
		}
		return string.Empty;
	}

	/// <summary>
	/// Remaining need as text, floored at 0: need 10 with 12 collected gives "0".
	/// </summary>
	public string GetTargetRemainingItemString(int inex) {
		if (inex < m_levelTargets.Length) {
			var tempData = m_levelTargets[inex];
			int value = tempData.targetCount - tempData.playerGetCount;
			value = value < 0 ? 0 : value;
			return value.ToString();
		}
		return string.Empty;
	}

	/// <summary>
	/// True once the target at this index is met; an out-of-range index gives false.
	/// </summary>
	public bool GetTargetItemCompose(int inex) {
		if (inex < m_levelTargets.Length) {
			var tempData = m_levelTargets[inex];
			if (tempData.playerGetCount >= tempData.targetCount) {
				return true;
			}
		}
		return false;
	}

	public Texture2D GetTargetItemTexture(int inex) {
		ItemSprite returnValue = GetTargetItemSprite(inex);
		return returnValue == null ? null : returnValue.texture;
	}

	public ItemSprite GetTargetItemSprite(int inex) {
		if (inex < m_levelTargets.Length) {
			var tempData = m_levelTargets[inex];
			return tempData.targetItem.GetUIShowSprite();
		}
		return null;
	}

	/// <summary>
	/// Keeps the order of GetTargetItemSprites; a null sprite maps to a null texture.
	/// </summary>
	public Texture2D[] GetTargetItemTextures() {
		ItemSprite[] tempTexture = GetTargetItemSprites();
		Texture2D[] returnValue = new Texture2D[tempTexture.Length];
		for (int i = 0; i < returnValue.Length; i++) {
			var tempData = tempTexture[i];
			returnValue[i] = tempData == null ? null : tempData.texture;
		}
		return returnValue;
	}

	public ItemSprite[] GetTargetItemSprites() {
		ItemSprite[] returnValue = new ItemSprite[m_levelTargets.Length];
		for (int i = 0; i < m_levelTargets.Length; i++) {
			returnValue[i] = m_levelTargets[i].targetItem.GetUIShowSprite();
		}
		return returnValue;
	}

	public GamingLevelHideMap GetHideMap(int index) {
		if (index < hideMapCount) {
			return m_hideMapTargets[index];
		}
		return null;
	}

	/// <summary>
	/// The overloads that take an ItemType enforce it, and the others accept any type; the spawn
	/// type defaults to Spawn.
	/// </summary>
	public GameLevelSpawnItems GetCanLoadItemInfo() {
		return GetCanLoadItemInfo(false, ItemType.Standard, LatticeSpawnItemType.Spawn);
	}

	public GameLevelSpawnItems GetCanLoadItemInfo(ItemType itemType) {
		return GetCanLoadItemInfo(true, itemType, LatticeSpawnItemType.Spawn);
	}

	public GameLevelSpawnItems GetCanLoadItemInfo(LatticeSpawnItemType spawnType) {
		return GetCanLoadItemInfo(false, ItemType.Standard, spawnType);
	}

	public GameLevelSpawnItems GetCanLoadItemInfo(ItemType itemType, LatticeSpawnItemType spawnType) {
		return GetCanLoadItemInfo(true, itemType, spawnType);
	}

	/// <summary>
	/// Queued items come first and skip every cap and filter, including the type and spawn-type
	/// arguments. Only when the queue is empty does it pick uniformly at random among the entries
	/// GetAllCanLoadItemInfo allows, and it returns null when none are allowed.
	/// </summary>
	public GameLevelSpawnItems GetCanLoadItemInfo(bool designationItemType, ItemType itemType, LatticeSpawnItemType spawnType) {
		Item preLoadItem = this.getQueueLoadItem;
		if (preLoadItem != null) {
			GameLevelSpawnItems preBackItem = new GameLevelSpawnItems();
			preBackItem.SetItem(preLoadItem);
			return preBackItem;
		}

		List<GameLevelSpawnItems> allCanLoadItem = GetAllCanLoadItemInfo(designationItemType, itemType, spawnType);
		if (allCanLoadItem.Count > 0) {
			return allCanLoadItem[Random.Range(0, allCanLoadItem.Count)];
		}
		return null;
	}

	/// <summary>
	/// Each spawn entry is judged in turn. An item with no live-count key yet may load at this
	/// step. Otherwise it must be under its maxCount (0 means no cap), and a non-standard item that
	/// is also a target may load only while its pops plus live copies stay below the target's need.
	/// A completed hidden map marked unlockClearItem then bars its unlock item, and the type and
	/// spawn-type filters apply last.
	/// </summary>
	public List<GameLevelSpawnItems> GetAllCanLoadItemInfo(bool designationItemType, ItemType itemType, LatticeSpawnItemType spawnType) {
		List<GameLevelSpawnItems> returnValue = new List<GameLevelSpawnItems>();

		for (int i = 0; i < m_gameLevel.spawnItemCount; i++) {
			bool canLoad = false;
			GameLevelSpawnItems tempData = m_gameLevel.GetSpawnItem(i);
			if (InGamingItemCount.ContainsKey(tempData.spawnItem)) {
				if (GetInGamingItemCount(tempData.spawnItem) < tempData.maxCount || tempData.maxCount == 0) {
					if (tempData.spawnItem.itemType != ItemType.Standard) {
						int targetNeedCount = GetTargetItemNeedCount(tempData.spawnItem);
						// Example: a target needs 5, the player has popped 3 and 1 is live, so the
						// total is 4 and one more may spawn; at a total of 5 the entry is barred.
						int totalCount = GetItemDieCount(tempData.spawnItem) + GetInGamingItemCount(tempData.spawnItem);
						if (targetNeedCount == 0) {
							canLoad = true;
						} else if (totalCount < targetNeedCount) {
							canLoad = true;
						}
						if (spawnType == LatticeSpawnItemType.AssignLattice) {
							Debug.Log("TargetCount:" + totalCount);
						}
					} else {
						canLoad = true;
					}
				}
			} else {
				canLoad = true;
			}
			if (m_gameLevel.haveHideMap) {
				for (int mi = 0; mi < hideMapCount; mi++) {
					var tempMapData = GetHideMap(mi);
					if (tempMapData.unlockClearItem && tempMapData.unlockItem == tempData.spawnItem && tempMapData.isCompleted) {
						canLoad = false;
					}
				}
			}
			if (tempData.spawnItem.itemType != itemType && designationItemType) {
				canLoad = false;
			}
			if (tempData.spawnType != spawnType) {
				canLoad = false;
			}

			if (canLoad) {
				returnValue.Add(tempData);
			}
		}

		return returnValue;
	}

	/// <summary>
	/// Item kinds that plain Spawn entries of any type may produce; the load queue is not
	/// consulted.
	/// </summary>
	public List<Item> GetAllCanLoadItem() {
		List<Item> returnValue = new List<Item>();
		List<GameLevelSpawnItems> allCanLoadItemInfo = GetAllCanLoadItemInfo(false, ItemType.Standard, LatticeSpawnItemType.Spawn);
		foreach (var itemInfo in allCanLoadItemInfo) {
			returnValue.Add(itemInfo.spawnItem);
		}
		return returnValue;
	}

	/// <summary>
	/// Counts only deaths the player caused.
	/// </summary>
	public int GetItemDieCount(Item dieItem) {
		return GetItemDieCount(dieItem, DoItemDeathType.Player);
	}

	/// <summary>
	/// Any death type other than Player and ItemSelf gives 0.
	/// </summary>
	public int GetItemDieCount(Item dieItem, DoItemDeathType doDeathType) {
		switch (doDeathType) {
			case DoItemDeathType.Player:
			return PlayerDieItemCount.GetItemCount(dieItem);
			case DoItemDeathType.ItemSelf:
			return ItemSelfDieItemCount.GetItemCount(dieItem);
		}
		return 0;
	}

	public int GetInGamingItemCount(Item thisItem) {
		if (InGamingItemCount.ContainsKey(thisItem)) {
			return InGamingItemCount[thisItem];
		}
		return 0;
	}

	/// <summary>
	/// Need of the first target matching this item, or 0 when the item is not a target.
	/// </summary>
	public int GetTargetItemNeedCount(Item thisItem) {
		for (int i = 0; i < targetCount; i++) {
			if (thisItem == m_levelTargets[i].targetItem) {
				return m_levelTargets[i].targetCount;
			}
		}
		return 0;
	}

	/// <summary>
	/// Attaches the UI spot by reference match; a map not in this level's list is left unchanged.
	/// </summary>
	public void SetHideMapGetTransform(GamingLevelHideMap map, GameGetTarget getTarget) {
		for (int i = 0; i < hideMapCount; i++) {
			if (m_hideMapTargets[i] == map) {
				m_hideMapTargets[i].getTarget = getTarget;
			}
		}
	}

	public void SetLevelTargetGetTransform(GamingLevelTargets target, GameGetTarget getTarget) {
		for (int i = 0; i < targetCount; i++) {
			if (m_levelTargets[i] == target) {
				m_levelTargets[i].getTarget = getTarget;
			}
		}
	}

	/// <summary>
	/// Chooses where a dying item flies in the UI, checking in this order. First, an unfinished
	/// hidden map that this item unlocks. Next, the first death event of the item's death type that
	/// replaces items (replacedItemsTransform) or adds moves or time (movesTargetTransform). Last,
	/// the matching target, while it is unfinished in PopItem levels or while the level is not
	/// complete in FightCreature levels. Null means there is no destination.
	/// </summary>
	public GameGetTarget GetItemUITransform(GameItem thisGameItem) {
		if (thisGameItem == null) {
			return null;
		}
		Item thisItem = thisGameItem.getItem;

		if (m_gameLevel.haveHideMap) {
			for (int i = 0; i < hideMapCount; i++) {
				GamingLevelHideMap tempMapData = this.GetHideMap(i);
				if (tempMapData.unlockItem == thisItem && !tempMapData.isCompleted) {
					return tempMapData.getTarget;
				}
			}
		}

		switch (thisGameItem.itemDeathType) {
			case DoItemDeathType.Player:
			for (int ei = 0; ei < thisGameItem.playerDeathEventCount; ei++) {
				var tempData = thisGameItem.playerDeathEvents[ei];
				switch (tempData.eventType) {
					case ItemEventType.ReplacedItem:
					return replacedItemsTransform;
					case ItemEventType.AddMoves:
					case ItemEventType.AddTimes:
					return movesTargetTransform;
				}
			}
			break;

			case DoItemDeathType.ItemSelf:
			for (int ei = 0; ei < thisGameItem.selfDeathEventCount; ei++) {
				var tempData = thisGameItem.selfDeathEvents[ei];
				switch (tempData.eventType) {
					case ItemEventType.ReplacedItem:
					return replacedItemsTransform;
					case ItemEventType.AddMoves:
					case ItemEventType.AddTimes:
					return movesTargetTransform;
				}
			}
			break;
		}

		for (int i = 0; i < m_levelTargets.Length; i++) {
			GamingLevelTargets tempData = m_levelTargets[i];
			if (tempData.targetItem == thisItem) {
				switch (m_gameLevel.completeType) {
					case GameLevelCompleteType.PopItem:
					if (!tempData.isCompleted) {
						return tempData.getTarget;
					}
					break;

					case GameLevelCompleteType.FightCreature:
					if (!IsGameLevelComplete) {
						return tempData.getTarget;
					}
					break;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Removes the item from the three per-round behaviour lists only, and leaves its live count
	/// and the other lists as they are, unlike RemoveGameItem.
	/// </summary>
	public void RemoveOutToPopItems(GameItem removeItem) {
		if (outToPopItems.Contains(removeItem)) {
			outToPopItems.Remove(removeItem);
		}
		if (haveRoundEventItems.Contains(removeItem)) {
			haveRoundEventItems.Remove(removeItem);
		}
		if (roundMoveItems.Contains(removeItem)) {
			roundMoveItems.Remove(removeItem);
		}
	}

	/// <summary>
	/// Takes one off the item's live count, floored at 0, and removes the item from each of the six
	/// public lists; an item never loaded leaves the counts unchanged.
	/// </summary>
	public void RemoveGameItem(GameItem removeItem) {
		if (InGamingItemCount.ContainsKey(removeItem.item)) {
			InGamingItemCount[removeItem.item] -= 1;
			if (InGamingItemCount[removeItem.item] < 0) {
				InGamingItemCount[removeItem.item] = 0;
			}
		}
		if (curDeathingItems.Contains(removeItem)) {
			curDeathingItems.Remove(removeItem);
		}
		if (curMoveItems.Contains(removeItem)) {
			curMoveItems.Remove(removeItem);
		}
		if (outToPopItems.Contains(removeItem)) {
			outToPopItems.Remove(removeItem);
		}
		if (haveRoundEventItems.Contains(removeItem)) {
			haveRoundEventItems.Remove(removeItem);
		}
		if (roundMoveItems.Contains(removeItem)) {
			roundMoveItems.Remove(removeItem);
		}
		if (autoPopItems.Contains(removeItem)) {
			autoPopItems.Remove(removeItem);
		}
	}

	/// <summary>
	/// Credits the item's itemCount to the first unfinished hidden map it unlocks, or else to the
	/// first unfinished target for it, never to both. Overshoot is kept: an itemCount of 3 with 2
	/// needed leaves playerGetCount above the need, which currentTargetCount floors to 0.
	/// </summary>
	public void AddTargetGameItem(GameItem addGameItem) {
		Item thisItem = addGameItem.getItem;

		if (m_gameLevel.haveHideMap) {
			for (int i = 0; i < hideMapCount; i++) {
				GamingLevelHideMap tempMapData = m_hideMapTargets[i];
				if (tempMapData.unlockItem == thisItem && !tempMapData.isCompleted) {
					tempMapData.playerGetCount += addGameItem.itemCount;
					if (tempMapData.playerGetCount >= tempMapData.unlockCount) {
						tempMapData.getTarget = null;
					}
					return;
				}
			}
		}

		for (int i = 0; i < m_levelTargets.Length; i++) {
			GamingLevelTargets tempData = m_levelTargets[i];
			if (tempData.targetItem == thisItem && !tempData.isCompleted) {
				tempData.playerGetCount += addGameItem.itemCount;
				if (tempData.playerGetCount >= tempData.targetCount) {
					tempData.getTarget = null;
				}
				return;
			}
		}
	}

	/// <summary>
	/// Sets aroundHavePop once per item per round; UpdateRoundData resets it through this list.
	/// </summary>
	public void AddAroundPopGameItem(GameItem aroundGItem) {
		if (!round_aroundPopItems.Contains(aroundGItem)) {
			aroundGItem.aroundHavePop = true;
			round_aroundPopItems.Add(aroundGItem);
		}
	}

	/// <summary>
	/// True only for items loaded since the last UpdateRoundData.
	/// </summary>
	public bool IsNewLoadItem(GameItem gameItem) {
		if (round_loadItems.Contains(gameItem)) {
			return true;
		} else {
			return false;
		}
	}

	public bool RoundPopContainsItem(Item item) {
		for (int i = 0; i < round_popItems.Count; i++) {
			if (round_popItems[i].item == item) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Popped items are handed back to GameItemPool only here, at the end of the round, and not
	/// when they die in OnItemDie.
	/// </summary>
	public void UpdateRoundData() {
		if (round_popItems.Count > 0) {
			for (int i = 0; i < round_popItems.Count; i++) {
				var tempItem = round_popItems[i];
				GameItemPool.inter.HideObject(tempItem);
			}
			round_popItems.Clear();
		}

		for (int i = 0; i < round_aroundPopItems.Count; i++) {
			var tempItem = round_aroundPopItems[i];
			tempItem.aroundHavePop = false;
		}
		round_aroundPopItems.Clear();
		round_loadItems.Clear();
	}

	/// <summary>
	/// The score never drops below 0: 30 with a change of -50 gives 0.
	/// </summary>
	public void OnGameScoreChange(int changeScore) {
		m_gameScore += changeScore;
		m_gameScore = gameScore <= 0 ? 0 : gameScore;
	}

	/// <summary>
	/// Every call raises the live count, but each list holds an item at most once, so loading the
	/// same object twice counts it twice.
	/// </summary>
	public void OnItemLoad(GameItem loadItem) {
		if (!InGamingItemCount.ContainsKey(loadItem.item)) {
			InGamingItemCount.Add(loadItem.item, 0);
		}
		InGamingItemCount[loadItem.item] += 1;

		if (loadItem.item.itemBoolean.isOutToPop.isTrue()) {
			if (!outToPopItems.Contains(loadItem)) {
				outToPopItems.Add(loadItem);
			}
		}

		if (loadItem.roundEventCount > 0 && !haveRoundEventItems.Contains(loadItem)) {
			haveRoundEventItems.Add(loadItem);
		}

		if (loadItem.item.itemBoolean.isRoundMove.booleanValue && !roundMoveItems.Contains(loadItem)) {
			roundMoveItems.Add(loadItem);
		}

		if (loadItem.item.itemBoolean.isAutoPop.booleanValue && !autoPopItems.Contains(loadItem)) {
			autoPopItems.Add(loadItem);
		}

		if (!round_loadItems.Contains(loadItem)) {
			round_loadItems.Add(loadItem);
		}
	}

	/// <summary>
	/// The item is first queued for return at round end and removed from the live counts and lists,
	/// and only then credited by level type. In PopItem levels only player-caused deaths advance
	/// targets, while self deaths are tallied but credit nothing. In FightCreature levels each
	/// popped target item adds one hit, whatever its itemCount or death type.
	/// </summary>
	public void OnItemDie(GameItem deathGameItem) {
		Item deathItem = deathGameItem.item;
		if (!round_popItems.Contains(deathGameItem)) {
			round_popItems.Add(deathGameItem);
		}
		this.RemoveGameItem(deathGameItem);
		switch (m_gameLevel.completeType) {
			case GameLevelCompleteType.PopItem:
			switch (deathGameItem.itemDeathType) {
				case DoItemDeathType.Player:
				PlayerDieItemCount.AddGetItem(deathGameItem);
				AddTargetGameItem(deathGameItem);
				break;

				case DoItemDeathType.ItemSelf:
				ItemSelfDieItemCount.AddGetItem(deathGameItem);
				break;
			}
			break;

			case GameLevelCompleteType.FightCreature:
			if (IsTargetItem(deathGameItem.item)) {
				m_fightCreatureCount += 1;
			}
			break;
		}
	}

	/// <summary>
	/// Moves never go below 0, so IsGameOver triggers exactly at 0.
	/// </summary>
	public void OnGameMovesChange(int changeMoves) {
		m_gameMoves += changeMoves;
		m_gameMoves = gameMoves <= 0 ? 0 : gameMoves;
	}

	/// <summary>
	/// Pairs an item with a scene Transform.
	/// </summary>
	public class GamingItemGetTransform {
		public Item getItem;
		public Transform getTransform;
		public GamingItemGetTransform(Item setGetItem, Transform setGetTransform) {
			getItem = setGetItem;
			getTransform = setGetTransform;
		}
	}
}
