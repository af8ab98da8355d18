using UnityEngine;
using UnityEngine.UI;

// The prefabs the scenes reference but the game does not Resources.Load, built as templates. They sit active
// under the scene's inactive "Prefabs" root, so they get no messages; Instantiate clones them active.
static class Prefabs
{
	public static GameObject Root()
	{
		return Wiring.Root("Prefabs");
	}

	// A board piece: GameItem (+GUI_Alpha), legacy Animation with its clips, and a BoxCollider tagged "Item"
	// that GameController.GetTouchLattice hits.
	public static GameItem Item(GameObject prefabs)
	{
		GameObject go = Wiring.Child(prefabs, "GameItem");
		go.tag = "Item";
		go.AddComponent<Animation>();
		go.AddComponent<BoxCollider>().size = new Vector3(128, 128, 1);
		GameItem item = Wiring.Add<GameItem>(go);
		item.itemObject = Wiring.Child(go, "ItemObject");
		item.itemImage = Wiring.Child(item.itemObject, "ItemImage").AddComponent<Image>();
		item.itemOutlineImage = Wiring.Child(item.itemObject, "ItemOutline").AddComponent<Image>();
		item.itemLayerTransform = Tween(item.itemObject, "ItemLayer", Cyvotor_TweenType.PositionTween, 0.2f);
		item.itemCountTween = Tween(go, "ItemCount", Cyvotor_TweenType.ScaleTween, 0.2f);
		item.itemCountText = item.itemCountTween.gameObject.AddComponent<Text>();
		Cyvotor_TweenRuntime outValue = Tween(go, "ItemOutValue", Cyvotor_TweenType.ScaleTween, 0.2f);
		item.outValueText = outValue.gameObject.AddComponent<Text>();
		GameItemAnimations clips = item.animationSetting;
		clips.staticClip = Clip("Static", 0.5f);
		clips.selectClicp = Clip("Select", 0.5f);
		clips.clickClip = Clip("Click", 0.2f);
		clips.defulDeathClip = Clip("Death", 0.3f);
		clips.promptClip = Clip("Prompt", 0.8f);
		clips.showClip = Clip("Show", 0.3f);
		clips.startDropClip = Clip("StartDrop", 0.2f);
		clips.endDropClip = Clip("EndDrop", 0.2f);
		clips.aroundPopClip = Clip("AroundPop", 0.3f);
		clips.switchClip = Clip("Switch", 0.5f);
		clips.spawnClip = Clip("Spawn", 0.3f);
		clips.specialTriggerClip = Clip("SpecialTrigger", 0.3f);
		clips.levelComposeClip = Clip("LevelCompose", 0.5f);
		return item;
	}

	// A board tile: colour, drop and hidden-map marks, border sides and corners.
	public static GameGround Ground(GameObject prefabs)
	{
		GameGround ground = Wiring.Add<GameGround>(prefabs, "GameGround");
		ground.hideMapObj = Wiring.Child(ground.gameObject, "HideMap");
		ground.hideMapObj.AddComponent<Cyvotor_AlphaTween>();
		return ground;
	}

	// A goal marker (level pop-up, intro, in-game goals, lose screen, hidden-map counters).
	public static GameGetItemTarget TargetIcon(GameObject prefabs)
	{
		GameObject go = Wiring.Child(prefabs, "TargetIcon");
		go.AddComponent<Cyvotor_TweenRuntime>();
		go.AddComponent<Cyvotor_ScaleTween>();
		GameGetItemTarget target = Wiring.Add<GameGetItemTarget>(go);
		target.targetLabel = Wiring.Child(go, "TargetCount").AddComponent<Text>();
		return target;
	}

	// A map icon: level label, three stars, state icons and the GUI_Button the map listens to.
	public static UI_GameLevelIcon LevelIcon(GameObject prefabs)
	{
		GameObject go = Wiring.Child(prefabs, "LevelIcon");
		go.AddComponent<GUI_Button>();
		UI_GameLevelIcon icon = Wiring.Add<UI_GameLevelIcon>(go);
		icon.levelLabel = Wiring.Child(go, "LevelNumber").AddComponent<Text>();
		icon.stars = Wiring.Many<Image>(go, "LevelStar", 3);
		return icon;
	}

	// A booster slot (level pop-up and in-game bar): icon, count, plus sign, GUI_Button and GUI_Materials.
	public static UI_GameBoosterUI Booster(GameObject parent, string name)
	{
		GameObject go = Wiring.Child(parent, name);
		go.AddComponent<GUI_Button>();
		go.AddComponent<GUI_Materials>();
		UI_GameBoosterUI booster = Wiring.Add<UI_GameBoosterUI>(go);
		booster.countLabel = Wiring.Child(go, name + "Count").AddComponent<Text>();
		return booster;
	}

	public static Cyvotor_TweenRuntime Tween(GameObject parent, string name, Cyvotor_TweenType type, float duration)
	{
		Cyvotor_TweenRuntime tween = Wiring.Child(parent, name).AddComponent<Cyvotor_TweenRuntime>();
		Vector3 value = type == Cyvotor_TweenType.ScaleTween ? Vector3.one : Vector3.zero;
		tween.tweens = new[] { Wiring.Track(type, value, value, duration) };
		return tween;
	}

	static AnimationClip Clip(string name, float length)
	{
		return new AnimationClip { name = name, length = length };
	}
}
