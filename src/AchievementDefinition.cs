using UnityEngine;

/// <summary>
/// An achievement as the menu's AchievementConfig sets it up; id is the local id, and android, ios and steam are the services' ids.
/// </summary>
[System.Serializable]
public class AchievementDefinition
{
    public AchievementType type;
    public string id;
    public string title;
    public string description;
    public Sprite imageComplete;
    public Sprite imageIncomplete;
    public Color color;
    public string android;
    public string ios;
    public string steam;
    public string steamStat;
    public int increments;
}
