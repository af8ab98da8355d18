/*
 * Keeps one static instance of a level-completed tip, which Awake registers and hides at once.
 * Show plays the tip at most once for that instance's lifetime: it stops the music, plays the
 * bonus sound by name, activates the object and starts its tween. Show and Hide need Awake to have
 * run first.
 */
using UnityEngine;

/// <summary>
/// 关卡完成提示UI
/// </summary>
public class UI_LevelCompletedTipUI : MonoBehaviour
{
    #region Fileds

    /// <summary>
    /// 单件
    /// </summary>
    private static UI_LevelCompletedTipUI _inter;
    /// <summary>
    /// 是否显示过
    /// </summary>
    bool isShowed = false;

    #endregion

    #region Propertys

    public static UI_LevelCompletedTipUI inter
    {
        get { return _inter; }
    }

    #endregion

    #region Methods

    void Awake()
    {
        _inter = this;
        Hide();
    }

    /// <summary>
    /// 显示
    /// </summary>
    public static void Show()
    {
        if (!inter.isShowed)
        {
            Cyvotor_AudioManager.inter.StopMusice();
            Cyvotor_AudioManager.inter.Play("bonus_reward");
            _inter.gameObject.SetActive(true);
            _inter.gameObject.GetComponent<Cyvotor_TweenRuntime>().Play();
            inter.isShowed = true;
        }
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public static void Hide()
    {
        _inter.gameObject.SetActive(false);
    }

    #endregion
}
