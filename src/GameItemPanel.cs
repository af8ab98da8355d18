/*
 * Moves game items frame by frame and chooses which of three panels an item is parented to.
 * Callers use a MoveItem overload, which builds a MoveItemInfo, records the start position and
 * time, precomputes a four-point path for curved moves, and puts the entry in either the active
 * list or the queued list. Update then advances each entry by elapsed time over moveTime and
 * places the item. When a move ends, its finish callback runs and the entry is removed. The static
 * helpers reach the instance set in Awake, so they need Awake to have run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameItemPanel : Cyvotor_ComponentSingletonObject<GameItemPanel>
{
	static GameItemPanel _inter;

	public static GameItemPanel inter {
		get {
			return _inter;
		}
	}

	/// <summary>
	/// One move in progress. AddMoveInfo fills it once, and the update methods read it each frame
	/// until it is removed.
	/// </summary>
	public class MoveItemInfo
	{
		public GameItem moveItem;                        //	移动的道具
		public ItemMoveData moveData;
		public Transform targetTransform;                //	目标transform
		public Vector3 fromPosition;
		public Vector3 targetPosition;
		public MoveFinish moveFinish;                    //	移动完成后的委托
		public Vector3[] path;
		public float pathLenght;
		public float startTime = 0;
		public float moveSpeed;

		/// <summary>
		/// Duration in seconds is length divided by speed, for example 300 units at speed 600 gives
		/// 0.5 s. It is recomputed on every read, so a move toward a moving targetTransform
		/// stretches or shrinks with the current distance.
		/// </summary>
		public float moveTime {
			get {
				if (moveData.moveType == ItemMoveType.Curve || moveData.moveType == ItemMoveType.ScaleCurve) {
					return iTween.PathLength (path) / moveSpeed;
				}
				return Vector3.Distance (fromPosition, getTargetPosition) / moveSpeed;
			}
		}


		/// <summary>
		/// A target transform wins over targetPosition. Its world position is converted into
		/// moveItemPlanel's local space and multiplied by scale. This is read every frame, so the
		/// item follows that transform while it moves.
		/// </summary>
		public Vector3 getTargetPosition {
			get {
				if (targetTransform != null) {
					return GameItemPanel.inter.moveItemPlanel.transform.InverseTransformPoint (targetTransform.position) * scale;
				}
				return targetPosition;
			}
		}
 
	}

	/// <summary>
	/// Entries here advance from the frame they are added.
	/// </summary>
	List<MoveItemInfo> moveItemInfos = new List<MoveItemInfo> ();                       //	正在移动的道具列表
	/// <summary>
	/// Entries here are skipped by Update until Time.time reaches their startTime.
	/// </summary>
	List<MoveItemInfo> queueMoveItemInfos = new List<MoveItemInfo> ();             //	移动排队列表

	public Transform root;
	public Transform moveRoot;

	public GameObject itemPlanel;
	public GameObject moveItemPlanel;
	public GameObject dropItemPlanel;
	public CanvasScaler itemCanvasScale;
	public CanvasScaler moveItemCanvasScale;
	public LatticeMatrixImage dropMask;

	public delegate void MoveFinish ();
    /// <summary>
    /// Starts at 1, so target positions pass through unscaled unless this is changed.
    /// </summary>
    static float scale = 1;
	void Awake ()
	{
        _inter = this;

    }

    private void Start()
    {

        // The drop mask is built from the current level's lattices, so GameController must already
        // hold a level when Start runs.
        dropMask.SetImage(GameController.getGameLevel.getLattices);
    }
    /// <summary>
    /// Active moves run at once. Queued moves wait until their startTime. The lists are walked from
    /// the end, so a finishing move that removes itself skips no other move.
    /// </summary>
    void Update ()
	{
		if (moveItemInfos.Count > 0) {
			for (int i = moveItemInfos.Count - 1; i >= 0; i--) {
				MoveItemInfo thisInfo = moveItemInfos [i];
				UpdateMoveItemInfo (thisInfo);
			}
		}

		if (queueMoveItemInfos.Count > 0) {
			for (int i = queueMoveItemInfos.Count - 1; i >= 0; i--) {
				MoveItemInfo thisInfo = queueMoveItemInfos [i];
				if (Time.time >= thisInfo.startTime) {
					UpdateMoveItemInfo (thisInfo);
				}
			}
		}

		// Keeps the drop panel's world position pinned to moveRoot, so dropped items follow when
		// the root is moved.
		if (dropItemPlanel.transform.position != moveRoot.transform.position) {
			dropItemPlanel.transform.position = moveRoot.transform.position;
		}
	}

	void UpdateMoveItemInfo (MoveItemInfo thisMoveItemInfo)
	{
		// Progress is elapsed time over duration. For example, with a start of 10.0 s, a current
		// time of 10.25 s and a moveTime of 0.5 s, progress is 0.5. ScaleCurve ignores this value
		// and computes its own timing.
		float clacPer = (Time.time - thisMoveItemInfo.startTime) / thisMoveItemInfo.moveTime;
		switch (thisMoveItemInfo.moveData.moveType) {
		case ItemMoveType.None:
		case ItemMoveType.Line:
			LineMove (thisMoveItemInfo, clacPer);
			break;

		case ItemMoveType.Curve:
			CurveMove (thisMoveItemInfo, clacPer);
			break;

		case ItemMoveType.ScaleCurve:
			ScaleCurveMove (thisMoveItemInfo);
			break;
		}
	}

	/// <summary>
	/// Interpolates linearly from fromPosition toward the target. Because the target is re-read
	/// each frame, a moving target transform is still reached exactly at v = 1.
	/// </summary>
	void LineMove (MoveItemInfo thisMoveItemInfo, float v)
	{
		v = v > 1 ? 1 : v;//	当v大于1之后，直接移动到指定位置
		Vector3 dis = thisMoveItemInfo.getTargetPosition - thisMoveItemInfo.fromPosition;
		Vector3 targetPosition = dis * v + thisMoveItemInfo.fromPosition;
		thisMoveItemInfo.moveItem.transform.localPosition = targetPosition;
		// The finish callback runs before removal. Moves it adds are appended past the current
		// index of the backward loop, so they first advance on the next frame.
		if (v >= 1f) {
			if (thisMoveItemInfo.moveFinish != null) {
				thisMoveItemInfo.moveFinish ();
			}
			RemoveMoveItemInfo (thisMoveItemInfo);
		}
	}

	void CurveMove (MoveItemInfo thisMoveItemInfo, float v)
	{
		if (thisMoveItemInfo.moveItem.itemType == ItemType.MagicItem) {
			// Magic items spin at 500 degrees per second while they travel along the curve.
			thisMoveItemInfo.moveItem.transform.Rotate (new Vector3 (0f, 0f, -500f) * Time.deltaTime);
		}
		// Places the item at fraction v of the path length along the four-point path built in
		// AddMoveInfo.
		thisMoveItemInfo.moveItem.transform.localPosition = iTween.PointOnPath (thisMoveItemInfo.path, v);
		if (v >= 1f) {
			if (thisMoveItemInfo.moveFinish != null) {
				thisMoveItemInfo.moveFinish ();
			}
			RemoveMoveItemInfo (thisMoveItemInfo);
		}
	}

	/// <summary>
	/// Runs on a fixed timeline from startTime. From 0 to 0.3 s the item grows from 1 to 1.6 and
	/// wobbles by 12 times sin of 360 degrees times progress, which reaches +12 degrees at 0.075 s
	/// and −12 degrees at 0.225 s. From 0.3 to 0.7 s it holds at 1.6 with zero rotation. After that
	/// it follows the curve.
	/// </summary>
	void ScaleCurveMove (MoveItemInfo thisMoveItemInfo)
	{
		Vector3 peakScale = Vector3.one * 1.6f;
		Vector3 targetScale = Vector3.one;
		float t = Time.time - thisMoveItemInfo.startTime;
		float stopTime = 0.3f;		//	停止动作时间固定0.3s
		float moveStartTime = 0.7f;

		float growProgress = t / stopTime;
		growProgress = growProgress > 1 ? 1 : growProgress;
		if (t >= moveStartTime) {
			// Curve progress is counted from 0.7 s, so the whole move takes 0.7 s plus the path
			// length over the speed.
			float v = (Time.time - thisMoveItemInfo.startTime - moveStartTime) / thisMoveItemInfo.moveTime;
			v = v > 1 ? 1 : v;
			CurveMove (thisMoveItemInfo, v);
			// The final scale is the inverse of the item's smaller axis scale. For example, scaleX
			// 0.8 and scaleY 0.5 give an end scale of 2, and the scale goes from 1.6 to 2 along
			// the curve.
			float endScale = 1 / Mathf.Min (thisMoveItemInfo.moveItem.scaleX, thisMoveItemInfo.moveItem.scaleY);
			Vector3 endScaleVector = endScale * Vector3.one;
			targetScale = peakScale + (endScaleVector - peakScale) * v;
			thisMoveItemInfo.moveItem.transform.localScale = targetScale;
		} else {
			targetScale = Vector3.one + (peakScale - Vector3.one) * growProgress;
			thisMoveItemInfo.moveItem.transform.localScale = targetScale;
			float rotationZ = 360 * growProgress;
			float clacRotation = Mathf.Sin (rotationZ / 180f * Mathf.PI);
			thisMoveItemInfo.moveItem.transform.localEulerAngles = new Vector3 (0f, 0f, 12 * clacRotation);
		}
	}

	/// <summary>
	/// Both lists are checked, so this works whichever list the entry came from.
	/// </summary>
	void RemoveMoveItemInfo (MoveItemInfo thisMoveItemInfo)
	{
		if (moveItemInfos.Contains (thisMoveItemInfo)) {
			moveItemInfos.Remove (thisMoveItemInfo);
		}
		if (queueMoveItemInfos.Contains (thisMoveItemInfo)) {
			queueMoveItemInfos.Remove (thisMoveItemInfo);
		}
	}

	public enum ItemPanelType
	{
		GameItemPanel,
		MoveItemPanel,
		DropItemPanel
	}

	/// <summary>
	/// Reparents the item and copies the panel's layer onto it through Cyvotor_GameTool, so it
	/// renders with that panel. A null item is only logged.
	/// </summary>
	public static void SetItemPlanel (GameItem itemObj, ItemPanelType type)
	{
		if (itemObj == null) {
			Debug.Log ("Object is null!");
			return;
		}
		switch (type) {
		case ItemPanelType.GameItemPanel:
			itemObj.transform.SetParent (inter.itemPlanel.transform);
			Cyvotor_GameTool.SetLayer (itemObj.gameObject, inter.itemPlanel.gameObject.layer);
			break;

		case ItemPanelType.MoveItemPanel:
			itemObj.transform.SetParent (inter.moveItemPlanel.transform);
			Cyvotor_GameTool.SetLayer (itemObj.gameObject, inter.moveItemPlanel.gameObject.layer);
			break;

		case ItemPanelType.DropItemPanel:
			itemObj.transform.SetParent (inter.dropItemPlanel.transform);
			Cyvotor_GameTool.SetLayer (itemObj.gameObject, inter.dropItemPlanel.gameObject.layer);
			break;

        }
	}

	/// <summary>
	/// Returns null only for a value outside the three enum cases.
	/// </summary>
	public static Transform GetItemPlanel (ItemPanelType type)
	{
		switch (type) {
		case ItemPanelType.GameItemPanel:
			return inter.itemPlanel.transform;

		case ItemPanelType.MoveItemPanel:
			return inter.moveItemPlanel.transform;

		case ItemPanelType.DropItemPanel:
			return inter.dropItemPlanel.transform;
		}
		return null;
	}

    /// <summary>
    /// Applies the same local position to root, moveRoot and moveItemPlanel so all three stay
    /// aligned.
    /// </summary>
    public static void SetPosition(Vector3 setPosition)
    {
        
        inter.root.transform.localPosition = setPosition;
        inter.moveRoot.transform.localPosition = setPosition;
        inter.moveItemPlanel.transform.localPosition = setPosition;
    }


    /// <summary>
    /// Moves the item.
    /// </summary>
    /// <param name="gameItem"></param>
    /// <param name="targetPosition">Target position.</param>
    /// <param name="action">Action.</param>
    public static void MoveItem (GameItem gameItem, Vector3 targetPosition, MoveFinish action, float moveSpeed)
	{
        
        // Uses a default ItemMoveData and starts at once rather than queued.
        MoveItem(gameItem, new ItemMoveData(), targetPosition, action, moveSpeed, false);
	}

	public static void MoveItem (GameItem gameItem, ItemMoveData moveData, Vector3 targetPosition, MoveFinish action, float moveSpeed, bool isQueue)
	{
		MoveItemInfo moveInfo = new MoveItemInfo ();
		moveInfo.targetPosition = targetPosition;
		AddMoveInfo (moveInfo, gameItem, moveData, action, moveSpeed, isQueue);
	}

	/// <summary>
	/// Moves the item.
	/// </summary>
	/// <param name="gameItem">Game item.</param>
	/// <param name="targetTransform">Target transform.</param>
	/// <param name="action">Action.</param>
	public static void MoveItem (GameItem gameItem, Transform targetTransform, MoveFinish action, float moveSpeed)
	{
		MoveItem (gameItem, new ItemMoveData (), targetTransform, action, moveSpeed, false);
	}

	public static void MoveItem (GameItem gameItem, ItemMoveData moveData, Transform targetTransform, MoveFinish action, float moveSpeed, bool isQueue)
	{
		MoveItemInfo moveInfo = new MoveItemInfo ();
		moveInfo.targetTransform = targetTransform;
		AddMoveInfo (moveInfo, gameItem, moveData, action, moveSpeed, isQueue);
	}

	/// <summary>
	/// The start position is the item's current local position, so the move begins from wherever
	/// the item is now.
	/// </summary>
	static void AddMoveInfo (MoveItemInfo moveInfo, GameItem gameItem, ItemMoveData moveData, MoveFinish action, float moveSpeed, bool isQueue)
	{
		gameItem.SetAlpha (1f);
		moveInfo.fromPosition = gameItem.transform.localPosition;
		moveInfo.moveItem = gameItem;
		moveInfo.moveData = moveData;
		moveInfo.moveFinish = action;
		moveInfo.startTime = Time.time;
		moveInfo.moveSpeed = moveSpeed;

		switch (moveData.moveType) {
		case ItemMoveType.None:
		case ItemMoveType.Line:
			break;

		case ItemMoveType.Curve:
		case ItemMoveType.ScaleCurve:
			// The path dips 128 units below the start and 128 units toward the target's side, then
			// passes the target's x at half height. For example, from (0,0) to (400,200) the path
			// is (0,0), (128,−128), (400,100), (400,200).
			Vector3 from = moveInfo.fromPosition;
			Vector3 to = moveInfo.getTargetPosition;
			Vector3 v = from.x < to.x ? Vector3.right : Vector3.left;
			Vector3 v1 = from + Vector3.down * 128f + v * 128f;
			Vector3 v2 = (to - from) * 0.5f + from;
			v2 = new Vector3 (to.x, v2.y, v2.z);
			moveInfo.path = new Vector3[]{ from, v1, v2, to };
			moveInfo.pathLenght = iTween.PathLength (moveInfo.path);
			break;
		}

		// A queued move of the same item value that starts within 0.1 s of the last queued entry
		// is delayed to 0.1 s after it. For example, a last entry at 5.00 s and a new one at 5.04
		// s makes the new one start at 5.10 s. Only the last queued entry is compared.
		if (isQueue) {
			if (inter.queueMoveItemInfos.Count > 0) {
				MoveItemInfo oldInfo = inter.queueMoveItemInfos [inter.queueMoveItemInfos.Count - 1];
				if (moveInfo.startTime - oldInfo.startTime < 0.1f && moveInfo.moveItem.item == oldInfo.moveItem.item) {
					moveInfo.startTime = oldInfo.startTime + 0.1f;
				}
			}
			inter.queueMoveItemInfos.Add (moveInfo);
		} else {
			inter.moveItemInfos.Add (moveInfo);
		}
	}
}
