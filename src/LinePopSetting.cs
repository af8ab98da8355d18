/*
 * Holds the line-clear sound and a serialized list of line rules. Each rule sets a type, an award
 * flag, a score, an item to spawn and a sound, and the list is edited through Add, Remove and Get.
 */
using UnityEngine;
using System.Collections.Generic;

public class LinePopSetting : MonoBehaviour
{
    public enum SettingType
    {
        StandardPop,
        Composite,
        Spawn,
    }

    [System.Serializable]
    public class LineSettingInfo
    {
        public bool haveAward;
        public SettingType settingType;//设置类型
        public int getScore;//设置消除后可获得的分数
        public Item spawnItem;//触发该规则后生成的物品
        public AudioClip sound;//获取该方块触发的音效
    }

    public AudioClip lineSound;//消除声音

    [HideInInspector, SerializeField]
    private List<LineSettingInfo> lineSettings = new List<LineSettingInfo>();

    public int settingCount
    {
        get
        {
            return lineSettings.Count;
        }
    }

    /// <summary>
    /// Appends a rule with default values, to be filled in later.
    /// </summary>
    public void AddSetting()
    {
        lineSettings.Add(new LineSettingInfo());
    }

    public void RemoveSetting(LineSettingInfo settingInfo)
    {
        if (lineSettings.Contains(settingInfo))
        {
            lineSettings.Remove(settingInfo);
        }
    }

    /// <summary>
    /// An index at or past the end returns null.
    /// </summary>
    public LineSettingInfo GetSettingInfo(int inex)
    {
        if (inex < settingCount)
        {
            return lineSettings[inex];
        }
        return null;
    }
}
