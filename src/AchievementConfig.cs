/// <summary>
/// The achievements that the menu hands to Platform.SetAchievements.
/// </summary>
[System.Serializable]
public class AchievementConfig
{
    public AchievementDefinition[] achievements;
}
