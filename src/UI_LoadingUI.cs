/*
 * Runs a loading cover with one tween and static flags. Start rewinds the tween to uncover the
 * scene, and Update deactivates the cover and raises getIsHide once the tween stops. LoadLevel
 * records a scene name and replays the tween to cover the screen, and Update loads that scene when
 * the tween finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 下落游戏中游戏的加载UI
/// </summary>
public class UI_LoadingUI : MonoBehaviour
{

    private static UI_LoadingUI _inter;
    public Cyvotor_TweenRuntime tween;
    private Animation loadAnimation;

    private static bool loadScene = false;
    public GameObject boxCollider;

    private static string loadSceneName = "Home";
    private static bool isShow = true;

    private static bool isHide = false;
    public static bool getIsHide { get { return isHide; } }

    void Awake()
    {
        _inter = this;
    }

    void Start()
    {
        // Static flags outlive scene loads, so each new scene resets them here before the opening
        // tween.
        isShow = true;
        loadScene = false;
        isHide = false;
        PlayAnimation();
    }


    void Update()
    {
        if (!isShow)
        {
            if (!tween.enabled)
            {
                isHide = true;
                gameObject.SetActive(false);
            }

        }
        else if (!tween.enabled && loadScene)
        {
            DoLoadScene();
        }
    }

    /// <summary>
    /// 载入场景
    /// </summary>
    public void DoLoadScene()
    {
        SceneManager.LoadScene(loadSceneName);
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    private void PlayAnimation()
    {
        if (isShow)
        {
            isShow = false;
            tween.Rewind();
        }
        else
        {
            isShow = true;
            tween.Play();
        }
    }

    /// <summary>
    /// 载入场景
    /// </summary>
    /// <param name="sceneName"></param>
    public static void LoadLevel(string sceneName)
    {
        loadSceneName = sceneName;
        loadScene = true;
        // Clearing isShow first makes PlayAnimation take its Play branch and set isShow back to
        // true, so Update waits for the covering tween and then loads the scene.
        isShow = false;
        _inter.gameObject.SetActive(true);
        _inter.PlayAnimation();
    }

}
