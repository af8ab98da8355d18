/*
 * Keeps the animation clips for one game item as serializable fields and registers all thirteen of
 * them on a legacy Animation component. Each clip is added under its own clip name, so later
 * playback can select it by that name.
 */
using UnityEngine;

[System.Serializable]
public class GameItemAnimations
{
    public AnimationClip staticClip;        //  静态
	public AnimationClip selectClicp;        //	选中
	public AnimationClip clickClip;        //	点击
	public AnimationClip defulDeathClip;    //	默认消除
	public AnimationClip promptClip;        //	提示
    public AnimationClip showClip;          //  出现动画
	public AnimationClip startDropClip;    //	开始掉落
	public AnimationClip endDropClip;        //  结束掉落
	public AnimationClip aroundPopClip;    //	周围消除
	public AnimationClip switchClip;        //  交换
	public AnimationClip spawnClip;        //  刷新
	public AnimationClip specialTriggerClip;    //  特殊道具触发动画
    public AnimationClip levelComposeClip;        //  合成隐藏关卡的动画

    /// <summary>
    /// Every field must be assigned before this runs. Each call reads clip.name, so an unassigned
    /// clip throws and the clips after it are never added.
    /// </summary>
    public void Init(Animation animation)
    {
        animation.AddClip(staticClip, staticClip.name);
        animation.AddClip(selectClicp, selectClicp.name);
        animation.AddClip(clickClip, clickClip.name);
        animation.AddClip(defulDeathClip, defulDeathClip.name);
        animation.AddClip(promptClip, promptClip.name);
        animation.AddClip(startDropClip, startDropClip.name);
        animation.AddClip(endDropClip, endDropClip.name);
        animation.AddClip(aroundPopClip, aroundPopClip.name);
        animation.AddClip(switchClip, switchClip.name);
        animation.AddClip(spawnClip, spawnClip.name);
        animation.AddClip(specialTriggerClip, specialTriggerClip.name);
        animation.AddClip(showClip, showClip.name);
        animation.AddClip(levelComposeClip, levelComposeClip.name);
    }
}
