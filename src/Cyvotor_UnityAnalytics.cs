/*
 * On game over, sends a Unity Analytics custom event named after the level that carries the play
 * count. For example, level 3 with 2 plays sends "Level:3" with PlayCount 2. Init does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Cyvotor_UnityAnalytics : MonoBehaviour
{
    public static void Init()
    {
    }

	/// <summary>
	/// 游戏结束回调时调用
	/// </summary>
	/// <param name="levelID">关卡编号</param>
	/// <param name="playCount">在此关卡游玩次数</param>
    public static void GameOver(int levelID,int playCount)
    {
        string eventName = "Level:" + levelID;
        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("PlayCount", playCount);
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData);
    }
}
