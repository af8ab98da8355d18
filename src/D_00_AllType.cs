/*
 * Declares shared enums for game and turn states, level settings, item and lattice behaviour,
 * boosters and tween kinds, plus a purchase callback delegate. Several enums give a second name to
 * an existing value, so the two names compare equal.
 */
using System.Text.RegularExpressions;


using UnityEngine;

public enum DoItemDeathType
{
	Player,

	ItemSelf,

	Creature
}

/// <summary>
/// Values run implicitly from Wait = 0 to GameOver = 10 in declaration order, so inserting a member
/// shifts every later number.
/// </summary>
public enum GameStatus
{
	Wait,
	LoadingGround,
	LoadingItem,
	StartGame,
	InGaming,
	LevelCompose,
	ClearSurplusStep,
	LevelPass,
	LevelPassClearing,
	LevelLose,
	GameOver
}

public enum GamingStatus
{
	ComputingMatch, //计算匹配
	ComputingItemSwap, //计算交换
	PopMatch, //Pop出那些items
	PopLineLattice,
	DropItem, //下降动画
	SpecialTrigger, //特殊时的触发
	WhetherCanGaming, //是否可以游戏
	RearrangeItem, //重新排列
	Replaceditem, //替换item
	MoveAllItem, //移动所有节点
	ShowHideLattice, //显示或隐藏LATTICE
	RoundOver, //结束
	PlayerInput, //玩家输入
	ChooseUseProps, //选择使用道具
	BonusTimeRoundEnd,
}


public enum GameLevelType
{
	Match = 0,
	Line = 1
}

public enum GameLevelLimitType
{
	Moves = 0,
	Time = 1
}

//GameLevelCompleteType
public enum GameLevelCompleteType
{
	PopItem = 0,
	FightCreature = 1
}


public enum GameLevelUnlockType
{
	Standard,
	Coin,
	Gem,
	Money,
	StarCount,
	PlayerLevel,
	FacebookShare
}

/// <summary>
/// Receives the goods involved and a flag for whether the purchase went through.
/// </summary>
public delegate void OnGameIAPPurchased (StoreGoods goods, bool isPurchased);

public enum BonusType
{
	Coin,
	Gem,
	GameBooster,
	Lives,
	SpinWheel,
	Money
}


#region item



public enum GameItemStatus
{
	Spawn,
	
	Static,
	
	OnClick,
	
	Clicking,
	
	OnSelect,
	
	OnHighlight,
	
	Highlight,
	
	Selecting,
	
	CancelSelect,
	
	Prompt,
	
	CancelPrompt,
	
	Show,

	ToPop,

	DefulDeath,

	PlayDeathAnimation,

	IsDeathOver,

	IsHide,

	LevelCompose,

	LevelComposePlaying
}

/**
 * items的类型
 * @enum
 */
public enum ItemType
{
	Standard = 0, //一般的item
	MagicItem, //魔术item
	DropItem,
	Obstacle, //障碍物
	/// <summary>
	/// DefaultItem has value 0, the same as Standard, so one switch cannot list both as separate
	/// case labels.
	/// </summary>
	DefaultItem = Standard
}

/**
 * 魔术item的类型
 * @enum
 */
public enum ItemMagicType
{
	Line = 0, //直线
	HorizontalPop, //水平
	VerticalPop, //垂直
	Bomb, //炸弹
	ColorPop //消除同色
}

/**
 * 点中魔术item消除类型
 * @enum
 */
public enum ItemAssignPopType
{
	StandardPop = 0, //原始
	MagicPop, //魔术
	HorizontalPop, //水平
	VerticalPop, //垂直
	CrossPop, //十字
	BombPop, //炸弹
	ColorPop,//消除同色
}

/// <summary>
/// Numbering differs from ItemAssignPopType: HorizontalPop is 2 in both, but ColorPop is 6 there
/// and 7 here. Casting one enum to the other by number therefore does not keep names.
/// </summary>
public enum ItemPopType
{
	StandardPop = 0, //原始
	AroundPop,
	HorizontalPop, //水平
	VerticalPop, //垂直
	Cross, //十字
	XCrossPop,
	Bomb, //炸弹
	ColorPop,//消除同色,
	DropGet //获得
}

public enum ItemMoveType
{
	None = 0,
	Swap,
	Drop,
	Line,
	Curve,
	ScaleCurve
}

public enum ItemMapMoveType
{
	AroundRandom,
	/// <summary>
	/// Both names hold the same value, 0.
	/// </summary>
	SelfAndRandomLattice = AroundRandom
}

/**
 * Item节点显示等的事件
 * @enum
 */
public enum ItemEventType
{
	ReplacedItem = 0,
	AroundReplacedItem,
	SelfReplacedItem,
	AddMoves,
	AddTimes,
	AddAroundItemCount
}

public enum ItemStopEventType
{
	None, // 没有
	AroundPop, // 附近Pop
	AroundNonePop, // 非附近Pop
	PopThisItem //Pop这个item

}

/**
 * 扩展match的类型
 * @enum
 */
public enum ItemExpandMatchType
{
	AllContain,
	AssignItem,
}

public enum ItemBooleanType
{
	NoneLimit,
	Life,
	LifeRange,
	Level,
	LevelRange,
	InTopLayer,
	InBottomLayer,
	BottomNoFullItem,
	LatticeNoItem
}
#endregion


#region lattice
/**
 * lattice方位
 * @enum
 */
public enum LatticeMatrixDirection
{
	/// <summary>
	/// The four straight directions take values 0 to 3, and the four diagonals take 4 to 7.
	/// </summary>
	Up,
	Down,
	Left,
	Right,
	UpLeft,
	UpRight,
	DownLeft,
	DownRight
}


public enum LatticeSpawnItemType
{
	Spawn,
	DropItem,
	AssignLattice
}
#endregion

#region match
#region tarot type





public enum MatchEventType{
	StandardPop,
	Composite,
	Spawn,
	IncreaseAroundItemCount
}

public enum MatchGroupUnlockedType{
	NotLocked,
	Coin,
	Gem,
	/// <summary>
	/// StandardUnlocked is an alias for NotLocked, value 0.
	/// </summary>
	StandardUnlocked = NotLocked
}
#endregion
#endregion

#region game booster type

/**
 * 道具的类型
 * @enum
 */
public enum GameBoosterType
{
	//攻击
	ClearLattice,
	//水平攻击
	Horizontal,
	//四方攻击
	Vertical,
	XCross,
	//随机消除一种颜色
	ColorPop
}
#endregion


#region levelData Enum Type

/**
 * 已经打过关卡标识
 * @enum
 */
public enum GameLevelIsPlayType
{
	IsPlay = 0,
	IsFirstPlay,
	IsOver
}
#endregion

#region Cyvotor_Tween
public enum Cyvotor_TweenType
{
	PositionTween,
	RotateTween,
	ScaleTween,
	ColorTween,
	AlphaTween,
	FieldOfViewTween

}

#endregion



public enum GameBonusTimeRoundItemType
{
	Goods = 0,
	StarfallTogether,
	PopLineLattice,
	StarLightGrid
}

public enum Position
{
	Middle = 0,
	Bottom = 1,
	Bottom02 = 2
}
