/*
 * Represents one reusable board piece built from an Item definition. SetItem copies the
 * definition's type, life, scale and events, sizes the sprite and returns to Static. Each frame,
 * Update runs the status machine in PlayGamingType. One-shot statuses play animation, sound or
 * effect and switch to a follow-up status, while waiting statuses poll Animation.isPlaying.
 * Movement is queued through AddMovePosition and used one waypoint per GameItemPanel.MoveItem
 * callback after StartMove, and death ends in IsDeathOver, which notifies
 * GameController.inter.onItemDie and parks the object at the GameItemPool position. Most is*
 * properties check an ItemBoolean from the definition against the current life, level and lattice
 * through IsTrue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof(GUI_Alpha))]
public class GameItem : MonoBehaviour
{
	/// <summary>
	/// Invoked by SetStatus only when the status really changes, with the new status; setting the
	/// same status again raises nothing.
	/// </summary>
	public OnGameItemStatusChange onGameItemStatusChange;
	public delegate void OnGameItemStatusChange(GameItemStatus changeType);
	
	[Header("Type")]
	public GameItemStatus status = GameItemStatus.Static;
	/// <summary>
	/// SetItem resets this to Player and ToDeath sets it; DefulDeath looks up a UI target to fly to
	/// only when it is Player.
	/// </summary>
	public DoItemDeathType itemDeathType;

	private Lattice m_inLattice;
	/// <summary>
	/// Compared by the Life and LifeRange conditions in IsTrue, and by DefulDeath, which takes the
	/// death path only at 0 or below.
	/// </summary>
	private int m_life = 1;
	private int m_scaleX = 1;
	private int m_scaleY = 1;
	/// <summary>
	/// Refilled on each SetItem with one NewEvent result per event of the definition, in the
	/// definition's order.
	/// </summary>
	private List<ItemEvent> m_roundEvents = new List<ItemEvent> ();
	private List<ItemEvent> m_playerDeathEvents = new List<ItemEvent> ();
	private List<ItemEvent> m_selfDeathEvents = new List<ItemEvent> ();

	[Header("UI Item")]
	public Image itemImage;
	public Image itemOutlineImage;
	public Text itemCountText;
	public Text outValueText;
	public GameObject itemObject;
	public Cyvotor_TweenRuntime itemCountTween;
	public Cyvotor_TweenRuntime itemLayerTransform;
	
	[Header("Death Transform")]
	private GameGetTarget m_getTarget;

	[Header("Animations")]
	public GameItemAnimations animationSetting = new GameItemAnimations ();

	private GameObject itemSpecialObj;
	private BoxCollider boxCollider;
	private Animation itemAnimation;

	/// <summary>
	/// Waypoint queue in local space. Index 0 is where the current leg starts, so an actual move
	/// needs at least two entries.
	/// </summary>
	public List<Vector3> movePos = new List<Vector3> ();
	private ItemMoveType curItemMoveType = ItemMoveType.Drop;
	/// <summary>
	/// DoingMove overwrites this per move type, 2500 for Drop and 1000 for Swap, before the first
	/// leg is requested.
	/// </summary>
	private float moveSpeed = 700;
	
	private Item m_item;
	private int m_itemLevel;
	private int m_itemCount;
	private int m_outPopValue;

	private ItemType m_itemType;
	private ItemMagicType m_magicItemType;

	private bool m_aroundHavePop;
	/// <summary>
	/// Plays the around-pop clip only on a false-to-true change and only when isPlayAroundAnim
	/// holds, so setting true twice plays it once. StopTypeIsTrue reads this flag.
	/// </summary>
	public bool aroundHavePop { get {return m_aroundHavePop;} set {
			if(!m_aroundHavePop && value){
				if(isPlayAroundAnim){
					itemAnimation.Play (animationSetting.aroundPopClip.name);
				}
			}
			m_aroundHavePop = value;} }
	private bool m_isHide;
	public bool isHide { get { return m_isHide; } set{ m_isHide = value; } }
	private GUI_Alpha itemAlpha;

	private bool isAddForce = false;
	private Vector3 forceMoveScale = Vector3.zero;
	
	// Property
	public Lattice inLattice { get { return m_inLattice; } }
	public int itemLevel { get { return m_itemLevel; } }
	public int itemCount { get { return m_itemCount; } }
	public int life { get{ return m_life; } set{ m_life = value; } }
	/// <summary>
	/// Reads 0 or negative as 1. For example, a definition scaleX of 2 with a layer scale of 0
	/// stores 0, but sprite sizing and lattice loops see 1.
	/// </summary>
	public int scaleX { get{ return m_scaleX <= 0 ? 1 : m_scaleX; } }
	public int scaleY { get{ return m_scaleY <= 0 ? 1 : m_scaleY; } }
	public int outPopValue { get{ return m_outPopValue; } }
	public ItemType itemType { get { return m_itemType; } set { m_itemType = value; } }
	public ItemMagicType magicItemType { get { return m_magicItemType; } set { m_magicItemType = value; } }

	/// <summary>
	/// Each flag below reads a condition from the current definition. IsTrue gives false for null,
	/// a false booleanValue or an unmet life, level or lattice restriction, so results can change
	/// as life and level change.
	/// </summary>
	public bool isDrop { get{ return IsTrue (m_item.itemBoolean.isDrop); } }

	public bool isPlayerGetMove { get { return m_item.itemBoolean.isPlayerGetMove.isTrue (); } }

	/// <summary>
	/// True only when the round-move condition holds and its stopType is not triggered at the
	/// moment.
	/// </summary>
	public bool isRoundMove { get { 
			if (IsTrue (m_item.itemBoolean.isRoundMove) && !StopTypeIsTrue(m_item.itemBoolean.isRoundMove.stopType)) {
				return true;
			}
			return false;
		} }
	public ItemMapMoveData roundMoveData { get { return m_item.itemBoolean.isRoundMove; } }

	public bool isCanPop { get { return IsTrue (m_item.itemBoolean.isCanPop); } }
	public bool isAssignPopType(ItemPopType popType) {
		return m_item.itemBoolean.isAssignPop.IsPopType (popType);
	}
	public bool isAssignPop { get { return IsTrue (m_item.itemBoolean.isAssignPop); } }
	public bool isAroundPop { get { return IsTrue (m_item.itemBoolean.isAroundPop); } }
	public bool isMagicPop { get { return IsTrue (m_item.itemBoolean.isMagicPop); } }
	public bool isAutoPop { get { return m_item.itemBoolean.isAutoPop.isTrue (); } }
	public bool isStopPop { get { return IsTrue (m_item.itemBoolean.isStopPop); } }
	
	public bool isVarCount { get { return IsTrue (m_item.itemBoolean.isVarCount); } }
	
	public bool isMatch { get { return IsTrue (m_item.itemBoolean.isMatch); } }
	public bool isStopMatch { get { return IsTrue (m_item.itemBoolean.isStopMatch); } }

	public bool isLine { get { return IsTrue (m_item.itemBoolean.isLine); } }
	public bool isStopLine { get { return IsTrue (m_item.itemBoolean.isStopLine); } }
	public bool isFollowLine { get { return IsTrue (m_item.itemBoolean.isFollowLine); } }

	public bool isOutToPop { get { return IsTrue (m_item.itemBoolean.isOutToPop); } }
	
	public bool isTouch { get { return IsTrue (m_item.itemBoolean.isTouch); } }
	
	public bool isFull { get { return IsTrue (m_item.itemBoolean.isFull); } }
	
	public bool isPlayAnimation { get { return IsTrue (m_item.itemBoolean.isPlayAnimation); } }
	
	public bool isPlayAroundAnim { get { return IsTrue (m_item.itemBoolean.isPlayAroundAnim); } }

	public int depth { get { return m_item.depth; } }
	
	public Item item { get { return m_item; } set { m_item = value; } }
	/// <summary>
	/// Returns the chosen expand-match item instead of the definition once expand matching is set
	/// up and an item has been assigned, for example by SetAssignExpandMatchItem.
	/// </summary>
	public Item getItem { get { 
			if (expandMatchCount > 0 && m_expandMatch.curExpandItem != null) {
				return m_expandMatch.curExpandItem;
			}
			return m_item; } }

	public List<ItemEvent> roundEvents { get { return m_roundEvents; } }
	public List<ItemEvent> playerDeathEvents { get { return m_playerDeathEvents; } }
	public List<ItemEvent> selfDeathEvents { get { return m_selfDeathEvents; } }
	
	public int roundEventCount { get { return m_roundEvents.Count; } }
	public int playerDeathEventCount { get { return m_playerDeathEvents.Count; } }
	public int selfDeathEventCount { get { return m_selfDeathEvents.Count; } }

	public ItemExpandMatch getExpandMatch { get { return m_expandMatch; } }
	public int expandMatchCount { get { return m_expandMatch.expandMatchCount; } }
	
	/// <summary>
	/// ResetGameItemData replaces this with a new object filled through Copy, so an item chosen on
	/// the old object during an earlier use no longer applies.
	/// </summary>
	private ItemExpandMatch m_expandMatch = new ItemExpandMatch();

	private bool m_isMoving;
	public bool isMoving {get{
			if (m_isMoving) {
				return true;
			}
			return false;
		}}

	/// <summary>
	/// Also true for the single start point AddMovePosition inserts; with only that point,
	/// StartMove plays the start step and finishes without moving.
	/// </summary>
	public bool needMove { get{
			if (movePos.Count > 0) {
				return true;
			}
			return false;
		} }
	
	public void ClearMove(){
		movePos.Clear ();
	}
	
	// Start function.
	public void SetItem(Item setItem, ItemSpawnInfo layerData)
	{
		// Stops any clip left from an earlier use of this object before the new item is set up.
		itemAnimation.Stop ();
		m_item = setItem;
		m_itemType = setItem.itemType;
		m_magicItemType = setItem.magicItemType;
		m_life = setItem.life;
		m_scaleX = setItem.scaleX;
		m_scaleY = setItem.scaleY;

		// Must come after m_item is assigned, because the reset reads events and flags from item
		// and does nothing if it is null.
		ResetGameItemData ();

		if (layerData != null) {
			m_itemLevel = layerData.itemLevel;
			// Layer scale multiplies the footprint. For example, a 1x2 definition placed with
			// scale 2 becomes 2x4 cells, and the sprite set next grows to match.
			m_scaleX *= layerData.scale;
			m_scaleY *= layerData.scale;
		} else {
			m_itemLevel = 0;
			// Without layer data the level falls back to 0 and the transform scale is reset. With
			// layer data the transform scale is left unchanged.
			transform.localScale = Vector3.one;
		}
		// Runs after scaling is final, because SetItemSprite sizes the image from width and height
		// times scaleX and scaleY.
		SetItemSprite (setItem.GetItemLevelSprite (itemLevel));
		
		outValueText.color = Color.white;
		itemObject.transform.localPosition = Vector3.zero;
		itemObject.transform.localScale = Vector3.one;

		//========= add special prefab
		if (itemSpecialObj != null) {
			// The earlier special child is destroyed before a new one is added, so reuse never
			// stacks two of them.
			Destroy (itemSpecialObj);
		}
		if (setItem.specialPrefab != null) {
			GameObject obj = Instantiate (setItem.specialPrefab.gameObject, itemObject.transform);
			obj.GetComponent<ItemSpecialPrefab> ().Init ();
			itemSpecialObj = obj;
		}
		//==========

		SetStatus (GameItemStatus.Static);
		itemDeathType = DoItemDeathType.Player;

		if (boxCollider == null) {
			boxCollider = GetComponent<BoxCollider> ();
		}
		// Only touchable items get an enabled collider; the click, select and highlight branches
		// check the same flag.
		if (m_item.itemBoolean.isTouch.isTrue ()) {
			boxCollider.enabled = true;
		} else {
			boxCollider.enabled = false;
		}

		//======== expand match
		if(layerData != null && m_item.haveExpandMatch && layerData.assignExpandItem != null){
			SetAssignExpandMatchItem(layerData.assignExpandItem);
		}
		//========
	}

	/// <summary>
	/// Resets the item's events, expand match, out value and count.
	/// </summary>
	private void ResetGameItemData(){
		if (item == null) {
			return;
		}

		m_roundEvents.Clear ();
		for (int i = 0; i < item.roundEventCount; i++) {
			ItemEvent getEvent = item.GetRoundEvent (i);
			m_roundEvents.Add (getEvent.NewEvent ());
		}
		
		m_playerDeathEvents.Clear ();
		for (int i = 0; i < item.playerDeathEventCount; i++) {
			ItemEvent getEvent = item.GetPlayerDeathEvent (i);
			m_playerDeathEvents.Add (getEvent.NewEvent ());
		}
		
		m_selfDeathEvents.Clear ();
		for (int i = 0; i < item.selfDeathEventCount; i++) {
			ItemEvent getEvent = item.GetSelfDeathEvent (i);
			m_selfDeathEvents.Add (getEvent.NewEvent ());
		}

		m_expandMatch = new ItemExpandMatch ();
		m_expandMatch.Copy (item.getExpandMatch);

		// Items with out-to-pop show their starting value; all others hide the label.
		if (item.itemBoolean.isOutToPop.isTrue ()) {
			ShowOutPopValue (item.itemBoolean.isOutToPop.outValue);
		} else {
			outValueText.gameObject.SetActive (false);
		}

		// A count of 1 also hides the count badge.
		SetCount (1);
	}

	public void SetItemSprite(ItemSprite itemSprite){
		if (itemSprite == null) {
			return;
		}
		if (itemSprite.sprite == null) {
			return;
		}
		itemImage.sprite = itemSprite.sprite;
		// Size is the definition size times the footprint. For example, width 80 with scaleX 2
		// gives 160.
		itemImage.rectTransform.sizeDelta = new Vector2 (item.width*scaleX, item.height*scaleY);
		itemImage.color = Color.white;
		
		itemOutlineImage.sprite = itemImage.sprite;
		itemOutlineImage.rectTransform.sizeDelta = new Vector2 (item.width*scaleX, item.height*scaleY);
		// The outline shares the sprite and size but stays hidden until a click, select, highlight
		// or show status turns it on.
		itemOutlineImage.gameObject.SetActive (false);
	}
	
	public void SetDepth(int depth){
		GameController.inter.SetItemDepthLayer (this, depth);
	}
	
	public void SetAlpha(float setAlpha){
		if (itemAlpha == null) {
			itemAlpha = GetComponent<GUI_Alpha>();
		}
		if (itemAlpha != null) {
			itemAlpha.alpha = setAlpha;
		}
	}
	
	/// <summary>
	/// Tweens the layer child from its current local position to a height of thick, only for
	/// definitions that show thickness.
	/// </summary>
	public void SetThickPosition(int thick){
		if (!m_item.isShowThick) {
			return;
		}
		itemLayerTransform.SetFirstTweenValue (itemLayerTransform.transform.localPosition, new Vector3 (0, thick, 0));
		itemLayerTransform.Play ();
	}
	
	public void SetLattice(Lattice setInLattice){
		m_inLattice = setInLattice;
	}
	
	public void AddMovePosition(Vector3 pos){
		// On first use the queue is seeded with the current local position, so the first leg
		// starts where the item stands.
		if (movePos.Count <= 0) {
			movePos.Add (transform.localPosition);
		}
		Vector3 lastPos = movePos [movePos.Count - 1];
		// A point equal to the last queued one is skipped, so repeating the same target adds
		// nothing.
		if (pos != lastPos) {
			movePos.Add (pos);
		}
	}

	public void SetCountIncremental(int count){
		if (!isVarCount) {
			return;
		}
		if (m_item.itemBoolean.isVarCount.fixedCount) {
			return;
		}
		// Adds the delta and caps it at maxCount; SetCount then raises anything below 1 to 1.
		// Count 3 with delta -5 gives -2 and ends as 1, and count 3 with delta 4 and max 5 gives
		// 5.
		int temp = itemCount + count;
		int maxCount = item.itemBoolean.isVarCount.maxCount;
		temp = temp > maxCount ? maxCount : temp;
		SetCount (temp);
	}

	public void SetOutValue(int count){
		bool canSet = true;
		// A lower value is refused while the stopLessenType condition holds. Values that are equal
		// or higher pass this check, but are shown only when isOutToPop holds.
		if (count < m_outPopValue) {
			if (StopTypeIsTrue (item.itemBoolean.isOutToPop.stopLessenType)) {
				canSet = false;
			}
		}
		if (canSet) {
			if (isOutToPop) {
				ShowOutPopValue (count);
			}
		}
	}
	private void ShowOutPopValue(int outValue){
		// Negative values are ignored and leave both the stored value and the label unchanged.
		if (outValue >= 0) {
			m_outPopValue = outValue;
			m_outPopValue = m_outPopValue < 0 ? 0 : outPopValue;
			outValueText.gameObject.SetActive (true);
			outValueText.text = outPopValue.ToString ();
			outValueText.GetComponent<Cyvotor_TweenRuntime> ().Play ();
		}
	}
	public void SetCount(int count){
		m_itemCount = count;
		// Count never drops below 1; the badge is shown and tweened only for counts above 1.
		m_itemCount = itemCount < 1 ? 1 : itemCount;
		if (itemCount > 1) {
			itemCountTween.gameObject.SetActive (true);
			itemCountText.text = itemCount.ToString ();
			itemCountTween.Play ();
		} else {
			itemCountTween.gameObject.SetActive (false);
		}
	}
	
	// Animation type

	public void SetStatus(GameItemStatus gamingStatus){
		if (gamingStatus != status && onGameItemStatusChange != null) {
			onGameItemStatusChange(gamingStatus);
		}
		status = gamingStatus;
	}

	// Movemnets

	public void StartMove() {
		StartMove (ItemMoveType.Drop);
	}

	public void StartMove(ItemMoveType moveType) {
		if (m_isMoving) {
			return;
		}
		if (movePos.Count <= 0) {
			return;
		}
		curItemMoveType = moveType;
		// The item stays on the drop panel for the whole move; MovePosition puts it back on the
		// game panel when the queue runs out.
		GameItemPanel.SetItemPlanel (this, GameItemPanel.ItemPanelType.DropItemPanel);
		// Set before the coroutine starts, so a second StartMove during a move returns early.
		m_isMoving = true;
		StartCoroutine (DoingMove (moveType));
	}

	IEnumerator DoingMove(ItemMoveType moveType)
	{
		switch (moveType) {
			case ItemMoveType.Drop:
				itemAnimation.Play (animationSetting.startDropClip.name);
				// Drop waits 0.2 s for the start clip before moving, whereas Swap starts at once
				// after setting depth 1000, which MovePosition later resets to item.depth.
				moveSpeed = 2500;
				yield return new WaitForSeconds(0.2f);
				break;
			case ItemMoveType.Swap:
				itemAnimation [animationSetting.switchClip.name].speed = 4;
				itemAnimation.Play (animationSetting.switchClip.name);
				SetDepth (1000);
				moveSpeed = 1000;
				Cyvotor_AudioManager.inter.Play (item.soundSetting.swapSound);
				break;
		}
		MovePosition ();
	}

	/// <summary>
	/// Each call asks GameItemPanel to move to movePos[1], passes itself as the finish callback and
	/// removes movePos[0], so each callback runs one more leg. For example, points A, B, C move A
	/// to B, then B to C, and the third call finishes and clears the flags.
	/// </summary>
	private void MovePosition() {
		if (movePos.Count < 2) {
			GameItemPanel.SetItemPlanel (this, GameItemPanel.ItemPanelType.GameItemPanel);
			switch (curItemMoveType) {
			case ItemMoveType.Drop:
				itemAnimation.Play (animationSetting.endDropClip.name);
				Cyvotor_AudioManager.inter.Play (item.soundSetting.dropSound);
				break;
			case ItemMoveType.Swap:
				SetDepth (item.depth);
				break;
			}
			movePos.Clear();
			m_isMoving = false;
		}else {
			Vector3 nextPos = movePos[1];
			GameItemPanel.MoveItem (this, nextPos, new GameItemPanel.MoveFinish(MovePosition), moveSpeed);
			movePos.RemoveAt(0);

		}
	}
	
	/// <summary>
	/// Resets movement, status, force scaling and the get target, but leaves the definition and its
	/// events untouched; SetItem handles those.
	/// </summary>
	public void Init(){
		GetComponent<GUI_Alpha> ().alpha = 1;
		movePos.Clear ();
		m_isMoving = false;
		status = GameItemStatus.Static;
		curItemMoveType = ItemMoveType.Drop;
		m_getTarget = null;
		isAddForce = false;
		forceMoveScale = Vector3.zero;
	}
	private void Awake() {
		// Caches the components used by every frame and passes the Animation to the clip settings
		// before any SetItem call.
		itemAlpha = GetComponent<GUI_Alpha> ();
		itemAnimation = GetComponent<Animation> ();
		animationSetting.Init (itemAnimation);
	}
	void Update()
	{
		// While hidden, neither status handling nor force scaling runs.
		if (isHide) {
			return;
		}
		PlayGamingType();
	}
	void PlayGamingType()
	{
		switch (status) {
		// One-shot: plays the spawn clip if animations are allowed, then the sound and effect, all
		// in one frame, and returns to Static.
		case GameItemStatus.Spawn:
			if (isPlayAnimation) {
				itemAnimation.Play (animationSetting.spawnClip.name);
			}
			Cyvotor_AudioManager.inter.Play (item.soundSetting.spawnSound);
			AddEffect(item.effectSetting.spawnEffect);
			SetStatus (GameItemStatus.Static);
			break;
		case GameItemStatus.Static:
			break;
		// OnClick, OnSelect and OnHighlight are requests that play once and move on to an ongoing
		// status; for items without the touch flag the status is left unchanged.
		case GameItemStatus.OnClick:
			if (m_item.itemBoolean.isTouch.isTrue ()) {
				itemAnimation.Play (animationSetting.clickClip.name);
				SetStatus (GameItemStatus.Clicking);
				itemOutlineImage.gameObject.SetActive(true);
			}
			break;
		case GameItemStatus.OnSelect:
			if (m_item.itemBoolean.isTouch.isTrue ()) {
				Cyvotor_AudioManager.inter.Play (item.soundSetting.clickSound);
				itemAnimation.Play (animationSetting.showClip.name);
				SetStatus (GameItemStatus.Selecting);
				itemOutlineImage.gameObject.SetActive(true);
			}
			break;
		case GameItemStatus.OnHighlight:
			AddEffect(item.effectSetting.highlightEffect);
			if (m_item.itemBoolean.isTouch.isTrue ()) {
				itemAnimation.Play (animationSetting.showClip.name);
				SetStatus (GameItemStatus.Highlight);
				itemOutlineImage.gameObject.SetActive(true);
			}
			break;
		case GameItemStatus.Highlight:
			// Waits for the show clip to end, then moves on to OnSelect, which plays the click
			// sound and enters Selecting.
			if (!itemAnimation.isPlaying) {
				SetStatus (GameItemStatus.OnSelect);
			}
			break;
		case GameItemStatus.Selecting:
			// Replays the select clip whenever nothing is playing, unless the default clip is
			// already the select clip.
			if (m_item.itemBoolean.isTouch.isTrue () && !itemAnimation.isPlaying && itemAnimation.clip != animationSetting.selectClicp) {
				itemAnimation.Play (animationSetting.selectClicp.name);
			}
			break;
		case GameItemStatus.CancelSelect:
			itemOutlineImage.gameObject.SetActive(false);
			SetStatus (GameItemStatus.Static);
			if (isPlayAnimation) {
				itemAnimation.CrossFade (animationSetting.staticClip.name);
			}
			break;
		case GameItemStatus.Show:
			// Plays the show clip while the default clip differs from it; otherwise it waits for
			// playback to stop and then cancels, which hides the outline.
			if (itemAnimation.clip != animationSetting.showClip) {
				itemAnimation.Play (animationSetting.showClip.name);
				itemOutlineImage.gameObject.SetActive (true);
			} else {
				if (!itemAnimation.isPlaying) {
					SetStatus (GameItemStatus.CancelSelect);
				}
			}
			break;
		case GameItemStatus.Prompt:
			// Restarts the prompt clip each time playback stops, until CancelPrompt.
			if (isPlayAnimation) {
				if (!itemAnimation.isPlaying) {
					itemAnimation.Play (animationSetting.promptClip.name);
				}
			}
			break;
		case GameItemStatus.CancelPrompt:
			if (isPlayAnimation) {
				itemAnimation.Play (animationSetting.staticClip.name);
			}
			SetStatus (GameItemStatus.Static);
			break;
		case GameItemStatus.ToPop:
			Cyvotor_AudioManager.inter.Play (item.soundSetting.popSound);
			AddEffect(item.effectSetting.popEffect);
			SetStatus (GameItemStatus.Static);
			break;
		// With life left the item only goes back to idle through CancelSelect. At 0 or below it
		// either flies to a UI target or plays the death clip, then waits in PlayDeathAnimation.
		// Both paths play the pop sound and effect.
		case GameItemStatus.DefulDeath:
			Cyvotor_AudioManager.inter.Play (item.soundSetting.popSound);
			if (life > 0) {
				SetStatus (GameItemStatus.CancelSelect);
			} else {
				// The target is looked up only for player-get items killed by the player, and only
				// once, since it stays set until Init.
				if (isPlayerGetMove && m_getTarget == null && itemDeathType == DoItemDeathType.Player) {
					m_getTarget = GameController.gameData.GetItemUITransform (this);
				}
				if (m_getTarget != null) {
					Cyvotor_AudioManager.inter.Play (item.soundSetting.toPlayerGetSound);
					GameItemPanel.SetItemPlanel(this, GameItemPanel.ItemPanelType.MoveItemPanel);
					// MoveGetEvent runs when the flight ends and finishes the death.
					GameItemPanel.MoveItem (this, item.itemBoolean.isPlayerGetMove, m_getTarget.TargetGetTransform (), new GameItemPanel.MoveFinish(MoveGetEvent), 1500, true);
					SetItemSprite(item.itemGetIcon);
				} else {
					if (isPlayAnimation) {
						itemAnimation.Play (animationSetting.defulDeathClip.name);
					}
				}
				SetStatus (GameItemStatus.PlayDeathAnimation);
			}
			AddEffect(item.effectSetting.popEffect);
			break;

		case GameItemStatus.PlayDeathAnimation:
			// A flying item waits here for MoveGetEvent. Otherwise the death finishes when the
			// clip stops, or at once when animations are off.
			if (m_getTarget != null && isPlayerGetMove) {

			} else {
				if (isPlayAnimation) {
					if (!itemAnimation.isPlaying) {
						SetStatus (GameItemStatus.IsDeathOver);
					}
				} else {
					SetStatus (GameItemStatus.IsDeathOver);
				}
			}
			break;

		case GameItemStatus.IsDeathOver:
			IsDeathOver ();
			break;

		// level compose
		case GameItemStatus.LevelCompose:
			if (isPlayAnimation) {
				itemAnimation.Play (animationSetting.levelComposeClip.name);
			}
			SetStatus (GameItemStatus.LevelComposePlaying);
			break;
		case GameItemStatus.LevelComposePlaying:
			if (!itemAnimation.isPlaying) {
				SetStatus (GameItemStatus.Static);
			}
			break;
		}

		if (isAddForce) {
			// The target scale eases toward 1 at rate 6 per second while the real scale chases it
			// at rate 12; both stop once x is within 0.1 of 1.
			forceMoveScale += (Vector3.one - forceMoveScale) * Time.deltaTime * 6;
			transform.localScale += (forceMoveScale - transform.localScale) * Time.deltaTime * 12;
			if (Mathf.Abs (transform.localScale.x - 1) < 0.1f) {
				transform.localScale = Vector3.one;
				isAddForce = false;
			}
		}
	}

	/// <summary>
	/// Called when the flight to the UI target ends: finishes the death, plays the target's get
	/// animation and the get sound.
	/// </summary>
	private void MoveGetEvent() {
		SetStatus (GameItemStatus.IsDeathOver);
		if (m_getTarget != null) {
			m_getTarget.PlayGetAnimation ();
		}
		Cyvotor_AudioManager.inter.Play (item.soundSetting.playerGetSound);
	}

	/// <summary>
	/// Notifies listeners first, then moves the object to the pool's position and sets IsHide, a
	/// status with no branch in PlayGamingType, so it stays idle until reused.
	/// </summary>
	void IsDeathOver()
	{
		if (GameController.inter.onItemDie != null) {
			GameController.inter.onItemDie (this);
		}
		transform.position = GameItemPool.inter.transform.position;
		SetStatus (GameItemStatus.IsHide);
	}
	
	public void Spawn(){
		itemOutlineImage.gameObject.SetActive(false);
		SetStatus(GameItemStatus.Spawn);
	}
	
	/// <summary>
	/// None, PopThisItem with no pop of this item this round, and any other value all give false.
	/// </summary>
	public bool StopTypeIsTrue(ItemStopEventType stopType) {
		switch (stopType) {
			case ItemStopEventType.None:
				return false;
			case ItemStopEventType.AroundPop:
				return aroundHavePop;
			case ItemStopEventType.AroundNonePop:
				return !aroundHavePop;
			case ItemStopEventType.PopThisItem:
				if(GameController.gameData.RoundPopContainsItem(item)){
					return true;
				}
				break;
			}
		return false;
	}
	private bool IsTrue(ItemBoolean itemBoolean){
		if (itemBoolean == null) {
			return false;
		}
		if(!itemBoolean.booleanValue){
			return false;
		}
		
		switch (itemBoolean.type) {
		case ItemBooleanType.NoneLimit:
			return true;
		case ItemBooleanType.Life:
			// Life and Level compare the truncated constValue exactly. The range types include min
			// and exclude max, so min 1 and max 3 accept 1 and 2.
			if((int)itemBoolean.constValue == life){
				return true;
			}
			break;
		case ItemBooleanType.LifeRange:
			if (life >= itemBoolean.minConst && life < itemBoolean.maxConst) {
				return true;
			}
			break;
		case ItemBooleanType.Level:
			if(itemLevel == (int)itemBoolean.constValue){
				return true;
			}
			break;
		case ItemBooleanType.LevelRange:
			if (itemLevel >= itemBoolean.minConst && itemLevel < itemBoolean.maxConst) {
				return true;
			}
			break;
		// Every lattice the footprint covers must exist and, if it has layers, have this object as
		// its top layer; empty lattices pass. This reads inLattice, so the item must be placed
		// first.
		case ItemBooleanType.InTopLayer:
			bool isTop = true;
			for(int i = inLattice.x; i < inLattice.x + scaleX; i++){
				for(int j = inLattice.y; j < inLattice.y + scaleY; j++){
					Lattice temp = GameController.inter.getLatticeMatrix.GetLattice(i,j);
					if(Lattice.IsNull(temp)){
						isTop = false;
						break;
					}
					if(temp.layerCount > 0){
						Lattice.LatticeLayer topLayer = temp.GetLayer(temp.layerCount - 1);
						if(topLayer.layerObject != null){
							if(topLayer.layerObject.gameObject != gameObject){
								isTop = false;
								break;
							}	
						}else{
							isTop = false;
							break;
						}
					}
				}
				if(!isTop){
					break;
				}
			}
			if(isTop){
				return true;
			}
			break;
		case ItemBooleanType.InBottomLayer:
			// True only when this object is layer 0 of its own lattice; other cells of the
			// footprint are not checked.
			if(Lattice.IsNull(inLattice)){
				return false;
			}
			if(inLattice.layerCount > 0){
				Lattice.LatticeLayer bottomLayer = inLattice.GetLayer(0);
				if(bottomLayer.layerObject != null && 
					bottomLayer.layerObject.gameObject == gameObject){
					return true;
				}
			}
			break;
		case ItemBooleanType.BottomNoFullItem:
			// Walks layers from 0 upward: reaching this item first gives true, a full item below
			// it gives false, and not finding it gives false.
			if(Lattice.IsNull(inLattice)){
				return false;
			}
			if(inLattice.layerCount > 0){
				for(int i = 0; i < inLattice.layerCount; i++){
					Lattice.LatticeLayer getLayer = inLattice.GetLayer(i);
					if(getLayer.layerObject != null){
						GameItem gameItem = getLayer.layerObject.GetComponent<GameItem>();
						if(gameItem == this){
							return true;
						}else{
							if(gameItem.isFull){
								return false;
							}
						}
					}
				}
			}
			break;
		case ItemBooleanType.LatticeNoItem:
			// True when no lattice in the footprint holds the condition's own item on any layer; a
			// missing lattice makes it false.
			bool noItem = true;
			for(int i = inLattice.x; i < inLattice.x + scaleX; i++){
				for(int j = inLattice.y; j < inLattice.y + scaleY; j++){
					Lattice temp = GameController.inter.getLatticeMatrix.GetLattice(i,j);
					if(Lattice.IsNull(temp)){
						noItem = false;
						break;
					}
					if(temp.layerCount > 0){
						Lattice.LatticeLayer hasLayer = GameController.inter.GetItemLayer(temp, itemBoolean.item);
						if(hasLayer != null){
							noItem = false;
							break;
						}
					}
				}
				if(!noItem){
					break;
				}
			}
			if(noItem){
				return true;
			}
			break;
		}
		return false;
	}
	
	public void ShowItem () {
		if (item != null) {
			SetItemSprite (item.GetItemLevelSprite (itemLevel));
		}
	}
	
	/// <summary>
	/// Returns true when the level is already 0 and the item should die instead. Otherwise it drops
	/// one level, shows that level's sprite and plays pop feedback. Level 2 takes two false results
	/// before a true.
	/// </summary>
	public bool ToPop()
	{
		if (itemLevel <= 0) {
			return true;
		}
		SetStatus (GameItemStatus.ToPop);
		m_itemLevel -= 1;
		ShowItem ();
		return false;
	}
	
	/// <summary>
	/// Both values are set in one call, so DefulDeath on the next frame sees the given death type.
	/// </summary>
	public void ToDeath(DoItemDeathType doType)
	{
		SetStatus (GameItemStatus.DefulDeath);
		itemDeathType = doType;
	}

	/// <summary>
	/// Moves the item instantly and drops queued waypoints, so a later StartMove does not replay an
	/// old path.
	/// </summary>
	public void SetPosition(Vector3 position) {
		transform.localPosition = position;
		movePos.Clear();
	}

	public void AddEffect(ItemEffect thisEffect) {
		if (thisEffect == null) {
			return;
		}
		// Effects are created under the item's parent at the item's world position.
		GameObject obj = Instantiate (thisEffect.gameObject, transform.parent);
		obj.transform.position = transform.position;
		obj.GetComponent<ItemEffect> ().Play ();
	}
	
	/// <summary>
	/// The target scale is range squared times 0.2 plus 1, so range 2 gives 1.8, and PlayGamingType
	/// eases it back to 1. Nothing happens when animations are off.
	/// </summary>
	public void AddForce(Vector3 forceDir, float strength, int range) {
		if (isPlayAnimation) {
			isAddForce = true;
			forceMoveScale = (range*range*0.2f + 1)*Vector3.one;
		}
	}

	//=================== Item Expand Math
	public ItemExpandMatch.ExpandMatch GetExpandMatch(int index) {
		// Indexes at or beyond expandMatchCount give null.
		if (index < expandMatchCount) {
			return m_expandMatch.expandMatchs [index];
		}
		return null;
	}
	public void SetAssignExpandMatchItem(Item setItem) {
		if (setItem == null) {
			return;
		}
		// The item is assigned even if no entry matches it; in that case only the color can
		// change.
		m_expandMatch.SetCurrentExpandItem (setItem);
		ItemExpandMatch.ExpandMatch setMatch = null;
		// If several entries hold the same item, the last one wins.
		for (int i = 0; i < expandMatchCount; i++) {
			if (setItem == GetExpandMatch (i).expandItem) {
				setMatch = GetExpandMatch (i);
			}
		}
		if (m_expandMatch.copyColor) {
			itemImage.color = setItem.itemColor;
		}
		if (m_expandMatch.replaceIcon && setMatch != null) {
			SetItemSprite (setMatch.expandIcon);
		}
	}

	public bool HaveExpandMatchItem(Item thisItem) {
		// AllContain accepts any item in the set, AssignItem accepts only the item currently
		// chosen, and other types give false.
		switch (getExpandMatch.expandType) {
		case ItemExpandMatchType.AllContain:
			if(ContainExpandMatchItem(thisItem)){
				return true;
			}
			break;
		case ItemExpandMatchType.AssignItem:
			if(getExpandMatch.curExpandItem == thisItem){
				return true;
			}
			break;
		}
		return false;
	}

	public bool ContainExpandMatchItem(Item thisItem) {
		return getExpandMatch.Contains (thisItem);
	}
	public void RandomSetExpandMatchItem() {
		// Picks uniformly among the level's spawn items that the expand-match set contains, so
		// duplicates in the spawn list raise their chance. Does nothing without expand matching or
		// when none qualify.
		if (expandMatchCount > 0) {
			List<Item> items = new List<Item> ();
			for (int i = 0; i < GameController.getGameLevel.spawnItemCount; i++) {
				GameLevelSpawnItems spawnItem = GameController.getGameLevel.GetSpawnItem (i);
				if (ContainExpandMatchItem(spawnItem.spawnItem)) {
					items.Add (spawnItem.spawnItem);
				}
			}
			if (items.Count > 0) {
				Item pickedItem = items [Random.Range (0, items.Count)];
				SetAssignExpandMatchItem (pickedItem);
			}
		}
	}
	//================
}
