/// <summary>
/// Achievements; Robust and Timelord are reported by World, the rest by Platform's rules.
/// </summary>
public enum AchievementType
{
  Robust,
  Timelord,
  Centurion,
  Collector,
  Paratrooper,
  Tourist
}
